/*
 * Holds the game's two text tables, Chinese and English, as static dictionaries. Both tables list
 * the same 47 keys in the same order: ten interface strings, the level-0 story lines
 * Plot_L0_start_0 to Plot_L0_start_27, and the ending lines Plot_End_0 to Plot_End_8. Adding a
 * text means adding its key to both tables so that they stay aligned.
 */
using System.Collections.Generic;

/// <summary>
/// 语言包 中文 / 英文
/// </summary>
public class LanguageClass
{
    /// <summary>
    /// Chinese table. The collection initializer calls Add for each pair, so a repeated key throws
    /// when the class is first used, as a TypeInitializationException. The fields are public,
    /// static and not readonly, so any code can replace or edit a table at run time. Confirm and
    /// Cancel are the keys the dialog's confirm buttons use, and StayTunedFor is the key of the
    /// home title. PassLevel ends with a space, so text appended after it stays separated.
    /// </summary>
    public static Dictionary<string, string> CN = new Dictionary<string, string>
    {
        //广告
        { "Adv0", "看一段视频广告，获得奖励？" },
        { "Adv0Confirm", "看广告" },
        { "Adv0Cancel", "不看了" },
        //提示
        { "GetStone", "获得一块原石碎片！" },
        { "NoTip", "没有更多提示了" },
        { "DelDataReally", "确定要删除所有存档吗？" },
        { "StayTunedFor", "敬请期待" },
        { "PassLevel", "请先通过关卡 " },
        { "Confirm", "确定" },
        { "Cancel", "取消" },
        //第0关剧情
        { "Plot_L0_start_0", "今天天气真好。" },
        { "Plot_L0_start_1", "圆，快来看，原石又在发光了。" },
        { "Plot_L0_start_2", "它好像比平时更亮。" },
        { "Plot_L0_start_3", "别靠太近，方。" },
        { "Plot_L0_start_4", "长老说过不能碰它。" },
        { "Plot_L0_start_5", "我就看一眼。" },
        { "Plot_L0_start_6", "咦？它在跳动……" },
        { "Plot_L0_start_7", "像心跳一样。" },
        { "Plot_L0_start_8", "方，快回来！" },
        { "Plot_L0_start_9", "它要爆炸了！" },
        { "Plot_L0_start_10", "方！你没事吧？" },
        { "Plot_L0_start_11", "我……我没事。" },
        { "Plot_L0_start_12", "原石呢？" },
        { "Plot_L0_start_13", "它碎了，碎片被旋涡吸走了！" },
        { "Plot_L0_start_14", "天空……颜色在消失！" },
        { "Plot_L0_start_15", "都怪我。" },
        { "Plot_L0_start_16", "现在不是自责的时候。" },
        { "Plot_L0_start_17", "那我们该怎么办？" },
        { "Plot_L0_start_18", "把碎片找回来，世界就能恢复颜色。" },
        { "Plot_L0_start_19", "碎片会在哪里？" },
        { "Plot_L0_start_20", "在旋涡的另一边。" },
        { "Plot_L0_start_21", "好，我先走。" },
        { "Plot_L0_start_22", "用方向键让我滚动。" },
        { "Plot_L0_start_23", "到达属于我的门就行。" },
        { "Plot_L0_start_24", "我跟在你后面。" },
        { "Plot_L0_start_25", "出发吧！" },
        { "Plot_L0_start_26", "按空格键可以切换到我。" },
        { "Plot_L0_start_27", "我们一起把颜色带回来。" },
        //结尾 制作人
        { "Plot_End_0", "你们终于来了。" },
        { "Plot_End_1", "我是这个世界的制作人。" },
        { "Plot_End_2", "谢谢你们找回了所有的原石碎片。" },
        { "Plot_End_3", "颜色回来了，世界又活了过来。" },
        { "Plot_End_4", "这段旅程不容易吧？" },
        { "Plot_End_5", "每一块砖，都是为你们设计的。" },
        { "Plot_End_6", "谢谢你一路陪伴方和圆。" },
        { "Plot_End_7", "前面的圆圈会带你们回到起点。" },
        { "Plot_End_8", "再见，下次见！" },
    };

    /// <summary>
    /// English table with the same keys as CN. Story keys share their numbers, so Plot_L0_start_22
    /// is the same story step in both tables. Its PassLevel value also ends with a space.
    /// </summary>
    public static Dictionary<string, string> EN = new Dictionary<string, string>
    {
        //广告
        { "Adv0", "Watch a video ad for a reward?" },
        { "Adv0Confirm", "Watch" },
        { "Adv0Cancel", "No thanks" },
        //提示
        { "GetStone", "You got a piece of the origin stone!" },
        { "NoTip", "No more tips" },
        { "DelDataReally", "Really delete all saved progress?" },
        { "StayTunedFor", "Stay tuned" },
        { "PassLevel", "First pass level " },
        { "Confirm", "OK" },
        { "Cancel", "Cancel" },
        //第0关剧情
        { "Plot_L0_start_0", "What a nice day." },
        { "Plot_L0_start_1", "Circle, look, the origin stone is glowing again." },
        { "Plot_L0_start_2", "It seems brighter than usual." },
        { "Plot_L0_start_3", "Don't get too close, Square." },
        { "Plot_L0_start_4", "The elder said never to touch it." },
        { "Plot_L0_start_5", "Just one look." },
        { "Plot_L0_start_6", "Huh? It's beating..." },
        { "Plot_L0_start_7", "Like a heartbeat." },
        { "Plot_L0_start_8", "Square, come back!" },
        { "Plot_L0_start_9", "It's going to blow!" },
        { "Plot_L0_start_10", "Square! Are you all right?" },
        { "Plot_L0_start_11", "I... I'm fine." },
        { "Plot_L0_start_12", "Where is the stone?" },
        { "Plot_L0_start_13", "It broke, and the vortex swallowed the pieces!" },
        { "Plot_L0_start_14", "The sky... the colours are fading!" },
        { "Plot_L0_start_15", "It's all my fault." },
        { "Plot_L0_start_16", "This is no time for blame." },
        { "Plot_L0_start_17", "Then what do we do?" },
        { "Plot_L0_start_18", "If we bring the pieces back, the world gets its colours back." },
        { "Plot_L0_start_19", "Where could they be?" },
        { "Plot_L0_start_20", "On the other side of the vortex." },
        { "Plot_L0_start_21", "All right, I'll go first." },
        { "Plot_L0_start_22", "Roll me with the arrow keys." },
        { "Plot_L0_start_23", "I just need to reach my own door." },
        { "Plot_L0_start_24", "I'll follow you." },
        { "Plot_L0_start_25", "Let's go!" },
        { "Plot_L0_start_26", "Press Space to switch to me." },
        { "Plot_L0_start_27", "Together we'll bring the colours back." },
        //结尾 制作人
        { "Plot_End_0", "You finally made it." },
        { "Plot_End_1", "I'm the producer of this world." },
        { "Plot_End_2", "Thank you for finding every piece of the origin stone." },
        { "Plot_End_3", "The colours are back and the world lives again." },
        { "Plot_End_4", "It wasn't an easy journey, was it?" },
        { "Plot_End_5", "Every brick was made for you." },
        { "Plot_End_6", "Thank you for staying with Square and Circle." },
        { "Plot_End_7", "The circle ahead takes you back to the start." },
        { "Plot_End_8", "Goodbye, see you next time!" },
    };
}

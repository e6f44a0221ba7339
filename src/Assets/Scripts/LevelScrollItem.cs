/*
 * Drives one entry of the level-selection scroll list: SetValue assigns its level number, label
 * and sprites, SetPass unlocks it, and Choose and UnChoose switch it between the enlarged selected
 * look and the normal look. The first Click asks LevelControl to make this level current. Once the
 * item is chosen, a further Click asks LevelControl to load instead. LoadLevel spawns the optional
 * particle and opens the scene named "Level_" plus Index one second later.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 关卡选择滚动项指示脚本
/// 负责关卡选择界面中滚动列表里每个关卡项的功能处理和交互
/// 主要方法：Click()[用于点击关卡进入关卡(便于玩家点击进入)，unchoose()[没有选中关卡时的样式]，
/// choose()[选中时的样式]，setvalue()[关卡选择界面不同关卡展示不同的图标]，
/// loadlevel()[选中某关卡后切换场景]，loadleveldata()[调用game.instance.loadscene函数进行游戏场景加载]
/// </summary>
public class LevelScrollItem : MonoBehaviour
{
    public Text LevelText;
    public Image Img;               //关卡图标，战旗

    public Image Bg;                //关卡图标上的气泡
    [Header("关卡背景图")]
    public Image LevelBgImg;        //战旗后的模糊背景图
    public int Index;       //这个是关卡索引
    [Header("粒子")]
    public GameObject _LevelParticle;

    //显示的文字的默认大小
    private int TextSize;
    //用于记录这个关卡是否是通关的
    private bool IsPass;
    //当前关卡是否是选中状态
    private bool IsChoose;
    /// <summary>
    /// Set by LoadLevel and never cleared in this class, so each item starts its scene load at most
    /// once.
    /// </summary>
    private bool IsLoad;
    void Start()
    {
        Bg.gameObject.SetActive(false);
        // Keeps the inspector font size so UnChoose can restore it after Choose has added AddSize.
        TextSize = LevelText.fontSize;
        IsChoose = false;
    }

    public void Click()
    {
        if(IsChoose)        //这个ischoose 指的是选择后再次按键 会载入关卡
        {
            LevelControl.Instance.LoadLevel();
            return;
        }
        // When not yet chosen, the item only asks LevelControl to make Index the current level;
        // the selected look is applied by Choose, not here.
        LevelControl.Instance.ChangeNowLevel(Index,true,0.001f);
    }

    /// <summary>
    /// 未选择状态
    /// </summary>
    public void UnChoose()
    {
        IsChoose = false;
        Img.transform.localScale = new Vector3(1, 1, 1);
        LevelText.fontSize = TextSize;

        // Only item 45 also has its icon moved back to the parent's origin when deselected.
        if(Index==45)
        {
            Img.rectTransform.localPosition = new Vector2(0, 0);        
        }
        
    }

    private int AddSize = 8;        // 向下扩大的量
    /// <summary>
    /// 选择状态
    /// </summary>
    public bool Choose()
    {
        // 切换关卡滚动音效
        AudioControl.Instance.PlaySound("sound_MenuSelection");

        // Locked levels refuse selection: IsChoose stays false and false is returned after an
        // alert of the PassLevel text with Index - 1 appended, e.g. item 5 shows the text followed
        // by 4.
        if (IsPass)
        {
            IsChoose = true;
            LevelText.fontSize = TextSize + AddSize;

            // Level 0's icon is scaled to 1.2 and every other level's to 2.5; both paths return
            // true.
            if (Index == 0)
            {
                Img.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                return true;
            }
            Img.transform.localScale = new Vector3(2.5f, 2.5f, 2.5f);
            return true;
        }
        else
        {
            string t = Game.Instance.GetLanguageText("PassLevel");
            DialogUI.Instance.Alert(t + (Index - 1), 2);
            return false;
        }
    }

    /// <summary>
    /// 设置指示
    /// </summary>
    /// <param name="v"></param>
    public void SetValue(int v)
    {
        Index = v;
        LevelText.text = "L" + v;

        // Item 46 keeps only its "L46" label, and no sprites are assigned to it.
        if (v == 46)     //设置为最后一个不显示的
        {
            return;
        }

        if (v == 0)     //第0关根据当前进度显示不同的图标
        {
            int level = Game.Instance.GetLevel();
            int spriteIndex;
            // Level 0's icon follows progress from GetLevel, e.g. level 37 falls in the 36 to 39
            // band and uses L0Sprite[6]; exactly 40 uses 7, 41 to 44 use 8, and anything above 44
            // uses 9.
            if (level <= 10) spriteIndex = 0;
            else if (level <= 15) spriteIndex = 1;
            else if (level <= 20) spriteIndex = 2;
            else if (level <= 25) spriteIndex = 3;
            else if (level <= 30) spriteIndex = 4;
            else if (level <= 35) spriteIndex = 5;
            else if (level <= 39) spriteIndex = 6;
            else if (level == 40) spriteIndex = 7;
            else if (level <= 44) spriteIndex = 8;
            else spriteIndex = 9;
            Img.sprite = Game.Instance.L0Sprite[spriteIndex];
            return;
        }

        // The sprite arrays start at 0 while levels start at 1, so level 3 reads LevelSprite[2]
        // and LevelBgSprite[2].
        Img.sprite = Game.Instance.LevelSprite[v - 1];
        LevelBgImg.sprite = Game.Instance.LevelBgSprite[v - 1];
    }

    /// <summary>
    /// 设置文字
    /// </summary>
    /// <param name="_text"></param>
    public void SetText(string _text)
    {
        LevelText.text = _text;
    }

    /// <summary>
    /// 获取文字
    /// </summary>
    /// <returns></returns>
    public string GetText()
    {
        return LevelText.text;
    }

    /// <summary>
    /// 设置是否是通关的
    /// </summary>
    /// <param name="pass"></param>
    public void SetPass(bool pass)
    {
        IsPass = pass;
    }

    /// <summary>
    /// 加载当前关卡
    /// </summary>
    public void LoadLevel()
    {
        // Repeated calls during or after a load are ignored.
        if(IsLoad)
        {
            return;
        }

        IsLoad = true;
        if(_LevelParticle!=null)
        {
            // The particle is parented to the icon so it appears on the flag.
            Instantiate(_LevelParticle, Img.transform);
        }

        // Invoke finds LoadLevelData by its string name, so renaming that method breaks the
        // delayed load without a compile error; the scene change waits one second after the
        // particle is spawned.
        Invoke("LoadLevelData",1);
    }

    /// <summary>
    /// 加载的数据
    /// </summary>
    void LoadLevelData()
    {
        // Scene names must be "Level_" plus the index, e.g. Level_12.
        Game.Instance.LoadScene("Level_"+Index);
    }

}

/*
 * Plays the story scenes: the Level 0 intro dialog, the Home intro, the ending in a hand-built
 * Level_46, and the music list. Dialog lines are read from DialogUI's text. NextLine waits for a
 * line to finish, presses Space and waits for the next one. Game.LoadState is set while a plot
 * runs and cleared once control returns to the player, which each test checks at the handover.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class StoryTests : Play
{
    static string Line => DialogUI.Instance.DialogText.text;
    /// <summary>
    /// Searches every clip played so far, so it holds for any earlier play in the test.
    /// </summary>
    static bool Played(string sound) => AudioControl.Instance.Audio_Sound.played.Any(c => c.name == sound);

    static void NextLine()
    {
        // Half a second before Space and 0.6 after it. The Space pressed right after the first
        // line shows that an early press brings no new line.
        Run(0.5f);
        Press(KeyCode.Space);
        Run(0.6f);
    }

    [Fact]
    public void J18_TheLevel0IntroTalksInTurnSkipHandsOverAndBothHomeLoadLevel1()
    {
        Frames(1);
        Game.Instance.FirstLoadGame = false;
        ToHome();
        Press(KeyCode.Return);
        Loaded("Level_0");
        var l = Scenes.Level;
        Assert.True(Game.LoadState);
        // Until waits for the first line. Eight NextLine calls then reach the line where the
        // heartbeat plays and the stone animation's Scale is set.
        Assert.True(Until(() => Line == "今天天气真好。"));
        Press(KeyCode.Space);
        Assert.Equal("今天天气真好。", Line);
        for (int i = 0; i < 7; i++) NextLine();
        Assert.Equal("像心跳一样。", Line);
        NextLine();
        Assert.True(Played("sound_Heartbeat"));
        Assert.True(Scenes.Plot0.BigOriginStoneAnim.GetBool("Scale"));
        Assert.Equal("方，快回来！", Line);

        // Skip closes the dialog, shows RectBorder and hands both characters to the player in
        // Rect, Circle order. Rect at its end clears LoadState and shows the guide. Right then
        // turns Circle, and Circle at its end marks L0_First and loads Level_1.
        Click(DialogUI.Instance._DialogSkipBtn);
        Assert.False(DialogUI.Instance._DialogContainer.activeSelf);
        Assert.True(Scenes.Plot0.RectBorder.activeSelf);
        Assert.Equal(new[] { l.Rect, l.Circle }, l.Player.npcs);
        Touch(l.EndRect, l.Rect);
        Run(0.5f);
        Assert.False(Game.LoadState);
        Assert.True(Scenes.Plot0.GuideTip.activeSelf);
        Press(KeyCode.RightArrow);
        Assert.True(l.Circle.GetComponent<Rigidbody2D>().rotation < 0);
        Touch(l.EndCircle, l.Circle);
        Run(0.5f);
        Assert.True(Game.Instance.GetPlotState("L0_First"));
        Loaded("Level_1");
    }

    [Fact]
    public void J18_TheHomeIntroRollsTheSquareInThenShowsTheCircleAndTheTitle()
    {
        // Without clearing FirstLoadGame the Home intro plays. Rect starts at RectPosi, Circle
        // appears at Rect's x after 1.7 seconds and the start tip 1.6 seconds later. By then
        // LoadState and FirstLoadGame are cleared and sound_Mofa has played.
        ToHome();
        var plot = GameObject.Find("Plot_Home").GetComponent<Plot_Home>();
        Assert.True(Game.LoadState);
        Assert.False(plot.StartTip.activeSelf);
        Assert.False(plot.Circle.activeSelf);
        Assert.Equal(plot.RectPosi.position, plot.Rect.transform.position);
        Run(1.7f);
        Assert.True(plot.Circle.activeSelf);
        Assert.Equal(plot.Rect.transform.position.x, plot.Circle.transform.position.x);
        Assert.False(plot.StartTip.activeSelf);
        Run(1.6f);
        Assert.True(plot.StartTip.activeSelf);
        Assert.False(Game.LoadState);
        Assert.False(Game.Instance.FirstLoadGame);
        Assert.True(Played("sound_Mofa"));
    }

    [Fact]
    public void J18_TheEndingTalksWithTheProducerAndTheNarrationAndTriggerStopTheMusic()
    {
        Plot_End plot = null;
        Aside aside = null;
        ColliderStopMusic stop = null;
        GameObject rect = null;
        ToHome();
        // Level_46 is replaced before LoadEndScene. The new scene holds the controls, a camera, a
        // player with one NPC named Rect, the end plot as the player's adopt target, the aside,
        // and a music stop trigger for Rect.
        EngineHost.Scenes["Level_46"] = () =>
        {
            Scenes.Controls();
            GameBuilder.MainCamera();
            var player = GameBuilder.Node("PlayerControl").AddComponent<PlayerControl>();
            player.bgm = "bgm_banzhuo";
            GameBuilder.Node("HistoryDataManage").AddComponent<HistoryDataManage>();
            rect = Scenes.Npc("Rect", 0, 0);
            player.npcs.Add(rect);
            plot = GameBuilder.Node("Plot_End").AddComponent<Plot_End>();
            plot.EndCircle = GameBuilder.Node("EndCircle");
            plot.Producer = GameBuilder.Node("Producer");
            plot.Producer.AddComponent<ProducerTalk>();
            player.AdoptObj = plot;
            aside = GameBuilder.Add<Image>("Aside", null, false).gameObject.AddComponent<Aside>();
            aside.Bg = aside.GetComponent<Image>();
            aside.Texts.Add(GameBuilder.Add<Text>("AsideText", aside.transform));
            aside._AnyKey = GameBuilder.Node("AnyKey", aside.transform);
            aside._Plot = plot;
            stop = GameBuilder.Node("StopMusic").AddComponent<ColliderStopMusic>();
            stop._Plot = plot;
            stop.NPCName = "Rect";
        };
        Game.Instance.LoadEndScene();
        Loaded("Level_46");
        Assert.False(plot.EndCircle.activeSelf);
        Assert.True(ControlPanel.Instance.IsHaveTalk);

        // With IsHaveTalk set, a pointer down on the switch panel starts the producer's talk.
        // Skipping it hides the producer, shows EndCircle and clears LoadState.
        EngineHost.Pointer(ControlPanel.Instance.SwitchPanel, EventTriggerType.PointerDown, new Vector2(1000, 300));
        Assert.Equal("你们终于来了。", Line);
        Assert.True(Game.LoadState);
        Click(DialogUI.Instance._DialogSkipBtn);
        Assert.False(plot.Producer.activeSelf);
        Assert.True(plot.EndCircle.activeSelf);
        Assert.False(Game.LoadState);

        Assert.True(AudioControl.Instance.Audio_Music.isPlaying);
        // Rect entering the stop trigger deactivates it, and the music stops within 1.5 seconds.
        Touch(stop, rect);
        Assert.False(stop.gameObject.activeSelf);
        Run(1.5f);
        Assert.False(AudioControl.Instance.Audio_Music.isPlaying);

        // RunAside fades the text past half alpha within 2.5 seconds and shows the any-key prompt
        // 2 seconds later. Space then hides the aside within 1.5 seconds.
        aside.RunAside();
        Run(2.5f);
        Assert.True(aside.Texts[0].color.a > 0.5f);
        Run(2f);
        Assert.True(aside._AnyKey.activeSelf);
        Press(KeyCode.Space);
        Run(1.5f);
        Assert.False(aside.gameObject.activeSelf);

        // Adopt with Rect's name leads back to Level_0.
        plot.Adopt("Rect");
        Loaded("Level_0");
    }

    [Fact]
    public void J19_TheMusicListPlaysTheChosenBgmAndWraps()
    {
        BgmList list = null;
        PlayLevel(2, 2, l =>
        {
            list = GameBuilder.Node("BgmList").AddComponent<BgmList>();
            foreach (var name in new[] { "bgm_banzhuo", "sound_Boom", "sound_Heartbeat" })
            {
                var item = GameBuilder.Add<Text>(name, list.transform).gameObject;
                item.AddComponent<MusicScript>().BgmName = name;
                list._List.Add(item);
            }
        });
        var music = AudioControl.Instance.Audio_Music;
        // Index 1 with StartRun plays sound_Boom and colours that entry grey 238.
        list.CurrentIndex = 1;
        list.StartRun();
        Assert.Equal("sound_Boom", music.clip.name);
        Assert.Equal(new Color(238 / 255f, 238 / 255f, 238 / 255f), list._List[1].GetComponent<Text>().color);
        // Two Ups from index 1 wrap past 0 to index 2, sound_Heartbeat, and dim entry 1 to grey
        // 102. Down from 2 then wraps to 0.
        Press(KeyCode.UpArrow);
        Press(KeyCode.UpArrow);
        Assert.Equal("sound_Heartbeat", music.clip.name);
        Assert.Equal(new Color(102 / 255f, 102 / 255f, 102 / 255f), list._List[1].GetComponent<Text>().color);
        Press(KeyCode.DownArrow);
        Assert.Equal(0, list.CurrentIndex);
        Assert.Equal("bgm_banzhuo", music.clip.name);
        // A quarter second after the switch the volume is still below 0.5 while the new clip fades
        // in.
        Run(0.25f);
        Assert.True(music.volume < 0.5f);
    }
}

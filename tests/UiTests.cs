/*
 * Exercises the pause menu, alerts, confirms and dialogs through key presses and button clicks,
 * using the Play base helpers to load levels and advance time. Checks read back game state flags,
 * time scale, background volume, played sounds, scene loads and the texts shown. The menu entry
 * that is currently chosen is found by its font size, and the dialog tests follow the timing of
 * slides, fades and line changes over seconds of game time.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UiTests : Play
{
    /// <summary>
    /// The chosen entry is the only one whose text uses font size 30. If none does, FindIndex gives
    /// -1.
    /// </summary>
    static int Chosen() => HUDControl.Instance.Btns.FindIndex(b => b._text.fontSize == 30);

    [Fact]
    public void J16_TheMenuStopsTimeChoosesWithArrowsAndClicksWithEnter()
    {
        PlayLevel(2, 2);
        // Counts the click sounds played so far, so the test can check that opening the menu plays
        // exactly one more.
        int Clicks() => AudioControl.Instance.Audio_Sound.played.Count(c => c.name == "sound_Click");
        int clicks = Clicks();
        Press(KeyCode.Escape);
        Assert.True(Game.MenuState);
        Assert.Equal(clicks + 1, Clicks());
        Assert.True(HUDControl.Instance.Panel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(0, Chosen());
        Assert.Equal("Continue", HUDControl.Instance.Btns[0]._text.text);
        // Up from entry 0 wraps round to 7, the last entry. Four downs from 7 then wrap through 0
        // to 3.
        Press(KeyCode.UpArrow);
        Assert.Equal(7, Chosen());
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Assert.Equal(3, Chosen());
        // At entry 3, left and right step the background volume by 0.1: two lefts reach 0.8 and
        // one right gives 0.9.
        Press(KeyCode.LeftArrow);
        Press(KeyCode.LeftArrow);
        Assert.Equal(0.8f, AudioControl.Instance.BgmVolume, 3);
        Press(KeyCode.RightArrow);
        Assert.Equal(0.9f, AudioControl.Instance.BgmVolume, 3);
        // Holding left for 1.1 seconds repeats the step three times, taking the volume from 0.9 to
        // 0.6.
        EngineHost.Hold(KeyCode.LeftArrow);
        Run(1.1f);
        EngineHost.Release(KeyCode.LeftArrow);
        Assert.Equal(0.6f, AudioControl.Instance.BgmVolume, 3);
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        // Two downs from 3 reach entry 5, where Enter changes the language. Two more reach entry
        // 7, where Enter asks to quit.
        Press(KeyCode.Return);
        Assert.Equal("英文", Game.Instance.GetLanguageType());
        Press(KeyCode.DownArrow);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Assert.True(EngineHost.QuitRequested);
        // Entry 6 closes the menu, sets time scale back to 1 and loads Home with the in-game HUD
        // hidden.
        Press(KeyCode.UpArrow);
        Press(KeyCode.Return);
        Assert.False(Game.MenuState);
        Assert.Equal(1f, Time.timeScale);
        Loaded("Home");
        Assert.False(HUDControl.Instance.Gameing.activeSelf);
    }

    [Fact]
    public void J16_ContinueResetAndChooseLevel()
    {
        PlayLevel(2, 2);
        var level = Scenes.Level;
        Click(HUDControl.Instance.MenuBtn);
        // Enter on the default entry 0 continues the game. After Escape, entry 1 reloads the level
        // as a new object.
        Press(KeyCode.Return);
        Assert.False(Game.MenuState);
        Assert.Equal(1f, Time.timeScale);
        Press(KeyCode.Escape);
        Press(KeyCode.DownArrow);
        Press(KeyCode.Return);
        Frames(2);
        Assert.NotSame(level, Scenes.Level);
        Assert.False(Game.MenuState);
        Click(HUDControl.Instance.MenuBtn);
        // Menu button 2 leaves play and loads the level selection scene.
        Click(HUDControl.Instance.Btns[2].GetComponent<Button>());
        Loaded("LevelPanel");
        Assert.False(Game.GameState);
    }

    [Fact]
    public void J17_AnAlertSlidesDownThenFadesAway()
    {
        Frames(2);
        var alert = DialogUI.Instance._Alert;
        DialogUI.Instance.Alert("GetStone");
        Assert.True(alert.activeSelf);
        // An alert does not set the dialog state.
        Assert.False(Game.DialogState);
        Assert.Equal("获得一块原石碎片！", DialogUI.Instance._AlertText.text);
        Run(1f);
        // After one second the alert has slid down to y -100 or below, at alpha 200/255. By 2.3
        // seconds it has faded below half, and by 3.8 seconds both it and the DialogUI are hidden.
        Assert.True(alert.GetComponent<RectTransform>().anchoredPosition.y <= -100);
        Assert.Equal(200 / 255f, alert.GetComponent<Image>().color.a, 3);
        Run(1.3f);
        Assert.True(alert.GetComponent<Image>().color.a < 0.5f);
        Run(1.5f);
        Assert.False(alert.activeSelf);
        Assert.False(DialogUI.Instance.gameObject.activeSelf);

        DialogUI.Instance.Alert("GetStone");
        Run(2.3f);
        // A new alert at 2.3 seconds, in the middle of the fade, starts over: 1.5 seconds later it
        // is still shown at alpha 200/255.
        DialogUI.Instance.Alert("NoTip");
        Run(1.5f);
        Assert.True(alert.activeSelf);
        Assert.Equal(200 / 255f, alert.GetComponent<Image>().color.a, 3);
    }

    [Fact]
    public void J17_AConfirmStopsTimeAndRunsTheCallbackOfItsButton()
    {
        Frames(2);
        string answer = null;
        // Confirm stops time. Clicking the fail button runs the second callback and sets time
        // scale back to 1.
        DialogUI.Instance.Confirm("DelDataReally", () => answer = "yes", () => answer = "no", " ", "Adv0Cancel");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("确定", DialogUI.Instance._ConfirmBtnText.text);
        Assert.Equal("不看了", DialogUI.Instance._CancelBtnText.text);
        Click(DialogUI.Instance.ConfirmFailBtn);
        Assert.Equal("no", answer);
        Assert.Equal(1f, Time.timeScale);
        // With only a success callback given, the success button runs it and clears the confirm
        // state.
        DialogUI.Instance.Confirm("DelDataReally", () => answer = "yes");
        Click(DialogUI.Instance.ConfirmSuccessBtn);
        Assert.Equal("yes", answer);
        Assert.False(DialogUI.Instance._ConfirmState);
    }

    [Fact]
    public void J17_ADialogShowsItsLinesInTurnOnSpaceOrTheContinueButton()
    {
        PlayLevel(2, 2);
        bool done = false;
        // The alert shown first does not stop the dialog from opening.
        DialogUI.Instance.Alert("GetStone");
        DialogUI.Instance.Dialog(Scenes.Level.Rect, new System.Collections.Generic.List<string> { "Plot_L0_start_0", "Plot_L0_start_1", "Plot_L0_start_2" }, null, () => done = true);
        Assert.True(Game.DialogState);
        Assert.Equal("今天天气真好。", DialogUI.Instance.DialogText.text);
        Press(KeyCode.Space);
        // The first Space leaves the first line showing, and only the second Space moves on to the
        // next line.
        Run(0.6f);
        Assert.Equal("今天天气真好。", DialogUI.Instance.DialogText.text);
        Press(KeyCode.Space);
        Run(0.6f);
        Assert.Equal("圆，快来看，原石又在发光了。", DialogUI.Instance.DialogText.text);
        Click(DialogUI.Instance._DialogContinueBtn);
        Run(0.6f);
        Assert.Equal("它好像比平时更亮。", DialogUI.Instance.DialogText.text);
        Assert.False(done);
        // After the last line the container stays visible, and the finish callback waits for one
        // more continue click.
        Run(1f);
        Assert.True(DialogUI.Instance._DialogContainer.activeInHierarchy);
        Click(DialogUI.Instance._DialogContinueBtn);
        Run(0.6f);
        Assert.True(done);
        Assert.False(Game.DialogState);
        Assert.False(DialogUI.Instance._DialogContainer.activeSelf);
    }
}

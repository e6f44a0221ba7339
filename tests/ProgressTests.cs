/*
 * Checks that Game.Instance writes progress to SaveFile and that a restart on the same folder
 * reads it back. It also checks the defaults when no file exists, and that the panel's delete asks
 * before removing the save.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ProgressTests : Play
{
    [Fact]
    public void J2_ProgressIsSavedAndReadBackByANewGame()
    {
        // The save file exists once the setters have run. After Restart, debris 2 is set while
        // debris 3 is not.
        Frames(1);
        Game.Instance.SetLevel(5);
        Game.Instance.SetDebrisState(2, true);
        Game.Instance.SetPlotState("L0_First", true);
        Game.Instance.SetHistoryCount(9);
        Assert.True(File.Exists(SaveFile));

        Restart();
        Frames(1);
        Assert.Equal(5, Game.Instance.GetLevel());
        Assert.True(Game.Instance.GetDebrisState(2));
        Assert.False(Game.Instance.GetDebrisState(3));
        Assert.True(Game.Instance.GetPlotState("L0_First"));
        Assert.Equal(6, Game.Instance.GetHistoryCount());
        Assert.Equal(3, Game.Instance.GetGameTipCount());
    }

    [Fact]
    public void J2_NoSaveFileGivesTheDefaults()
    {
        Frames(1);
        // Without a save the game starts on level 1, current level 1, intro unseen, with tip and
        // history counts of 3.
        Assert.False(File.Exists(SaveFile));
        Assert.Equal(1, Game.Instance.GetLevel());
        Assert.Equal(1, Game.Instance.GetNowLevel());
        Assert.False(Game.Instance.GetPlotState("L0_First"));
        Assert.Equal(3, Game.Instance.GetGameTipCount());
        Assert.Equal(3, Game.Instance.GetHistoryCount());
    }

    [Fact]
    public void J3_DeleteOnTheLevelPanelAsksThenDeletesOnEnterAndKeepsOnEscape()
    {
        ToPanel(4);

        // D opens the confirm dialog and sets timeScale to 0. Esc closes it, keeps the file and
        // restores timeScale 1. DelDataBtn followed by Return deletes the save, resets the game to
        // level 1 and returns to Home.
        Press(KeyCode.D);
        Frames(1);
        Assert.Equal("确定要删除所有存档吗？", DialogUI.Instance._ConfirmText.text);
        Assert.Equal("确定", DialogUI.Instance._ConfirmBtnText.text);
        Assert.Equal(0f, Time.timeScale);
        Press(KeyCode.Escape);
        Assert.True(File.Exists(SaveFile));
        Assert.Equal(1f, Time.timeScale);

        Click(Scenes.Panel.DelDataBtn);
        Press(KeyCode.Return);
        Assert.False(File.Exists(SaveFile));
        Assert.Equal(1, Game.Instance.GetLevel());
        Loaded("Home");
    }
}

/*
 * Drives the Home screen and the level panel with the test host's keys, mouse and clicks, each
 * test starting from the fresh game that Play builds in a temporary folder. HomeTests either seed
 * a save through Saved or clear Game.Instance.FirstLoadGame before ToHome. They then check
 * rolling, switching characters, the start letter, a character dying off screen and Esc quitting.
 * LevelSelectTests reach the panel through ToPanel with a chosen level reached and check the
 * listed items, arrow and click selection, the locked-level alert, the menu and the MyLevel
 * button. Later assertions read state that earlier presses and frames left behind, so the steps
 * only hold in their written order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HomeTests : Play
{
    [Fact]
    public void J6_HomeRollsAndSwitchesCharactersAndStartsTheIntroFirst()
    {
        // With the intro saved as unseen, Return at the end of this test loads Level_0. ToPanel
        // saves the intro as seen and gets LevelPanel from the same key.
        Saved(7, false);
        Game.Instance.FirstLoadGame = false;
        ToHome();
        // Right after restarting on a level-7 save, the third Levels entry is active and the
        // camera background is grey 201,201,201.
        Assert.True(Scenes.Home.Levels[2].activeSelf);
        Assert.Equal(new Color(201 / 255f, 201 / 255f, 201 / 255f), Camera.main.backgroundColor);
        var rect = Scenes.Home.npcs[0].GetComponent<Rigidbody2D>();
        var circle = Scenes.Home.npcs[1].GetComponent<Rigidbody2D>();

        // Holding Right for three frames, plus one frame after release, rolls the first character
        // clockwise past -20 degrees. Rigidbody2D rotation falls as a body turns clockwise.
        EngineHost.Hold(KeyCode.RightArrow);
        Frames(3);
        EngineHost.Release(KeyCode.RightArrow);
        Frames(1);
        Assert.True(rect.rotation < -20f);
        // Space hands control to the second character, so Left now turns the circle the other way,
        // past +10 degrees.
        Press(KeyCode.Space);
        EngineHost.Hold(KeyCode.LeftArrow);
        Frames(2);
        EngineHost.Release(KeyCode.LeftArrow);
        Frames(1);
        Assert.True(circle.rotation > 10f);
        // A right click and then a left click near the right edge at y 100, each held one frame.
        // Afterwards Right turns the first character again, so the clicks leave it under control.
        EngineHost.MouseMove(new Vector2(Screen.width * 0.75f, 100));
        EngineHost.MouseDown(1);
        Frames(1);
        EngineHost.MouseUp(1);
        EngineHost.MouseDown(0);
        Frames(1);
        EngineHost.MouseUp(0);
        Frames(1);
        float before = rect.rotation;
        Press(KeyCode.RightArrow);
        Assert.True(rect.rotation < before);
        // no character can take over: Space keeps the current one
        foreach (var npc in Scenes.Home.npcs) npc.GetComponent<NPC>().Runing = false;
        Press(KeyCode.Space);

        // Return from Home with the intro unseen loads Level_0.
        Press(KeyCode.Return);
        Loaded("Level_0");
    }

    [Fact]
    public void J6_TheStartLetterOpensTheLevelPanelOnceTheIntroIsSeen()
    {
        // One frame runs before Game.Instance is used, as Saved also does.
        Frames(1);
        Game.Instance.SetPlotState("L0_First", true);
        Game.Instance.FirstLoadGame = false;
        ToHome();
        // Touching Title_Start sends OnTriggerEnter2D to the Home scene component. Afterwards the
        // letter can no longer be found, and with L0_First seen the panel loads instead of
        // Level_0.
        Touch(Scenes.Home, GameObject.Find("Title_Start"));
        Assert.Null(GameObject.Find("Title_Start"));
        Loaded("LevelPanel");
    }

    [Fact]
    public void J6_ACharacterLeavingTheScreenDiesWithAGhostAndEscQuits()
    {
        Frames(1);
        Game.Instance.FirstLoadGame = false;
        ToHome();
        // npcs[0] is sent to Home's own trigger. It is deactivated and dropped from npcs, which
        // leaves a single entry.
        var rect = Scenes.Home.npcs[0];
        Touch(Scenes.Home, rect);
        Assert.False(rect.activeSelf);
        Assert.Single(Scenes.Home.npcs);
        // The ghost is a new unnamed GameObject carrying a ghost sprite. Three seconds later it
        // compares equal to null, so it has been destroyed, and the sad whistle has played exactly
        // once.
        var ghost = GameObject.Find("New Game Object").GetComponent<SpriteRenderer>();
        Assert.Equal("ghost", ghost.sprite.name);
        Run(3f);
        Assert.True(ghost == null);
        Assert.Equal(1, AudioControl.Instance.Audio_Sound.played.Count(c => c.name == "sound_sadWhisle"));

        Press(KeyCode.Escape);
        Assert.True(EngineHost.QuitRequested);
    }
}

public class LevelSelectTests : Play
{
    /// <summary>
    /// Read afresh on each use, so it reflects whatever items the panel holds at that moment.
    /// </summary>
    static LevelScrollItem[] Items => Scenes.Panel._scrollRect.GetComponentsInChildren<LevelScrollItem>();

    [Fact]
    public void J7_UnlockedLevelsAndTheNextLockedOneAreListedAndChosen()
    {
        // With level 3 reached, the panel lists 1 to 4 (the reached levels plus the next locked
        // one) and opens on level 3.
        ToPanel(3);
        Run(0.2f);
        Assert.Equal(new[] { 1, 2, 3, 4 }, Items.Select(i => i.Index));
        Assert.Equal("Level 3", Scenes.Panel.LevelText.text);
        Press(KeyCode.LeftArrow);
        Assert.Equal("Level 2", Scenes.Panel.LevelText.text);
        // Holding Left for 0.6 seconds ends on Level 1, the first listed item.
        EngineHost.Hold(KeyCode.LeftArrow);
        Run(0.6f);
        EngineHost.Release(KeyCode.LeftArrow);
        Frames(1);
        Assert.Equal("Level 1", Scenes.Panel.LevelText.text);
        for (int i = 0; i < Items.Length; i++) Items[i].transform.localPosition = new Vector3(200 * i, 0, 0);  // as the grid lays them out
        // Items[2] holds index 3, since the list starts at 1.
        Items[2].Click();
        Assert.Equal("Level 3", Scenes.Panel.LevelText.text);

        // Right from the last reached level toward locked level 4 keeps Level 3 selected and
        // raises an alert naming level 3.
        Press(KeyCode.RightArrow);
        Assert.Equal("Level 3", Scenes.Panel.LevelText.text);
        Assert.Equal("请先通过关卡 3", DialogUI.Instance._AlertText.text);
        Run(0.5f);
        Press(KeyCode.LeftArrow);
        Press(KeyCode.LeftArrow);
        // After two Lefts the scroll rect moves toward the selection frame by frame; here one
        // frame moves it 50 units right, checked to one decimal place.
        float x = Scenes.Panel._scrollRect.transform.localPosition.x;
        Frames(1);
        Assert.Equal(x + 50, Scenes.Panel._scrollRect.transform.localPosition.x, 1);
        Items[2].Click();

        // Return loads the chosen level and records it as the current level.
        Press(KeyCode.Return);
        Loaded("Level_3");
        Assert.Equal(3, Game.Instance.GetNowLevel());
    }

    [Fact]
    public void J7_Level21IsStayTunedAndTheButtonsOpenTheMenuAndMyLevels()
    {
        // With 25 reached, level 21 is chosen directly. Its load button shows an alert instead of
        // loading, and the panel is still active 1.5 seconds later.
        ToPanel(25);
        Run(0.2f);
        Scenes.Panel.ChangeNowLevel(21);
        Click(Scenes.Panel.LoadLevelBtn);
        Assert.Equal("敬请期待", DialogUI.Instance._AlertText.text);
        Run(1.5f);
        Assert.Equal("LevelPanel", Scene);

        // MenuBtn sets the static Game.MenuState, and Esc clears it again.
        Click(Scenes.Panel.MenuBtn);
        Assert.True(Game.MenuState);
        Press(KeyCode.Escape);
        Assert.False(Game.MenuState);
        Click(Scenes.MyLevelBtn);
        Loaded("MyLevel");
    }
}

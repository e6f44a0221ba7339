/*
 * Checks edge cases across the game: the last level with all 45 reached, deleting with no save,
 * names in My Levels that must not be taken twice, and a brick tied to one character. It also
 * covers two-digit tip numbers, repeated music requests and the menu slider's limits. Several
 * tests add objects through PlayLevel's callback and then move characters with Put to set them
 * off.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RuleTests : Play
{
    [Fact]
    public void AllLevelsReachedListsNoLockedLevelAndPassingTheLastStaysOnIt()
    {
        // With all 45 reached, no locked item is appended, so the list ends at 45. Updating the
        // level data on 45 leaves both the current and the reached level at 45.
        ToPanel(45);
        var items = Scenes.Panel._scrollRect.GetComponentsInChildren<LevelScrollItem>();
        Assert.Equal(45, items.Length);
        Assert.Equal(45, items.Last().Index);
        Game.Instance.SetNowLevel(45);
        Game.Instance.updateLevelData();
        Assert.Equal(45, Game.Instance.GetNowLevel());
        Assert.Equal(45, Game.Instance.GetLevel());
    }

    [Fact]
    public void DeletingWithNoSaveFileStaysOnThePanel()
    {
        ToPanel(2);
        // The save file is removed after the panel loads. D then Return stays on the panel, with
        // no loading screen even a second later.
        File.Delete(SaveFile);
        Press(KeyCode.D);
        Press(KeyCode.Return);
        Run(1f);
        Assert.Equal("LevelPanel", Scene);
        Assert.False(LoadingUI.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void ANewLevelDoesNotOverwriteATakenNameAndAnImportedNameIsNotTakenTwice()
    {
        // two.json is written into LevelData and registered under the name two before the game
        // reaches the panel.
        var taken = Path.Combine(Dir, "LevelData", "two.json");
        Frames(1);
        File.WriteAllText(taken, "{}");
        Game.Instance.SaveLevelFile("two", taken);
        ToPanel();
        Click(Scenes.MyLevelBtn);
        Loaded("MyLevel");
        Click(Scenes.MyLevel.CreateLevelBtn);
        Loaded("LevelEditor");
        var canvas = Scenes.Editor.Canvas;
        // Saving a new editor level under the taken name leaves the file's {} content in place and
        // sets no open level name.
        Click(canvas.SaveBtn);
        canvas.FileNameInput.text = "two";
        Click(canvas.SubmitBtn);
        Assert.Equal("{}", File.ReadAllText(taken));
        Assert.Null(Game.Instance.OpenMyLevelName);

        // Importing an outside file also named two.json leaves the registered file unchanged, and
        // the list still holds a single level. Choose(null) clears the picked file after each
        // import.
        var outside = Path.Combine(Dir, "two.json");
        File.WriteAllText(outside, "{\"new\":1}");
        SaveDialog.Choose(outside);
        Game.Instance.ImportLevel();
        SaveDialog.Choose(null);
        Assert.Equal("{}", File.ReadAllText(taken));
        Assert.Single(Game.Instance.GetMyLevelData());

        // A file named two.old.json is not copied into LevelData either.
        var sameName = Path.Combine(Dir, "two.old.json");
        File.WriteAllText(sameName, "{}");
        SaveDialog.Choose(sameName);
        Game.Instance.ImportLevel();
        SaveDialog.Choose(null);
        Assert.False(File.Exists(Path.Combine(Dir, "LevelData", "two.old.json")));
    }

    [Fact]
    public void ABrickForOneCharacterIgnoresTheOther()
    {
        // up is captured inside the build callback. With Rect placed beside it, up stays at y -2
        // after a second. With Circle at the same spot and Rect moved away, up rises above -1.9.
        UpBrick up = null;
        PlayLevel(2, 2, l =>
        {
            up = Brick<UpBrick>(-3, -2);
            up.PlayerName = "Circle";
            Put(l.Rect, -2.64f, -1.36f);
        });
        Run(1f);
        Assert.Equal(-2f, up.transform.position.y);
        Put(Scenes.Level.Circle, -2.64f, -1.36f);
        Put(Scenes.Level.Rect, 3, 3);
        Run(1f);
        Assert.True(up.transform.position.y > -1.9f);
    }

    [Fact]
    public void TheTenthTipMarkIsNumberedWithTwoDigits()
    {
        GameTip[] tips = null;
        // Eleven tips for Circle are spaced 0.7 apart along y 3. Two presses of H show ten marks:
        // the tenth uses two digit sprites, 1 and 0, while the ninth leaves Sprite0 empty.
        PlayLevel(2, 2, l => tips = Enumerable.Range(0, 11).Select(i => Tip(l, "Circle", -4 + i * 0.7f, 3)).ToArray());
        Press(KeyCode.H);
        Press(KeyCode.H);
        Assert.Equal(10, tips.Count(t => t.TipImg.activeSelf));
        Assert.Equal("1_Circle", tips[9]._Sprite0.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("0_Circle", tips[9]._Sprite1.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Null(tips[8]._Sprite0.GetComponent<SpriteRenderer>().sprite);
        // Circle moved onto the first tip, then H again, renumbers the marks: the tenth now reads
        // 9 with one digit.
        Put(Scenes.Level.Circle, tips[0].transform.position.x, 3.1f);
        Frames(2);
        Press(KeyCode.H);
        Assert.Equal("9_Circle", tips[9]._Sprite1.GetComponent<SpriteRenderer>().sprite.name);
        Assert.Null(tips[9]._Sprite0.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void TheSameMusicIsNotRestartedAndTheMenuSliderStopsAtItsEnds()
    {
        PlayLevel(2, 2);
        var music = AudioControl.Instance.Audio_Music;
        int plays = music.played.Count;
        // Asking for a clip that is already playing adds no entry to played.
        AudioControl.Instance.PlayMusic("bgm_banzhuo");
        Assert.Equal(plays, music.played.Count);

        // Esc opens the menu and three Downs reach the music slider. Right stops at 1 and twelve
        // Lefts stop at 0, which is stored in PlayerPrefs under MusicVolumn.
        Press(KeyCode.Escape);
        for (int i = 0; i < 3; i++) Press(KeyCode.DownArrow);
        Press(KeyCode.RightArrow);
        Assert.Equal(1f, AudioControl.Instance.Slider_Music.value);
        for (int i = 0; i < 12; i++) Press(KeyCode.LeftArrow);
        Assert.Equal(0f, AudioControl.Instance.Slider_Music.value);
        Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolumn"));
    }
}

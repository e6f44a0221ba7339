using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What the user picks in the open or save dialog: the Comdlg32 stand-in reads it from the process environment.</summary>
public static class SaveDialog
{
    [DllImport("libc")] static extern int setenv(string name, string value, int overwrite);
    [DllImport("libc")] static extern int unsetenv(string name);

    /// <summary>The file chosen in the dialog; null cancels it.</summary>
    public static void Choose(string path)
    {
        // Null removes the variable, so the next dialog reports a cancel; any other path replaces
        // an earlier choice because setenv is called with overwrite 1. A choice stays set until
        // changed, so a test that picks a file resets it afterwards.
        if (path == null) unsetenv("COMDLG32_CHOSEN_FILE"); else setenv("COMDLG32_CHOSEN_FILE", path, 1);
    }
}

public class CustomLevelTests : Play
{

    string LevelFile(string name) => Path.Combine(Dir, "LevelData", name + ".json");
    /// <summary>
    /// The saved-level entries in child order, which the assertions expect to match the order of
    /// saving.
    /// </summary>
    static MyLevelItem[] Items => Scenes.MyLevel.MyLevelContainer.GetComponentsInChildren<MyLevelItem>();
    static Button Btn(string name) => Scenes.Editor.Btns[name];

    /// <summary>
    /// Goes from the level panel to the saved-level list and waits until the MyLevel scene has
    /// loaded.
    /// </summary>
    void ToMyLevel()
    {
        ToPanel();
        Click(Scenes.MyLevelBtn);
        Loaded("MyLevel");
    }

    /// <summary>Clicks with the mouse at a point of the world.</summary>
    static void ClickAt(float x, float y)
    {
        // Press and release fall in separate frames, so the button-down and button-up are each
        // reported in a frame of their own.
        EngineHost.MouseMove(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)));
        EngineHost.MouseDown(0);
        Frames(1);
        EngineHost.MouseUp(0);
        Frames(1);
    }

    /// <summary>
    /// Holds two characters of types 0 and 1 with one end each, three bricks of types 0, 1 and 5,
    /// and scene size 5. In J22 the type 1 brick loads as an UpBrick. Export is expected to
    /// reproduce this string character for character.
    /// </summary>
    const string TwoCharacters = "{\"Npcs\":[{\"type\":0,\"x\":-2,\"y\":1},{\"type\":1,\"x\":-3,\"y\":1}],\"Ends\":[{\"type\":0,\"x\":2,\"y\":1},{\"type\":1,\"x\":3,\"y\":1}]," +
        "\"Bricks\":[{\"type\":0,\"npcID\":0,\"x\":0,\"y\":0,\"endY\":2.4},{\"type\":1,\"npcID\":0,\"x\":1,\"y\":0,\"endY\":2.4},{\"type\":5,\"npcID\":0,\"x\":-1,\"y\":0,\"endY\":2.4}],\"SceneSize\":5}";

    void Saved(string name, string json)
    {
        // Waits a frame, then writes the level file directly and registers it under the given
        // name.
        Frames(1);
        File.WriteAllText(LevelFile(name), json);
        Game.Instance.SaveLevelFile(name, LevelFile(name));
    }

    [Fact]
    public void J20_MyLevelsListsTheIndexAfterARestartDeletesAndGoesBack()
    {
        Saved("first", TwoCharacters);
        Saved("second", TwoCharacters);
        Restart();
        ToMyLevel();
        // After Restart the list is rebuilt from saved data, in the order of saving.
        Assert.Equal(new[] { "first", "second" }, Items.Select(i => i.LevelName.text));
        // Two frames pass before the list shows the delete. The file and its GameData.json entry
        // are removed as well.
        Click(Items[0].DelBtn);
        Frames(2);
        Assert.Equal(new[] { "second" }, Items.Select(i => i.LevelName.text));
        Assert.False(File.Exists(LevelFile("first")));
        Assert.DoesNotContain("first", File.ReadAllText(Path.Combine(Dir, "GameData.json")));
        // Escape and the Back button both lead back to the level panel.
        Press(KeyCode.Escape);
        Loaded("LevelPanel");
        Click(Scenes.MyLevelBtn);
        Loaded("MyLevel");
        Click(Scenes.MyLevel.Btn_Back);
        Loaded("LevelPanel");
    }

    [Fact]
    public void J21_TheEditorPlacesBricksCharactersAndEndsAndSavesTheLevel()
    {
        ToMyLevel();
        Click(Scenes.MyLevel.CreateLevelBtn);
        Loaded("LevelEditor");
        var ed = Scenes.Editor.Editor;
        int Bricks() => ed.LevelContainer.transform.childCount;

        // A click at (0.5, 0.3) places the Default brick at (0, 0). Neither a second click at
        // (0.6, 0.4) nor one at (0.5, 4.5) adds another brick.
        Click(Btn("Default"));
        ClickAt(0.5f, 0.3f);
        Assert.Equal(1, Bricks());
        Assert.Equal(new Vector3(0, 0, 0), ed.LevelContainer.transform.GetChild(0).position);
        ClickAt(0.6f, 0.4f);
        ClickAt(0.5f, 4.5f);
        Assert.Equal(1, Bricks());
        Click(Btn("Up"));
        ClickAt(1.2f, 0.3f);
        Assert.Equal(2, Bricks());
        // In the editor an Up brick has no UpBrick behaviour; J22 shows that it gains one when the
        // level is played.
        Assert.Null(ed.LevelContainer.transform.GetChild(1).GetComponent<UpBrick>());
        Click(Btn("Hide"));
        ClickAt(-3.2f, 0.3f);

        // Item 1 of the Npc drop list selects the Circle character; the end placed next targets
        // Rect.
        Click(Btn("Npc"));
        Assert.True(Btn("Npc").GetComponent<DropList>().BricksGroup.activeSelf);
        Click(Btn("Npc").GetComponent<DropList>().Items[1].GetComponent<Button>());
        ClickAt(-3, 1);
        Click(Btn("End"));
        ClickAt(3, 1);
        Assert.Equal("Circle", ed.NpcContainer.transform.GetChild(0).tag);
        Assert.Equal("Rect", ed.EndContainer.transform.GetChild(0).GetComponent<End>().TargetName);
        Run(2f);
        Assert.True(ed.LevelContainer.transform.GetChild(2).gameObject.activeSelf); // a character on a hide brick does not hide it in the editor

        // The eraser removes the Hide and Up bricks by clicking their cells, then the end at (3,
        // 1), which leaves only the first brick.
        Click(Btn("Eraser"));
        ClickAt(-3.2f, 0.3f);
        ClickAt(1.2f, 0.3f);
        Assert.Equal(1, Bricks());
        ClickAt(3, 1);
        Assert.Equal(0, ed.EndContainer.transform.childCount);

        // The slider is set while the mouse button is held. After the release, the camera size is
        // 4 and RangeLeftTop has moved down.
        float top = ed.RangeLeftTop.position.y;
        EngineHost.MouseDown(0);
        ed._slider.value = 4;
        EngineHost.MouseUp(0);
        Frames(1);
        Assert.Equal(4f, ed.mainCamera.orthographicSize);
        Assert.True(ed.RangeLeftTop.position.y < top);

        // the mouse released while the save page is open is up when the page closes
        EngineHost.MouseDown(0);
        Frames(1);
        Click(Scenes.Editor.Canvas.SaveBtn);
        EngineHost.MouseUp(0);
        Frames(1);
        Click(Scenes.Editor.Canvas.CancelBtn);
        // After the save page is cancelled, choosing Default and moving the mouse places nothing,
        // so the brick count stays 1.
        Click(Btn("Default"));
        EngineHost.MouseMove(Camera.main.WorldToScreenPoint(new Vector3(-0.5f, -0.3f, 0)));
        Frames(1);
        Assert.Equal(1, Bricks());

        // The first save opens the name panel. Submitting writes mine.json with SceneSize 4 from
        // the zoom, the Circle character as type 1 and the one remaining brick, and shows the
        // success alert.
        Click(Scenes.Editor.Canvas.SaveBtn);
        Assert.True(Scenes.Editor.Canvas.SavePanel.activeSelf);
        Scenes.Editor.Canvas.FileNameInput.text = "mine";
        Click(Scenes.Editor.Canvas.SubmitBtn);
        var level = JsonMapper.ToObject(File.ReadAllText(LevelFile("mine")));
        Assert.Equal("4", level["SceneSize"].ToString());
        Assert.Equal("1", level["Npcs"].Cast<JsonData>().Single()["type"].ToString());
        Assert.Single(level["Bricks"].Cast<JsonData>());
        Assert.Equal("保存成功", DialogUI.Instance._AlertText.text);

        Click(Btn("Default"));
        ClickAt(-0.5f, -0.3f);
        // Once the level has a name, Save writes straight to the same file without the panel, now
        // with two bricks.
        Click(Scenes.Editor.Canvas.SaveBtn);
        Assert.False(Scenes.Editor.Canvas.SavePanel.activeSelf);
        Assert.Equal(2, JsonMapper.ToObject(File.ReadAllText(LevelFile("mine")))["Bricks"].Cast<JsonData>().Count());

        // Quitting lists the level, and editing it reloads both bricks and the saved camera size.
        Click(Scenes.Editor.Canvas.QuitBtn);
        Loaded("MyLevel");
        Assert.Equal("mine", Items.Single().LevelName.text);
        Click(Items[0].EditBtn);
        Loaded("LevelEditor");
        Assert.Equal(2, Scenes.Editor.Editor.LevelContainer.transform.childCount);
        Assert.Equal(4f, Camera.main.orthographicSize);
    }

    [Fact]
    public void J22_ACustomLevelIsPlayedAndBothCharactersMustBeHome()
    {
        Saved("two", TwoCharacters);
        ToMyLevel();
        // Run opens the level in the editor scene in play mode: the editing canvas is hidden and
        // the HUD shows the game.
        Click(Items[0].RunBtn);
        Loaded("LevelEditor");
        var ed = Scenes.Editor.Editor;
        Assert.False(Scenes.Editor.Canvas.gameObject.activeSelf);
        Assert.NotNull(ed.LevelContainer.transform.GetChild(1).GetComponent<UpBrick>());
        Assert.True(HUDControl.Instance.Gameing.activeSelf);
        var rect = ed.NpcContainer.transform.GetChild(0).gameObject;
        var circle = ed.NpcContainer.transform.GetChild(1).gameObject;
        // The right arrow turns Rect's body clockwise, so its rotation becomes negative.
        Press(KeyCode.RightArrow);
        Assert.True(rect.GetComponent<Rigidbody2D>().rotation < 0);

        // Rect alone at its end does not finish the level. Once Circle reaches its end too, the
        // pass page shows within 1.5 s, and Return reloads the LevelEditor scene.
        Touch(ed.EndContainer.transform.GetChild(0).GetComponent<End>(), rect);
        Run(1.5f);
        Assert.False(Game.OverPageState);
        Touch(ed.EndContainer.transform.GetChild(1).GetComponent<End>(), circle);
        Run(1.5f);
        Assert.True(OverPage.Instance.PassPage.activeSelf);
        Press(KeyCode.Return);
        Loaded("LevelEditor");
        Assert.Empty(EngineHost.Errors);
    }

    [Fact]
    public void J23_ExportAndImportGoThroughTheFileDialogsAndACancelDoesNothing()
    {
        Saved("two", TwoCharacters);
        ToMyLevel();
        var outside = Path.Combine(Dir, "exported");
        // With the dialog cancelled, export writes nothing. With a path chosen, it writes the
        // level unchanged to that path plus .json.
        SaveDialog.Choose(null);
        Click(Items[0].ExportBtn);
        Assert.False(File.Exists(outside + ".json"));
        SaveDialog.Choose(outside);
        Click(Items[0].ExportBtn);
        Assert.Equal(TwoCharacters, File.ReadAllText(outside + ".json"));

        SaveDialog.Choose(null);
        // A cancelled import leaves the single entry. Importing the exported file lists it under
        // its file name after "two", copies it into LevelData and records it in GameData.json.
        Click(Scenes.MyLevel.ImportBtn);
        Assert.Single(Items);
        SaveDialog.Choose(outside + ".json");
        Click(Scenes.MyLevel.ImportBtn);
        Frames(2);
        // Reset right away so that later dialogs cancel.
        SaveDialog.Choose(null);
        Assert.Equal(new[] { "two", "exported" }, Items.Select(i => i.LevelName.text));
        Assert.Equal(TwoCharacters, File.ReadAllText(LevelFile("exported")));
        Assert.Contains("exported", File.ReadAllText(Path.Combine(Dir, "GameData.json")));
    }
}

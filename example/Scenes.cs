// The scenes beyond the first, as their scene files would build them: the start registers them with the
// stand-in, so that loading a scene builds it, and the tests reuse them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static GameBuilder;

/// <summary>
/// Each static field below is overwritten by its scene's builder, so it points at the most recently
/// built instance.
/// </summary>
public static class Scenes
{
    public static HomeControl Home;
    public static LevelControl Panel;
    public static Button MyLevelBtn;
    public static MyLevelScript MyLevel;
    public static LevelScene Level;
    public static EditorScene Editor;

    /// <summary>
    /// Loading a name from EngineHost.Scenes runs its builder. Level_1 to Level_46 share one layout
    /// with Rect and Circle, and Level_0 has its own.
    /// </summary>
    public static void Register()
    {
        EngineHost.Scenes["Home"] = BuildHome;
        EngineHost.Scenes["LevelPanel"] = BuildPanel;
        EngineHost.Scenes["MyLevel"] = BuildMyLevel;
        EngineHost.Scenes["LevelEditor"] = BuildEditor;
        // The lambda ignores i, so all 46 entries build the same scene, and each build replaces
        // Scenes.Level.
        for (int i = 1; i <= 46; i++) EngineHost.Scenes["Level_" + i] = () => Level = BuildLevel("Rect", "Circle");
        EngineHost.Scenes["Level_0"] = () => Level = BuildLevel0();
    }

    /// <summary>
    /// Searches the sprites loaded from Image/L0Sprite by name; First throws
    /// InvalidOperationException if none matches.
    /// </summary>
    public static Sprite Art(string name) => Resources.LoadAll<Sprite>("Image/L0Sprite").First(s => s.name == name);

    /// <summary>
    /// Tag equals the name, layer 9, placed at (x, y, 0), with a 0.48 square collider. Any name but
    /// Rect gets NPC_Circle, MCircle included.
    /// </summary>
    public static GameObject Npc(string name, float x, float y, Transform parent = null)
    {
        var go = Node(name, parent);
        go.tag = name;
        go.layer = 9;
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<Animator>();
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.48f, 0.48f);
        if (name == "Rect") go.AddComponent<NPC>(); else go.AddComponent<NPC_Circle>();
        return go;
    }

    /// <summary>
    /// Named End plus the target and tagged End, with a trigger collider; TargetName holds the
    /// character name it was made for.
    /// </summary>
    public static End EndOf(string target, float x, float y, Transform parent)
    {
        var go = Node("End" + target, parent);
        go.tag = "End";
        go.transform.position = new Vector3(x, y, 0);
        go.AddComponent<Rigidbody2D>();
        go.AddComponent<BoxCollider2D>().isTrigger = true;
        var end = go.AddComponent<End>();
        end.TargetName = target;
        return end;
    }

    /// <summary>The touch controls of a level scene.</summary>
    public static ControlPanel Controls()
    {
        // Built at the scene root; Container takes the screen size at build time.
        var cp = Node("ControlPanel").AddComponent<ControlPanel>();
        cp.Container = Node("Container", cp.transform);
        cp.Container.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        cp.MovePanel = Node("MovePanel", cp.transform);
        cp.MovePanelChild = Node("MovePanelChild", cp.MovePanel.transform);
        cp.MovePanelChild.AddComponent<RectTransform>();
        cp.ClickBtn = Node("ClickBtn", cp.transform);
        cp.SwitchPanel = Node("SwitchPanel", cp.transform);
        cp.SwitchPanel.AddComponent<RectTransform>();
        return cp;
    }

    /// <summary>
    /// The home camera carries HomeControl, and the two characters stand at x -1 and x 1.
    /// </summary>
    static void BuildHome()
    {
        var cam = MainCamera();
        Home = cam.gameObject.AddComponent<HomeControl>();
        var rect = Npc("Rect", -1, 0);
        var circle = Npc("Circle", 1, 0);
        Home.npcs = new List<GameObject> { rect, circle };
        // Six level nodes, Level0 to Level5, all built inactive.
        Home.Levels = Enumerable.Range(0, 6).Select(i => Node("Level" + i, null, false)).ToList();
        Home.SoundPanel = Node("SoundPanel");
        Home.Slider_Music = Add<Slider>("Slider_Music", Home.SoundPanel.transform);
        Home.Slider_Sound = Add<Slider>("Slider_Sound", Home.SoundPanel.transform);
        Home.ShowSoundPanelBtn = Button("SoundBtn", null);
        Home.CloseSoundPanelBtn = Button("CloseSoundBtn", Home.SoundPanel.transform);
        Home.StartGameBtn = Button("StartBtn", null);
        Home.LanguageBtn = Button("LanguageBtn", null);
        var language = Node("LanguageControl").AddComponent<LanguageControl>();
        // The title text is registered with LanguageControl under StayTunedFor; the language image
        // switches between the CnImg and EnImg sprites.
        language.texts.Add(LanguageText("Title", null, "StayTunedFor").GetComponent<LanguageText>());
        var img = Add<Image>("LanguageImg", null).gameObject.AddComponent<LanguageImg>();
        img.CnImg = Art("L0Sprite_0");
        img.EnImg = Art("L0Sprite_1");
        language.imgs.Add(img);
        var plot = Node("Plot_Home").AddComponent<Plot_Home>();
        plot.Rect = rect;
        plot.Circle = circle;
        plot.StartTip = Node("StartTip");
        plot.TabLanguage = Node("TabLanguage");
        plot.Logo = Node("Logo");
        plot.RectPosi = Node("RectPosi").transform;
        plot.RectPosi.position = new Vector3(0, 0, 0);   // where the roll-in ends: the stand-in has no physics to roll it
        plot.CirclePosi = Node("CirclePosi").transform;
        plot.CirclePosi.position = new Vector3(3, 2, 0);
        // Two title letters on layer 11 with colliders; ObjType is Start or Language.
        foreach (var type in new[] { "Start", "Language" })
        {
            var letter = Node("Title_" + type);
            letter.layer = 11;
            letter.AddComponent<BoxCollider2D>();
            letter.AddComponent<RigiTextScript>().ObjType = type;
        }
    }

    static void BuildPanel()
    {
        MainCamera();
        Panel = Node("LevelControl").AddComponent<LevelControl>();
        Panel.ScrollBg = Node("ScrollBg");
        Panel._scrollRect = Node("ScrollRect", Panel.ScrollBg.transform);
        // Level items are laid out in 200 by 200 grid cells.
        Panel._scrollRect.AddComponent<GridLayoutGroup>().cellSize = new Vector2(200, 200);
        Panel._scrollBar = Add<Scrollbar>("Scrollbar", null);
        Panel.LevelText = Add<Text>("LevelText", null);
        Panel.EnterLevelText = Add<Text>("EnterLevelText", null);
        Panel.MenuBtn = Button("MenuBtn", null);
        Panel.LoadLevelBtn = Button("LoadLevelBtn", null);
        Panel.DelDataBtn = Button("DelDataBtn", null);
        var item = Node("LevelItem").AddComponent<LevelScrollItem>();
        item.LevelText = Add<Text>("LevelText", item.transform);
        item.Img = Add<Image>("Img", item.transform);
        item.Bg = Add<Image>("Bg", item.transform);
        item.LevelBgImg = Add<Image>("LevelBgImg", item.transform);
        Panel.LevelPrefab = EngineHost.Prefab(item.gameObject);
        var panel = Panel;
        MyLevelBtn = Button("MyLevelBtn", null);
        // The delegate is bound to this build's LevelControl, so the button stays tied to it even
        // after a later build replaces Scenes.Panel.
        MyLevelBtn.onClick.AddListener(panel.LoadMyLevel);
    }

    static void BuildMyLevel()
    {
        MainCamera();
        MyLevel = Node("MyLevel").AddComponent<MyLevelScript>();
        MyLevel.ImportBtn = Button("ImportBtn", null);
        MyLevel.CreateLevelBtn = Button("CreateLevelBtn", null);
        MyLevel.Btn_Back = Button("Btn_Back", null);
        MyLevel.MyLevelContainer = Node("MyLevelContainer");
        var item = Node("MyLevelItem").AddComponent<MyLevelItem>();
        item.gameObject.AddComponent<RectTransform>();
        item.LevelName = Add<Text>("LevelName", item.transform);
        item.EditBtn = Button("EditBtn", item.transform);
        item.RunBtn = Button("RunBtn", item.transform);
        item.ExportBtn = Button("ExportBtn", item.transform);
        item.DelBtn = Button("DelBtn", item.transform);
        // The item is registered as a prefab, and MyLevel keeps the built item itself as its
        // template.
        EngineHost.Prefab(item.gameObject);
        MyLevel._myLevelItem = item;
    }

    /// <summary>
    /// Handles to one built level, filled by BuildLevel or BuildLevel0.
    /// </summary>
    public class LevelScene
    {
        public PlayerControl Player;
        public GameObject Rect, Circle;
        public End EndRect, EndCircle;
        public CameraControl Camera;
        public HistoryDataManage History;
        public GameTipControl Tips;
        public Transform EndContainer;
    }

    /// <summary>
    /// Characters start at x -2 and step 1 apart, and each end sits 3 to its right. For (Rect,
    /// Circle): Rect is at -2 with its end at 1, and Circle is at -1 with its end at 2. Each
    /// character goes into the player's list, and it and its end go into the history lists.
    /// </summary>
    static LevelScene BuildLevel(params string[] npcs)
    {
        var l = new LevelScene();
        Controls();
        var cam = MainCamera();
        l.Camera = cam.gameObject.AddComponent<CameraControl>();
        l.EndContainer = Node("EndContainer").transform;
        l.Player = Node("PlayerControl").AddComponent<PlayerControl>();
        l.Player.bgm = "bgm_banzhuo";
        l.History = Node("HistoryDataManage").AddComponent<HistoryDataManage>();
        float x = -2;
        foreach (var name in npcs)
        {
            var npc = Npc(name, x, 0);
            var end = EndOf(name, x + 3, 0, l.EndContainer);
            // Any name other than Rect fills the Circle slots.
            if (name == "Rect") { l.Rect = npc; l.EndRect = end; } else { l.Circle = npc; l.EndCircle = end; }
            l.Player.npcs.Add(npc);
            l.History.npcs.Add(npc.GetComponent<NPC>());
            l.History.ends.Add(end);
            x += 1;
        }
        l.Tips = Node("GameTipControl").AddComponent<GameTipControl>();
        l.Tips.TipImage = Art("L0Sprite_2");
        l.Tips.NoTipImage = Art("L0Sprite_3");
        return l;
    }

    public static Plot_L0 Plot0;

    static LevelScene BuildLevel0()
    {
        // With no names the loop adds nothing, so the player and history lists stay empty. The
        // characters and ends made below go only into the LevelScene and Plot_L0 fields.
        var l = BuildLevel();
        // Rect at x -4 and Circle at x -5, with their ends at 3 and 4.
        l.Rect = Npc("Rect", -4, 0);
        l.Circle = Npc("Circle", -5, 0);
        l.EndRect = EndOf("Rect", 3, 0, l.EndContainer);
        l.EndCircle = EndOf("Circle", 4, 0, l.EndContainer);
        var p = Plot0 = Node("Plot_L0").AddComponent<Plot_L0>();
        l.Player.AdoptObj = p;
        l.Player.NoGameOver = true;
        l.Player.HaveGameStartGuide = true;
        p.Rect = l.Rect;
        p.Circle = l.Circle;
        p.MCircle = Node("MCircle");
        // Gives each public field declared on Plot_L0 itself a fresh root object named after the
        // field. GameObject, Transform, Image and Animator fields get a matching node or
        // component, and fields of other types keep their values. The DeclaringType test skips
        // inherited fields.
        foreach (var f in typeof(Plot_L0).GetFields().Where(f => f.DeclaringType == typeof(Plot_L0)))
        {
            if (f.FieldType == typeof(GameObject)) f.SetValue(p, Node(f.Name));
            else if (f.FieldType == typeof(Transform)) f.SetValue(p, Node(f.Name).transform);
            else if (f.FieldType == typeof(Image)) f.SetValue(p, Add<Image>(f.Name, null));
            else if (f.FieldType == typeof(Animator)) f.SetValue(p, Add<Animator>(f.Name, null));
        }
        // These Transform fields are created by the loop above, so this step must come after it.
        p.RectAfterBoomPosi.position = new Vector3(-1, 0, 0);
        p.CircleAfterBoomPosi.position = new Vector3(-2, 0, 0);
        return l;
    }

    /// <summary>
    /// Btns maps each tool button name, such as Up or Eraser, to its Button.
    /// </summary>
    public class EditorScene
    {
        public LevelEditor Editor;
        public LevelEditorCanvas Canvas;
        public Dictionary<string, Button> Btns = new Dictionary<string, Button>();
        public Button EraserBtn;
    }

    /// <summary>A prefab brick of the editor: an EditBrick with the kind's script when it has one.</summary>
    static GameObject EditorBrick<T>(string name) where T : Component
    {
        var go = Node(name);
        go.tag = "Brick";
        go.AddComponent<BoxCollider2D>().size = new Vector2(0.72f, 0.48f);
        var sprite = Add<SpriteRenderer>("Sprite", go.transform).gameObject;
        // The offset is half of the 0.72 by 0.48 size, so the collider spans from the object's
        // origin to (0.72, 0.48) instead of being centred on it.
        go.GetComponent<BoxCollider2D>().offset = new Vector2(0.36f, 0.24f);
        var edit = go.AddComponent<EditBrick>();
        edit._img = Add<Image>("Img", go.transform);
        if (typeof(T) != typeof(EditBrick))
        {
            var b = go.AddComponent(typeof(T)) as Brick;
            b._Sprite = sprite;
            // The brick script is also linked on EditBrick by its kind, and a HideBrick gets the
            // sprite child as its obj.
            if (b is UpBrick up) edit._upBrick = up;
            if (b is DownBrick down) edit._downBrick = down;
            if (b is MoveBrick move) edit._moveBrick = move;
            if (b is HideBrick hide) hide.obj = sprite;
        }
        return EngineHost.Prefab(go);
    }

    static void BuildEditor()
    {
        var e = Editor = new EditorScene();
        var cam = MainCamera();
        var player = Node("PlayerControl").AddComponent<PlayerControl>();
        player.bgm = "bgm_banzhuo";
        Node("HistoryDataManage").AddComponent<HistoryDataManage>();
        Node("GameTipControl").AddComponent<GameTipControl>();
        var ed = e.Editor = Node("LevelEditor").AddComponent<LevelEditor>();
        ed.mainCamera = cam;
        ed.LevelContainer = Node("LevelContainer");
        ed.NpcContainer = Node("NpcContainer");
        ed.EndContainer = Node("EndContainer");
        ed.RangeLeftTop = Node("RangeLeftTop").transform;
        ed.RangeLeftDown = Node("RangeLeftDown").transform;
        ed.RangeRightTop = Node("RangeRightTop").transform;
        ed.RangeRightDown = Node("RangeRightDown").transform;
        // One prefab per brick list; the left, right and move lists all use MoveBrick.
        ed.BricksDefault.Add(EditorBrick<EditBrick>("BrickDefault"));
        ed.BricksUp.Add(EditorBrick<UpBrick>("BrickUp"));
        ed.BricksDown.Add(EditorBrick<DownBrick>("BrickDown"));
        ed.BricksLeft.Add(EditorBrick<MoveBrick>("BrickLeft"));
        ed.BricksRight.Add(EditorBrick<MoveBrick>("BrickRight"));
        ed.BricksHide.Add(EditorBrick<HideBrick>("BrickHide"));
        ed.BricksMove.Add(EditorBrick<MoveBrick>("BrickMove"));
        // Character and end prefabs for all three characters; by Npc's rule, MCircle gets
        // NPC_Circle.
        ed.Npc_Rect = EngineHost.Prefab(Npc("Rect", 0, 0));
        ed.Npc_Circle = EngineHost.Prefab(Npc("Circle", 0, 0));
        ed.Npc_MCircle = EngineHost.Prefab(Npc("MCircle", 0, 0));
        ed.End_Rect = EngineHost.Prefab(EndOf("Rect", 0, 0, null).gameObject);
        ed.End_Circle = EngineHost.Prefab(EndOf("Circle", 0, 0, null).gameObject);
        ed.End_MCircle = EngineHost.Prefab(EndOf("MCircle", 0, 0, null).gameObject);
        ed._CurrentBrick = Add<SpriteRenderer>("CurrentBrick", null).gameObject;
        var current = ed._CurrentBrick.AddComponent<CurrentBrick>();
        ed._PlayerControl = player;
        ed._slider = Add<Slider>("ZoomSlider", null);
        // The zoom slider runs from 3 to 8.
        ed._slider.minValue = 3;
        ed._slider.maxValue = 8;
        var c = e.Canvas = Node("LevelEditorCanvas").AddComponent<LevelEditorCanvas>();
        c._LevelEditor = ed;
        c._CurrentBrick = current;
        // Each tuple holds a button name, the drop type, TypeValue and NpcID. Bricks take
        // TypeValue 0 to 6 from Default to Move, Npc and End take 0, Eraser has an empty type and
        // -1, and NpcID is 0 throughout.
        foreach (var (name, type, value, npc) in new[] { ("Npc", "Npc", 0, 0), ("End", "End", 0, 0), ("Default", "Brick", 0, 0), ("Up", "Brick", 1, 0),
                     ("Down", "Brick", 2, 0), ("Left", "Brick", 3, 0), ("Right", "Brick", 4, 0), ("Hide", "Brick", 5, 0), ("Move", "Brick", 6, 0), ("Eraser", "", -1, 0) })
        {
            var btn = Button(name + "_Btn", c.transform);
            var item = btn.gameObject.AddComponent<ListItem>();
            item._img = btn.GetComponent<Image>();
            var drop = btn.gameObject.AddComponent<DropList>();
            drop._CurrentBrick = current;
            drop.SelectBrick = btn.GetComponent<Image>();
            drop.type = type;
            drop.TypeValue = value;
            drop.NpcID = npc;
            c.Btns.Add(btn);
            // A repeated name would overwrite its entry here, while c.Btns would keep both
            // buttons.
            e.Btns[name] = btn;
        }
        // The character and end buttons drop a list of the three characters.
        foreach (var name in new[] { "Npc", "End" })
        {
            // DropBtn is the tool button itself, and the group of three items, with Index 0 to 2,
            // is a child of the canvas.
            var drop = e.Btns[name].GetComponent<DropList>();
            drop.BricksGroup = Node(name + "Group", c.transform);
            drop.DropBtn = drop.GetComponent<Button>();
            for (int i = 0; i < 3; i++)
            {
                var sub = Button(name + "Item" + i, drop.BricksGroup.transform);
                var li = sub.gameObject.AddComponent<ListItem>();
                li._img = sub.GetComponent<Image>();
                li.Index = i;
                drop.Items.Add(li);
            }
        }
        // These slots read e.Btns by the names in the tuple list, so a missing name throws
        // KeyNotFoundException.
        c.Npc_Btn = e.Btns["Npc"]; c.End_Btn = e.Btns["End"]; c.BrickDefault_Btn = e.Btns["Default"];
        c.BrickUp_Btn = e.Btns["Up"]; c.BrickDown_Btn = e.Btns["Down"]; c.BrickLeft_Btn = e.Btns["Left"];
        c.BrickRight_Btn = e.Btns["Right"]; c.BrickHide_Btn = e.Btns["Hide"]; c.BrickMove_Btn = e.Btns["Move"];
        c.Eraser = e.Btns["Eraser"];
        c.SaveBtn = Button("SaveBtn", c.transform);
        c.QuitBtn = Button("QuitBtn", c.transform);
        c.SavePanel = Node("SavePanel", c.transform);
        c.FileNameInput = Add<InputField>("FileNameInput", c.SavePanel.transform);
        c.SubmitBtn = Button("SubmitBtn", c.SavePanel.transform);
        c.CancelBtn = Button("CancelBtn", c.SavePanel.transform);
        // BricksRange is a root object, not a child of the canvas.
        c.BricksRange = Node("BricksRange");
    }
}

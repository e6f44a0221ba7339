// The host's part of the first scene: the objects its scene file holds, with the inspector fields filled.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds scene objects in code: each helper creates a fresh GameObject, optionally parented, and
/// fills the fields that a scene file would set in the inspector.
/// </summary>
public static class GameBuilder
{
    /// <summary>
    /// With no parent, the new object sits at the scene root.
    /// </summary>
    public static GameObject Node(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // SetParent with false keeps the local position, rotation and scale, so the object lands
        // at its parent's origin instead of keeping a world position.
        if (parent != null) go.transform.SetParent(parent, false);
        // With active false, the object is off before any component is added, so Awake of
        // components added later waits until it is activated.
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent, bool active = true) where T : Component =>
        Node(name, parent, active).AddComponent<T>();

    public static Button Button(string name, Transform parent)
    {
        // A button is an Image and a Button on the same new object.
        var b = Add<Image>(name, parent).gameObject.AddComponent<Button>();
        return b;
    }

    /// <summary>A text that shows the language text of a key (an empty key for texts set by code).</summary>
    public static Text LanguageText(string name, Transform parent, string key = "")
    {
        var t = Add<Text>(name, parent);
        // The key is stored on a LanguageText placed on the same object as the Text.
        t.gameObject.AddComponent<LanguageText>().Key = key;
        return t;
    }

    public static Camera MainCamera()
    {
        var cam = Add<Camera>("Main Camera", null);
        // Camera.main looks up this tag, so any scene that relies on Camera.main needs a camera
        // built here.
        cam.tag = "MainCamera";
        return cam;
    }

    /// <summary>Starts the game as a fresh process: the data paths point at a folder, the first scene is built
    /// and the others are registered.</summary>
    public static void Start(string dataFolder)
    {
        // The host is reset first, so the first scene is built into the fresh host; the other
        // scenes are registered after it and built on later loads.
        EngineHost.Reset(dataFolder);
        BuildFirstScene();
        Scenes.Register();
    }

    public static void BuildFirstScene()
    {
        // Everything the game keeps across scenes hangs under this one root, which carries
        // DontDestroy.
        var root = Node("DontDestroy").transform;
        root.gameObject.AddComponent<DontDestroy>();
        Node("Game", root).AddComponent<Game>();

        var hudNode = Node("HUDControl", root);
        var panel = Node("Panel", hudNode.transform);
        var audio = Add<AudioControl>("AudioControl", root);
        // AudioControl holds both sliders, but they live on the menu panel, and the Music and
        // Sound menu buttons reuse them.
        audio.Audio_Music = Add<AudioSource>("Audio_Music", audio.transform);
        audio.Audio_Sound = Add<AudioSource>("Audio_Sound", audio.transform);
        audio.Slider_Music = Add<Slider>("Slider_Music", panel.transform);
        audio.Slider_Sound = Add<Slider>("Slider_Sound", panel.transform);

        Add<LoadingUI>("LoadingUI", root);

        // HUDControl is the last script of its object tree, as it hides the parts whose scripts start first.
        var gameing = Node("Gameing", hudNode.transform);
        var timer = Add<Text>("GameTimer", gameing.transform).gameObject.AddComponent<GameTimer>();
        var hud = hudNode.AddComponent<HUDControl>();
        hud.Panel = panel;
        hud.Gameing = gameing;
        hud.MenuBtn = Button("MenuBtn", hud.Gameing.transform);
        hud.ResetBtn = Button("ResetBtn", hud.Gameing.transform);
        hud.TipBtn = Button("TipBtn", hud.Gameing.transform);
        hud.TipCountText = Add<Text>("TipCountText", hud.TipBtn.transform);
        hud.HistoryBtn = Button("HistoryBtn", hud.Gameing.transform);
        hud.HistoryCountText = Add<Text>("HistoryCountText", hud.HistoryBtn.transform);
        hud._GameTimer = timer;
        hud._LevelText = Add<Text>("LevelText", hud.Gameing.transform);
        hud.Btn_CloseMenu = Button("Btn_CloseMenu", panel.transform);
        // Eight menu buttons are made in this order; each gets a LanguageText keyed by its own
        // name and an EventName with the same word.
        foreach (var name in new[] { "Continue", "Reset", "ChooseLevel", "Music", "Sound", "Language", "Home", "Exit" })
        {
            var btn = Button("Btn_" + name, panel.transform).gameObject.AddComponent<MenuBtn>();
            btn._text = LanguageText("Text", btn.transform, name);
            btn.EventName = name;
            // Only Music and Sound get a slider: Music takes audio.Slider_Music, and the other six
            // get null.
            btn._slider = name == "Music" ? audio.Slider_Music : name == "Sound" ? audio.Slider_Sound : null;
            hud.Btns.Add(btn);
        }
        // These indices follow the array order: 0 Continue, 2 ChooseLevel, 3 Music, 4 Sound, 5
        // Language, 6 Home. Reset (1) and Exit (7) are reached only through Btns. Reordering the
        // array, or Btns already holding items, shifts them.
        hud.Btn_Continue = hud.Btns[0].gameObject;
        hud.Btn_ChooseLevel = hud.Btns[2].gameObject;
        hud.Btn_Music = hud.Btns[3].gameObject;
        hud.Btn_Audio = hud.Btns[4].gameObject;
        hud.Bnt_Language = hud.Btns[5].gameObject;
        hud.Btn_Home = hud.Btns[6].gameObject;

        var dialog = Add<DialogUI>("DialogUI", root);
        var d = dialog.transform;
        // The alert starts inactive, while the confirm and dialog parts below start active.
        dialog._Alert = Add<Image>("Alert", d, false).gameObject;
        dialog._AlertText = LanguageText("AlertText", dialog._Alert.transform);
        dialog._Confirm = Node("Confirm", d);
        dialog._ConfirmText = LanguageText("ConfirmText", dialog._Confirm.transform);
        dialog.BtnContainer = Node("BtnContainer", dialog._Confirm.transform);
        dialog.BtnContainer.AddComponent<RectTransform>();
        dialog.ConfirmSuccessBtn = Button("ConfirmSuccessBtn", dialog.BtnContainer.transform);
        dialog.ConfirmFailBtn = Button("ConfirmFailBtn", dialog.BtnContainer.transform);
        // Only the two confirm button labels carry keys; the alert, confirm and dialog texts keep
        // empty keys for code to fill.
        dialog._ConfirmBtnText = LanguageText("ConfirmBtnText", dialog.ConfirmSuccessBtn.transform, "Confirm");
        dialog._CancelBtnText = LanguageText("CancelBtnText", dialog.ConfirmFailBtn.transform, "Cancel");
        dialog.VideoImg = Node("VideoImg", dialog._Confirm.transform);
        dialog._DialogContainer = Node("DialogContainer", d);
        // The container takes the screen size at build time, and nothing here updates it after a
        // resize.
        dialog._DialogContainer.AddComponent<RectTransform>().sizeDelta = new Vector2(Screen.width, Screen.height);
        dialog._Dialog = Node("Dialog", dialog._DialogContainer.transform);
        dialog._Dialog.AddComponent<RectTransform>();
        dialog._DialogBg = Add<Image>("DialogBg", dialog._Dialog.transform).gameObject;
        dialog.DialogImgContainer = Node("DialogImgContainer", dialog._DialogBg.transform);
        dialog.DialogImgContainer.AddComponent<RectTransform>();
        dialog.DialogImg = Add<Image>("DialogImg", dialog.DialogImgContainer.transform);
        dialog.DialogTextContainer = Node("DialogTextContainer", dialog._DialogBg.transform);
        dialog.DialogTextContainer.AddComponent<RectTransform>();
        dialog.DialogText = LanguageText("DialogText", dialog.DialogTextContainer.transform);
        dialog._DialogContinueBtn = Button("DialogContinueBtn", dialog._DialogContainer.transform);
        dialog._DialogSkipBtn = Button("DialogSkipBtn", dialog._DialogContainer.transform);

        var history = Add<HistoryControl>("HistoryControl", root);
        history.HistoryCanvas = Node("HistoryCanvas", history.transform);
        history.OverHistoryBtn = Button("OverHistoryBtn", history.HistoryCanvas.transform);
        history.PreBtn = Button("PreBtn", history.HistoryCanvas.transform);
        history.NextBtn = Button("NextBtn", history.HistoryCanvas.transform);

        var over = Add<OverPage>("OverPage", root);
        over.PassPage = Node("PassPage", over.transform);
        over.FailPage = Node("FailPage", over.transform);
        over.TimeText = Add<Text>("TimeText", over.transform);
        over.NextBtn = Button("NextBtn", over.transform);
        over.BackBtn = Button("BackBtn", over.transform);

        Add<AdvControl>("AdvControl", root);
        Add<SpriteRenderer>("FollowBrick", root).gameObject.AddComponent<FollowBrick>();

        // The camera and Main sit at the scene root, outside DontDestroy, and are built last.
        MainCamera();
        Node("Main").AddComponent<Main>();
    }
}

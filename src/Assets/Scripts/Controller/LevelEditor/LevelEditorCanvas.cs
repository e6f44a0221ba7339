/*
 * Drives the level editor's tool palette and its save flow. Start either hides the whole editor UI
 * when Game.IsEdit is false, or wires every button in Btns to ClickBtn along with the save, quit,
 * submit and cancel handlers. ClickBtn keeps a single selected palette button: it collapses the
 * previous one's DropList, then copies the new button's NpcID, type, TypeValue and ListItem sprite
 * into _CurrentBrick. Saving overwrites the level named in Game.Instance.OpenMyLevelName, or, when
 * there is none, opens a panel for a new file name; Game.LevelEditSavePage mirrors whether that
 * panel is open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelEditorCanvas : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so other scripts can reach the canvas; if a second instance wakes, it
    /// replaces this reference.
    /// </summary>
    public static LevelEditorCanvas Instance;
    [Header("关卡脚本")]
    public LevelEditor _LevelEditor;

    [Header("玩家")]
    public Button Npc_Btn;

    [Header("终点")]
    public Button End_Btn;

    [Header("普通砖块")]
    public Button BrickDefault_Btn;

    [Header("向上砖块")]
    public Button BrickUp_Btn;

    [Header("向下砖块")]
    public Button BrickDown_Btn;

    [Header("向左砖块")]
    public Button BrickLeft_Btn;

    [Header("向右砖块")]
    public Button BrickRight_Btn;

    [Header("隐藏砖块")]
    public Button BrickHide_Btn;

    [Header("移动砖块")]
    public Button BrickMove_Btn;

    [Header("橡皮")]
    public Button Eraser;

    /// <summary>
    /// Only buttons in this list get a ClickBtn listener, and each must carry both a DropList and a
    /// ListItem, because ClickBtn reads both components.
    /// </summary>
    [Header("按钮列表")]
    public List<Button> Btns;
    /// <summary>
    /// The palette button now selected, null until the first click; ClickBtn uses it to ignore
    /// repeat clicks and to unselect the old choice.
    /// </summary>
    private Button CurrentBtn;

    [Header("当前砖块")]
    public CurrentBrick _CurrentBrick;

    [Header("保存")]
    public Button SaveBtn;

    [Header("退出")]
    public Button QuitBtn;

    [Header("保存面板")]
    public GameObject SavePanel;

    [Header("输入框")]
    public InputField FileNameInput;

    [Header("提交按钮")]
    public Button SubmitBtn;

    [Header("取消")]
    public Button CancelBtn;

    [Header("范围")]
    public GameObject BricksRange;
    // Start is called before the first frame update

    private void Awake()
    {
        Instance = this;
    }
    void Start()
    {
        // Cleared before the edit-mode check, so the flag is reset whether or not the editor UI is
        // shown.
        Game.MyLevelPageState = false;

        // Outside edit mode the palette and the BricksRange object are deactivated before any
        // listener is added, so no editor button responds.
        if (!Game.IsEdit)
        {
            this.gameObject.SetActive(false);
            BricksRange.SetActive(false);
            return;
        }

        foreach (Button key in Btns)
        {
            print(key);
            // Since C# 5 the foreach variable is fresh on each pass, so every lambda passes its
            // own button rather than the last one in the list.
            key.onClick.AddListener(() =>
            {
                    ClickBtn(key);
            });
        }
        // Hiding the panel at start also sets Game.LevelEditSavePage to false, so the flag and the
        // panel begin in step.
        HideSavePanel();
        SaveBtn.onClick.AddListener(Save);
        QuitBtn.onClick.AddListener(Quit);
        SubmitBtn.onClick.AddListener(SubmitData);
        CancelBtn.onClick.AddListener(HideSavePanel);

    }
    public void ClickBtn(Button btn)
    {
        // A click on the already selected button changes nothing, and no selection can change
        // while Game.DialogState is true.
        if (btn == CurrentBtn || Game.DialogState)
        {
            return;
        }

        DropList _DropList = btn.GetComponent<DropList>();

        ListItem _ListItem = btn.GetComponent<ListItem>();

        // CurrentBtn is reassigned only after this block, so the old button can still be unchosen
        // and its group hidden.
        if (CurrentBtn != null)
        {
            DropList CurrenstDropList = CurrentBtn.GetComponent<DropList>();
            CurrenstDropList.UnChoose();
            CurrenstDropList.HideGroup();
        }

        CurrentBtn = btn;


        // The new tool is defined entirely by this button's DropList fields and its ListItem
        // sprite; _CurrentBrick receives all four values.
        _DropList.Choose();
        int NpcID = _DropList.NpcID;
        string type = _DropList.type;
        int typeValue = _DropList.TypeValue;

        _CurrentBrick.SetBrickNpcID(NpcID);
        _CurrentBrick.SetBrickType(type);
        _CurrentBrick.SetTypeValue(typeValue);
        _CurrentBrick.SetImg(_ListItem.GetImageSprite());
    }

    void Save()
    {

        // A null name means the level has no saved name yet, so the user is asked for one;
        // otherwise it is saved under that name with true, while SubmitData passes false.
        if (Game.Instance.OpenMyLevelName == null)
        {
            ShowSavePanel();
        }
        else
        {
            _LevelEditor.SaveLevelData(Game.Instance.OpenMyLevelName,true);
        }
    }

    void Quit()
    {
        Game.Instance.LoadScene("MyLevel");
    }


    void ShowSavePanel()
    {
        Game.LevelEditSavePage = true;
        // The input is cleared on each opening, so an earlier name is not offered again.
        FileNameInput.text = "";
        // SavePanel is optional; without it, only the page flag changes.
        if (SavePanel != null)
        {
            SavePanel.SetActive(true);
        }
    }
    void HideSavePanel()
    {
        Game.LevelEditSavePage = false;
        if (SavePanel != null)
        {
            SavePanel.SetActive(false);
        }
    }

    /// <summary>
    /// 提交数据
    /// </summary>
    void SubmitData()
    {
        print("提交数据");
        // The typed text goes to SaveLevelData with no check on its content, and the panel closes
        // afterwards in every case.
        string FileName = FileNameInput.text;
        _LevelEditor.SaveLevelData(FileName, false);

        HideSavePanel();
    }

    /// <summary>
    /// 选中npc
    /// </summary>
    void ClickNpc()
    {
        // Sets the player tool: type "Npc", TypeValue 0, NpcID from the button's DropList, and the
        // sprite from the button's own Image rather than from a ListItem.
        Npc_Btn.GetComponent<DropList>().Choose();
        int NpcID = Npc_Btn.GetComponent<DropList>().NpcID;
        _CurrentBrick.SetBrickNpcID(NpcID);
        _CurrentBrick.SetBrickType("Npc");
        _CurrentBrick.SetTypeValue(0);
        _CurrentBrick.SetImg(Npc_Btn.GetComponent<Image>().sprite);
    }

    /// <summary>
    /// 选中结束
    /// </summary>
    void ClickEnd()
    {
        // Same pattern as the player tool, with type "End" and TypeValue 0.
        End_Btn.GetComponent<DropList>().Choose();
        int NpcID = End_Btn.GetComponent<DropList>().NpcID;
        _CurrentBrick.SetBrickNpcID(NpcID);
        _CurrentBrick.SetBrickType("End");
        _CurrentBrick.SetTypeValue(0);
        _CurrentBrick.SetImg(End_Btn.GetComponent<Image>().sprite);
    }

    /// <summary>
    /// 选择默认砖块
    /// </summary>
    void ClickDefault()
    {
        // Every brick tool uses type "Brick" and tells the variants apart only by the BrickType
        // value cast to int.
        BrickDefault_Btn.GetComponent<DropList>().Choose();
        int NpcID = BrickDefault_Btn.GetComponent<DropList>().NpcID;
        _CurrentBrick.SetBrickNpcID(NpcID);
        _CurrentBrick.SetBrickType("Brick");
        _CurrentBrick.SetTypeValue((int)BrickType.Default);
        _CurrentBrick.SetImg(BrickDefault_Btn.GetComponent<Image>().sprite);
    }


    /// <summary>
    /// 选择向上砖块
    /// </summary>
    void ClickUp()
    {
        BrickUp_Btn.GetComponent<DropList>().Choose();
        int NpcID = BrickUp_Btn.GetComponent<DropList>().NpcID;
        _CurrentBrick.SetBrickNpcID(NpcID);
        _CurrentBrick.SetBrickType("Brick");
        _CurrentBrick.SetTypeValue((int)BrickType.Up);
        _CurrentBrick.SetImg(BrickUp_Btn.GetComponent<Image>().sprite);
    }
    /// <summary>
    /// 选择向下砖块
    /// </summary>
    void ClickDown()
    {
        BrickDown_Btn.GetComponent<DropList>().Choose();
        int NpcID = BrickDown_Btn.GetComponent<DropList>().NpcID;
        _CurrentBrick.SetBrickNpcID(NpcID);
        _CurrentBrick.SetBrickType("Brick");
        _CurrentBrick.SetTypeValue((int)BrickType.Down);
        _CurrentBrick.SetImg(BrickDown_Btn.GetComponent<Image>().sprite);
    }

    /// <summary>
    /// 选择向左砖块
    /// </summary>
    void ClickLeft()
    {
        BrickLeft_Btn.GetComponent<DropList>().Choose();
        int NpcID = BrickLeft_Btn.GetComponent<DropList>().NpcID;
        _CurrentBrick.SetBrickNpcID(NpcID);
        _CurrentBrick.SetBrickType("Brick");
        _CurrentBrick.SetTypeValue((int)BrickType.Left);
        _CurrentBrick.SetImg(BrickLeft_Btn.GetComponent<Image>().sprite);
    }
    /// <summary>
    /// 选择向右砖块
    /// </summary>
    void ClickRight()
    {
        BrickRight_Btn.GetComponent<DropList>().Choose();
        int NpcID = BrickRight_Btn.GetComponent<DropList>().NpcID;
        _CurrentBrick.SetBrickNpcID(NpcID);
        _CurrentBrick.SetBrickType("Brick");
        _CurrentBrick.SetTypeValue((int)BrickType.Right);
        _CurrentBrick.SetImg(BrickRight_Btn.GetComponent<Image>().sprite);
    }
    /// <summary>
    /// 选择隐藏砖块
    /// </summary>
    void ClickHide()
    {
        BrickHide_Btn.GetComponent<DropList>().Choose();
        int NpcID = BrickHide_Btn.GetComponent<DropList>().NpcID;
        _CurrentBrick.SetBrickNpcID(NpcID);
        _CurrentBrick.SetBrickType("Brick");
        _CurrentBrick.SetTypeValue((int)BrickType.Hide);
        _CurrentBrick.SetImg(BrickHide_Btn.GetComponent<Image>().sprite);
    }

    /// <summary>
    /// 选中移动砖块
    /// </summary>
    void ClickMove()
    {
        // Selects through ListItem rather than DropList and fixes NpcID at 0 instead of reading it
        // from the button.
        BrickMove_Btn.GetComponent<ListItem>().Choose();
        int NpcID = 0;
        _CurrentBrick.SetBrickNpcID(NpcID);
        _CurrentBrick.SetBrickType("Brick");
        _CurrentBrick.SetTypeValue((int)BrickType.Move);
        _CurrentBrick.SetImg(BrickMove_Btn.GetComponent<Image>().sprite);
    }

    /// <summary>
    /// 橡皮
    /// </summary>
    void ClickEraser()
    {
        // Sets an empty type with the Eraser value and leaves NpcID as the previous tool left it.
        Eraser.GetComponent<ListItem>().Choose();
        _CurrentBrick.SetBrickType("");
        _CurrentBrick.SetTypeValue((int)BrickType.Eraser);
        _CurrentBrick.SetImg(Eraser.GetComponent<Image>().sprite);
    }
}

/*
 * Drives the level-select screen, a horizontally scrolled grid of LevelScrollItem entries. Start
 * fills the grid with items from CurrentMinLevel up to the last passed level, adds one item for
 * the next unpassed level when one exists, then selects the saved current level shortly
 * afterwards. Every selection goes through ChangeNowLevel. It maps a level number to a child item
 * by subtracting CurrentMinLevel, records the choice in Game, updates both labels, and moves the
 * scroll content so that item sits at the origin, either at once or step by step through repeated
 * MoveScrollItem calls. LoadLevel then hands the selected item its own LoadLevel.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 选关界面控制
/// </summary>
public class LevelControl : MonoBehaviour
{
    public static LevelControl Instance;
    [Header("滚动背景")]
    public GameObject ScrollBg;
    [Header("滚动容器")]
    public GameObject _scrollRect;
    [Header("滚动条")]
    public Scrollbar _scrollBar;
    [Header("关卡文本")]
    public Text LevelText;
    [Header("进入关卡文本")]
    public Text EnterLevelText;
    [Header("菜单按钮")]
    public Button MenuBtn;
    [Header("加载关卡按钮")]
    public Button LoadLevelBtn;
    [Header("删除数据按钮")]
    public Button DelDataBtn;

    /// <summary>
    /// Target x for the scroll content: the negated local x of the selected item.
    /// </summary>
    private float CurrentPosiX;//当前位置X
    private float CurrentPosiY;//当前位置Y
    /// <summary>
    /// Number of the selected level. Items are looked up at NowLevelIndex - CurrentMinLevel.
    /// </summary>
    private int NowLevelIndex = 0;//目前的关卡索引
    /// <summary>
    /// ChangeNowLevelLate sets this to false after the first automatic selection.
    /// </summary>
    private bool FirstLoad = true;//第一次加载，第一次加载的时候只需要判断就行，不需要进行其他的判断

    /// <summary>
    /// Starts as the saved passed level; Start raises it by one when it adds the next playable
    /// level.
    /// </summary>
    private int PassLevel;//通过的关卡

    [Header("预制体")]
    public GameObject LevelPrefab;
    private void Awake()
    {
        Instance = this;
    }

    private float ItemCellW;
    private float ItemSpacW;
    private float ScrollRectWidth;//一共的长度
    /// <summary>
    /// ChangeNowLevel multiplies these by 50 to get the per-step scroll distance: 50 units for
    /// manual stepping, 150 for jumps to the first, last or saved level.
    /// </summary>
    private float MinScrollSpeedMultiple = 1f;//手动划动的时候移动速度倍数
    private float MaxScrollSpeedMultiple = 3f;//自动划动的时候移动速度的倍数
    /// <summary>
    /// Used as the repeat interval for MoveScrollItem during automatic jumps.
    /// </summary>
    private float MaxScrollSpeed = 0.0001f;//自动划动时间间隔


    /// <summary>
    /// Lowest level number in the grid. All item lookups subtract it from a level number.
    /// </summary>
    private int CurrentMinLevel = 1;//目前关卡列表显示的最小的关卡
    void Start()
    {
        AudioControl.Instance.PlayMusic("bgm_banzhuo");
        if (ControlPanel.Instance != null)
        {
            ControlPanel.Instance.Hide();
        }

        HUDControl.Instance.GameOverHide();
        HistoryControl.Instance.Hide();

        PassLevel = Game.Instance.GetLevel();

        // The cell and spacing widths come from the GridLayoutGroup on the scroll content.
        ItemCellW = _scrollRect.GetComponent<GridLayoutGroup>().cellSize.x;
        ItemSpacW = _scrollRect.GetComponent<GridLayoutGroup>().spacing.x;

        NowLevelIndex = 1;

        // Passed levels are added first, and in order, so a child's position matches its level
        // number minus CurrentMinLevel.
        for (int i = CurrentMinLevel; i <= PassLevel; i++)
        {
            AddLevel(i,true);
        }
        // Adds the first unpassed level as a not-passed item. When everything is passed, an empty
        // RectTransform is added instead; it takes a grid cell but has no LevelScrollItem, so item
        // lookups skip it.
        if (PassLevel < Game.Instance.GetAllLevel())
        {
            PassLevel++;
            AddLevel(PassLevel,false);
        }
        else
        {
            print("最后的关卡");
            GameObject obj = new GameObject();
            obj.AddComponent<RectTransform>();
            obj.transform.SetParent(_scrollRect.transform);
        }
        // Six cells are added beyond the level count. With PassLevel 4, CurrentMinLevel 1, a cell
        // width of 200 and spacing of 20, the width is 9 × 220 = 1980.
        ScrollRectWidth = ((PassLevel - CurrentMinLevel + 6)*ItemCellW) + ((PassLevel - CurrentMinLevel + 6) * ItemSpacW);

        CurrentPosiY = _scrollRect.transform.localPosition.y;

        _scrollBar.onValueChanged.AddListener(ChangeBar);

        LoadLevelBtn.onClick.AddListener(LoadLevel);
        DelDataBtn.onClick.AddListener(DelData);
        MenuBtn.onClick.AddListener(HUDControl.Instance.Show);

        // The delay lets the GridLayoutGroup place the new children before ChangeNowLevel reads
        // the selected item's localPosition.
        Invoke("ChangeNowLevelLate", 0.05f);
    }
    /// <summary>
    /// 改变滚动条
    /// </summary>
    /// <param name="v"></param>
    private void ChangeBar(float v)
    {
    }

    float LastScrollBarValue;//上一次滚动条的值
    float NowScrollBarValue;//现在滚动条的值
    private void ChangeNowLevelLate()
    {
        ScrollSpeedMultiple = MaxScrollSpeedMultiple;
        ChangeNowLevel(Game.Instance.GetNowLevel(), false, MaxScrollSpeed);
        FirstLoad = false;
    }

    /// <summary>
    /// /改变当前的关卡
    /// </summary>
    /// <param name="Level"></param>
    /// <param name="flag"></param>
    public void ChangeNowLevel(int Level,bool flag = false, float ScrollRepeat = 0.001f)
    {
	if (FirstLoad = false)
        {
            return;
        }
        // Level numbers below CurrentMinLevel or above the game's level count are ignored, so
        // PreLevel on the first level and NextLevel on the last do nothing.
        if (Level < CurrentMinLevel || Level > Game.Instance.GetAllLevel())
        {
            return;
        }
        // With CurrentMinLevel 1, level 3 is child item 2.
        var NewItem = _scrollRect.GetComponentsInChildren<LevelScrollItem>()[Level-CurrentMinLevel];
        var OldItem = _scrollRect.GetComponentsInChildren<LevelScrollItem>()[NowLevelIndex-CurrentMinLevel];

        // If the new item's Choose returns false, nothing changes and the old item stays selected.
        if (!NewItem.Choose())
        {
            return;
        }
        OldItem.UnChoose();
        NowLevelIndex = Level;

        Game.Instance.SetNowLevel(NowLevelIndex);
        NewItem.Choose();//选中Item
        LevelText.text = "Level " + Level;//设置文本
        EnterLevelText.text = "Level " + Level;
        var Posi = NewItem.transform.localPosition;
        CurrentPosiX = -Posi.x;
        if (flag)
        {

            // The direction depends on which side of the target the content currently sits.
            // CancelInvoke runs first so that only one repeating mover runs at a time.
            if(_scrollRect.transform.localPosition.x > CurrentPosiX)
            {
                ScrollSpeed = -50 * ScrollSpeedMultiple;
            }
            else
            {
                ScrollSpeed = 50 * ScrollSpeedMultiple;
            }
            CancelInvoke("MoveScrollItem");
            InvokeRepeating("MoveScrollItem",0,ScrollRepeat);
        }
        else
        {
            // Without animation, the content jumps straight to the target.
            _scrollRect.transform.localPosition = new Vector2(CurrentPosiX, CurrentPosiY);
        }
    }
    /// <summary>
    /// 上一个关卡
    /// </summary>
    public void PreLevel()
    {
        ScrollSpeedMultiple = MinScrollSpeedMultiple;
        int t = NowLevelIndex - 1;
        ChangeNowLevel(t, true);
    }
    /// <summary>
    /// 下一个关卡
    /// </summary>
    public void NextLevel()
    {
        ScrollSpeedMultiple = MinScrollSpeedMultiple;
        int t = NowLevelIndex + 1;
        ChangeNowLevel(t, true);
    }

    /// <summary>
    /// 切换到最开始
    /// </summary>
    public void ChooseFirstLevel()
    {
        ScrollSpeedMultiple = MaxScrollSpeedMultiple;
        ChangeNowLevel(CurrentMinLevel, true, MaxScrollSpeed);
    }

    /// <summary>
    /// 切换到最后一个关卡
    /// </summary>
    public void ChooseLastLevel()
    {
        ScrollSpeedMultiple = MaxScrollSpeedMultiple;
        ChangeNowLevel(Game.Instance.GetLevel(), true, MaxScrollSpeed);
    }

    /// <summary>
    /// 滚动Item
    /// </summary>
    private void MoveScrollItem()
    {
        // A negative speed moves left until x reaches the target, and a positive speed moves
        // right. An overshoot is clamped to the exact target, and the repeat is stopped.
        if(ScrollSpeed < 0)
        {
            float X = _scrollRect.transform.localPosition.x;
            if (X <= CurrentPosiX)
            {
                _scrollRect.transform.localPosition = new Vector2(CurrentPosiX, CurrentPosiY);
                CancelInvoke("MoveScrollItem");
            }
            else
            {
                X += ScrollSpeed;
                _scrollRect.transform.localPosition = new Vector2(X, CurrentPosiY);
            }
        }
        else
        {
            float X = _scrollRect.transform.localPosition.x;
            if (X >= CurrentPosiX)
            {
                _scrollRect.transform.localPosition = new Vector2(CurrentPosiX, CurrentPosiY);
                CancelInvoke("MoveScrollItem");
            }
            else
            {
                X += ScrollSpeed;
                _scrollRect.transform.localPosition = new Vector2(X, CurrentPosiY);
            }
        }
    }
    /// <summary>
    /// Per-call step, set in ChangeNowLevel from ScrollSpeedMultiple, with the sign giving the
    /// direction.
    /// </summary>
    private float ScrollSpeed;
    /// <summary>
    /// Each caller of ChangeNowLevel sets this beforehand to pick manual or automatic speed.
    /// </summary>
    private float ScrollSpeedMultiple;
    #region
    /// <summary>
    /// 删除数据
    /// </summary>
    private void DelData()
    {
        AudioControl.Instance.PlaySound("sound_Click");
       // The game data is deleted only in the confirm callback, so cancelling the dialog leaves it
       // untouched.
       DialogUI.Instance.Confirm("DelDataReally", ()=> {
            Game.Instance.DelGameData();

        });
    }
    /// <summary>
    /// 加载关卡
    /// </summary>
    public void LoadLevel()
    {
        // Level 21 shows the "StayTunedFor" alert for 2 seconds instead of loading.
        if (NowLevelIndex == 21)
        {
            DialogUI.Instance.Alert("StayTunedFor", 2f);
            return;
        }
        AudioControl.Instance.StopMusic();
        AudioControl.Instance.PlaySound("sound_Mofa");
        Game.LoadState = true;
        Game.IsEdit = false;
        // Uses the same number-to-child mapping as ChangeNowLevel to reach the selected item.
        _scrollRect.GetComponentsInChildren<LevelScrollItem>()[NowLevelIndex-CurrentMinLevel].LoadLevel();
    }
    #endregion

    /// <summary>
    /// 增加关卡
    /// </summary>
    /// <param name="index"></param>
    private void AddLevel(int index,bool pass)
    {
        GameObject g = Instantiate(LevelPrefab);
        var I = g.GetComponent<LevelScrollItem>();
        I.SetValue(index);
        I.SetPass(pass);
        // With worldPositionStays set to false, the prefab keeps its local values, and the grid
        // positions it as the next cell.
        g.transform.SetParent(_scrollRect.transform, false);
    }

    /// <summary>
    /// 点击自定义关卡
    /// </summary>
    public void LoadMyLevel()
    {
        Game.Instance.LoadScene("MyLevel");
    }
    void Update()
    {
    }
}

/*
 * A single HUD object that survives scene loads runs the pause menu and the in-game HUD, and each
 * frame it routes keyboard input according to the global Game state flags. Show and Hide form a
 * pair: Show raises the menu flags, turns off touch control, stops the level timer during play and
 * sets Time.timeScale to 0, and Hide undoes each of these. The entries in Btns are stepped through
 * with the arrow keys and activated either by Click on the selected entry or by DOEvent with a
 * string name. Holding left or right on an entry adjusts its slider, using a shared press counter
 * for repeats. A language change refreshes the registered texts and images, then rebuilds the
 * layout containers after a real-time delay, while GameStartShow and GameOverHide bracket each
 * level's timer and counters.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD界面控制器
/// 游戏的主用户界面管理系统，负责管理菜单、游戏内UI元素和各种按钮交互
/// 主要功能：游戏菜单控制、游戏中HUD显示、按钮事件处理、键盘输入处理、语言切换
/// </summary>
public class HUDControl : MonoBehaviour
{
    /// <summary>
    /// Awake assigns this without checking, so a later HUDControl instance replaces it.
    /// </summary>
    public static HUDControl Instance;

    [Header("面板")]
    public GameObject Panel;                    //菜单面板
    [Header("游戏中显示的内容")]
    public GameObject Gameing;                  //游戏中显示的内容面板
    [Header("菜单按钮")]
    public Button MenuBtn;                      //打开菜单按钮（游戏中可见）
    [Header("重置按钮")]
    public Button ResetBtn;                     //重置按钮（游戏中可见）
    [Header("提示按钮")]
    public Button TipBtn;                       //显示提示按钮（游戏中可见）
    [Header("提示文本")]
    public Text TipCountText;                   //提示按钮显示文本（剩余提示次数）
    [Header("历史按钮")]
    public Button HistoryBtn;                   //显示游戏历史记录按钮（游戏中可见）
    [Header("历史次数文本")]
    public Text HistoryCountText;               //用于显示历史按钮上的文本，历史操作次数
    [Header("游戏时间")]
    public GameTimer _GameTimer;                //关卡游戏计时器
    [Header("关卡文字")]
    public Text _LevelText;                     //当前关卡文字

    [Header("关闭菜单按钮")]
    public Button Btn_CloseMenu;                //关闭菜单按钮
    [Header("继续游戏")]
    public GameObject Btn_Continue;             //继续游戏按钮
    [Header("选择关卡")]
    public GameObject Btn_ChooseLevel;          //选择关卡按钮
    [Header("回到首页")]
    public GameObject Btn_Home;                 //返回主页
    [Header("音乐")]
    public GameObject Btn_Music;                //音乐
    [Header("音效")]
    public GameObject Btn_Audio;                //音效
    [Header("语言")]
    public GameObject Bnt_Language;             //语言
    [Header("语言类型")]//当前显示的语言
    public GameObject languageType;             //当前语言显示
    [Header("需要切换语言的")]
    public List<LanguageText> ChangeLanguageTexts;          //所有需要切换语言的都要写在这里
    [Header("需要切换语言的图片")]
    public List<LanguageImg> ChangeLanguageImgs;          //所有需要切换语言的都要写在这里
    [Header("切换语言后需要调整的")]
    public List<GameObject> LanguageTextContainers;
    /// <summary>
    /// ChooseBtn indexes this list directly by CurrentBtnIndex, so it must contain at least one
    /// entry; entry 0 is the default selection.
    /// </summary>
    public List<MenuBtn> Btns;        //菜单所有按钮

    //当前菜单中选中的按钮
    private int CurrentBtnIndex;        //当前选中按钮下标
    /// <summary>
    /// This is the local copy of Game.MenuState: the Escape toggle reads this field, while the menu
    /// key handling in Update reads the global flag.
    /// </summary>
    private bool MenuState;             //当前菜单是否处于显示
    private float PlayerMoveTime;       //镜像移动间隔
    /// <summary>
    /// The menu slider repeat and the level-select hold both use this counter, and every fresh
    /// arrow key-down resets it to 0.
    /// </summary>
    private float PressCount;           //按键计时器

    void Awake()
    {
        // Because this is set in Awake, other scripts can use Instance from their own Start.
        Instance = this;
    }

    /// <summary>
    /// 初始化和事件绑定 (Start())
    /// 在Start中：
    /// 设置DontDestroyOnLoad防止销毁
    /// 绑定各种按钮的点击事件（菜单、重置、提示、历史等）
    /// 延时调用ChooseAfter方法
    /// 隐藏游戏面板
    /// </summary>
    void Start()
    {
        // The HUD persists across Game.LoadScene calls, so the same menu and key routing serve the
        // home page, level select and play.
        DontDestroyOnLoad(this.gameObject);
        Btn_CloseMenu.onClick.AddListener(Hide);             //点击关闭菜单按钮
        MenuBtn.onClick.AddListener(Show);             //点击设置按钮
        ResetBtn.onClick.AddListener(Click_Reset);             //点击重置按钮
        TipBtn.onClick.AddListener(ShwoTip);                   //点击显示提示按钮
        HistoryBtn.onClick.AddListener(ShowHistory);           //点击显示历史记录按钮
        // ChooseAfter selects entry 0 and then runs Hide, which also sets timeScale to 1 and
        // re-enables touch; Invoke counts scaled time, so this would not fire while timeScale is
        // 0.
        Invoke("ChooseAfter", 0.1f);
        Gameing.SetActive(false);           //关闭游戏中的内容面板
    }

    /// <summary>
    /// 菜单选择
    /// </summary>
    void ChooseAfter()
    {
        //默认菜单选择继续游戏
        ChooseBtn(0);
        //隐藏菜单
        Hide();
    }

    /// <summary>
    /// 点击提示按钮
    /// </summary>
    private void ShwoTip()
    {
        GameTipControl.Instance.ShowTip();
    }

    /// <summary>
    /// 点击历史按钮
    /// </summary>
    private void ShowHistory()
    {
        HistoryControl.Instance.Show();
    }

    /// <summary>
    /// 设置游戏Tip按钮的图片
    /// </summary>
    /// <param name="tipSprite"></param>
    public void SetTipImg(Sprite tipSprite)
    {
        // This assumes the tip button's own GameObject carries the Image component.
        TipBtn.GetComponent<Image>().sprite = tipSprite;
    }

    /// <summary>
    /// 设置游戏tip按钮的文本
    /// </summary>
    /// <param name="t"></param>
    public void SetTipCount(string t)
    {
        TipCountText.text = t;

    }

    /// <summary>
    /// 设置游戏历史记录按钮的文本
    /// </summary>
    /// <param name="t"></param>
    public void SetHistoryCount(string t)
    {
        HistoryCountText.text = t;
    }

    /// <summary>
    /// 显示菜单面板
    /// </summary>
    public void Show()
    {
        //按钮单击音效
        AudioControl.Instance.PlaySound("sound_Click");

        // The local flag and the global flag are both set, because Update checks each of them in a
        // different place.
        MenuState = true;           //菜单状态为开启
        Game.MenuState = true;      //全局的菜单状态为开启
        Panel.SetActive(true);      //开启菜单面板的显示
        
        // ControlPanel may be absent; when it exists, its touch input stays off while the menu is
        // open.
        if(ControlPanel.Instance!=null)
        {
            ControlPanel.Instance.SetIsTouch(false);    //关闭控制面板操作
        }
        // The timer is stopped only during play; on other pages it is left as it is.
        if(Game.GameState)      //游戏中
        {
            _GameTimer.StopRun();
        }
        // Every time the menu opens, the selection returns to entry 0, whatever was selected
        // before.
        ChooseBtn(0);       //设置默认选项为继续游戏

        //更新菜单中的文本
        UpdateAllText();

        //游戏时间停止
        GameTimeScaleStop();
    }

    /// <summary>
    /// 隐藏菜单
    /// </summary>
    public void Hide()
    {
        // Hide always restores timeScale to 1, even if time had been stopped for some other reason
        // before the menu opened.
        MenuState = false;          //菜单状态为关闭
        Game.MenuState = false;     //菜单状态为关闭
        Panel.SetActive(false);		//关闭菜单面板显示

        if (ControlPanel.Instance != null)
        {
            ControlPanel.Instance.SetIsTouch(true);     //开启控制面板操作
        }
        if(Game.GameState)      //游戏中
        {
            _GameTimer.StartRun();
        }
        GameTimeScaleStart();       //游戏开始
    }

    /// <summary>
    /// 菜单按钮事件
    /// </summary>
    /// <param name="eventname"></param>
    public void DOEvent(string eventname)
    {
        // An unknown name does nothing but still plays the click sound after the switch.
        switch(eventname)
        {
            case "Continue": Click_Continue(); break;       //继续游戏
            // Click_Reset by itself leaves the menu open and time frozen, so this path also calls
            // Hide; the R key path skips Hide because the menu is already closed there.
            case "Reset": Click_Reset(); Hide(); break;           //点击重置按钮

            case "ChooseLevel":Click_ChooseLevel(); break;      //选择关卡
            case "Language":Click_Language(); break;            //切换语言
            case "Home": Click_Home(); break;                   //返回主页
            case "Exit": Click_Exit(); break;                   //游戏退出
        }

        //按钮单击音效
        AudioControl.Instance.PlaySound("sound_Click");
    }

    /// <summary>
    /// 游戏开始显示
    /// </summary>
    public void GameStartShow(bool Reset = true)
    {
        //开启显示游戏时的面板
        Gameing.SetActive(true);
        // Passing false keeps the elapsed time, while true zeroes it; the timer starts running in
        // both cases.
        if (Reset)
        {
            //重置游戏时间
            _GameTimer.ResetTime();
        }
        //开始游戏时间计时
        _GameTimer.StartRun();

        // The level label is "L" followed by the number, so level 3 shows "L3".
        _LevelText.text = "L"+Game.Instance.GetNowLevel();

        // Both counters are filled from Game at the start of the level; SetHistoryCount and
        // SetTipCount update them later.
        HistoryCountText.text = Game.Instance.GetHistoryCount().ToString();
        TipCountText.text = Game.Instance.GetGameTipCount().ToString();
    }

    /// <summary>
    /// 游戏结束隐藏
    /// </summary>
    public void GameOverHide()
    {
        //关闭游戏中显示的内容
        Gameing.SetActive(false);
        //停止游戏时间
        _GameTimer.StopRun();

        //隐藏游戏结束时的面板
        OverPage.Instance.Hide();
    }

    /// <summary>
    /// 游戏暂停
    /// </summary>
    public void GamePause()
    {
        // Pause and continue affect only the level timer, not Time.timeScale, unlike Show and
        // Hide.
        _GameTimer.StopRun();
    }

    /// <summary>
    /// 暂停后继续游戏
    /// </summary>
    public void GameContinue()
    {
        _GameTimer.StartRun();
    }


    /// <summary>
    /// 游戏时间停止
    /// </summary>
    public void GameTimeScaleStop()
    {
        // A timeScale of 0 makes Time.deltaTime and WaitForSeconds stop advancing, which is why
        // the menu repeat uses unscaledDeltaTime and the layout coroutine waits in real time.
        Time.timeScale = 0f;
    }

    /// <summary>
    /// 游戏时间运行
    /// </summary>
    public void GameTimeScaleStart()
    {
        Time.timeScale = 1f;
    }

    /// <summary>
    /// 获取计时器当前秒数
    /// </summary>
    /// <returns></returns>
    public float GetTimerValue()
    {
        return _GameTimer.GetTimeValue();
    }

    /// <summary>
    /// 获取当前时间文本
    /// </summary>
    /// <returns></returns>
    public string GetTimerString()
    {
        return _GameTimer.GetTimeString();
    }

    /// <summary>
    /// 重置游戏
    /// </summary>
    public void GameReset()
    {
        _GameTimer.ResetTime();
    }

    /// <summary>
    /// 菜单重置按钮
    /// </summary>
    public void Click_Reset()
    {
        Game.Instance.ResetGame = true;

        //重置游戏时间
        GameReset();
        
        //开始游戏
        Game.Instance.GetNowLevel();
        // GameReset has already zeroed the timer and ResetGame is set before Refresh runs.
        Game.Instance.Refresh();
    }

    /// <summary>
    /// 菜单继续按钮
    /// </summary>
    private void Click_Continue()
    {
        //隐藏菜单
        Hide();
    }

    /// <summary>
    /// 选择关卡按钮
    /// </summary>
    private void Click_ChooseLevel()
    {
        //游戏结束
        Game.Instance.GameOver();
        //跳转关卡选择界面
        Game.Instance.LoadScene("LevelPanel");

        //隐藏菜单
        Hide();
    }

    /// <summary>
    /// The home-page Tab key and the menu "Language" event share this path; the texts refresh right
    /// after Game switches the language.
    /// </summary>
    public void Click_Language()
    {
        Game.Instance.ChangeLanguage();

        //立即刷新语言选择
        UpdateAllText();
    }
    /// <summary>
    /// 更新所有界面的文本
    /// </summary>
    private void UpdateAllText()
    {
        // Each registered text and image redraws itself for the current language.
        for (int i = 0; i < ChangeLanguageTexts.Count; i++)
        {
            ChangeLanguageTexts[i].UpdateText();
        }

        for (int i = 0; i < ChangeLanguageImgs.Count; i++)
        {
            ChangeLanguageImgs[i].UpdateImg();
        }

        //使用了语言按钮的组件都需要改变文字
        if(LanguageControl.Instance!=null)
        {
            // LanguageControl is optional; when present, it also updates the components that use
            // language buttons.
            LanguageControl.Instance.UpdateText();
        }

        //延迟更新容器布局
        StartCoroutine(UpdateAllTextContainer());
    }

    /// <summary>
    /// 更新容器大小(换文字之后立即调用会导致文字变化未体现在ui上，延迟0.2秒再改)
    /// </summary>
    private IEnumerator UpdateAllTextContainer()
    {
        // The wait uses real time so it still finishes while the menu holds timeScale at 0, which
        // a scaled wait would not.
        yield return new WaitForSecondsRealtime(0.2f);
        for(int i=0;i<LanguageTextContainers.Count;i++)
        {
            // Each container must have a RectTransform so its layout can resize to the new text
            // length.
            LayoutRebuilder.ForceRebuildLayoutImmediate(LanguageTextContainers[i].GetComponent<RectTransform>());       //更新ui中布局组件对应的文本长度，从而更新文本显示
        }
    }

    /// <summary>
    /// 菜单返回主页按钮
    /// </summary>
    private void Click_Home()
    {
        //隐藏菜单界面
        Hide();
        //游戏中止
        Game.Instance.GameOver();
        //关闭操作面板
        if(ControlPanel.Instance!=null)
        {
            // The control panel is hidden only if it exists in the current scene.
            ControlPanel.Instance.Hide();
        }

        // This hides the in-game panel, stops the timer and hides the OverPage before the Home
        // scene loads.
        GameOverHide();
        //加载主页
        Game.Instance.LoadScene("Home");
    }

    private void Click_Exit()
    {
        // Application.Quit has no effect inside the Unity Editor.
        Application.Quit();
    }

    /// <summary>
    /// 选择按钮处理
    /// </summary>
    /// <param name="index"></param>
    private void ChooseBtn(int index)
    {
        // The old entry is unselected before the new one is selected; choosing the same index
        // calls UnChoose and then Choose on that entry.
        Btns[CurrentBtnIndex].UnChoose();

        CurrentBtnIndex = index;

        Btns[CurrentBtnIndex].Choose();
    }

    /// <summary>
    /// 向后选择
    /// </summary>
    private void NextBtn()
    {
        // The index wraps forward: with 6 entries, index 5 plus 1 gives 6, which becomes 0.
        int i = CurrentBtnIndex + 1;
        if(i>=Btns.Count)
        {
            i = 0;
        }
        ChooseBtn(i);
    }
    /// <summary>
    /// 向前选择
    /// </summary>
    private void PreBtn()
    {
        // The index wraps backward: 0 minus 1 gives -1, which becomes Count minus 1.
        int i = CurrentBtnIndex - 1;
        if (i < 0)
        {
            i = Btns.Count-1;
        }
        ChooseBtn(i);
    }

    /// <summary>
    /// 更新(设置鼠标键盘界面的交互控制)
    /// 这是所有游戏界面控制逻辑中心
    /// </summary>
    void Update()
    {
        //计算镜面移动的间隔时间
        PlayerMoveTime += Time.deltaTime;

        //判断各个界面，设置所有界面的跳转交互逻辑
        if(Game.MainPageState || Game.LoadState || Game.DialogState || Game.HistoryState)       //开始界面读档界面弹窗界面，跳过
        {
        }
        else if(Game.HomePageState) //主页界面
        {
            // The order of the branches matters: the main, load, dialog and history states take
            // all keys before the home-page check, so a dialog over the home page blocks Enter,
            // Tab and Escape.
            if (Input.GetKeyDown(KeyCode.Return))
                Game.Instance.Init();
            if (Input.GetKeyDown(KeyCode.Tab))
                {
                Click_Language();
                }
            if(Input.GetKeyDown(KeyCode.Escape))       //按esc直接退出游戏
            {
                print("退出游戏");
                // The return ends this frame's handling, because Quit does not stop the current
                // frame.
                Application.Quit();
                return;
            }
        }
        else if(Game.OverPageState)     //通关界面
        {
            if (Input.GetKeyDown(KeyCode.Return))  //通关界面按Enter进入下一个关卡
            {
                // On the completion page, Enter moves to the next level and Escape goes back to
                // the previous window.
                OverPage.Instance.NextLevel();
                return;
            }
            else if (Input.GetKeyDown(KeyCode.Escape))     //返回按钮直接返回上一窗口
            {
                OverPage.Instance.Back();
            }
        }
        else if(Game.MyLevelPageState)      //我创建的地图界面
        {
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                // On the user-created level page, only Escape is handled, and it returns to the
                // level panel.
                MyLevelScript.Instance.BackLevelPanel();
            }
        }
        else if(!Game.DialogState)   //当发现弹窗都不在显示时
        {
            //Esc按钮打开/隐藏菜单
            if(Input.GetKeyDown(KeyCode.Escape))
            {
                // Show plays its own click sound, so only the Hide path plays the sound here.
                if(MenuState)
                {
                    Hide();
                    // 菜单点击音效
                    AudioControl.Instance.PlaySound("sound_Click");
                }
                else
                {
                    Show();
                }
            }

            //菜单界面的按键处理
            if(Game.MenuState)
            {
                if (Input.GetKeyDown(KeyCode.DownArrow))
                {
                    NextBtn();
                    // 菜单点击音效
                    AudioControl.Instance.PlaySound("sound_Click");

                }
                else if (Input.GetKeyDown(KeyCode.UpArrow)
                    )
                {
                    PreBtn();
                    // 菜单点击音效
                    AudioControl.Instance.PlaySound("sound_Click");
                }
                else if (Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    // A key-down resets the counter and steps once, and the GetKey block below
                    // adds this frame's time in the same frame.
                    PressCount = 0;
                    Btns[CurrentBtnIndex].ReduceSilder();
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow))
                {
                    PressCount = 0;
                    Btns[CurrentBtnIndex].AddSilder();
                }

                // Holding the key gives the first repeat after 0.8 s, and setting the counter back
                // to 0.6 makes each later repeat come 0.2 s apart; unscaled time is used because
                // the menu has frozen timeScale.
                if (Input.GetKey(KeyCode.LeftArrow))
                {
                    PressCount += Time.unscaledDeltaTime;
                    if (PressCount >= 0.8f)
                    {
                        Btns[CurrentBtnIndex].ReduceSilder();
                        PressCount = 0.8f - 0.2f;
                    }
                }

                if (Input.GetKey(KeyCode.RightArrow))
                {
                    PressCount += Time.unscaledDeltaTime;
                    if (PressCount >= 0.8f)
                    {
                        Btns[CurrentBtnIndex].AddSilder();
                        PressCount = 0.8f - 0.2f;
                    }
                }

                if (Input.GetKeyDown(KeyCode.Space)
                    || Input.GetKeyDown(KeyCode.Return)
                    || Input.GetKeyDown(KeyCode.KeypadEnter))
                {
                    // Space, Return and keypad Enter all activate the selected entry.
                    Btns[CurrentBtnIndex].Click();          //按下空格和回车都会点击按钮
                    // 菜单点击音效
                    AudioControl.Instance.PlaySound("sound_Click");
                }
            }
            //游戏控制逻辑代码
            else if(Game.GameState)
            {
                // R resets the level, and the return skips the player switch and movement for this
                // frame.
                if (Input.GetKeyDown(KeyCode.R))        //Reset
                {
                    Instance.Click_Reset();
                    return;
                }

                if (Input.GetKeyDown(KeyCode.Space))        //空格键切换
                {
                    PlayerControl.Instance.ChangePlayer();
                }

                // The speed is inversely proportional to frame time: 0.018/0.02 gives 0.9 at 50
                // fps, and 0.018/0.01 gives 1.8 at 100 fps.
                float speed = 0.018f / Time.deltaTime;
                
                    // If both arrow keys are held, left takes precedence.
                    if (Input.GetKey(KeyCode.LeftArrow))
                    {
                        PlayerControl.Instance.PlyaerMove(-speed);
                    }
                    else if (Input.GetKey(KeyCode.RightArrow))
                    {
                        PlayerControl.Instance.PlyaerMove(speed);
                    }
                
            }
            //这里是选择关卡的界面
            else if(LevelControl.Instance!=null)
            {
                // Level select is reached only when neither the menu nor play is active and a
                // LevelControl exists.
                if(Input.GetKeyDown(KeyCode.LeftArrow))
                {
                    PressCount = 0;
                    LevelControl.Instance.PreLevel();
                }
                else if(Input.GetKeyDown(KeyCode.RightArrow))
                {
                    PressCount = 0;
                    LevelControl.Instance.NextLevel();
                }
                else if (Input.GetKeyDown(KeyCode.D))
                {
                    // D opens a confirmation dialog whose confirm callback deletes the saved game
                    // data; no cancel callback is given.
                    DialogUI.Instance.Confirm(
                        "DelDataReally",
                        () =>
                        {
                            Game.Instance.DelGameData();
                        },null," "," ",false);
                }
                else if (Input.GetKeyDown(KeyCode.Space)        
                    || Input.GetKeyDown(KeyCode.Return)
                    || Input.GetKeyDown(KeyCode.KeypadEnter))
                {
                    //选择关卡的按键逻辑
                    LoadLevel();
                }

                if(Input.GetKey(KeyCode.LeftArrow))
                {
                    // Unlike the menu, this uses scaled deltaTime: holding left for 0.5 s jumps to
                    // the first level, and the return skips the right-arrow check.
                    PressCount += Time.deltaTime;
                    if(PressCount >= 0.5f)
                    {
                        LevelControl.Instance.ChooseFirstLevel();
                        PressCount = 0;
                        return;
                    }
                }
                if (Input.GetKey(KeyCode.RightArrow))
                {
                    PressCount += Time.deltaTime;
                    if (PressCount >= 0.5f)
                    {
                        // Holding right for 0.5 s jumps to the last level, and the reset counter
                        // means that holding on jumps again after another 0.5 s.
                        LevelControl.Instance.ChooseLastLevel();
                        PressCount = 0;
                    }
                }
            }
        }
    }

    /// <summary>
    /// 加载关卡选中
    /// </summary>
    private void LoadLevel()
    {
        // The level selected in LevelControl is loaded.
        LevelControl.Instance.LoadLevel();
    }
}

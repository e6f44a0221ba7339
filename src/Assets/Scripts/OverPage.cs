/*
 * Shows the end-of-level page, pass or fail, and routes its two buttons. Show sets
 * Game.OverPageState and copies the HUD timer text. NextLevel reloads the current scene after a
 * fail or in the editor, and otherwise loads the level Game reports. Back hides the page, resets
 * the HUD and game state, then loads the level panel.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 通关 / 失败页面
/// </summary>
public class OverPage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds the last OverPage to wake.
    /// </summary>
    public static OverPage Instance;

    [Header("通关页面")]
    public GameObject PassPage;
    [Header("失败页面")]
    public GameObject FailPage;
    [Header("通关时间")]
    public Text TimeText;
    [Header("下一关按钮")]
    public Button NextBtn;
    [Header("返回按钮")]
    public Button BackBtn;

    //是否失败
    private bool IsFail;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        NextBtn.onClick.AddListener(NextLevel);
        BackBtn.onClick.AddListener(Back);
        // Hide also clears Game.OverPageState, so the flag and the page both start off.
        Hide();
    }

    /// <summary>
    /// 显示页面 fail 失败页面
    /// </summary>
    public void Show(bool fail)
    {
        IsFail = fail;
        Game.OverPageState = true;
        gameObject.SetActive(true);
        PassPage.SetActive(!fail);
        FailPage.SetActive(fail);
        TimeText.text = HUDControl.Instance.GetTimerString();
    }

    public void Hide()
    {
        Game.OverPageState = false;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 通关后进入下一关，失败后重玩本关
    /// </summary>
    public void NextLevel()
    {
        Hide();
        // After a pass outside the editor, the scene name is built from GetNowLevel: for example 5
        // gives Level_5.
        if (IsFail || Game.Instance.GetNowSceneName() == "LevelEditor")
        {
            Game.Instance.LoadScene(Game.Instance.GetNowSceneName());
        }
        else
        {
            Game.Instance.LoadScene("Level_" + Game.Instance.GetNowLevel());
        }
    }

    /// <summary>
    /// 返回选关界面
    /// </summary>
    public void Back()
    {
        Hide();
        HUDControl.Instance.GameOverHide();
        Game.Instance.GameOver();
        Game.Instance.LoadScene("LevelPanel");
    }
}

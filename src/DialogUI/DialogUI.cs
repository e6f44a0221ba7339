/*
 * Runs three overlay widgets on one UI object: a toast alert that slides and fades, a modal
 * confirm box with callbacks, and a queued speech bubble placed above an NPC. Alert, Confirm and
 * Dialog each call Show, which turns the object on and sets Game.DialogState. The _ConfirmState
 * and _DialogState flags record which widgets are open. Update reads Game.DialogState and those
 * flags to send Space, Return and Escape to the open widget. Timing uses Invoke, InvokeRepeating
 * and CancelInvoke by method name, so those strings must match the method names.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DialogUI : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it holds the last instance to wake, and other scripts reach the widgets
    /// through it.
    /// </summary>
    public static DialogUI Instance;
    // 弹窗提示
    [Header("Alert")]
    public GameObject _Alert;
    [Header("Alert Text")]
    public Text _AlertText;

    // 确定
    [Header("Confirm")]
    public GameObject _Confirm;
    [Header("Confirm Text")]
    public Text _ConfirmText;
    [Header("按钮容器")]
    public GameObject BtnContainer;
    [Header("Confirm 确定按钮文字")]
    public Text _ConfirmBtnText;
    [Header("Confirm 取消按钮文字")]
    public Text _CancelBtnText;
    [Header("看视频图片")]
    public GameObject VideoImg;

    // 对话框
    [Header("Dialog容器")]
    public GameObject _DialogContainer;
    [Header("继续按钮")]
    public Button _DialogContinueBtn;
    [Header("跳过按钮")]
    public Button _DialogSkipBtn;

    [Header("Confirm 确定按钮")]
    public Button ConfirmSuccessBtn;
    [Header("Confirm 取消按钮")]
    public Button ConfirmFailBtn;

    // 对话框
    [Header("Dialog")]
    public GameObject _Dialog;
    [Header("DialogBg")]
    public GameObject _DialogBg;
    [Header("Dialog 图片容器")]
    public GameObject DialogImgContainer;
    [Header("Dialog 显示图片")]
    public Image DialogImg;
    [Header("Dialog 文字容器")]
    public GameObject DialogTextContainer;
    [Header("Dialog 显示文字")]
    public Text DialogText;

    /// <summary>
    /// Dialog stores the caller's list itself, not a copy, so NextDialog's RemoveAt(0) empties the
    /// caller's list as lines are shown.
    /// </summary>
    List<string> DialogTexts = new List<string>();

    /// <summary>
    /// Confirm clears both callbacks on each call, so a callback from an earlier box can never fire
    /// for a new one.
    /// </summary>
    ConfirmFunc MyConfirmFunc;
    CancelFunc MyCancelFunc;
    DialogFunc _dialogFunc;
    // 确定框的返回函数
    public delegate void ConfirmFunc();
    public delegate void CancelFunc();

    public delegate void DialogFunc();

    // 对话框状态
    public bool _DialogState;
    // Confirm框框状态
    public bool _ConfirmState;
    // Dialog的 Npc对象
    GameObject DialogNpc;

    // 点击时间
    float PressTime;

    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        _DialogContinueBtn.onClick.AddListener(ClickNextDialog);
        _DialogSkipBtn.onClick.AddListener(ClickSkipDialog);

        ConfirmSuccessBtn.onClick.AddListener(ConfirmSuccess);
        ConfirmFailBtn.onClick.AddListener(ConfirmFail);

        // Start runs all three hide paths, so the object begins inactive; HideConfirm also calls
        // HUDControl's GameTimeScaleStart.
        HideAlert();
        HideConfirm();
        HideDialog();
    }

    // 显示UI
    void Show()
    {
        gameObject.SetActive(true);
        Game.DialogState = true;
        if (Game.MenuState)
        {
            HUDControl.Instance.Hide();
        }
    }

    // 隐藏UI
    void Hide()
    {
        gameObject.SetActive(false);
        Game.DialogState = false;
    }




    #region ------------------------------------------------ 弹窗提示 Alert
    public void Alert(string _text, float _time = 2f)
    {
        Show();

        // Clears the flag Show just set, so a lone alert does not turn on Update's key handling.
        Game.DialogState = false;
        Color c1 = _Alert.GetComponent<Image>().color;
        // Resets alpha to 200/255 for the background and to 1 for the text, because the previous
        // fade left them at or below zero.
        _Alert.GetComponent<Image>().color = new Color(c1.r, c1.g, c1.b, 200 / 255f);
        Color c2 = _AlertText.color;
        _AlertText.color = new Color(c2.r, c2.g, c2.b, 1);

        // 设置提示框初始位置显示
        _Alert.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
        _Alert.SetActive(true);

        _AlertText.GetComponent<LanguageText>().Key = _text;
        _AlertText.GetComponent<LanguageText>().UpdateText();

        // Rebuilds the layout now so the box is sized for the new text before it starts moving.
        LayoutRebuilder.ForceRebuildLayoutImmediate(_Alert.GetComponent<RectTransform>());

        // 动画 下移
        CancelInvoke("MoveAlert");
        CancelInvoke("HideAlert");
        InvokeRepeating("MoveAlert", 0, 0.001f);
    }

    // 移动提示框 如果到达指定位置 则开始渐变消失
    void MoveAlert()
    {
        float y = _Alert.GetComponent<RectTransform>().anchoredPosition.y;
        // Starting from 0 and stepping 2 per call, y reaches -100 after 50 calls; that call still
        // moves once more, to -102, then the fade starts after 1 s and repeats every 0.1 s.
        if (y <= -100)
        {
            CancelInvoke("MoveAlert");
            InvokeRepeating("HideAlert", 1f, 0.1f);
        }
        y -= 2;
        _Alert.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, y);
    }

    // 隐藏弹窗消息提示
    void HideAlert()
    {
        Color c1 = _Alert.GetComponent<Image>().color;
        Color c2 = _AlertText.color;
        // The background starts near 0.784 and loses 0.1 per tick, so it is about -0.016 after 8
        // ticks and the 9th call closes the alert.
        if (c1.a <= 0)
        {
            // Hides the whole object only when no confirm or dialog is open, so an expiring alert
            // leaves those on screen.
            if (!_ConfirmState && !_DialogState) Hide();
            _Alert.SetActive(false);
            CancelInvoke("HideAlert");
        }
        float no1 = c1.a - 0.1f;
        float no2 = c2.a - 0.1f;
        _Alert.GetComponent<Image>().color = new Color(c1.r, c1.g, c1.b, no1);
        _AlertText.color = new Color(c2.r, c2.g, c2.b, no2);
    }
    #endregion






    #region ------------------------------------------------ 确定提示 Confirm
    // _text 提示消息 _ConfirmFunc 确定回调函数 _CancelFunc 取消回调函数
    public void Confirm(string _text, ConfirmFunc _ConfirmFunc = null, CancelFunc _CancelFunc = null, string ConfirmText = " ", string CancelText = " ", bool ShowVideoImg = false)
    {
        Show();

        _ConfirmState = true;

        // 暂停游戏
        HUDControl.Instance.GameTimeScaleStop();

        _Confirm.SetActive(true);
        _ConfirmText.GetComponent<LanguageText>().Key = _text;
        _ConfirmText.GetComponent<LanguageText>().UpdateText();
        // 设置回调函数
        MyConfirmFunc = null;
        MyCancelFunc = null;
        if (_ConfirmFunc != null)
        {
            MyConfirmFunc = _ConfirmFunc;
        }
        if (_CancelFunc != null)
        {
            MyCancelFunc = _CancelFunc;
        }

        // 设置按钮文字
        if (ConfirmText == " ")
        {
            _ConfirmBtnText.text = Game.Instance.GetLanguageText("Confirm");
        }
        else
        {
            _ConfirmBtnText.GetComponent<LanguageText>().Key = ConfirmText;
            _ConfirmBtnText.GetComponent<LanguageText>().UpdateText();
        }
        if (CancelText == " ")
        {
            _CancelBtnText.text = Game.Instance.GetLanguageText("Cancel");
        }
        else
        {
            _CancelBtnText.GetComponent<LanguageText>().Key = CancelText;
            _CancelBtnText.GetComponent<LanguageText>().UpdateText();
        }

        if (ShowVideoImg)
        {
            VideoImg.SetActive(true);
        }
        else
        {
            VideoImg.SetActive(false);
        }


        // Re-lays out the buttons after their labels and the video image's visibility change.
        LayoutRebuilder.ForceRebuildLayoutImmediate(BtnContainer.GetComponent<RectTransform>());
    }

    void HideConfirm()
    {
        Hide();

        // 继续游戏
        HUDControl.Instance.GameTimeScaleStart();

        _ConfirmState = false;
        _Confirm.SetActive(false);
    }
    #endregion






    #region ------------------------------------------------ 对话框

    public void Dialog(GameObject _obj, List<string> textList, Sprite _img = null, DialogFunc Func = null)
    {
        Show();

        _DialogState = true;

        DialogTexts = textList;

        if (_img == null)
        {
            DialogImgContainer.SetActive(false);
        }
        else
        {
            DialogImgContainer.SetActive(true);
            DialogImg.sprite = _img;
            // Height is fixed at 64 and width keeps the sprite's aspect ratio; a 128x64 sprite
            // gives offset 2 and width 128.
            float h = 64;
            float offset = _img.rect.width / _img.rect.height;
            float w = h * offset;

            DialogImg.GetComponent<RectTransform>().sizeDelta = new Vector2(w, h);
        }

        // If this object is later destroyed, the next NextDialog call ends the dialog.
        DialogNpc = _obj;

        _dialogFunc = Func;

        NextDialog();
    }

    void NextDialog()
    {
        // The callback runs after HideDialog, so a dialog or confirm opened from it calls Show
        // again and stays visible.
        if (DialogTexts.Count <= 0 || DialogNpc == null)
        {
            HideDialog();
            if (_dialogFunc != null)
            {
                ImplementDialogFunc();
            }
            return;
        }

        string _text = DialogTexts[0];
        DialogTexts.RemoveAt(0);

        _DialogContainer.SetActive(true);

        // A null entry still shows the bubble, with the previous text left in place.
        if (_text != null)
        {
            DialogText.GetComponent<LanguageText>().Key = _text;
            DialogText.GetComponent<LanguageText>().UpdateText();

            // Rebuilds from the inner text outward, so the background's sizeDelta is current
            // before the bounds check reads it.
            LayoutRebuilder.ForceRebuildLayoutImmediate(DialogText.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(DialogTextContainer.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(_DialogBg.GetComponent<RectTransform>());

            LayoutRebuilder.ForceRebuildLayoutImmediate(DialogImg.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(DialogImgContainer.GetComponent<RectTransform>());
        }


        AudioControl.Instance.PlaySound("sound_DialogTip");

        // Takes a point 0.3 world units above the NPC, converts it to screen space, and assigns it
        // as the bubble's position; the checks below then read the local position.
        Vector2 _pos = Camera.main.WorldToScreenPoint(new Vector2(DialogNpc.transform.position.x, DialogNpc.transform.position.y + 0.3f));
        _Dialog.transform.position = new Vector2(_pos.x, _pos.y);

        Vector2 localPos1 = _Dialog.GetComponent<RectTransform>().localPosition;
        Vector2 bgSizeDelta = _DialogBg.GetComponent<RectTransform>().sizeDelta;

        Vector2 _point = Vector2.zero;

        Rect rect = _DialogContainer.GetComponent<RectTransform>().rect;
        float width = rect.width;
        float height = rect.height;


        // 判断对话框是否超出屏幕边界
        if (localPos1.x - bgSizeDelta.x / 2 <= -width / 2)
        {
            _point.x = -(width / 2) - (localPos1.x - (bgSizeDelta.x / 2)) + 10;
        }
        else if (localPos1.x + bgSizeDelta.x / 2 >= width / 2)
        {
            _point.x = width / 2 - (localPos1.x + (bgSizeDelta.x / 2)) - 10;
        }

        // 也许不需要改y位置 先判断一下
        if (localPos1.y + bgSizeDelta.y >= height / 2)
        {
            localPos1.y -= localPos1.y + bgSizeDelta.y - height / 2 + 10;
            _Dialog.GetComponent<RectTransform>().localPosition = localPos1;
        }


        // Written on every call, so a zero offset undoes a shift from an earlier line.
        _DialogBg.GetComponent<RectTransform>().localPosition = _point;
    }

    // 隐藏对话框
    public void HideDialog()
    {
        _DialogState = false;
        _DialogContainer.SetActive(false);

        Hide();
    }

    #endregion

    private void Update()
    {
        // Nothing in Update runs unless a Show without a later Hide has left Game.DialogState
        // true.
        if (!Game.DialogState)
        {
            return;
        }
        if (_DialogState)
        {
            // PressTime grows only while a dialog is open, so Space advances at most once per 0.5
            // s. Button clicks do not reset it.
            PressTime += Time.deltaTime;
            if (Input.GetKeyDown(KeyCode.Space))
            {
                if (PressTime >= 0.5f)
                {
                    PressTime = 0;
                    ClickNextDialog();
                }
            }
        }
        if (_ConfirmState)
        {
            // Return and Escape act like the two buttons while a confirm is open.
            if (Input.GetKeyDown(KeyCode.Return))
            {
                ConfirmSuccess();
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                ConfirmFail();
            }
        }
    }

    void ConfirmSuccess()
    {
        // Hiding first lets the callback open a new confirm that stays open.
        HideConfirm();
        if (MyConfirmFunc != null)
        {
            MyConfirmFunc();
        }
        AudioControl.Instance.PlaySound("sound_Click");
    }
    void ConfirmFail()
    {
        // Here the callback runs while the box is still open, and HideConfirm then clears the
        // state and closes the box.
        if (MyCancelFunc != null)
        {
            MyCancelFunc();
        }
        AudioControl.Instance.PlaySound("sound_Click");
        HideConfirm();
    }
    public void ClickNextDialog()
    {
        // The bubble disappears for 0.5 s before the next line. Each click schedules its own
        // NextDialog, and each one takes a line from the queue.
        _DialogContainer.SetActive(false);
        Invoke("NextDialog", 0.5f);
    }

    void ClickSkipDialog()
    {
        // 跳过并且完成当前剧情
        PlotScript.Instance.PlotOver(true);
    }

    void ImplementDialogFunc()
    {
        // Called only from NextDialog after its null check.
        _dialogFunc();
    }
}

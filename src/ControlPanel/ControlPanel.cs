/*
 * Mobile touch controls: a press on the left half of the screen acts as a horizontal joystick, and
 * a press on the right-hand SwitchPanel either advances a talk or switches the player character.
 * Awake publishes the single Instance. Start lays out SwitchPanel, hides the panel and itself, and
 * hooks ChangePlayer, so Show must be called before anything responds. Update filters on the Game
 * state flags and IsCanTouch, then MouseControl moves the player each frame while a drag exceeds
 * 30 units. A tap also flashes ClickBtn for 0.2 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;


//移动端操作面板脚本
public class ControlPanel : MonoBehaviour
{
    public static ControlPanel Instance;
    // 总控制容器
    [Header("容器")]
    public GameObject Container;
    [Header("摇杆")]
    public GameObject MovePanel;     // 移动控制区
    public GameObject MovePanelChild;// 移动控制区中用于滑动的元素
    [Header("右屏幕点击")]
    public GameObject ClickBtn;      // 点击按钮
    [Header("切换")]
    public GameObject SwitchPanel;
    bool IsCanTouch;                // 是否可以点击
    bool IsTouchDown;               // 是否按下
    Vector2 TouchDownPosi;          // 按下时坐标
    float Move;

    Vector2 ScreenWH;               // 屏幕长宽

    /// <summary>
    /// Chooses between ProducerTalk and a character switch in ChangePlayer; Show clears it.
    /// </summary>
    public bool IsHaveTalk;

    private void Awake()
    {
        Instance = this;
    }
    private void Start()
    {
        ScreenWH = Container.GetComponent<RectTransform>().rect.size;  // 屏幕长宽

        // 设置 切换区域的整体宽高
        float w3 = ScreenWH.x, h3 = ScreenWH.y - 80;
        // For a 1920×1080 container the panel becomes 960×1000 and sits at local (960, −40),
        // leaving an 80-unit strip out of its height.
        SwitchPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(w3 / 2, h3);
        SwitchPanel.GetComponent<RectTransform>().localPosition = new Vector2(w3 / 2, -40);

        IsTouchDown = false;
        HideMovePanel();
        HideClickBtn();
        // Deactivating this object stops Update until Show is called.
        Hide();

        EventTriggerListener.Get(SwitchPanel).onDown = ChangePlayer;
    }

    /// <summary>
    /// Reuses an existing EventTrigger or adds one, then appends an entry for the given event type
    /// that calls action.
    /// </summary>
    void AddTriggersListener(GameObject obj, EventTriggerType eventID, UnityAction<BaseEventData> action)
    {
        EventTrigger trigger = obj.GetComponent<EventTrigger>();
        if (trigger == null)
        {
            trigger = obj.AddComponent<EventTrigger>();
        }
        if (trigger.triggers.Count == 0)
        {
            trigger.triggers = new List<EventTrigger.Entry>();
        }
        UnityAction<BaseEventData> callback = new UnityAction<BaseEventData>(action);
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventID;
        entry.callback.AddListener(callback);
        trigger.triggers.Add(entry);
        return;
    }

    public void Show()
    {
        IsTouchDown = false;
        HideMovePanel();
        IsHaveTalk = false;
        gameObject.SetActive(true);
        SetIsTouch(true);
    }
    public void Hide()
    {
        Move = 0;
        gameObject.SetActive(false);
    }

    public void SetIsTouch(bool v)
    {
        IsCanTouch = v;
    }

    // Update is called once per frame
    void Update()
    {
        // Any open page, loading, dialog or history state blocks the joystick entirely.
        if (Game.MainPageState || Game.LoadState || Game.DialogState || Game.OverPageState || Game.HistoryState)
        {
            return;
        }

        if (!IsCanTouch)
        {
            return;
        }

        if (Game.GameState)
        {
            MouseControl();
        }
    }

    // 根据点击位置 左移 右移 否则不移动
    void MouseControl()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 posi = Input.mousePosition;
            // Screen.width / 2 is integer division; only presses left of it start the joystick,
            // while a release anywhere ends it.
            if (posi.x < Screen.width / 2)
            {
                IsTouchDown = true;
                TouchDownPosi = posi;
                ShowMovePanel(TouchDownPosi);
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            IsTouchDown = false;
            HideMovePanel();
        }

        if (IsTouchDown)
        {
            // Measured from the press point in screen pixels: press at x=200, drag to 240 gives 40
            // > 30, so the player moves +1 this frame and the knob shifts right; at 220 (20)
            // nothing moves and the knob centers.
            float dist = Input.mousePosition.x - TouchDownPosi.x;
            float limitDist = 30;
            float moveDist = 1;
            if (dist > limitDist)
            {
                // Called every frame the drag stays past the threshold, so speed depends on frame
                // rate.
                PlayerControl.Instance.PlyaerMove(moveDist);
                SetMovePanelChild(1);
            }
            else if (dist < -limitDist)
            {
                PlayerControl.Instance.PlyaerMove(-moveDist);
                SetMovePanelChild(-1);
            }
            else
            {
                SetMovePanelChild(0);
            }
        }
    }

    // 显示摇动UI
    void ShowMovePanel(Vector2 posi)
    {
        MovePanel.SetActive(true);
        SetMovePanelChild(0);
        MovePanel.transform.position = new Vector3(posi.x, posi.y, 0);
    }

    // 隐藏摇动UI
    void HideMovePanel()
    {
        MovePanel.SetActive(false);
    }

    // 点击显示按钮监听
    void ShowClickBtn(Vector2 posi)
    {
        ClickBtn.SetActive(true);
        ClickBtn.transform.position = new Vector3(posi.x, posi.y, 0);
        // Each tap schedules its own hide, so rapid taps may hide a newer flash early.
        Invoke("HideClickBtn", 0.2f);
    }

    // 点击隐藏按钮监听
    void HideClickBtn()
    {
        ClickBtn.SetActive(false);
    }

    // 判断摇动方向向左还是向右
    void SetMovePanelChild(float dist)
    {
        // Only the sign matters: the knob snaps to 30 units left or right of center, or to center.
        if (dist > 0)
        {
            MovePanelChild.GetComponent<RectTransform>().localPosition = new Vector2(30, 0);
        }
        else if (dist < 0)
        {
            MovePanelChild.GetComponent<RectTransform>().localPosition = new Vector2(-30, 0);
        }
        else
        {
            MovePanelChild.GetComponent<RectTransform>().localPosition = new Vector2(0, 0);
        }
    }

    // 改变角色
    void ChangePlayer(PointerEventData data)
    {
        bool _state = true;
        // Unlike Update, OverPageState does not block this tap.
        if (Game.MainPageState || Game.LoadState || Game.DialogState || Game.HistoryState)
        {
            _state = false;
        }
        if (!_state)
        {
            return;
        }

        if (!IsCanTouch)
        {
            return;
        }

        if (IsHaveTalk)
        {
            ProducerTalk.Instance.Talk();
        }
        else
        {
            PlayerControl.Instance.ChangePlayer();
        }
        // data.position is the press's screen position, where the feedback button appears.
        ShowClickBtn(data.position);
    }
}

/*
 * Swaps a button's image to a pressed sprite and moves its label's bottom edge while the pointer
 * is held, then restores both on release. Start caches the button's Image and its starting sprite,
 * adds an EventTrigger, and registers PointerDown and PointerUp entries that call OnDown and OnUp.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

// 点击按钮变化事件脚本
public class BtnChangeEvent : MonoBehaviour
{
    public Sprite DownSprite;
    /// <summary>
    /// Captured from the Image in Start; OnUp always returns to it.
    /// </summary>
    Sprite DefaultSprite;
    Button _btn;
    Image _img;
    EventTrigger trigger;
    public Text _text;
    /// <summary>
    /// Bottom offset applied to the label while pressed; OnUp resets it to 0, not to its earlier
    /// value, so the label is expected to rest at a bottom offset of 0.
    /// </summary>
    public int textBottom = -3;

    void Start()
    {
        // Image and Button must be on this same object, or later calls fail.
        _img = GetComponent<Image>();
        _btn = GetComponent<Button>();
        DefaultSprite = _img.sprite;
        trigger = _btn.gameObject.AddComponent<EventTrigger>();
        BindOnDown();//绑定按下事件
        BindOnUp();//绑定抬起事件
    }
    void BindOnDown()
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();//包含回调函数的UnityEvent
        entry.callback = new EventTrigger.TriggerEvent();//触发的事件列表
        entry.eventID = EventTriggerType.PointerDown;//事件类型-按下
        entry.callback.AddListener(OnDown);//事件列表添加监听即回调
        trigger.triggers.Add(entry);//触发器添加事件
    }

    void BindOnUp()
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.callback = new EventTrigger.TriggerEvent();
        entry.eventID = EventTriggerType.PointerUp;//事件类型-抬起
        entry.callback.AddListener(OnUp);//添加触发按钮的回调
        trigger.triggers.Add(entry);
    }

    private void OnDown(BaseEventData pointData)
    {
        print("按下了");
        // With no DownSprite set, only the label moves on press.
        if (DownSprite != null)
        {
            _img.sprite = DownSprite;
        }
        if (_text != null)
        {
            _text.rectTransform.offsetMin = new Vector2(_text.rectTransform.offsetMin.x, textBottom);//把偏移量距离底部设为textBottom
        }
    }

    private void OnUp(BaseEventData pointData)
    {
        print("按上了");
        _img.sprite = DefaultSprite;
        if (_text != null)
        {
            _text.rectTransform.offsetMin = new Vector2(_text.rectTransform.offsetMin.x, 0);
        }
    }
}

/*
 * Menu button that passes its click to HUDControl as the named event, enlarges its label while
 * chosen, and can step an attached slider up or down. Start caches the label's default size and
 * wires Click to the Button's onClick.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 菜单按钮
/// 菜单按钮脚本，控制菜单按键的显示，按键处理的脚本
/// 主要方法：Click()[触发按钮对应的菜单事件]，
/// Choose()[选中时放大按钮文字]，UnChoose()[恢复按钮文字大小]
/// </summary>
public class MenuBtn : MonoBehaviour
{
    public Text _text;      //菜单项的文本
    public Slider _slider;      //菜单项的滑动条
    public GameObject _icon;    //菜单项的图标
    public string EventName;    //菜单项对应的事件名称
    private Button _btn;
    //设置选中后的文字大小
    private int FontDefaultSize;

    void Start()
    {
        FontDefaultSize = _text.fontSize;
        _btn = GetComponent<Button>();
        _btn.onClick.AddListener(Click);
    }

    private Color ChooseColor = new Color(0x43 / (float)0xff, 0x1f / (float)0xff, 0x63 / (float)0xff);
    private Color DefaultColor = new Color(0xff / (float)0xff, 0xff / (float)0xff, 0xff / (float)0xff);
    private int FontMaxSize = 30;


    public void Click()
    {
        // Only a null EventName is skipped; an empty string is still passed to DOEvent.
        if (EventName != null)
        {
            HUDControl.Instance.DOEvent(EventName);         //调用游戏事件， hudcontrol中定义了游戏各种事件
        }
    }

    public void Choose()
    {
        if (_text != null)
        {
            // The chosen size is always the fixed FontMaxSize, whatever the default size is.
            _text.fontSize = FontMaxSize;       //选中按钮文字显示大一点
        }
    }

    public void UnChoose()
    {
        if (_text != null)
        {
            _text.fontSize = FontDefaultSize;
        }
    }

    //增加进度条
    public void AddSilder()
    {
        if (_slider != null)
        {
            float value = _slider.value;

            // Steps of 0.1 are clamped at 1, so ten calls starting from 0 fill the bar.
            value += 0.1f;      //10次可以加满
            if (value >= 1f)
            {
                value = 1f;
            }
            _slider.value = value;
        }
    }

    //每次减少0.1单位
    public void ReduceSilder()
    {
        if (_slider != null)
        {
            float value = _slider.value;

            value -= 0.1f;      //10次滑到底
            // Clamped at 0 so repeated calls cannot push the value below zero.
            if (value <= 0)
            {
                value = 0;
            }
            _slider.value = value;
        }
    }
}

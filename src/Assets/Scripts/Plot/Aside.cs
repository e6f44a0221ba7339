/*
 * Plays an end-of-story narration: after a 2 second pause each Text fades in, one every two
 * seconds, and a key press can skip ahead to the next line. RunAside starts the sequence through
 * Init and a delayed Run. Run reschedules itself with Invoke until every line has begun fading,
 * then shows the any-key prompt and sets IsOver. Update watches input in both phases. Once the
 * lines are done, the first key calls StopAside, which fades the background and texts out together
 * and reports PlotName to the plot script.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 结尾的旁白
/// </summary>
public class Aside : MonoBehaviour
{
    //旁白背景
    public Image Bg;
    //旁白对话
    public List<Text> Texts;
    public PlotScript _Plot;
    public GameObject _AnyKey;
    //旁白下标
    private int AsideIndex;
    //状态
    private bool IsOver;
    /// <summary>
    /// Set by the closing key press, so Update ignores all later input.
    /// </summary>
    private bool IsPress;
    //事件名称
    [Header("事件名称")]
    public string PlotName;
    //按键时间控制
    private float PressTime  = 0f;

    private void Start()
    {

    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        HUDControl.Instance.GameOverHide();
        this.gameObject.SetActive(true);
        _AnyKey.SetActive(false);
        // Alpha is set to zero so ChangeColor can fade each line in from fully transparent.
        for (int i = 0; i < Texts.Count; ++i)
        {
            Color color = Texts[i].color;
            Texts[i].color = new Color(color.r, color.g, color.b, 0);
        }
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop()
    {
        CancelInvoke();
        _AnyKey.SetActive(false);
        for (int i = 0; i < Texts.Count; ++i)
        {
            Color color = Texts[i].color;
            Texts[i].color = new Color(color.r, color.g, color.b, 0);
        }
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// 旁白开始
    /// </summary>
    public void RunAside()
    {
        Init();
        // With no lines, Init has still shown the panel, but Run is never scheduled and IsOver
        // stays false.
        if(Texts.Count <= 0)
        {
            return;
        }
        AsideIndex = 0;
        Invoke("Run", 2f);
    }

    /// <summary>
    /// 旁白关闭
    /// </summary>
    public void StopAside()
    {
        InvokeRepeating("Hide", 0f, 0.1f);
        _Plot.OtherTriggerThing(PlotName);
    }

    /// <summary>
    /// 旁白背景消失
    /// </summary>
    private void Hide()
    {
        // The background's alpha drives the fade-out, and the texts are set to that same value.
        // From alpha 1, the panel disappears after about ten 0.1 s ticks.
        float opacity = Bg.color.a;
        opacity -= 0.1f;
        if(opacity <= 0)
        {
            this.gameObject.SetActive(false);
            CancelInvoke("Hide");
            return;
        }
        Color color = Bg.color;
        Bg.color = new Color(color.r, color.g, color.b, opacity);
        for(int i = 0; i < Texts.Count; ++i)
        {
            Color tc = Texts[i].color;
            Texts[i].color = new Color(tc.r, tc.g, tc.b, opacity);
        }
    }

    /// <summary>
    /// 旁白字体
    /// </summary>
    private void Run()
    {
        if(AsideIndex >= Texts.Count)
        {
            CancelInvoke("Run");
            _AnyKey.SetActive(true);
            IsOver = true;
            return;
        }
        StartCoroutine(ChangeColor(Texts[AsideIndex]));
        AsideIndex += 1;
        Invoke("Run", 2f);
    }

    IEnumerator ChangeColor(Text _text)
    {
        // Each step waits 0.05 s and adds 0.08, so a line starting at 0 passes 1 after 13 steps,
        // about 0.65 s.
        yield return new WaitForSeconds(0.05f);
        Color color = _text.color;
        float opacity = color.a;
        opacity += 0.08f;
        _text.color = new Color(color.r, color.g, color.b, opacity);
        if(opacity < 1) StartCoroutine(ChangeColor(_text));
    }

    private void Update()
    {
        if (IsPress) return;
        // Counts time since the last skip. A skip needs at least 0.5 s, so repeated key presses
        // cannot race through several lines.
        PressTime += Time.deltaTime;
        if (IsOver)
        {
            if(Input.anyKeyDown)
            {
                IsPress = true;
                StopAside();
                return;
            }
        }
        else
        {
            // AsideIndex > 0 means the first line is already fading, so keys pressed during the
            // initial 2 s wait are ignored.
            if (AsideIndex > 0 && PressTime >= 0.5f && Input.anyKeyDown)
            {
                PressTime = 0f;
                // The pending Run is cancelled first; otherwise it would also fire and advance a
                // second line.
                CancelInvoke("Run");
                Run();
            }
        }
    }

}

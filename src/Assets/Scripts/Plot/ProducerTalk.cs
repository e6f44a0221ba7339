/*
 * Keeps the producer waiting for the player's talk. After Run, Update sets ControlPanel.IsHaveTalk
 * every frame. Talk clears that flag and starts the current plot.
 */
using UnityEngine;

/// <summary>
/// 制作人 等待玩家点击对话
/// </summary>
public class ProducerTalk : MonoBehaviour
{
    public static ProducerTalk Instance;

    private bool IsRun;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 制作人出场
    /// </summary>
    public void Run()
    {
        IsRun = true;
        gameObject.SetActive(true);
    }

    private void Update()
    {
        //右侧点击区域和制作人对话
        if (IsRun && ControlPanel.Instance != null)
        {
            // Set again every frame, so a ControlPanel that appears later still sees the talk.
            ControlPanel.Instance.IsHaveTalk = true;
        }
    }

    /// <summary>
    /// 和制作人对话
    /// </summary>
    public void Talk()
    {
        IsRun = false;
        if (ControlPanel.Instance != null)
        {
            ControlPanel.Instance.IsHaveTalk = false;
        }
        PlotScript.Instance.PlotStart();
    }
}

/*
 * Base for scripted story scenes. While a plot runs, PlotState and the shared Game.LoadState are
 * both true, which keeps the player from acting. Start calls ResetGameToDo after a level reset and
 * InitPlot otherwise, and subclasses override these hooks.
 */
using UnityEngine;

/// <summary>
/// 剧情基类 场景开始时启动剧情，剧情进行中玩家不能操作
/// </summary>
public class PlotScript : MonoBehaviour
{
    public static PlotScript Instance;

    [Header("方")]
    public GameObject Rect;
    [Header("圆")]
    public GameObject Circle;
    [Header("小圆")]
    public GameObject MCircle;

    //剧情是否进行中
    [HideInInspector]
    public bool PlotState;

    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        //重置关卡后不再重复剧情
        if (Game.Instance.ResetGame)
        {
            ResetGameToDo();
        }
        else
        {
            InitPlot();
        }
    }

    /// <summary>
    /// 初始化剧情
    /// </summary>
    public virtual void InitPlot()
    {
        PlotStart();
    }

    /// <summary>
    /// 剧情开始 暂停玩家操作
    /// </summary>
    public virtual void PlotStart(string name = null)
    {
        PlotState = true;
        // Game.LoadState is static and shared, so any plot or loader that clears it gives control
        // back to the player.
        Game.LoadState = true;
    }

    /// <summary>
    /// 剧情结束 恢复玩家操作
    /// </summary>
    public virtual void PlotOver(bool Reset = true)
    {
        PlotState = false;
        Game.LoadState = false;
    }

    /// <summary>
    /// 角色到达终点
    /// </summary>
    public virtual void Adopt(string name)
    {
    }

    /// <summary>
    /// 其他触发的事件 停止音乐
    /// </summary>
    public virtual void OtherTriggerThing(string type = null)
    {
        AudioControl.Instance.StopMusic();
    }

    /// <summary>
    /// 重置关卡后
    /// </summary>
    public virtual void ResetGameToDo()
    {
    }
}

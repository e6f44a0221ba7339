/*
 * Detects a player standing on a 0.72 by 0.48 brick with two short upward raycasts and fires a
 * trigger event once. After InvTime it repeats RayEvent every RepeatTime seconds for subclasses to
 * act on. Update drops the tracked player when its box no longer overlaps the brick, and Clear or
 * ResetRay end or rearm the cycle. Start, active and over snapshots of position and sprite colour
 * are tagged by HistoryState 0, -1 and 1. These snapshots let HistoryControl roll the brick and
 * its player back.
 */
using UnityEngine;

public class Brick : MonoBehaviour
{
    #region 变量声明
    /// <summary>
    /// Layer index, not a bit mask; RayHit shifts it into one.
    /// </summary>
    [Range(-1, 11)]
    [Header("射线层级")]
    public int LayerMask = 9;
    [Header("射线长度")]
    private float RayDistance = 0.6f;
    [Header("左射线偏差")]
    public float LeftRayOffset = -0.05f;
    [Header("右射线偏差")]
    public float RightRayOffset = 0.05f;
    [Header("隔多久触发事件")]
    public float InvTime = 0.2f;
    [Header("间隔时间")]
    public float RepeatTime = 0.1f;
    [Header("多久后重新开始射线")]
    public float AfterTime = 1.5f;
    [Header("图片")]
    public GameObject _Sprite;
    [Header("可以触发的角色")]
    public string PlayerName;
    [Header("是否是终点")]
    public bool IsEnd;
    [Header("是否被历史管理")]
    public bool IsHistoryManage = true;
    #endregion
    //是否开始射线
    private bool IsRay;
    //脚本名字
    protected string ScriptName;
    //进入砖块的对象
    protected GameObject PlayerObj;
    //是否已经结束
    protected bool IsOver;
    //是否已添加
    public bool IsAdd;
    //触发事件的对象
    private GameObject TagertPlayer;
    //历史状态
    private int HistoryState;
    //开始时的砖块坐标
    private Vector2 StartPosi;
    //开始的颜色
    private Color StartColor;
    //结束时的砖块坐标
    private Vector2 OverPsoi;
    //结束时的颜色
    private Color OverColor;
    //是否处于激活状态
    private bool IsActive;
    //额外状态的坐标
    private Vector2 ExtraPosi;
    //额外状态的颜色
    private Color ExtraColor;
    //是否设置过额外状态的坐标
    private bool IsSetExtraPosi;
    private void Awake()
    {
        ScriptName = "Brick";
    }
    public string GetScriptName()
    {
        return ScriptName;
    }
    // Update is called once per frame
    protected void Update()
    {
        // Nothing runs after the brick has finished or while Game reports the menu or history
        // state.
        if (IsOver || Game.MenuState || Game.HistoryState)
        {
            return;
        }
        if (PlayerObj != null)
        {
            //砖块左边缘
            var l = transform.position.x;
            //砖块右边缘
            var r = l + 0.72f;
            //砖块上边缘
            var u = transform.position.y;
            // 砖块下边缘
            var d = u + 0.48f;
            //角色左边缘
            var pet_l = PlayerObj.transform.position.x - 0.24f;
            var pet_r = PlayerObj.transform.position.x + 0.24f;
            var pet_u = PlayerObj.transform.position.y + 0.24f;
            var pet_d = PlayerObj.transform.position.y - 0.5f;
            // Overlap test: the brick spans x to x+0.72 and y to y+0.48, and the player spans
            // x±0.24 and y-0.5 to y+0.24. Example: with the brick at (0,0) and the player at x
            // 1.0, pet_l is 0.76 > 0.72, so the player is dropped.
            if (pet_l > r || pet_r < l || pet_u < u || pet_d > d)
            {
                IsAdd = false;
                ClearPlayer();
            }
        }
        // Once triggered, raycasting pauses while a player is still tracked.
        if (IsRay && PlayerObj != null)
        {
            return;
        }
        //左射线
        RaycastHit2D LeftHit2d = RayHit(Vector2.up, RayDistance, LayerMask, LeftRayOffset);
        //右射线
        RaycastHit2D RightHit2d = RayHit(Vector2.up, RayDistance, LayerMask, RightRayOffset);
        //只要其中一个射线命中
        if (LeftHit2d.collider != null || RightHit2d.collider != null)
        {
            RaycastHit2D Hit2d;
            // The left ray wins when both hit.
            if (LeftHit2d.collider != null)
            {
                //左
                Hit2d = LeftHit2d;
            }
            else
            {
                //右
                Hit2d = RightHit2d;
            }
            // An empty PlayerName accepts any tag.
            if (PlayerName != "" && PlayerName != Hit2d.collider.tag)
            {
                //不是设置的名字
                return;
            }
            PlayerObj = Hit2d.collider.gameObject;
            // Already triggered: the hit only refreshes PlayerObj, so a player who stepped off and
            // back on does not fire the event again.
            if (IsRay)
            {
                //已命中过射线
                return;
            }
            //触发事件的对象改为命中对象
            TagertPlayer = PlayerObj;
            //触发命中事件
            IsTriggerEvent(PlayerObj);
            //有图片  就变色
            if (_Sprite != null)
            {
                ChangeColor();
            }
            // IsRay is set in the same frame so the trigger runs once; the repeat starts after
            // InvTime.
            Invoke("StartRayEvent", InvTime);
            IsRay = true;
        }
    }
    /// <summary>
    /// 开始射线的事件
    /// </summary>
    private void StartRayEvent()
    {
        if (IsHistoryManage)
        {
            // A second history entry, taken when the repeating phase begins.
            HistoryControl.Instance.SaveHistory(gameObject);
        }
        InvokeRepeating("RayEvent", 0, RepeatTime);
    }
    /// <summary>
    /// 变色
    /// </summary>
    private void ChangeColor()
    {
        _Sprite.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
    }

    /// <summary>
    /// 返回命中射线信息
    /// </summary>
    /// <param name="dir"></param>
    /// <param name="dist"></param>
    /// <param name="mask"></param>
    /// <param name="offestX"></param>
    /// <param name="offestY"></param>
    /// <returns></returns>
    protected RaycastHit2D RayHit(Vector2 dir, float dist, int mask, float offestX = 0, float offestY = 0)
    {
        // Rays start at the brick centre (0.36, 0.24) plus the offsets, so the default pair sits
        // 0.05 either side of it.
        Vector2 vRay = new Vector2(
                            transform.position.x + 0.36f + offestX,
                            transform.position.y + 0.24f + offestY
                        );
        // Example: LayerMask 9 gives 512. For -1, C# keeps the low five bits of the shift count,
        // giving 1 << 31.
        int _mask = 1 << mask;
        RaycastHit2D Hit2d = Physics2D.Raycast(vRay, dir, dist, _mask);
        Debug.DrawRay(vRay, dir * dist, Color.red, RayDistance);
        return Hit2d;
    }
    /// <summary>
    /// 射线触发的事件
    /// </summary>
    public virtual void RayEvent()
    {
        // The base tick has no effect; overrides supply the per-tick behaviour started by
        // StartRayEvent.
        if (Game.MenuState || Game.HistoryState)
        {
        }
    }

    /// <summary>
    /// 清除定时器
    /// </summary>
    protected void Clear(bool reset = false)
    {
        // Cancels every pending Invoke on this component, including RayEvent and any scheduled
        // StartRay.
        CancelInvoke();
        // Keeps Update from triggering again until StartRay clears it.
        IsRay = true;
        if (reset)
        {
            // reset rearms the brick after AfterTime; otherwise the brick is finished and its over
            // snapshot is recorded.
            ResetRay(-1);
        }
        else
        {
            IsOver = true;
            SetOverState();
            ClearPlayer();
        }

    }

    /// <summary>
    /// 清除命中角色
    /// </summary>
    private void ClearPlayer()
    {
        if (PlayerObj != null)
        {
            PlayerObj = null;
        }
    }

    /// <summary>
    /// 回到原点  再次开启射线
    /// </summary>
    protected void ResetRay(float t = -1)
    {
        var _time = AfterTime;
        // -1 means use AfterTime; OverHistoryRollback passes InvTime instead.
        if (t != -1)
        {
            _time = t;
        }
        Invoke("StartRay", _time);
    }
    private void StartRay()
    {
        // Stops anything still scheduled before clearing the flags, so Update can trigger afresh.
        CancelInvoke();
        IsRay = false;
        IsOver = false;
    }
    /// <summary>
    /// 返回当前射线状态
    /// </summary>
    /// <returns></returns>
    protected bool GetRayState()
    {
        return IsRay;
    }

    /// <summary>
    /// 添加碰撞
    /// </summary>
    protected void AddBoxCollider()
    {
        var _obj = gameObject.AddComponent<BoxCollider2D>();
        _obj.isTrigger = true;
        // The trigger box covers x 0 to 0.72 and y 0.12 to 0.6 relative to the brick's position.
        _obj.offset = new Vector2(0.36f, 0.36f);
        _obj.size = new Vector2(0.72f, 0.48f);
    }
    /// <summary>
    /// 离开砖块后触发
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerExit2D(Collider2D collision)
    {
    }

    /// <summary>
    /// 被触发事件
    /// </summary>
    protected virtual void IsTriggerEvent(GameObject _Player)
    {
        // The start snapshot is taken and SaveHistory runs while HistoryState is still 0; only
        // afterwards does the brick become active at -1.
        SetStartState();
        if (IsHistoryManage)
        {
            HistoryControl.Instance.SaveHistory(this.gameObject);
        }
        HistoryState = -1;
        IsActive = true;
    }

    /// <summary>
    /// 设置开始状态
    /// </summary>
    private void SetStartState()
    {
        IsActive = false;
        StartPosi = transform.position;
        if (_Sprite != null) StartColor = _Sprite.GetComponent<SpriteRenderer>().color;
        HistoryState = 0;
    }

    /// <summary>
    /// 设置额外状态
    /// </summary>
    public void SetActiveState()
    {
        // Records the extra snapshot once; OverHistoryRollback clears IsSetExtraPosi to allow the
        // next one.
        if (IsSetExtraPosi)
        {
            return;
        }
        else
        {
            IsSetExtraPosi = true;
        }
        ExtraPosi = transform.position;
        ExtraColor = _Sprite.GetComponent<SpriteRenderer>().color;
        HistoryState = -1;
    }

    /// <summary>
    /// 将激活状态设置为否
    /// </summary>
    private void SetOverState()
    {
        IsActive = false;
        OverPsoi = transform.position;
        if (_Sprite != null) OverColor = _Sprite.GetComponent<SpriteRenderer>().color;
        HistoryState = 1;
    }

    public void SetHistoryState(int v)
    {
        HistoryState = v;
    }
    public int GetHistoryState()
    {
        return HistoryState;
    }

    /// <summary>
    /// 回滚到开始
    /// </summary>
    public virtual void RollbackStartState()
    {

        transform.position = StartPosi;
        _Sprite.GetComponent<SpriteRenderer>().color = StartColor;
        ResetPlayer();
        HistoryState = 0;
        IsOver = false;
    }

    /// <summary>
    /// 回滚到打开状态
    /// </summary>
    public virtual void RollbackActiveState()
    {
        transform.position = ExtraPosi;
        _Sprite.GetComponent<SpriteRenderer>().color = ExtraColor;
        ResetPlayer();
        HistoryState = -1;
        IsOver = false;
    }

    /// <summary>
    /// 回滚到结束状态
    /// </summary>
    public virtual void RollbackOverState()
    {
        transform.position = OverPsoi;
        _Sprite.GetComponent<SpriteRenderer>().color = OverColor;
        ResetPlayer();
        HistoryState = 1;
        IsOver = true;
    }

    /// <summary>
    /// 重置角色
    /// </summary>
    public void ResetPlayer()
    {
        if (TagertPlayer != null)
        {
            if (!TagertPlayer.activeSelf)
            {
                // An inactive target has been taken out of play, so it is restored along with its
                // End marker under EndContainer. GameObject.Find and Transform.Find return null
                // when these names are absent, and the chained calls then throw.
                var _name = "End" + TagertPlayer.name;
                //激活
                TagertPlayer.SetActive(true);
                //恢复贴图 偶尔出bug 
                TagertPlayer.transform.rotation = Quaternion.Euler(0, 0, 0);
                TagertPlayer.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                print(_name);
                GameObject
                    .Find("EndContainer")
                    .transform.Find(_name)
                    .gameObject.SetActive(true);
                PlayerControl.Instance.RecoveryPlayer(TagertPlayer);
            }
            //存在角色
            var _posi = transform.position;
            // Places the player above the brick centre: a brick at (2, 1) puts it at (2.36, 1.64).
            _posi.y += 0.5f + 0.14f;
            _posi.x += 0.36f;
            //重置位置
            TagertPlayer.transform.position = _posi;
        }
    }

    public bool GetIsActive()
    {
        return IsActive;
    }

    /// <summary>
    /// 不同类型的通用历史回溯
    /// </summary>
    /// <returns>是否启动射线</returns>
    public virtual bool OverHistoryRollback()
    {
        var _bool = false;
        // State 0 (triggered but not yet active): drop pending invokes and let the rays retrigger
        // after InvTime; only this branch returns true.
        if (GetHistoryState() == 0)
        {
            this.CancelInvoke();
            ResetRay(InvTime);
            _bool = true;
        }
        else if (GetHistoryState() == -1)
        {
            // State -1: forget the player and, if the brick had finished, resume the RayEvent
            // repeat.
            PlayerObj = null;
            if (IsOver)
            {
                IsOver = false;
                this.CancelInvoke();
                InvokeRepeating("RayEvent", 0, RepeatTime);
            }
        }
        // Rollback always allows SetActiveState to capture a fresh extra snapshot.
        IsSetExtraPosi = false;
        return _bool;
    }
}

/*
 * A brick that slides horizontally by MoveSpeed per step, either once per RayEvent call or, with
 * IsAuto set, from a repeating AutoRun invoke. Each step first looks for an end: a configured stop
 * transform or, without one, a Brick-tagged collider found by two RayHit probes ahead. At an end a
 * manual brick clears, reversing if IsBack is set, while an automatic one records history state 1,
 * reverses and waits AfterTime before running again. A moving brick carries an object found above
 * it, and it is removed once it goes more than a unit past the camera view.
 */
using UnityEngine;


/// <summary>
/// 移动方块
/// </summary>
public class MoveBrick : Brick
{
    [Header("是否来回")]
    public bool IsBack;//是否来回移动
    [Header("是否自动移动")]
    public bool IsAuto;
    private bool IsRun;

    [Header("初始移动方向 1 = 右  -1 = 左")]
    public int Dir;//初始移动方向


    [Header("检测碰撞层")]
    public int ColliderMask;// - 检测碰撞层

    [Header("左边位置 非必须")]
    public Transform LeftStopPosi;
    [Header("右边位置 非必须")]
    public Transform RightStopPosi;

    private float repeatingTime;


    // Start is called before the first frame update
    void Start()
    {
        ScriptName = "MoveBrick";
        AddBoxCollider();
        // These assignments override any Inspector value for MoveSpeed; automatic bricks then step
        // every 0.01 s.
        RepeatTime = 0.010f;
        MoveSpeed = 0.01f;
        if (IsAuto == true) {
            StartAutoRun();
            InvokeRepeating("AutoRun", 0, RepeatTime);
        }
    }
    [Header("每帧移动距离")]
    public float MoveSpeed = 0.01f;

    public override void RayEvent()
    {
        if (Game.MenuState || Game.HistoryState) {
            return;
        }

        base.RayEvent();
        // Automatic bricks move only from AutoRun, so for them a ray event runs only the base
        // behaviour.
        if (IsAuto != true)
        {
            Move();
        }
    }

    private void Move()
    {
        bool IsRayPlayer = false;
        int diraction = Dir;//初始移动方向

        // With Dir at 0 neither branch runs, IsRayPlayer stays false and the brick does not move.
        if (Dir < 0)
        {
            //向左
            if (LeftStopPosi != null)
            {
                if (gameObject.transform.position.x <= LeftStopPosi.position.x)
                {
                    collisionLeftRight();
                }
                else
                {
                    IsRayPlayer = true;
                }

            }
            else
            {
                RaycastHit2D hit = RayHit(Vector2.left, 0.36f, 0, 0, 0.22f);
                RaycastHit2D hit1 = RayHit(Vector2.left, 0.36f, 0, 0, -0.22f);
                if (hit.collider != null || hit1.collider != null)
                {
                    // When either probe hits, the first probe's collider is checked before the
                    // second. A hit on anything not tagged Brick returns before moving, so the
                    // brick holds still for this step.
                    if ((hit.collider ?? hit1.collider).tag != "Brick")
                    {
                        IsRayPlayer = true;
                        return;
                    }
                    else
                    {
                        collisionLeftRight();
                    }
                    
                }
                else
                {
                    IsRayPlayer = true;
                }
            }
        }
        else if (Dir > 0)
        {
            //向右
            if (RightStopPosi != null)
            {
                if (gameObject.transform.position.x >= RightStopPosi.position.x)
                {
                    collisionLeftRight();
                }
                else
                {
                    IsRayPlayer = true;
                }
            }
            else
            {
                RaycastHit2D hit = RayHit(Vector2.right, 0.36f, 0, 0, 0.22f);
                RaycastHit2D hit1 = RayHit(Vector2.right, 0.36f, 0, 0, -0.22f);
                if (hit.collider != null || hit1.collider != null)
                {
                    if ((hit.collider ?? hit1.collider).tag != "Brick")
                    {
                        IsRayPlayer = true;
                        return;
                    }
                    else
                    {
                        collisionLeftRight();
                    }
                }
                else
                {
                    IsRayPlayer = true;
                }
            }
        }

        if (IsRayPlayer)
        {
            float a;
            float currX = gameObject.transform.localPosition.x + diraction * MoveSpeed;
            // Rounds to two decimals through text, keeping positions on a 0.01 grid: x 1.234
            // moving right gives 1.244, stored as 1.24.
            a = float.Parse(currX.ToString("f2"));
            var nextpos = new Vector2(a, gameObject.transform.localPosition.y);
            
            //判断是否超过绘制区域 如果超过绘制区域则销毁

            Vector2 _viewport = Camera.main.ViewportToWorldPoint(new Vector2(0, 0));
            Vector2 _viewport1 = Camera.main.ViewportToWorldPoint(new Vector2(1, 1));

            // Going more than one world unit past the camera's left or right edge removes the
            // brick instead of moving it.
            if (nextpos.x < _viewport.x - 1 || nextpos.x > ( _viewport1.x + 1 ))
            {
                Remove();
                return;
            }
            else
            {
                gameObject.transform.localPosition = nextpos;
                // An object already being carried is shifted by the same step so it rides along.
                if(PlayerObj != null)
                {
                    Vector2 next = new Vector2(PlayerObj.transform.localPosition.x + (diraction * MoveSpeed), PlayerObj.transform.localPosition.y);
                    PlayerObj.transform.position = next;
                }
                else
                {
                    bool add = false;
                    // Probes upward twice, and the first probe that hits decides. Its object is
                    // taken only if PlayerName is empty or equals its tag; a first-probe hit with
                    // a different tag skips the second probe. After a take, IsTriggerEvent is
                    // raised once for the new object.
                    RaycastHit2D hit = RayHit(Vector2.up, 0.5f, 9, -0.2f, 0);
                    RaycastHit2D hit1 = RayHit(Vector2.up, 0.5f, 9, 0.2f, 0);
                    if (hit.collider != null)
                    {
                        if (PlayerName != "" && PlayerName == hit.collider.tag)
                        {
                            PlayerObj = hit.collider.gameObject;
                            add = true;
                        }
                        else if(PlayerName == "")
                        {
                            PlayerObj = hit.collider.gameObject;
                            add = true;
                        }
                    }
                    else if (hit1.collider != null)
                    {
                        if (PlayerName != "" && PlayerName == hit1.collider.tag)
                        {
                            PlayerObj = hit1.collider.gameObject;
                            add = true;
                        }
                        else if (PlayerName == "")
                        {
                            PlayerObj = hit1.collider.gameObject;
                            add = true;
                        }
                    }
                    if(add)
                    {
                        IsTriggerEvent(PlayerObj);
                    }
                }
            }


            
        }
    }




    /// <summary>
    /// 到达边界值 
    /// </summary>
    private void collisionLeftRight()
    {
        // For automatic bricks, history state 1 marks the pause at an end, clearing IsRun stops
        // AutoRun's moves, and StartAutoRunWait restarts the run after the wait. Manual bricks
        // pass IsBack to Clear and reverse only when it is set.
        if (IsAuto)
        {
            SetHistoryState(1);
            IsRun = false;
            ChangeDir();
            InvokeRepeating("StartAutoRunWait", 0, 0.01f);
        }
        else
        {
            Clear(IsBack);
            if (IsBack == true)
            {
                ChangeDir();
            }
        }
    }

    private void StartAutoRunWait()
    {
        if (Game.MenuState || Game.HistoryState) {
            return;
        }
        // Counts only unpaused ticks: with AfterTime 1, about 100 ticks of 0.01 s outside menu and
        // history pass before running resumes.
        waitTime += 0.01f;
        if(waitTime >= AfterTime )
        {
            waitTime = 0f;
            CancelInvoke("StartAutoRunWait");
            StartAutoRun();
        }
    }
    private float waitTime = 0f;
    /// <summary>
    /// Exposes the wait progress so other code can read it or set it.
    /// </summary>
    public float GetWaitTime()
    {
        return this.waitTime;
    }
    public void SetWaitTime(float v)
    {
        this.waitTime = v;
    }

    private void AutoRun()
    {
        if (!IsRun) {
            return;
        }
        if (Game.MenuState || Game.HistoryState) {
            return;
        }
        Move();
    }

    /// <summary>
    /// 开始自动运行
    /// </summary>
    private void StartAutoRun()
    {
        // History state -1 marks the brick as running; OverHistoryRollback treats this value, and
        // 0, as ready to run.
        SetHistoryState(-1);
        IsRun = true;
    }

    private void ChangeDir()
    {
        // A Dir of 0 is left unchanged.
        if(Dir > 0)
        {
            Dir = -1;
        }
        else if (Dir < 0)
        {
            Dir = 1;
        }
    }

    public int GetDir()
    {
        return Dir;
    }
    public void SetDir(int d)
    {
        Dir = d;
    }

    /// <summary>
    /// 删除该组件对象
    /// </summary>
    private void Remove()
    {
        Clear(false);
    }



    public override void RollbackStartState()
    {
        base.RollbackStartState();
    }

    public override void RollbackOverState()
    {
        // Bricks without IsBack keep the base rollback; back-and-forth bricks instead mark
        // themselves running and reset the carried player.
        if(!IsBack)
        {
            base.RollbackOverState();
            return;
        }
        SetHistoryState(-1);
        ResetPlayer();
    }
    public override bool OverHistoryRollback()
    {
        if(!IsBack)
        {
            return base.OverHistoryRollback();
        }
        // Any pending wait is cancelled first so a second StartAutoRunWait invoke cannot double
        // the tick rate. A brick in state 0 or -1 starts running and reports true; one paused at
        // an end resumes its wait with waitTime kept and reports false.
        CancelInvoke("StartAutoRunWait");
        if (GetHistoryState() == 0 || GetHistoryState() == -1)
        {
            StartAutoRun();
            return true;
        }
        else
        {
            InvokeRepeating("StartAutoRunWait", 0, 0.01f);
            return false;
        }
        
    }
}

/*
 * A Brick that moves down by MoveSpeed each time its RayEvent runs. The event is skipped while the
 * menu or history state is active. PlayerObj, when set, is lowered by the same amount. The brick
 * calls Clear when its world y reaches EndPosi, or when either of two downward rays hits a
 * collider.
 */
using UnityEngine;

public class DownBrick : Brick
{
    #region 变量声明
    [Header("每帧移动距离")]
    public float MoveSpeed = 0.05f;
    public float EndPosi;
    private bool IsColliderBrick = true;
    #endregion
    private void Start()
    {
        AddBoxCollider();
        ScriptName = "DownBrick";
        RepeatTime = 0.02f;
        // Replaces whatever MoveSpeed was set in the inspector.
        MoveSpeed = 0.01f;
    }
    public override void RayEvent()
    {
        if (Game.MenuState || Game.HistoryState)
        {
            return;
        }
        base.RayEvent();
        Down();
    }

    /// <summary>
    /// 砖块下移
    /// </summary>
    private void Down()
    {
        // Rounds to two decimals through string formatting. For example, y 1.237 minus 0.01 gives
        // 1.227, which formats to "1.23" and parses back as 1.23.
        float y = float.Parse((gameObject.transform.localPosition.y - MoveSpeed).ToString("f2"));
        Vector2 posi = new Vector2(
                gameObject.transform.localPosition.x,
                y
            );
            
        if (PlayerObj != null)
        {
            float Play_y = float.Parse((PlayerObj.transform.position.y - MoveSpeed).ToString("f2"));
            Vector2 Play_posi = new Vector2(
                    PlayerObj.transform.position.x,
                    Play_y
                );
            PlayerObj.transform.position = Play_posi;
        }
        gameObject.transform.localPosition = posi;
        // An EndPosi of 0 means no stop height. The check uses world y, while the movement above
        // changes local y.
        if (EndPosi != 0 && gameObject.transform.position.y <= EndPosi)
        {
            Clear();
        }

        //是否检测下侧存在砖块
        if (IsColliderBrick)
        {
            //左射线
            RaycastHit2D LeftHit2d = RayHit(Vector2.down, 0.25f, 0, -0.34f);
            //右射线
            RaycastHit2D RightHit2d = RayHit(Vector2.down, 0.25f, 0, 0.34f);
            // The two RayHit calls differ only in their last argument, -0.34 and 0.34. A hit by
            // either one stops the brick.
            if (LeftHit2d.collider != null || RightHit2d.collider != null)
            {
                //砖块停止
                Clear();
            }
        }
    }
}

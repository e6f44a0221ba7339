/*
 * A brick that rises by MoveSpeed on each RayEvent call outside menu and history, lifting any
 * carried object by the same amount. It clears itself when it is more than a unit beyond the
 * camera's vertical view, when a nonzero EndPosi is reached, or when either upward RayHit probe
 * finds a collider.
 */
using UnityEngine;


/// <summary>
/// 向上移动 
/// </summary>
public class UpBrick : Brick
{
    [Header("每帧移动距离")]
    public float MoveSpeed = 0.01f;

    public float EndPosi;

    private bool IsColliderBrick = true;

    // Start is called before the first frame update
    void Start()
    {
        AddBoxCollider();
        ScriptName = "UpBrick";
        RepeatTime = 0.02f;
        MoveSpeed = 0.01f;
    }

    public override void RayEvent()
    {
        if (Game.MenuState || Game.HistoryState) {
            return;
        }

        base.RayEvent();
        Up();
    }

    private void Up()
    {
        float a;
        float currY = gameObject.transform.localPosition.y + MoveSpeed;
        // The new y is rounded to two decimals through text: 2.003 plus 0.01 gives 2.013, stored
        // as 2.01.
        a = float.Parse(currY.ToString("f2"));
        var nextpos = new Vector2(gameObject.transform.localPosition.x, a);
        if(PlayerObj != null)
        {
            float a1;
            // The carried object's world y is raised and rounded the same way, while its x is
            // taken from localPosition.
            float currY1 = PlayerObj.transform.position.y + MoveSpeed;
            a1 = float.Parse(currY1.ToString("f2"));
            var nextpos1 = new Vector2(PlayerObj.transform.localPosition.x, a1);
            if (!IsAdd)
            {
                IsAdd = true;
            }
            PlayerObj.transform.position = nextpos1;
        }
        gameObject.transform.localPosition = nextpos;
            
        //判断是否超过绘制区域 如果超过绘制区域则销毁

        Vector2 _viewport = Camera.main.ViewportToWorldPoint(new Vector2(0, 0));
        Vector2 _viewport1 = Camera.main.ViewportToWorldPoint(new Vector2(1, 1));

        if (nextpos.y < _viewport.y - 1 || nextpos.y > (_viewport1.y + 1))
        {
            Clear(false);
            return;
        }

        // An EndPosi of 0 means no height limit. Reaching the limit clears the brick but does not
        // return, so the probes below still run.
        if(EndPosi != 0)
        {
            if(gameObject.transform.position.y >= EndPosi)
            {
                Clear(false);
            }
        }


        if(IsColliderBrick == true)
        {
            RaycastHit2D hit = RayHit(Vector2.up, 0.25f, 0, -0.34f, 0);
            RaycastHit2D hit1 = RayHit(Vector2.up, 0.25f, 0, 0.34f, 0);
            if(hit.collider != null || hit1.collider != null)
            {
                Clear(false);
            }
        }
    }
    
}

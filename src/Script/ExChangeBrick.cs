/*
 * One of a pair of Bricks. When its RayEvent runs, it clears OtherBrick, moves PlayerObj to a spot
 * 0.36 right of and 0.5 above OtherBrick, and then clears itself. OtherBrick must carry an
 * ExChangeBrick component.
 */
using UnityEngine;

public class ExChangeBrick : Brick
{
    [Header("交换的方块")]
    public GameObject OtherBrick;
    private void Start()
    {
        AddBoxCollider();
    }

    public override void RayEvent()
    {
        base.RayEvent();
        ExChange();
    }

    private void ExChange()
    {
        OtherBrick.GetComponent<ExChangeBrick>().Clear();
        Vector2 _posi = new Vector2(
                OtherBrick.transform.position.x + 0.36f,
                OtherBrick.transform.position.y + 0.5f
            );
        PlayerObj.transform.position = _posi;
        Clear();
    }

    /// <summary>
    ///离开砖块后触发
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerExit2D(Collider2D collision)
    {
        // ResetRay runs only when GetRayState reports true and a collider leaves this trigger.
        if (GetRayState())
        {
            print("重操旧业" + gameObject.name);
            ResetRay();
        }
    }
}

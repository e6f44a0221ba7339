/*
 * Shapes the inherited box collider into a rounded square whose outer width stays 0.48. It runs
 * through ChildStart, after NPC.Start has found the collider.
 */
using UnityEngine;

public class NPC_Circle : NPC
{
    private float MaxSize = 0.48f;
    private float MaxAngle = 0.24f;

    [Header("圆角角度")]
    public float RectAngle;

    public override void ChildStart()
    {
        base.ChildStart();
        if (_collider==null)
        {
            return;
        }
        float size = 0.01f;
        if (RectAngle < MaxAngle)
        {
            // Example: a RectAngle of 0.1 gives a box of 0.28 plus 0.1 of rounding on each side,
            // 0.48 in total. At 0.24 or above, the box shrinks to 0.01 and the radius sets the
            // size.
            size = MaxSize - RectAngle * 2;
        }
        _collider.size = new Vector2(size, size);
        _collider.edgeRadius = RectAngle;
    }
}

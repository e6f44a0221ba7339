/*
 * While a layer-9 object stays inside this trigger, each physics step moves it up 0.2 units,
 * unless Once is set, which skips the lift. Leaving the trigger clears the flag but keeps
 * PlayerObj.
 */
using UnityEngine;

public class UpItem : Item
{
    public bool Once;
    private bool IsStay;
    private void FixedUpdate()
    {
        if (IsStay)
        {
            if (Once)
            {
                return;
            }
            PlayerObj.transform.Translate(Vector2.up * 0.2f);
        }
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 9)
        {
            PlayerObj = collision.gameObject;
            IsStay = true;
        }
    }
    public override void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 9)
        {
            IsStay = false;
        }
    }
}

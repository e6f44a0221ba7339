/*
 * When a 2D trigger collider named Rect enters, calls PlaySound on that object's NPC component.
 */
using UnityEngine;

public class L0Floor : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.name == "Rect")
        {
            collision.GetComponent<NPC>().PlaySound();
        }
    }
}

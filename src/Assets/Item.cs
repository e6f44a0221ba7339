/*
 * Base for trigger items: both 2D trigger callbacks are empty virtual hooks for subclasses to
 * override.
 */
using UnityEngine;

/// <summary>
/// 道具基类
/// </summary>
public class Item : MonoBehaviour
{
    //进入道具的对象
    protected GameObject PlayerObj;

    public virtual void OnTriggerEnter2D(Collider2D collision)
    {
    }

    public virtual void OnTriggerExit2D(Collider2D collision)
    {
    }
}

/*
 * Keeps the object it is attached to alive across scene loads, starting from Awake.
 */
using UnityEngine;


/// <summary>
/// 设置物体跨场景不销毁
/// </summary>
public class DontDestroy : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}

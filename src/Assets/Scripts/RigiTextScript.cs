/*
 * Tags a falling home-title letter with the action its ObjType names.
 */
using UnityEngine;

/// <summary>
/// 主页掉落的标题文字
/// </summary>
public class RigiTextScript : MonoBehaviour
{
    [Header("类型 Start 开始游戏 Language 切换语言")]
    public string ObjType;
}

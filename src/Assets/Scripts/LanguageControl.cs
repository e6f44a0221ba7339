/*
 * Keeps lists of localized texts, images and layout containers. UpdateText refreshes every text
 * and image, then forces each container to rebuild its layout so its size fits the new content.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 统一控制语言种类
/// </summary>
public class LanguageControl : MonoBehaviour
{
    public static LanguageControl Instance;

    [Header("需要切换语言的文本")]
    public List<LanguageText> texts;//需要切换语言的文本
    [Header("需要切换语言的图片")]
    public List<LanguageImg> imgs;//需要切换语言的图片
    [Header("需要调整大小的容器")]
    public List<GameObject> objs;
    private void Awake()
    {
        // Other scripts reach this component through this static field; if several instances
        // exist, the last one to run Awake is kept.
        Instance = this;
    }
    /// <summary>
    /// 更新文字
    /// </summary>
    public void UpdateText()
    {
        // Null entries, such as destroyed objects, are skipped rather than updated.
        for(int i = 0; i<texts.Count; i++)
        {
            if (texts[i] != null)
            {
                texts[i].UpdateText();
            }
        }
        for(int i = 0; i < imgs.Count; i++)
        {
            if (imgs[i] != null)
            {
                imgs[i].UpdateImg();
            }
        }
        //更新容器大小
        for(int i = 0; i < objs.Count; i++)
        {
            // This runs after the text and image updates so the rebuilt sizes reflect the new
            // content.
            LayoutRebuilder.ForceRebuildLayoutImmediate(objs[i].GetComponent<RectTransform>());
        }
    }
}

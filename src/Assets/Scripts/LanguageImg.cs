/*
 * Swaps this object's Image sprite between a Chinese and an English sprite, based on Game's
 * current language, once on Start and again on each UpdateImg call.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 切换语言组件
/// </summary>
public class LanguageImg : MonoBehaviour
{
    [Header("对应的中文图片")]
    public Sprite CnImg;
    [Header("对应的英文图片")]
    public Sprite EnImg;

    private Image _Img;
    void Start()
    {
        _Img = GetComponent<Image>();
        UpdateImg();
    }

    public void UpdateImg()
    {
        // An inactive object keeps its current sprite.
        if (!gameObject.activeSelf)
        {
            return;
        }
        // UpdateImg can be called before Start, so the Image is fetched on first use.
        if(_Img == null)
        {
            _Img = GetComponent<Image>();
        }

        // Any language value other than these two leaves the sprite unchanged.
        if (Game.Instance.GetLanguageType() == "中文")
        {
            _Img.sprite = CnImg;
        }
        else if(Game.Instance.GetLanguageType() == "英文")
        {
            _Img.sprite = EnImg;
        }
    }
}

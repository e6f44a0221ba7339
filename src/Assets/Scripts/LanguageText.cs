/*
 * Sets this object's Text to the string Game returns for Key, once on Start and again on each
 * UpdateText call.
 */
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// 切换语言组件
/// </summary>
public class LanguageText : MonoBehaviour
{
    [Header("对应key")]
    public string Key;

    private Text _text;
    void Start()
    {
        _text = GetComponent<Text>();
        UpdateText();   
    }

    public void UpdateText()
    {
        // A null Key or an inactive object logs the key instead of updating the text.
        if (Key != null && gameObject.activeSelf)
        {
            GetComponent<Text>().text = Game.Instance.GetLanguageText(Key);
        }
        else
        {
            print(Key + "没有对应语言包");
        }
    }
}

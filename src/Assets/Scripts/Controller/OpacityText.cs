using UnityEngine;
using UnityEngine.UI;

public class OpacityText : MonoBehaviour
{
    private Text _text;
    private float _opacity = 1;
    private float OpacitySpeed = 0.02f;
    private float MaxOpacity = 1;
    private float MinOpacity = 0;
    // Start is called before the first frame update
    void Start()
    {
        if (_text == null)
        {
            _text = GetComponent<Text>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        OpacityTextFun();
    }

    /// <summary>
    /// 透明度渐变
    /// </summary>
    void OpacityTextFun()
    {
        _opacity -= OpacitySpeed;

        if (_opacity >= MaxOpacity || _opacity <= MinOpacity)
        {
            OpacitySpeed = -OpacitySpeed;
        }
        Color opacity = _text.color;
        opacity.a = _opacity;
        _text.color = opacity;
    }
}

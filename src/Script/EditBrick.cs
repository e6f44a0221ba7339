/*
 * Configures a brick from outside. It tints a UI Image from an HTML color string and resizes a
 * Canvas for a bordered or borderless look. It passes end heights and a direction on to whichever
 * DownBrick, UpBrick or MoveBrick reference is assigned. Each setter returns without effect when
 * its target is null, so the same component works on any brick kind. It also stores an integer
 * type and an NPC id.
 */
using UnityEngine;
using UnityEngine.UI;

public class EditBrick : MonoBehaviour
{
    [Header("设置颜色IMg")]
    public Image _img;
    [Header("设置宽高Canvas")]
    public Canvas _canvas;
    [Header("下降砖块的脚本")]
    public DownBrick _downBrick;
    [Header("上升砖块的脚本")]
    public UpBrick _upBrick;
    [Header("移动砖块脚本")]
    public MoveBrick _moveBrick;

    private int type;
    private int npcID;
    // Start is called before the first frame update
    void Start()
    {

    }

    public void SetColor(string c)
    {
        if (_img == null)
        {
            return;
        }
        Color _c;
        // The result of TryParseHtmlString is not checked. It accepts strings such as "#FF0000" or
        // "red".
        ColorUtility.TryParseHtmlString(c, out _c);
        _img.color = _c;
    }

    public void SetBorder(bool border = true)
    {
        if (_canvas == null)
        {
            return;
        }
        // Without a border the RectTransform grows from 0.6×0.36 to 0.72×0.48, which is 0.12
        // larger on each axis.
        if (!border)
        {
            _canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(0.72f, 0.48f);
        }
        else
        {
            _canvas.GetComponent<RectTransform>().sizeDelta = new Vector2(0.6f, 0.36f);
        }
    }

    public void SetDownEnd(float downEndPosi)
    {
        if (_downBrick == null)
        {
            return;
        }
        // Passing 0 leaves the DownBrick with no stop height, because DownBrick skips the EndPosi
        // check when it is 0.
        _downBrick.EndPosi = downEndPosi;
    }

    public void SetUpEnd(float upEndPosi)
    {
        if (_upBrick == null)
        {
            return;
        }
        _upBrick.EndPosi = upEndPosi;
    }

    public void SetMoveDir(int dir)
    {
        if (_moveBrick == null)
        {
            return;
        }
        _moveBrick.Dir = dir;
    }

    public void SetType(int t)
    {
        type = t;
    }
    public int GetBrickType()
    {
        return type;
    }

    public void SetNpcID(int id)
    {
        npcID = id;
    }
    public int GetNpcID()
    {
        return npcID;
    }
}

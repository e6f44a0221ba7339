/*
 * Shows a one- or two-digit number as digit sprites over a tip image, and removes the tip once the
 * matching object reaches it. ShowTip looks up each digit sprite in
 * Game.Instance.TipTextSpriteDict by the key "digit_TipObjName" and tints TipImg by tip kind.
 * GetIsShow reports whether ShowTip has been called. Each frame, Update casts a short upward ray
 * against layer 9. When the ray hits a collider named TipObjName, the tip unregisters from
 * GameTipControl and deactivates itself.
 */
using UnityEngine;

public class GameTip : MonoBehaviour
{
    [Header("提示图片")]
    public GameObject TipImg;
    [Header("提示对象 Rect   Circle  MCircle ")]
    public string TipObjName;
    [Header("十位 Sprite")]
    public GameObject _Sprite0;
    [Header("各位 Sprite")]
    public GameObject _Sprite1;

    private bool IsTip;
    private bool IsShow;
    /// <summary>
    /// Default tint for TipImg; used whenever TipObjName is neither "Circle" nor "MCircle".
    /// </summary>
    private Color RectColor = new Color(30.0f / 255.0f, 52.0f / 255.0f, 98.0f / 255.0f, 1);
    private Color CircleColor = new Color(99.0f / 255.0f, 52.0f / 255.0f, 31.0f / 255.0f, 1);
    private Color MCircleColor = new Color(67.0f / 255.0f, 31.0f / 255.0f, 99.0f / 255.0f, 1);
    // Start is called before the first frame update
    private void Start()
    {
        HideTip();
        IsTip = false;
        IsShow = false;
        // Both digit slots start empty, so nothing shows until ShowTip fills them.
        _Sprite0.GetComponent<SpriteRenderer>().sprite = null;
        _Sprite1.GetComponent<SpriteRenderer>().sprite = null;
    }

    public void ShowTip(int Index) {

        // The number is split by its decimal characters; for example, 12 becomes "12" and takes
        // the two-digit branch.
        string str = Index.ToString();
        Color objColor = RectColor;
        if (TipObjName == "Circle") {
            objColor = CircleColor;
        }
        else if(TipObjName == "MCircle") {
            objColor = MCircleColor;
        }
        // Two or more characters: str[0] goes to _Sprite0 and str[1] to _Sprite1, and any later
        // characters are not read.
        if(str.Length>1) {
            int _index0 = int.Parse(str[0].ToString());
            int _index1 = int.Parse(str[1].ToString());

            // The key joins the digit and the tip kind; for example, digit 1 with "Circle" looks
            // up "1_Circle".
            Sprite s0 = Game.Instance.TipTextSpriteDict[_index0 + "_" + TipObjName];
            Sprite s1 = Game.Instance.TipTextSpriteDict[_index1 + "_" + TipObjName];
            _Sprite0.GetComponent<SpriteRenderer>().sprite = s0;
            _Sprite1.GetComponent<SpriteRenderer>().sprite = s1;
            float wid0 = s0.bounds.size.x;
            float wid1 = s1.bounds.size.x;
            // sumWid is the mean of the two widths, and each sprite sits half of it from the
            // origin. Widths 0.4 and 0.6 give sumWid 0.5, so the sprites sit at -0.25 and 0.25 and
            // the pair is centred.
            float sumWid = (wid0 + wid1) / 2f;
            _Sprite0.transform.localPosition = new Vector2(-sumWid/2f, 0f);
            _Sprite1.transform.localPosition = new Vector2( sumWid/2, 0f);
        }
        else {
            int _index0 = int.Parse(str[0].ToString());
            Sprite s0 = Game.Instance.TipTextSpriteDict[_index0 + "_" + TipObjName];
            // A single digit goes in _Sprite1 at the centre, and _Sprite0 is cleared so a digit
            // from an earlier two-digit call does not stay.
            _Sprite0.GetComponent<SpriteRenderer>().sprite = null;
            _Sprite1.GetComponent<SpriteRenderer>().sprite = s0;
            _Sprite1.transform.localPosition = new Vector2(0f, 0f);
        }
        
        
        TipImg.gameObject.SetActive(true);
        TipImg.GetComponent<SpriteRenderer>().color = objColor;
        IsShow = true;
    }

    public bool GetIsShow() {
        return IsShow;
    }

    /// <summary>
    /// Hides only the image; Hide deactivates the whole tip object.
    /// </summary>
    public void HideTip() {
        TipImg.gameObject.SetActive(false);
    }

    private void Hide() {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    private void Update()
    {
        // IsTip latches on the first hit, so the raycast stops after the tip has triggered.
        if (IsTip) return;
        Vector2 pos = transform.position;
        // The ray starts 0.24 below the object and is 0.24 long, so it ends at the object's own
        // position.
        pos.y -= 0.24f;
        float distance = 0.24f;
        // This mask selects layer 9 only.
        int layerMask = 1 << 9;
        RaycastHit2D hit=Physics2D.Raycast(pos, Vector2.up, distance, layerMask);
        Debug.DrawRay(pos, Vector2.up * distance, Color.red);
        if (hit.collider!=null &&hit.collider.name == TipObjName) {
            IsTip = true;
            // The tip is removed from GameTipControl before its object is deactivated.
            GameTipControl.Instance.RemoveTip(this);
            Hide();
        }
    }
}

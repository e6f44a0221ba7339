/*
 * Runs one collectible fragment. When a layer-9 object touches it, by collision or by trigger, it
 * plays a sound, has PlayerControl add the stone for its index, shows an alert and notifies its
 * optional plot script. The pickup animation chains two repeating invokes: ChangeScale grows the
 * sprite, then hands over to ChangeOpacity, which fades it and deactivates the object. Init,
 * reached through BackHistory, undoes this by restoring the collider, body, colour and collect
 * flag.
 */
using UnityEngine;

/*
 * 碎片脚本
 */
public class DebrisScript : MonoBehaviour
{
    [Header("碎片索引")]
    public int index;
    [Header("剧本")]
    public PlotScript _Plot;

    /// <summary>
    /// Captured in Start so Init can restore the sprite tint after Eated forces it to opaque white.
    /// </summary>
    private Color OriginColor;
    private float OriginScale;
    public bool ActiveState = true;

    private bool IsCollider;

    private void Start()
    {
        OriginColor = gameObject.GetComponent<SpriteRenderer>().color;
        OriginScale = gameObject.transform.localScale.z;
        // When the game reports this index's state as true, the stone is credited to the player
        // again and the fragment is hidden at once, so it cannot be touched a second time.
        if(Game.Instance.GetDebrisState(index))
        {
            PlayerControl.Instance.GetOriginStone(index);
            gameObject.SetActive(false);
        }
    }

    private void Init()
    {
        // Stops any scale or fade animation still repeating; otherwise it would keep changing the
        // object after the reset.
        CancelInvoke();
        IsCollider = false;
        ActiveState = true;
        gameObject.GetComponent<PolygonCollider2D>().isTrigger = false;
        gameObject.transform.localScale = new Vector3(OriginScale, OriginScale, OriginScale);
        gameObject.GetComponent<SpriteRenderer>().color = OriginColor;
        gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        gameObject.transform.localScale = new Vector3(1f,1f,1f);
    }

    public void BackHistory()
    {
        Init();
    }


    
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Eated turns the collider into a trigger, so the same touch can raise OnTriggerEnter2D
        // afterwards; this flag keeps one contact from collecting twice.
        if(IsCollider)
        {
            return;
        }
        if (collision.gameObject.layer == 9)
        {
            IsCollider = true;
            AudioControl.Instance.PlaySound("sound_DingDong");
            Eated();
            PlayerControl.Instance.GetOriginStone(index);
            DialogUI.Instance.Alert("GetStone",2f);
            if(_Plot != null)
            {
                _Plot.OtherTriggerThing(null);
            }
        }
    }
    
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (IsCollider)
        {
            return;
        }
        if (collision.gameObject.layer == 9)
        {
            IsCollider = true;
            AudioControl.Instance.PlaySound("sound_DingDong");
            Eated();
            PlayerControl.Instance.GetOriginStone(index);
            DialogUI.Instance.Alert("GetStone", 2f);
            if (_Plot != null)
            {
                _Plot.OtherTriggerThing(null);
            }
        }
    }


    private void Eated()
    {
        ActiveState = false;
        gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        gameObject.GetComponent<PolygonCollider2D>().isTrigger = true;
        gameObject.GetComponent<SpriteRenderer>().color = new Color(1f,1f,1f,1f);
        // Starting from a scale of 1, it grows 0.1 every 0.05 s and reaches 3 after about 20
        // ticks, roughly one second.
        InvokeRepeating("ChangeScale", 0, 0.05f);
    }


    private void ChangeScale()
    {
        float scale = gameObject.transform.localScale.z;
        if(scale >= 3)
        {
            CancelInvoke("ChangeScale");
            InvokeRepeating("ChangeOpacity", 0, 0.05f);
            return;
        }
        else
        {
            scale = scale + 0.1f;
            gameObject.transform.localScale = new Vector3(scale, scale, scale);
        }
    }
    private void ChangeOpacity()
    {
        Color color = gameObject.GetComponent<SpriteRenderer>().color;
        if(color.a <= 0)
        {
            // With alpha falling 0.1 per tick from 1, the fade ends after about ten ticks.
            // ActiveState is cleared after Init because Init sets it true.
            CancelInvoke("ChangeOpacity");
            gameObject.SetActive(false);
            Init();
            ActiveState = false;
        }
        else
        {
            color.a = color.a - 0.1f;
            gameObject.GetComponent<SpriteRenderer>().color = color;
        }
    }
}

/*
 * Finishes a target. The first trigger entry by an object tagged TargetName snaps it onto this
 * point with zero rotation, makes both bodies kinematic, plays a sound and starts Adopt. Adopt
 * spawns the optional particle effect textured with the target's sprite, waits 0.2 s, hands the
 * target to PlayerControl.Adopt and deactivates this end point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 终点 成功
/// </summary>
public class End : MonoBehaviour
{
    public string TargetName;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private bool IsEnd;
    [Header("粒子")]
    public GameObject _Effetcs;
    

    private GameObject _tag;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (IsEnd)
        {
            return;
        }
        if (collision.tag == TargetName)
        {
            _tag = collision.gameObject;
            IsEnd = true;
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            Rigidbody2D a = _tag.GetComponent<Rigidbody2D>();
            a.MoveRotation(0);
            a.bodyType = RigidbodyType2D.Kinematic;
            collision.gameObject.transform.position = this.gameObject.transform.position;
            AudioControl.Instance.PlaySound("sound_Moshu");
            StartCoroutine(Adopt(_tag));
        }
    }

    private IEnumerator Adopt(GameObject tag)
    {
        if(_Effetcs != null)
        {
            GameObject _efect = Instantiate(_Effetcs);
            _efect.GetComponent<ParticleSystem>().textureSheetAnimation.SetSprite(0, tag.GetComponent<SpriteRenderer>().sprite);
            _efect.transform.position = this.gameObject.transform.position;
        }
        yield return new WaitForSeconds(0.2f);

        
        PlayerControl.Instance.Adopt(tag, true);

        this.gameObject.SetActive(false);

        // This line still runs after the deactivation above, so the point can fire again if it is
        // re-enabled.
        IsEnd = false;
    }
}

/*
 * Drives a physics character that rolls by rotating its Rigidbody2D, plays a hit sound when a
 * trigger enters from below, and is removed after its centre sits inside a brick. Start caches the
 * components and then lets subclasses adjust the collider through ChildStart. Update switches
 * between idle and running: a tilt past 30 degrees starts running and hides the idle animation,
 * and half a second of zero velocity stops it. Overlapping a brick makes the body Static, which
 * also makes Move ignore input, until RollBackHistory sets it back to Dynamic.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPC : MonoBehaviour
{
    private Animator _anim;
    private Rigidbody2D _rigi;
    protected BoxCollider2D _collider;
    public float MoveSpeed = 10;
    public bool Runing = true;
    /// <summary>
    /// Y of the last trigger that passed the distance check. The start value of -1000 makes the
    /// first distance large, so the first hit is never treated as a repeat.
    /// </summary>
    private float CollisionY = -1000;
    public string NpcType;
    public AudioClip _AudioClip;
    [Header("是否只有跳跃才有碰撞声音")]
    public bool IsJumpHaveSound;
    private GameObject LastCollision;
    private bool IsPassLevel = false;
    private Vector2 HistoryPosi;
    private bool IsPlayAudio;
    private bool IsDisappear;
    private bool IsRuning;

    private float RigiStopTime;
    // Start is called before the first frame update
    void Start()
    {
        _rigi = GetComponent<Rigidbody2D>();
        _collider = GetComponent<BoxCollider2D>();
        _anim = GetComponent<Animator>();
        ChildStart();
        HistoryPosi = this.gameObject.transform.position;
    }

    public virtual void ChildStart() { }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        float NpcY = this.gameObject.transform.position.y;
        float CollisionY = collision.gameObject.transform.position.y;

        // Only colliders well below the NPC count. With the NPC at y=1.0, a collider at 0.5 gives
        // 0.98 >= 0.8 and is ignored, while one at 0.2 gives 0.68 and goes on.
        if (CollisionY+0.48f >= NpcY - 0.2)
        {
            return;
        }

        float ToLast = -1000;
        if (LastCollision!=null)
        {
             ToLast = Mathf.Abs(CollisionY - LastCollision.transform.position.y);
        }
        else
        {
            ToLast = Mathf.Abs(CollisionY - this.CollisionY);
        }

        // The last collider is stored even when the sound is then skipped, so the next distance is
        // measured from this one.
        LastCollision = collision.gameObject;
        
        if (IsJumpHaveSound&& ToLast<0.05)
        {
            //距离很近的碰撞不发出声音
            return;
        }
        this.CollisionY = CollisionY;
        // Stops sounds from overlapping; the flag is cleared by AudioPlayFinished once the clip's
        // length has passed.
        if (IsPlayAudio)
        {
            return;
        }
        if (_AudioClip!=null && this.gameObject.activeSelf)
        {
            IsPlayAudio = true;
            PlaySound();
        }
    }

    /// <summary>
    /// 播放声音
    /// </summary>
    public void PlaySound()
    {
        AudioControl.Instance.PlaySound(_AudioClip);
        StartCoroutine(AudioPlayFinished(_AudioClip.length));
    }
    IEnumerator AudioPlayFinished(float time)
    {
        yield return new WaitForSeconds(time);
        IsPlayAudio= false;
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
    }

    /// <summary>
    /// 移动
    /// </summary>
    /// <param name="H"></param>
    public void Move(float H)
    {
        if (!this.gameObject.activeSelf || _rigi == null || !Runing || _rigi.bodyType == RigidbodyType2D.Static)
        {
            return;
        }
        if (H < 0)
        {
            GetComponent<SpriteRenderer>().flipX = true;
        }
        else
        {
            GetComponent<SpriteRenderer>().flipX = false;
        }

        // Rolling is done by rotation, not velocity: with H=1 and MoveSpeed 10, each call turns
        // the body 10 degrees clockwise. H of 0 also clears flipX.
        float Rotation = _rigi.rotation - H * MoveSpeed;
        _rigi.MoveRotation(Rotation);
    }

    /// <summary>
    /// 停止移动
    /// </summary>
    /// <param name="v"></param>
    public void StopMove(bool v)
    {
        // Passing true leaves the velocity as it is; only false stops the body.
        if (v)
        {
            return;

        }
        _rigi.velocity = Vector2.zero;
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        if (Game.MenuState)
        {
            return;
        }
        // Stops a second Disappear from being scheduled while one is already waiting.
        if (this.IsDisappear)
        {
            return;
        }
        if (collision.gameObject.tag != "Brick")
        {
            return;
        }

        float NpcX = this.gameObject.transform.position.x;
        float NpcY = this.gameObject.transform.position.y;

        float BrickX = collision.transform.position.x;
        float BrickY = collision.transform.position.y;
        // True when the NPC centre lies in the 0.72 by 0.48 box that reaches right and up from the
        // brick's position.
        if (BrickX < NpcX && BrickX + 0.72f> NpcX && BrickY < NpcY && BrickY + 0.48f > NpcY)
        {
            IsDisappear = true;
            // A Static body no longer responds to physics, and Move returns early, until
            // RollBackHistory makes it Dynamic again.
            GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
            Invoke("Disappear", 1f);
        }
    }

    void Disappear()
    {
        // HomeControl handles the removal when it exists; otherwise PlayerControl does.
        if (HomeControl.Instance != null)
        {
            HomeControl.Instance.PlayerDie(this.gameObject);
        }
        else
        {
            PlayerControl.Instance.PlayerDie(this.gameObject);
        }
        IsDisappear = false;
    }

    /// <summary>
    /// 获取是否过关
    /// </summary>
    /// <returns></returns>
    public bool GetIsPassLevel()
    {
        return IsPassLevel;
    }

    /// <summary>
    /// 设置是否过关
    /// </summary>
    /// <param name="v"></param>
    public void SetIsPassLevel(bool v)
    {
        IsPassLevel = v;
    }

    private void Update()
    {
        if (IsRuning)
        {
            if (_rigi.velocity == Vector2.zero)
            {
                // The counter is reset only when running starts again, so frames with zero
                // velocity add up even when motion happens between them.
                RigiStopTime += Time.deltaTime;
                if (RigiStopTime> 0.5f)
                {
                    //物理碰撞停止停止
                    StopRun();
                }
            }
        }
        else
        {
            // Either direction counts, because the absolute rotation is compared.
            if (Mathf.Abs(_rigi.rotation)>30f)
            {
                RigiStopTime = 0;
                IsRuning = true;
                if (_anim != null)
                {
                    _anim.SetBool("ShowAnim", false);
                }
            }
        }
    }

    void StopRun()
    {
        IsRuning = false;
        // The transform is turned back upright so the idle animation is shown level.
        transform.rotation = Quaternion.Euler(0, 0, 0);
        if (_anim != null)
        {
            _anim.SetBool("ShowAnim", true);
        }
        else
        {
            print("没有动画");
        }
    }

    /// <summary>
    /// 恢复至起始的点
    /// </summary>
    public void RollBackHistory()
    {
        IsRuning = true;
        GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
    }
}

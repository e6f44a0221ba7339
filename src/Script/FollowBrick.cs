/*
 * A marker that, once SetFollow gives it a target, sits 0.5 above that target every frame. It
 * hides itself after 3 seconds. Start hides it at first.
 */
using UnityEngine;

public class FollowBrick : MonoBehaviour
{
    public static FollowBrick Instance;
    private GameObject Player;

    private void Awake()
    {
        Instance = this;
        // Kept across scene loads. Instance points to the object whose Awake ran most recently.
        DontDestroyOnLoad(gameObject);
    }
    // Start is called before the first frame update
    void Start()
    {
        DeletFollow();
    }

    public void SetFollow(GameObject Brick)
    {
        // Clearing first cancels any pending timer, so each new target gets a full 3 seconds.
        DeletFollow();
        Player = Brick;
        SetPosi();
        gameObject.SetActive(true);
        Invoke("DeletFollow", 3f);
    }

    private void DeletFollow()
    {
        // CancelInvoke stops every pending Invoke on this component, not only the DeletFollow
        // timer.
        CancelInvoke();
        if (Player != null)
        {
            Player = null;
        }
        gameObject.SetActive(false);
    }

    public void Hide()
    {
        // Unlike DeletFollow, this keeps Player and leaves any pending timer running.
        gameObject.SetActive(false);
    }
    // Update is called once per frame
    void Update()
    {
        SetPosi();
    }

    private void SetPosi()
    {
        if (Player == null)
        {
            return;
        }
        Vector2 _posi = new Vector2(
                Player.transform.position.x,
                Player.transform.position.y + 0.5f
            );
        gameObject.transform.position = _posi;
    }
}

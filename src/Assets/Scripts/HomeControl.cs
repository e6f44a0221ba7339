/*
 * Runs the home screen, where the user steers one NPC from npcs around an area bounded by the
 * camera view. Awake sets up the camera and four trigger walls just outside the view: a layer 9
 * object that enters them dies and is replaced by a rising ghost, and a layer 11 object acts as
 * the Start or Language button. Keyboard and mouse input reach the current NPC through PlyaerMove
 * and ChangePlayer. Removals and re-additions keep playerIndex in step with npcs. Start also shows
 * one backdrop from Levels according to the saved level, and while the sound panel is open, Update
 * ignores all movement input.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HomeControl : MonoBehaviour
{
    public float Speed = 5f;
    /// <summary>
    /// Guards StartRoleMove so the NPC bodies are switched to dynamic physics only once.
    /// </summary>
    private bool RoleCanMove = false;
    [Header("声音控制面板")]
    public GameObject SoundPanel;//声音面板
    public Slider Slider_Music;//音乐控制
    public Slider Slider_Sound;//音效控制

    [Header("声音按钮")]
    public Button ShowSoundPanelBtn;//声音
    [Header("关闭声音控制按钮")]
    public Button CloseSoundPanelBtn;//关闭声音
    /// <summary>
    /// While true, Update returns before reading any input.
    /// </summary>
    private bool IsShowSoundPanel;//是否展示声音面板

    /// <summary>
    /// Set in Awake; the last HomeControl to wake is the one other scripts reach.
    /// </summary>
    public static HomeControl Instance;
    private bool CanMove;

    /// <summary>
    /// The NPCs still in play; DelPlayer removes entries and RecoveryPlayer appends them.
    /// </summary>
    public List<GameObject> npcs;
    /// <summary>
    /// The NPC that movement input currently drives; it stays null until SetPlayer finds an active
    /// entry.
    /// </summary>
    private NPC player;
    /// <summary>
    /// Index into npcs of the current player; removing an earlier entry shifts it, so
    /// DelPlayerAfter recomputes it.
    /// </summary>
    private int playerIndex = 0;
    /// <summary>
    /// Captured from the inspector list in Awake and only read in Start, to decide whether an
    /// initial player can be chosen.
    /// </summary>
    int PlayerCount;

    private Camera _camera;

    private void Awake()
    {
        Instance = this;
        // Counted here, before Start runs, so any NPCs added later through SetNpcs are not
        // included.
        PlayerCount = npcs.Count;

        _camera = GetComponent<Camera>();
        _camera.orthographicSize = 3.6f;
        _camera.transform.position = new Vector3(0, 0, -10);
        _camera.backgroundColor = new Color(201 / 255f, 201 / 255f, 201 / 255f);

        // The wall bounds come from Camera.main's viewport corners (0,0) and (1,1). If that is
        // this camera at the origin with size 3.6, the top edge is y = 3.6, the walls are 8.2
        // units tall, and the top wall sits at y = 4.1.
        Vector2 leftTopWorldPoint = Camera.main.ViewportToWorldPoint(new Vector2(0, 0));
        Vector2 rightTopWorldPoint = Camera.main.ViewportToWorldPoint(new Vector2(1f, 1f));
        // Twice the positive extent plus 1 spans the whole view plus the 0.5 margin on each side,
        // so the thin walls meet at the corners.
        float width = rightTopWorldPoint.x * 2f + 1;
        float height = rightTopWorldPoint.y * 2f + 1;

        BoxCollider2D bc21 = gameObject.AddComponent<BoxCollider2D>();
        bc21.isTrigger = true;
        bc21.size = new Vector2(0.1f, height);
        bc21.offset = new Vector2(leftTopWorldPoint.x - 0.5f, 0);

        BoxCollider2D bc22 = gameObject.AddComponent<BoxCollider2D>();
        bc22.isTrigger = true;
        bc22.size = new Vector2(0.1f, height);
        bc22.offset = new Vector2(rightTopWorldPoint.x + 0.5f, 0);

        BoxCollider2D bc23 = gameObject.AddComponent<BoxCollider2D>();
        bc23.isTrigger = true;
        bc23.size = new Vector2(width, 0.1f);
        bc23.offset = new Vector2(0, rightTopWorldPoint.y + 0.5f);

        BoxCollider2D bc24 = gameObject.AddComponent<BoxCollider2D>();
        bc24.isTrigger = true;
        bc24.size = new Vector2(width, 0.1f);
        bc24.offset = new Vector2(0, leftTopWorldPoint.y - 0.5f);
    }

    private void Start()
    {
        int level = Game.Instance.GetNowLevel();
        // Maps saved progress to a backdrop: level 1 or below uses Levels[0], 2–5 use [1], 6–10
        // use [2], 11–15 use [3], 16–20 use [4], and anything higher uses [5]. For example, level
        // 7 activates Levels[2], so the list needs six entries.
        if (level <= 1)
        {
            Levels[0].SetActive(true);
        }
        else if (level <= 5)
        {
            Levels[1].SetActive(true);
        }
        else if (level <= 10)
        {
            Levels[2].SetActive(true);
        }
        else if (level <= 15)
        {
            Levels[3].SetActive(true);
        }
        else if (level <= 20)
        {
            Levels[4].SetActive(true);
        }
        else
        {
            Levels[5].SetActive(true);
        }

        Game.HomePageState = true;

        StartGameBtn.onClick.AddListener(GameInit);
        LanguageBtn.onClick.AddListener(ChangeLanguage);

        AudioControl.Instance.PlayMusic("bgm_banzhuo");

        // With an empty list there is nothing to select, and player stays null, which PlyaerMove
        // tolerates.
        if (PlayerCount > 0)
        {
            SetPlayer(playerIndex);
        }

        //监听声音
        Slider_Music.onValueChanged.AddListener(ChangeMusicVolumn);
        Slider_Sound.onValueChanged.AddListener(ChangeSoundVolumn);

        //声音操作
        ShowSoundPanelBtn.onClick.AddListener(ShowSoundPanel);
        CloseSoundPanelBtn.onClick.AddListener(HideSoundPanel);

        // Hiding the panel here also sets IsShowSoundPanel to false, so input is live from the
        // first frame.
        HideSoundPanel();
    }

    [Header("开始游戏按钮")]
    public Button StartGameBtn;
    void GameInit()
    {
        Game.Instance.Init();
    }

    [Header("切换语言")]
    public Button LanguageBtn;
    void ChangeLanguage()
    {
        HUDControl.Instance.Click_Language();
    }


    [Header("那些关卡")]
    public List<GameObject> Levels;
    private void Update()
    {
        if (IsShowSoundPanel)
        {
            return;
        }

        if (Input.GetKeyDown(KeyCode.Space))
        {
            ChangePlayer();
        }
        // The step grows as frames get shorter: a deltaTime of 0.018 gives 1, and 0.009 gives 2.
        float t = 0.018f / Time.deltaTime;
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            PlyaerMove(-t);
        }
        else if (Input.GetKey(KeyCode.RightArrow))
        {
            PlyaerMove(t);
        }

        HomeMouseControl();
    }

    /// <summary>
    /// True from a press on the left half of the screen until the button is released.
    /// </summary>
    private bool IsTouchDown;//是否达到点击位置

    /// <summary>
    /// Screen-pixel position of the press; later frames measure the drag from here.
    /// </summary>
    private Vector2 TouchDownPosi;//点击的最开始位置
    /// <summary>
    /// 游戏首页的鼠标控制移动
    /// </summary>
    void HomeMouseControl()
    {
        if (Input.GetMouseButtonDown(0))
        {
            Vector2 posi = Input.mousePosition;
            // A press on the left half of the screen starts a drag; a press on the right half
            // switches characters instead.
            if (posi.x < Screen.width / 2)
            {
                IsTouchDown = true;
                TouchDownPosi = posi;
            }
            else
            {
                ChangePlayer();
            }
        }
        if (Input.GetMouseButtonUp(0))
        {
            IsTouchDown = false;
        }

        if (IsTouchDown)
        {
            float f = (Input.mousePosition.x - TouchDownPosi.x);

            float minJudgeLen = 30; //合理的判断条件，如果长度小于这个值，则说明可能是点击停止了
            float xMoveLen = 1f; //滑动距离30之后，每次移动的直线长度，匹配光追2个像素一次调用的情况

            // Offsets within ±30 pixels of the press point do nothing. Beyond that, each frame
            // moves the player by a fixed 1 in the drag direction, however far the drag goes.
            if (f > minJudgeLen)
            {
                PlyaerMove(xMoveLen);
            }
            else if (f < -minJudgeLen)
            {
                PlyaerMove(-xMoveLen);
            }
        }
    }
    /// <summary>
    /// 开始游戏
    /// </summary>
    public void StartRoleMove()
    {
        if (RoleCanMove)
            return;
        RoleCanMove = true;

        foreach(var npc in npcs)
        {
            // Every NPC body becomes Dynamic, so gravity and collisions start acting on all of
            // them at once.
            npc.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }
    }
    /// <summary>
    /// 玩家移动
    /// </summary>
    /// <param name="H"></param>
    public void PlyaerMove(float H)
    {
        if (player == null)
            return;
        player.Move(H);
    }
    public void PlayerStopMove(bool v = false)
    {
        player.StopMove(v);
    }
    /// <summary>
    /// 玩家切换
    /// </summary>
    public void ChangePlayer()
    {
        if (npcs.Count <= 0)
            return;
        // Advances cyclically: with 3 NPCs, index 2 wraps to 0.
        playerIndex += 1;
        if (playerIndex>= npcs.Count)
        {
            playerIndex = 0;
        }
        // An inactive entry, or one whose NPC is not Runing, is skipped by recursing to the next
        // index. The Exists check first ensures at least one usable entry remains, so the
        // recursion ends. If the current player is the only one left, the search wraps back to it.
        if (!npcs[playerIndex].activeSelf || !npcs[playerIndex].GetComponent<NPC>().Runing)
        {
            //当前角色不能再继续，那么要么切到下一个角色，要么什么也不做
            if (!npcs.Exists(n => n.activeSelf && n.GetComponent<NPC>().Runing))
            {
                return;
            }
            ChangePlayer();
            return;
        }

        SetPlayer(playerIndex);
    }
    /// <summary>
    /// /设置角色
    /// </summary>
    /// <param name="index"></param>
    private void SetPlayer(int index)
    {
        // An inactive entry leaves the previous player in place.
        if (!npcs[index].activeSelf)
        {
            return;
        }
        NPC NewPlayer = npcs[index].GetComponent<NPC>();
        player = NewPlayer;
    }
    /// <summary>
    /// 发现玩家死亡了
    /// </summary>
    /// <param name="p"></param>
    public void DelPlayer(GameObject p)
    {
        npcs.Remove(p);
        p.SetActive(false);
        // The switch is delayed by 0.1 seconds, so DelPlayerAfter sees the list after the removal
        // and any other change in that window.
        Invoke("DelPlayerAfter",0.1f);
    }
    /// <summary>
    /// 添加NPC
    /// </summary>
    /// <param name="_npcs"></param>
    public void SetNpcs(List<GameObject> _npcs)
    {
        npcs.Clear();
        foreach(var obj in _npcs)
        {
            npcs.Add(obj);
        }
    }
    /// <summary>
    /// 玩家死亡
    /// </summary>
    /// <param name="p"></param>
    public void PlayerDie(GameObject p)
    {
        AudioControl.Instance.PlaySound("sound_sadWhisle");
        ShowGhost(p.transform.position);
        DelPlayer(p);
    }
    /// <summary>
    /// 展示鬼魂
    /// </summary>
    void ShowGhost(Vector2 Posi)
    {
        // The ghost is a bare sprite object at the death position. RunGhost moves and fades it,
        // then destroys it.
        GameObject G = new GameObject();
        SpriteRenderer SR = G.AddComponent<SpriteRenderer>();
        SR.sortingOrder = 3;
        SR.sprite = Resources.Load<Sprite>("Image/ghost");
        float EndY = Posi.y + 1f;//往上飘1米
        G.transform.position = Posi;
        StartCoroutine(RunGhost(G,EndY));
    }
    IEnumerator RunGhost(GameObject g,float EndY)
    {
        // Each step waits 0.05 seconds, raises the ghost by 0.03 and lowers alpha by 0.02, then
        // starts a fresh coroutine for the next step. Over the 1-unit rise this gives about 33
        // moves: the 34th target, 1.02 above the start, reaches EndY and destroys the ghost after
        // roughly 1.7 seconds, with alpha near 0.34 from a starting 1.
        yield return new WaitForSeconds(0.05f);
        float targetY = g.transform.position.y+0.03f;
        if (targetY < EndY)
        {
            SpriteRenderer spr = g.GetComponent<SpriteRenderer>();
            float R = spr.color.r;
            float Gg = spr.color.g;
            float B = spr.color.b;
            float A = spr.color.a;
            A -= 0.02f;
            spr.color = new Color(R, Gg, B, A);
            g.transform.position = new Vector2(g.transform.position.x, targetY);
            StartCoroutine(RunGhost(g, EndY));
        }
        else
        {
            HideGhost(g);
        }
    }
    void HideGhost(GameObject g)
    {
        Destroy(g);
    }

    void DelPlayerAfter()
    {
        // If the controlled NPC was the one removed, the next usable one is chosen. Otherwise only
        // its index is recomputed, because removing an earlier entry shifted it down: with [A, B,
        // C] and C selected at 2, removing A puts C at 1.
        if(player == null || !player.gameObject.activeSelf)
        {
            ChangePlayer();
        }
        else
        {
            playerIndex = npcs.IndexOf(player.gameObject);
            print("已经切换过来了"+ playerIndex);
        }
    }
    /// <summary>
    /// 回收角色
    /// </summary>
    /// <param name="obj"></param>
    public void RecoveryPlayer(GameObject obj)
    {
        npcs.Add(obj);
        var n = obj.GetComponent<NPC>();
        // PlayerCount grows only for NPCs flagged as having passed the level, and the flag is
        // cleared so the same NPC is not counted twice.
        if (n.GetIsPassLevel())
        {
            n.SetIsPassLevel(false);
            PlayerCount  += 1;
        }
    }
    /// <summary>
    /// 展示声音面板
    /// </summary>
    void ShowSoundPanel()
    {
        IsShowSoundPanel = true;
        // The sliders are loaded with the current volumes before the panel shows. Setting a slider
        // value fires onValueChanged, which writes the same volume back.
        Slider_Music.value = AudioControl.Instance.BgmVolume;
        Slider_Sound.value = AudioControl.Instance.SoundVolume;
        SoundPanel.SetActive(true);
    }
    void HideSoundPanel()
    {
        IsShowSoundPanel = false;
        SoundPanel.SetActive(false);
    }

    void ChangeMusicVolumn(float value)
    {
        AudioControl.Instance.ChangeMusicVolumn(value);
    }
    void ChangeSoundVolumn(float value)
    {
        AudioControl.Instance.ChangeSoundVolumn(value);
    }

    /// <summary>
    /// Name of the last object handled by the trigger. It keeps the same object from being
    /// processed twice when it enters more than one wall.
    /// </summary>
    private string DelPlayerName;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Layer 9 objects that leave the view die. Clear runs 2 seconds later, so an object with
        // the same name can die again after that.
        if (collision.gameObject.layer == 9)
        {

            if(collision.name != DelPlayerName)
            {
                print("玩家死亡1");
                DelPlayerName = collision.name;
                PlayerDie(collision.gameObject);
                Invoke("Clear", 2);
            }
        }

        if (collision.gameObject.layer == 11)
        {
            if (collision.name != DelPlayerName)
            {
                print("游戏标题");
                // Layer 11 objects act as title buttons: their RigiTextScript ObjType selects the
                // action, and they are destroyed once they reach a wall.
                var Obj = collision.GetComponent<RigiTextScript>().ObjType;
                if (Obj == "Language")
                {
                    ChangeLanguage();
                }
                else if (Obj == "Start")
                {
                    GameInit();
                }
                DelPlayerName = collision.name;
                Destroy(collision.gameObject);
            }
        }
    }

    private void Clear()
    {
        DelPlayerName = null;
    }

}

/*
 * Tracks a level's playable characters and sends movement to the one now controlled. npcs lists
 * the character objects, player is the NPC being steered, and playerIndex points into npcs.
 * PlayerCount starts as npcs.Count in Awake and then changes only through Adopt, RecoveryPlayer
 * and SetPlayerCount. ChangePlayer cycles to the next active, running character, and DelPlayer
 * removes one and then re-picks the controlled character 0.1 s later. Adopt and PlayerDie lead to
 * IsGameOver and the result pages, with the outcome set by PlayerCount, the scene, the level
 * number and the original-stone state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so that other scripts can reach this controller.
    /// </summary>
    public static PlayerControl Instance;

    public float Speed = 5;
    private bool CanMove;
    /// <summary>
    /// Guards PauseRoleMove and StartRoleMove, so the body types are switched only when the state
    /// actually changes.
    /// </summary>
    private bool RoleCanMove = true;
    public List<GameObject> npcs;
    private NPC player;
    private int playerIndex = 0;
    /// <summary>
    /// Not kept equal to npcs.Count: DelPlayer and PlayerDie remove characters without touching it,
    /// so it reaches zero only when characters pass the level.
    /// </summary>
    private int PlayerCount;

    [Header("通关后通知对象")]
    public PlotScript AdoptObj;

    [Header("通关后不显示结算页面")]
    public bool NoGameOver;

    [Header("当前关卡是否有原石")]
    public bool HaveStone;
    [Header("是否有开场教程")]
    public bool HaveGameStartGuide;
    /// <summary>
    /// Filled by GetOriginStone; IsGameOver reads both fields to mark the stone collected.
    /// </summary>
    private bool IsGetStone = false;
    private int StoneID;

    [Header("bgm")]
    public string bgm;
    private void Awake()
    {
        Instance = this;
        // Counted in Awake from the inspector list, before Start or any SetNpcs call can change
        // npcs.
        PlayerCount = npcs.Count;
    }
    private void Start()
    {
        // In edit mode no music, game start, history or selection happens, so player stays null
        // and PlyaerMove does nothing.
        if (!Game.IsEdit)
        {
            if (bgm!="")
            {
                AudioControl.Instance.PlayMusic(bgm);
            }
            Game.Instance.GameStart(HaveGameStartGuide);
            HistoryControl.Instance.InitHistory();
            // SetPlayer indexes npcs directly, so it is skipped when the level starts with no
            // characters.
            if (PlayerCount > 0)
            {
                SetPlayer(playerIndex);
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
        if (Game.MenuState)
        {
        }
    }

    public int GetPlayerCount()
    {
        return PlayerCount;
    }
    public void SetPlayerCount(int count)
    {
        PlayerCount = count;
    }

    public int GetPlayerIndex()
    {
        return playerIndex;
    }
    public void SetPlayerIndex(int index)
    {
        playerIndex = index;
        // The index is stored even when npcs is empty; it must be below npcs.Count, because
        // SetPlayer does no range check.
        if (npcs.Count > 0)
        {
            SetPlayer(playerIndex);
        }
    }

    /// <summary>
    /// 清除所有角色
    /// </summary>
    public void ClearAllRole()
    {
        // Empties the list, but PlayerCount and playerIndex keep their values.
        npcs.Clear();
        player = null;
    }

    /// <summary>
    /// 暂停角色移动
    /// </summary>
    public void PauseRoleMove()
    {
        if (!RoleCanMove)
        {
            return;
        }
        RoleCanMove = false;
        foreach (var item in npcs)
        {
            // Static bodies hold every listed character in place; StartRoleMove switches them back
            // to Dynamic.
            item.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }
    }

    /// <summary>
    /// 开始角色移动
    /// </summary>
    public void StartRoleMove()
    {
        if (RoleCanMove)
        {
            return;
        }
        RoleCanMove = true;
        foreach (var item in npcs)
        {
            item.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }
    }

    /// <summary>
    /// 角色移动
    /// </summary>
    /// <param name="H"></param>
    public void PlyaerMove(float H)
    {
        // player is null until SetPlayer picks an active character, so input before that is
        // ignored.
        if (player == null)
        {
            return;
        }
        player.Move(H);
    }

    /// <summary>
    /// 停止移动
    /// </summary>
    /// <param name="v"></param>
    public void PlayerStopMove(bool v = false)
    {
        player.StopMove(v);
    }

    /// <summary>
    /// 切换角色
    /// </summary>
    public void ChangePlayer()
    {
        if (npcs.Count <= 0)
        {
            return;
        }
        // Advances with wraparound: with three characters, index 2 goes to 0.
        playerIndex++;
        if (playerIndex >= npcs.Count)
        {
            playerIndex = 0;
        }

        // An inactive or non-running character is skipped by recursing. If no character qualifies,
        // it returns with the index on the skipped one and player unchanged, which also stops the
        // recursion from looping forever.
        if (npcs[playerIndex].activeSelf== false || npcs[playerIndex].GetComponent<NPC>().Runing == false)
        {
            if (!npcs.Exists(n => n.activeSelf && n.GetComponent<NPC>().Runing))
            {
                return;
            }
            print("切换角色");
            ChangePlayer();
            return;
        }
        else
        {
            SetPlayer(playerIndex);
        }
    }

    private void SetPlayer(int index)
    {
        // For an inactive object, the previous player stays in control.
        if (npcs[index].activeSelf == false)
        {
            return;
        }
        NPC _play = npcs[index].GetComponent<NPC>();
        player = _play;
        // FollowBrick is pointed at the new character.
        FollowBrick.Instance.SetFollow(npcs[index]);
    }

    /// <summary>
    /// 删除当前角色
    /// </summary>
    /// <param name="p"></param>
    public void DelPlayer(GameObject p)
    {
        // Removing a character shifts later entries down, so playerIndex may now point at a
        // different character until DelPlayerAfter corrects it.
        npcs.Remove(p);
        p.SetActive(false);

        Invoke("DelPlayerAfter", 0.1f);
    }

    /// <summary>
    /// Copies the entries into the existing list, so later changes to the caller's list do not
    /// affect npcs; PlayerCount is not updated.
    /// </summary>
    public void SetNpcs(List<GameObject> _npcs)
    {
        npcs.Clear();
        foreach (var item in _npcs)
        {
            npcs.Add(item);
        }
    }

    /// <summary>
    /// 角色死亡，显示失败页面
    /// </summary>
    public void PlayerDie(GameObject p)
    {
        AudioControl.Instance.PlaySound("sound_sadWhisle");
        ShowGhost(p.transform.position);
        DelPlayer(p);
        // PlayerCount is not lowered on death, so the fail page is shown here instead of through
        // IsGameOver.
        Invoke("ShowFailPage", 0f);
    }

    /// <summary>
    /// 死了以后有一个小幽灵的动画
    /// </summary>
    /// <param name="Posi"></param>
    void ShowGhost(Vector2 Posi)
    {
        GameObject _Ghost = new GameObject();
        SpriteRenderer _SpriteRenderer = _Ghost.AddComponent<SpriteRenderer>();
        _SpriteRenderer.sortingOrder = 3;
        _SpriteRenderer.sprite = Resources.Load<Sprite>("Image/ghost");

        // The ghost rises 1 unit above the point of death.
        float _EndPosiY = Posi.y + 1f;
        _Ghost.transform.position = Posi;
        StartCoroutine(RunGhost(_Ghost, _EndPosiY));
    }
    /// <summary>
    /// 角色上升
    /// </summary>
    /// <param name="g"></param>
    /// <param name="EndY"></param>
    /// <returns></returns>
    IEnumerator RunGhost(GameObject g, float EndY)
    {
        // Each step waits 0.05 s, rises 0.03 and loses 0.02 alpha, then starts a new coroutine.
        // Rising 1 unit takes 33 moves (0.03 × 33 = 0.99), so an opaque sprite ends near alpha
        // 0.34 before it is destroyed.
        yield return new WaitForSeconds(0.05f);
        float y = g.transform.position.y;
        y = y + 0.03f;
        if (y < EndY)
        {
            SpriteRenderer _Color = g.GetComponent<SpriteRenderer>();
            float r = _Color.color.r;
            float gg = _Color.color.g;
            float b = _Color.color.b;
            float a = _Color.color.a;
            a -= 0.02f;

            _Color.color = new Color(r,gg,b,a);
            g.transform.position = new Vector2(g.transform.position.x,y);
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
        // When the removed character was the one controlled, another is chosen; otherwise the
        // index is recomputed for the shifted list.
        if (player == null|| !player.gameObject.activeSelf)
        {
            ChangePlayer();
        }
        else
        {
            playerIndex = npcs.IndexOf(player.gameObject);
            print("已经切换过来了" + playerIndex);
        }

    }

    /// <summary>
    /// 通关
    /// </summary>
    public void Adopt(GameObject other, bool isOver = true)
    {
        // Only a character found in npcs is marked passed and removed, but PlayerCount is lowered
        // in either case.
        foreach (var item in npcs)
        {
            if (other == item)
            {
                other.GetComponent<NPC>().SetIsPassLevel(true);
                DelPlayer(other);
                break;
            }
        }
        PlayerCount--;
        if (AdoptObj != null)
        {
            AdoptObj.Adopt(other.name);
        };
        // With NoGameOver set, or isOver false, the end check is skipped, though PlayerCount still
        // drops.
        if (NoGameOver==false)
        {
            if (isOver)
            {
                IsGameOver();
            }
        }
    }

    /// <summary>
    /// 恢复角色
    /// </summary>
    /// <param name="obj"></param>
    public void RecoveryPlayer(GameObject obj)
    {
        npcs.Add(obj);
        NPC _NPC = obj.GetComponent<NPC>();
        // PlayerCount is restored only for a character that Adopt had counted down; a character
        // that died was never subtracted.
        if (_NPC.GetIsPassLevel())
        {
            _NPC.SetIsPassLevel(false);
            PlayerCount++;
        }
    }

    /// <summary>
    /// 获得原石
    /// </summary>
    public void GetOriginStone(int Index)
    {
        IsGetStone = true;
        StoneID = Index;
    }

    /// <summary>
    /// 设置是否获取到原石
    /// </summary>
    public void SetGetStoneState(bool v)
    {
        IsGetStone = v;
    }

    /// <summary>
    /// 获取原石状态
    /// </summary>
    /// <returns></returns>
    public bool GetStoneState()
    {
        return IsGetStone;
    }

    //游戏结束
    public bool IsGameOver()
    {
        bool state = false;
        // Returns true whenever no characters remain, whichever branch then runs.
        if (PlayerCount <= 0)
        {
            state = true;
            Game.Instance.GameOver();

            // There are three outcomes: editor test play shows the over page; the last level
            // depends on the stone; any other level fails only if it requires a stone that was not
            // collected.
            if (Game.Instance.GetNowSceneName() == "LevelEditor")
            {
                //自定义关卡试玩时候的状态
                Invoke("ShowOverPage", 1f);
                HUDControl.Instance.GamePause();
            }
            else if (Game.Instance.GetNowLevel() == Game.Instance.GetAllLevel())
            {
                HUDControl.Instance.GameOverHide();

                if (IsGetStone)
                {
                    // The debris state is written only when it is not already set, but level data
                    // is saved either way.
                    if (Game.Instance.GetDebrisState(StoneID) == false)
                    {
                        Game.Instance.SetDebrisState(StoneID, true);
                    }
                    Game.Instance.updateLevelData();
                    
                    if (AdoptObj!=null)
                    {
                        // On the last level no over page is shown here; success is handed to
                        // AdoptObj when one is set.
                        AdoptObj.OtherTriggerThing(null);
                    }
                }
                else
                {
                    Invoke("ShowFailPage", 1f);
                }
            }
            else
            {
                HUDControl.Instance.GamePause();

                if (HaveStone&&IsGetStone==false)
                {
                    Invoke("ShowFailPage", 1f);
                    return state;
                }
                else
                {
                    if (IsGetStone)
                    {
                        Game.Instance.SetDebrisState(StoneID, true);
                    }
                    Game.Instance.updateLevelData();
                    Invoke("ShowOverPage", 1f);
                    return state;
                }
            }
        }


        return state;
    }

    private void ShowOverPage()
    {
        HUDControl.Instance.GameOverHide();

        // false marks success, matching ShowFailPage, which passes true.
        OverPage.Instance.Show(false);

    }
    private void ShowFailPage()
    {
        OverPage.Instance.Show(true);
    }
}

/*
 * Records snapshots of level state and steps back and forth through them. Save builds a
 * HistoryData holding the position, visibility and angles of the npcs and ends, the brick states,
 * the stone (only if one exists and was not already collected) and PlayerControl's stone flag, npc
 * list, count and index. It appends the snapshot to data and points HistoryIndex at it.
 * StartHistory pauses time through HUDControl, makes the stone static and saves. PreHistory and
 * NextHistory move HistoryIndex by one and apply that snapshot to the objects and to
 * PlayerControl. OverHistory has every object roll back, trims the entries from HistoryIndex
 * onward and resumes time.
 */
using System.Collections.Generic;
using UnityEngine;
/*
 * 历史数据类
 */
class HistoryData
{
	public List<ObjHistoryData> npcsData;		//角色数据
    public List<ObjHistoryData> endsData;		//终点数据
    public ObjHistoryData StoneData;			//原石数据
    /// <summary>
    /// Holds PlayerControl.GetStoneState at save time; it is applied on restore only when the stone
    /// is tracked.
    /// </summary>
    public bool GetStoneState;			//原石数据
    public List<BrickHistoryData> bricksData;        //砖块
    public int PlayerCount;             //角色个数
    /// <summary>
    /// Holds the same GameObject references as PlayerControl's list, not copies of their state.
    /// </summary>
    public List<GameObject> npcs;       //角色
    public int playerIndex;				//当前角色

    public HistoryData(){
        npcsData = new List<ObjHistoryData>();
        endsData = new List<ObjHistoryData>();
        bricksData = new List<BrickHistoryData>();
        npcs = new List<GameObject>();
        // StoneData always exists, but its obj stays null unless SetStoneData runs; readers check
        // the same Stone/IsGameGetStone condition as Save.
        StoneData = new ObjHistoryData();
    }

    public void SetNpcsData(List<NPC> _npcs)
    {
        foreach (NPC n in _npcs)
        {
            ObjHistoryData _data = new ObjHistoryData();
            _data.obj = n.gameObject;
            _data.posi = n.gameObject.transform.position;
            _data.display = n.gameObject.activeSelf;
            _data.angle = n.gameObject.transform.localEulerAngles;
            npcsData.Add(_data);
        }
    }

    public void SetEndsData(List<End> _ends)
    {
        foreach (End e in _ends)
        {
            ObjHistoryData _data = new ObjHistoryData();
            _data.obj = e.gameObject;
            _data.posi = e.gameObject.transform.position;
            _data.display = e.gameObject.activeSelf;
            _data.angle = e.gameObject.transform.localEulerAngles;
            endsData.Add(_data);
        }
    }

    public void SetStoneData(GameObject _stone)
    {
        StoneData.obj = _stone;
        StoneData.posi = _stone.transform.position;
        // Stone visibility comes from DebrisScript.ActiveState, not from activeSelf.
        StoneData.display = _stone.GetComponent<DebrisScript>().ActiveState;
        StoneData.angle = _stone.transform.localEulerAngles;
    }

    public void SetStoneState(bool v) {
        GetStoneState = v;
    }

    public void SetBricksData(List<Brick> _brikcs)
    {
        foreach (Brick e in _brikcs)
        {
            BrickHistoryData _data = new BrickHistoryData();
            _data.obj = e.gameObject;
            // The type string decides which extra fields are filled: opacity for "HideBrick",
            // direction and wait time for "MoveBrick"; other types keep the defaults.
            _data.type = e.GetScriptName();
            _data.state = e.GetHistoryState();
            _data.posi = e.transform.position;
            if (_data.type == "HideBrick") {
                _data.opacity = e.GetComponent<HideBrick>().Opacity;
            }
            if(_data.type == "MoveBrick") {
                _data.dir = e.GetComponent<MoveBrick>().GetDir();
                _data.WaitTime = e.GetComponent<MoveBrick>().GetWaitTime();
            }
            bricksData.Add(_data);
        }
    }

    public void SetNpcs(List<GameObject> _npcs) {
        foreach (GameObject obj in _npcs) {
            npcs.Add(obj);
        }
    }

    public void SetPlayerCount(int count) {
        PlayerCount = count;
    }

    public void SetPlayerIndex(int index) {
        playerIndex = index;
    }
}

/// <summary>
/// Snapshot of one object: world position, active flag and local Euler angles, with the object they
/// belong to.
/// </summary>
class ObjHistoryData
{
    public Vector2 posi;
    public bool display;
    public Vector2 angle;
    public GameObject obj;
}

/// <summary>
/// Snapshot of one brick: state and position, plus the type-specific fields that ParsingBricksData
/// restores.
/// </summary>
class BrickHistoryData {
    public string type;
    public Vector2 posi;
    public int state;
    public int dir;
    public float opacity;
    public GameObject obj;
    public float WaitTime;
}

public class HistoryDataManage : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other classes reach the manager through it.
    /// </summary>
    public static HistoryDataManage Instance;
    [Header("角色")]
    public List<NPC> npcs;
    [Header("门")]
    public List<End> ends;
    [Header("原石")]
    public GameObject Stone;
    public List<Brick> bricks = new List<Brick>();
    List<HistoryData> data = new List<HistoryData>();           //数组   保存历史信息  一直往后排列

    private bool IsGameGetStone;    //是否已经捡到了原石
    /// <summary>
    /// Index into data of the snapshot shown now; Save sets it to the newest entry.
    /// </summary>
    private int HistoryIndex;
    private void Awake() {
        Instance = this;

        // Read once; if the stone was already collected in Game, it is left out of saving and
        // restoring.
        if(Stone!=null)
        IsGameGetStone = Game.Instance.GetDebrisState(Stone.GetComponent<DebrisScript>().index);
    }

    public void UpdateBrick(Brick _brick) {
        // The Contains check keeps each brick in the list at most once.
        if(!bricks.Contains(_brick))
        bricks.Add(_brick);
    }

    //保存历史数据
    public void Save(){
        
        HistoryData _data = new HistoryData();
        _data.SetNpcsData(npcs);
        _data.SetEndsData(ends);
        _data.SetBricksData(bricks);
        if (Stone != null && !IsGameGetStone) { 
            _data.SetStoneData(Stone);
        }
        _data.SetStoneState(PlayerControl.Instance.GetStoneState());
        _data.SetNpcs(PlayerControl.Instance.npcs);
        _data.SetPlayerCount(PlayerControl.Instance.GetPlayerCount());
        _data.SetPlayerIndex(PlayerControl.Instance.GetPlayerIndex());

        data.Add(_data);

        HistoryIndex = data.Count - 1;
    }

    /*
     * 开始历史模式  
     */ 
    public void StartHistory(){
        HUDControl.Instance.GameTimeScaleStop();

        if (Stone != null) { 
            // A static body keeps physics from moving the stone while history is viewed.
            Stone.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
        }

        // Saving here makes the current state the newest entry, which PreHistory steps back from.
        Save();

    }
    /*
     * 结束历史模式
     * 恢复物体到当前状态
     */
    public void OverHistory()
    {
        
        foreach (NPC n in npcs)
        {
            n.RollBackHistory();
        }

        foreach (End e in ends) {
            // Ends are returned to dynamic bodies when history mode ends.
            e.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }
        if (Stone != null && !IsGameGetStone) { 
            Stone.GetComponent<DebrisScript>().BackHistory();
        }

        foreach (Brick b in bricks) {
            b.OverHistoryRollback();
        }
        // 抹除历史中后面的记录
        for (int _=data.Count-1;_>= HistoryIndex; _--) {
            if (_ == 0) break;
            data.RemoveAt(_);
        }

        HUDControl.Instance.GameTimeScaleStart();
    }
    /*
     * 向前倒退历史
     */
    public void PreHistory(){

        int index = HistoryIndex;
        index--;
        // Already at the first entry: nothing changes.
        if (index < 0) return;
        HistoryIndex--;
        // HistoryIndex was just decremented, so it equals index and points at the snapshot being
        // applied.
        HistoryData d = data[index];

        ParsingObjData(d.npcsData);

        ParsingObjData(d.endsData);

        if (Stone != null && !IsGameGetStone)
        {
            ParsingStoneData(d.StoneData);
            PlayerControl.Instance.SetGetStoneState(d.GetStoneState);
        }

        ParsingBricksData(d.bricksData);

        PlayerControl.Instance.SetNpcs(d.npcs);
        PlayerControl.Instance.SetPlayerCount(d.PlayerCount);
        // The player index is set only when the snapshot has at least one player.
        if (d.PlayerCount > 0)
            PlayerControl.Instance.SetPlayerIndex(d.playerIndex);
    }
    /*
     * 往后加一步历史
     */
    public void NextHistory(){
        int index = HistoryIndex;
        index++;
        // Already at the newest entry: nothing changes.
        if (index >= data.Count) return;
        HistoryIndex++;
        HistoryData d = data[index];

        ParsingObjData(d.npcsData);

        ParsingObjData(d.endsData);

        if (Stone != null && !IsGameGetStone)
        {
            ParsingStoneData(d.StoneData);
            PlayerControl.Instance.SetGetStoneState(d.GetStoneState);
        }

        ParsingBricksData(d.bricksData);

        PlayerControl.Instance.SetNpcs(d.npcs);
        PlayerControl.Instance.SetPlayerCount(d.PlayerCount);
        if (d.PlayerCount > 0)
            PlayerControl.Instance.SetPlayerIndex(d.playerIndex);
    }

    private void ParsingObjData(List<ObjHistoryData> objData) { 
        foreach (ObjHistoryData n in objData) {
            GameObject ojb = n.obj;
            // Each object's active flag, position and rotation are restored from the snapshot.
            ojb.SetActive(n.display);
            ojb.transform.position = n.posi;
            ojb.transform.rotation = Quaternion.Euler(n.angle);
        }
    }


    private void ParsingStoneData(ObjHistoryData _stoneData)
    {
        GameObject ojb = _stoneData.obj;
        ojb.SetActive(_stoneData.display);
        ojb.transform.position = _stoneData.posi;
        ojb.transform.rotation = Quaternion.Euler(_stoneData.angle);
    }


    private void ParsingBricksData(List<BrickHistoryData> brickData) {
        foreach (BrickHistoryData n in brickData)
        {
            GameObject obj = n.obj;
            obj.GetComponent<Brick>().SetHistoryState(n.state);
            if (n.type == "HideBrick") {
                // For a HideBrick, state 1 deactivates it; any other state reactivates it and
                // restores opacity both in the field and through SetOpacity.
                if (n.state == 1)
                {
                    obj.SetActive(false);
                }
                else {
                    obj.SetActive(true);
                    obj.GetComponent<HideBrick>().Opacity = n.opacity;
                    obj.GetComponent<HideBrick>().SetOpacity(n.opacity);
                }
            }
            if(n.type=="MoveBrick") {
                obj.GetComponent<MoveBrick>().SetDir(n.dir);
                obj.GetComponent<MoveBrick>().SetWaitTime(n.WaitTime);
            }
            // Position is restored last, for every brick type.
            obj.transform.position = n.posi;
        }
    }
}

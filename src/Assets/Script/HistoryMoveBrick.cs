/*
 * Keeps its own history of positions and directions for the AutoMoveBricks list. Start records the
 * initial snapshot, and each Save appends one and points HistoryIndex at it. PreHistory and
 * NextHistory move HistoryIndex by one and apply that snapshot through Release. Over drops every
 * entry after HistoryIndex.
 */
using System.Collections.Generic;
using UnityEngine;

public class HistoryMoveBrick : MonoBehaviour
{
    public static HistoryMoveBrick Instance;
    [Header("自动移动砖块")]
    public List<MoveBrick> AutoMoveBricks;
    private List<AutoMoveBricksMsg> Msgs = new List<AutoMoveBricksMsg>();
    private int HistoryIndex;
    private void Awake() {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        Save();
    }

    public void Save() {
        AutoMoveBricksMsg _msg = new AutoMoveBricksMsg();
        _msg.Save(this.AutoMoveBricks);
        Msgs.Add(_msg);
        HistoryIndex = Msgs.Count-1;
    }

    public void PreHistory() {
        HistoryIndex--;
        int index = HistoryIndex;
        print("回退 "+index);
        Msgs[HistoryIndex].Release();
    }

    public void NextHistory() {
        HistoryIndex++;
        Msgs[HistoryIndex].Release();
    }

    public void Over() {
        // Removes from the end down to just past current; with Count 5 and HistoryIndex 2, entries
        // 4 and 3 go and entry 2 stays.
        for (int current = HistoryIndex,INDEX= Msgs.Count-1; INDEX > current; INDEX--) {
            Msgs.RemoveAt(INDEX);
        }
    }
}

class AutoMoveBricksMsg {
    private List<MoveBrick> bricks = new List<MoveBrick>();
    /// <summary>
    /// Kept parallel with bricks: entry i of each list belongs to the same brick.
    /// </summary>
    private List<Vector2> BricksPosi = new List<Vector2>();
    private List<int> BricksDirection = new List<int>();
    public void Save(List<MoveBrick> objs) {
        foreach (MoveBrick obj in objs) {
            Vector2 posi = obj.gameObject.transform.position;
            int direction = obj.GetDir();
            bricks.Add(obj);
            BricksPosi.Add(posi);
            BricksDirection.Add(direction);
        }
    }

    public void Release() {
        for (int count=bricks.Count, i = 0; i < count; i++) {
            var obj = bricks[i];
            var posi = BricksPosi[i];
            var direction = BricksDirection[i];
            // Restores direction before position for each brick, in the saved order.
            obj.SetDir(direction);
            obj.gameObject.transform.position = posi;
        }
    }
}

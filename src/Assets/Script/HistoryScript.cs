/*
 * Plain class holding a static Instance, a list of history GameObjects, a current index and a run
 * flag; Awake assigns Instance to the object it runs on.
 */
using System.Collections.Generic;
using UnityEngine;

public class HistoryScript
{
    public static HistoryScript Instance;
    List<GameObject> HistoryObj = new List<GameObject>();
    private int HistoryIndex;
    private bool IsRun;

    private void Awake() {
        Instance = this;
    }
}

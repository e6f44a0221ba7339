/*
 * Lets the player step through a list of music objects with the up and down arrow keys. Only one
 * entry is selected at a time. Input stays off until StartRun runs, and Update also ignores keys
 * while Game.MenuState is set. Every change goes through SetCurrentMusic, which unselects the
 * previous MusicScript before selecting the new one.
 */
using System.Collections.Generic;
using UnityEngine;

public class BgmList : MonoBehaviour
{
    #region 变量声明
    [Header("音乐列表")]
    public List<GameObject> _List;
    public int CurrentIndex;
    #endregion

    private GameObject CurrentMusic;
    private bool RunState;
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Expects Index to be within _List, and every entry must carry a MusicScript component.
    /// </summary>
    private void SetCurrentMusic(int Index)
    {
        if (CurrentMusic != null)
        {
            CurrentMusic.GetComponent<MusicScript>().UnSelect();
        }
        print("切换");
        CurrentIndex = Index;
        CurrentMusic = _List[Index];
        CurrentMusic.GetComponent<MusicScript>().Select(false);
    }
    public void StartRun()
    {
        RunState = true;
        SetCurrentMusic(CurrentIndex);
    }

    // Update is called once per frame
    void Update()
    {
        if (Game.MenuState || !RunState)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            CurrentIndex++;
            print("下贱" + CurrentIndex + "-" + _List.Count);
            // Wraps past the end: with 3 entries, pressing Down at index 2 gives 3, which becomes
            // 0.
            if (CurrentIndex >= _List.Count)
            {
                print("下贱切换");
                CurrentIndex = 0;
            }
            SetCurrentMusic(CurrentIndex);
        }
        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            CurrentIndex--;
            print("上架" + CurrentIndex + "-" + _List.Count);
            // Wraps past the start: with 3 entries, pressing Up at index 0 gives -1, which becomes
            // 2.
            if (CurrentIndex < 0)
            {
                print("商检切换");
                CurrentIndex = _List.Count - 1;
            }
            SetCurrentMusic(CurrentIndex);
        }
    }
}

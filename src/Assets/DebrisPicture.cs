/*
 * Shows or hides each debris object in _Debris using the state Game reports for its index.
 */
using System.Collections.Generic;
using UnityEngine;

/*
 * 文件名称 碎片
 */

public class DebrisPicture : MonoBehaviour
{
    [Header("碎片")]
    public List<GameObject> _Debris;

    private void Start()
    {
        for(int i = 0; i < _Debris.Count; i++)
        {
            
            bool debrisState = Game.Instance.GetDebrisState(i);
            _Debris[i].SetActive(debrisState);
            
        }
    }
    public GameObject GetStone(int index)
    {
        // Throws if index is out of range.
        return _Debris[index];
    }
}

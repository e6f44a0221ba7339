/*
 * When a collider on layer 9 enters the trigger, this object turns itself off and notifies the
 * plot with a null name.
 */
using UnityEngine;

public class ColliderStopMusic : MonoBehaviour
{
    public PlotScript _Plot;
    public string NPCName;

    private void OnTriggerEnter2D(Collider2D other)
    {
        // A null NPCName accepts any collider name.
        if (NPCName != null && other.name != NPCName) return;
        if (other.gameObject.layer != 9) return;
        this.gameObject.SetActive(false);
        if(_Plot != null)
        {
            _Plot.OtherTriggerThing(null);
        }
    }
}

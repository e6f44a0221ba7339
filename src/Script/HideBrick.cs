/*
 * A brick that, once triggered, fades its tile or sprite by 0.1 opacity per RayEvent tick, then
 * deactivates itself and finishes. Its rollbacks replace the base position and colour restore with
 * active state and opacity.
 */
using UnityEngine;

public class HideBrick : Brick
{
    #region 变量声明
    public float Opacity = 1;
    //瓦片对象 或者动画对象
    public GameObject obj;
    #endregion
    private void Start()
    {
        ScriptName = "HideBrick";
        if (obj == null)
        {
            // Used when obj is not assigned; throws if that child path is missing.
            obj = gameObject.transform.Find("TileObject/TileObject/tile_obj").gameObject;
        }
    }

    public override void RayEvent()
    {
        if (Game.MenuState)
        {
            return;
        }
        base.RayEvent();
        Hide();
    }

    private void Hide()
    {
        // Starting from 1, this takes roughly ten ticks, about one second with the default
        // RepeatTime.
        Opacity -= 0.1f;
        SetOpacity(Opacity);
        if (Opacity <= 0)
        {
            gameObject.SetActive(false);
            Clear();
        }
    }
    public void SetOpacity(float opacity)
    {
        MeshRenderer kMR = obj.gameObject.GetComponent<MeshRenderer>();
        if (kMR != null)
        {
            // A property block changes this renderer's colour without creating a material
            // instance.
            MaterialPropertyBlock k = new MaterialPropertyBlock();
            k.SetColor("_Color", new Color(1, 1, 1, opacity));
            kMR.SetPropertyBlock(k);
        }
        else if (obj.gameObject.GetComponent<SpriteRenderer>() != null)
        {
            obj.gameObject.GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, opacity);
        }
    }

    public override void RollbackStartState()
    {
        gameObject.SetActive(true);
        SetOpacity(1);
        ResetPlayer();
        SetHistoryState(0);
        IsOver = false;
        // Opacity must track the shown value so the next fade starts from it.
        Opacity = 1;
    }
    public override void RollbackOverState()
    {
        gameObject.SetActive(false);
        SetOpacity(0);
        ResetPlayer();
        SetHistoryState(1);
        IsOver = true;
        Opacity = 0;
    }

}

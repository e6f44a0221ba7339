/*
 * Sets up the camera and surrounds its view with four trigger bars half a unit past each edge.
 * Objects on layer 9 that touch a bar go to PlayerControl.PlayerDie, and objects on layer 10 are
 * destroyed.
 */
using UnityEngine;

public class CameraControl : MonoBehaviour
{
    private Camera _camera;

    /// <summary>
    /// Holds the last name handled, so the same name entering again (for example, touching two bars
    /// at a corner) is ignored until Clear runs two seconds later.
    /// </summary>
    private string DelPlayerName;

    private void Awake()
    {
        _camera = GetComponent<Camera>();

        _camera.orthographicSize = 3.6f;
        _camera.transform.position = new Vector3(0, 0, -10);
        _camera.backgroundColor = new Color(201f / 255f, 201f / 255f, 201f / 255f);
        
        //创建视图边框

        Vector2 _viewport = Camera.main.ViewportToWorldPoint(new Vector2(0, 0));
        Vector2 _viewport1 = Camera.main.ViewportToWorldPoint(new Vector2(1, 1));

        // Adding 1 extends the bars 0.5 past each side so they meet at the corners. A height of
        // 3.6 gives 8.2.
        float _panelWidth = _viewport1.x * 2 + 1;
        float _panelHeight = _viewport1.y * 2 + 1;

        //左
        BoxCollider2D _colliderLeft = gameObject.AddComponent<BoxCollider2D>();
        _colliderLeft.isTrigger = true;
        _colliderLeft.size = new Vector2(0.1f, _panelHeight);
        _colliderLeft.offset = new Vector2(_viewport.x - 0.5f, 0);
        //右
        BoxCollider2D _colliderRight = gameObject.AddComponent<BoxCollider2D>();
        _colliderRight.isTrigger = true;
        _colliderRight.size = new Vector2(0.1f, _panelHeight);
        _colliderRight.offset = new Vector2(_viewport1.x + 0.5f, 0);
        //上
        BoxCollider2D _colliderUp = gameObject.AddComponent<BoxCollider2D>();
        _colliderUp.isTrigger = true;
        _colliderUp.size = new Vector2(_panelWidth, 0.1f);
        _colliderUp.offset = new Vector2(0, _viewport1.y + 0.5f);
        //下
        BoxCollider2D _colliderBottom = gameObject.AddComponent<BoxCollider2D>();
        _colliderBottom.isTrigger = true;
        _colliderBottom.size = new Vector2(_panelWidth, 0.1f);
        _colliderBottom.offset = new Vector2(0, _viewport.y - 0.5f);
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 9 && collision.name != DelPlayerName)
        {
            DelPlayerName = collision.name;
            PlayerControl.Instance.PlayerDie(collision.gameObject);
            // Clear is called by its name string, so renaming that method stops the reset.
            Invoke("Clear", 2);
        }
        if (collision.gameObject.layer == 10 && collision.name != DelPlayerName)
        {
            DelPlayerName = collision.name;
            Destroy(collision.gameObject);
            Invoke("Clear", 2);
        }
    }
    private void Clear()
    {
        DelPlayerName = null;
    }
}

using UnityEngine;

public class Main : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        Game.MainPageState = true;

        Invoke("ToHome", 2.5f);
    }

    /// <summary>
    /// 跳转首页
    /// </summary>
    void ToHome()
    {
        Game.MainPageState = false;
        Game.Instance.LoadScene("Home");
    }
}

/*
 * Loading screen singleton whose visibility mirrors Game.LoadState; showing it also stops the
 * music.
 */
using UnityEngine;
using UnityEngine.UI;


//游戏加载界面的ui组件
public class LoadingUI : MonoBehaviour
{
    public static LoadingUI Instance;

    void Awake()
    {
        // Set in Awake so other scripts can reach it; Start then hides it.
        Instance = this;
    }

    void Start()
    {
        Hide();
    }

    public void Show()
    {
        gameObject.SetActive(true);
        //加载界面时停止背景音乐
        AudioControl.Instance.StopMusic();
        Game.LoadState = true;
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        Game.LoadState = false;
    }
}

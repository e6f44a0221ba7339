/*
 * Plays the title-screen intro only on the first load of the game. Rect slides left from its start
 * marker until it reaches x 0, and Circle appears under it a second later. After another 1.5 s,
 * the final positions are saved to Game, the plot ends, and the start tip, language toggle and
 * logo appear with a sound. On later loads InitPlot just restores the saved positions, so the
 * intro is skipped.
 */
using UnityEngine;

public class Plot_Home : PlotScript {

    [Header("开始提示")]
    public GameObject StartTip;
    [Header("语言切换")]
    public GameObject TabLanguage;
    [Header("Logo")]
    public GameObject Logo;
    [Header("Rect初始位置")]
    public Transform RectPosi;
    [Header("Circle初始位置")]
    public Transform CirclePosi;

    public override void InitPlot()
    {
        if (Game.Instance.FirstLoadGame) 
        {
            base.InitPlot();
            Rect.transform.position = RectPosi.position;
            Circle.transform.position = CirclePosi.position;
            StartTip.SetActive(false);
            TabLanguage.SetActive(false);
            Logo.SetActive(false);
            Circle.SetActive(false);
            InvokeRepeating("MoveRect", 0.5f, 0.01f);
        }
        else
        {
            Rect.transform.position = Game.Instance.FirstLoadRectPosi;
            Circle.transform.position = Game.Instance.FirstLoadCirclePosi;
        }
    }

    //移动方
    private void MoveRect()
    {
        Rect.GetComponent<NPC>().Move(-1);
        if(Rect.transform.position.x <= 0)
        {
            CancelInvoke("MoveRect");
            Invoke("ShowCircle", 1);
        }
    }

    private void ShowCircle()
    {
        Circle.SetActive(true);
        // Only x is copied, so Circle keeps its own height and lines up under Rect.
        Circle.transform.position = new Vector2(Rect.transform.position.x, Circle.transform.position.y);
        Invoke("PlayMusic", 1.5f);
    }

    //播放音乐
    private void PlayMusic()
    {
        // FirstLoadGame is cleared only at this point, so a reload before the intro finishes
        // replays the whole intro.
        Game.Instance.FirstLoadGame = false;
        Game.Instance.FirstLoadRectPosi = Rect.transform.position;
        Game.Instance.FirstLoadCirclePosi = Circle.transform.position;
        PlotOver();
        StartTip.SetActive(true);
        TabLanguage.SetActive(true);
        Logo.SetActive(true);
        AudioControl.Instance.PlaySound("sound_Mofa");
    }

    public override void PlotOver(bool Reset = true)
    {
        Game.LoadState = false;
        PlotState = false;
    }

}

/*
 * A door that opens once on any trigger entry and sets Game.LoadState. One second later it begins
 * shrinking the entering object by 0.1 every half second. Once the scale reaches 0.5 the object is
 * hidden and the door closes. A second after that, the game ends the level, updates level data and
 * loads LevelPanel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Door : MonoBehaviour
{
    [Header("开门")]
    public Sprite OpenDoor;
    public Sprite CloseDoor;
    private bool IsOpen = false;
    private GameObject Player;
    private void OnTriggerEnter2D(Collider2D other)
    {
        if(IsOpen)
        {
            return;
        }
        Player = other.gameObject;
        IsOpen = true;
        GetComponent<Image>().sprite = OpenDoor;
        //加载开始动画
        Game.LoadState = true;
        InvokeRepeating("GoOutDoor", 1, 0.5f);
    }


    private void GoOutDoor()
    {
        float scale = Player.transform.localScale.x;
        scale -= 0.1f;
        Player.transform.localScale = new Vector3(scale, scale, scale);
        if(scale <= 0.5)
        {
            Player.SetActive(false);
            CancelInvoke("GoOutDoor");
            GetComponent<Image>().sprite = CloseDoor;
            Invoke("ToLevelPanel", 1f);
        }
    }

    private void ToLevelPanel()
    {
        Game.Instance.GameOver();
        Game.Instance.updateLevelData();
        Game.Instance.LoadScene("LevelPanel");
    }
}

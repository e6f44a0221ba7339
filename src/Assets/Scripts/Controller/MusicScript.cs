using UnityEngine;
using UnityEngine.UI;

public class MusicScript : MonoBehaviour
{
    [Header("bgm名称")]
    public string BgmName;

    Color SelectColor = new Color((float)238 / 255, (float)238 / 255, (float)238 / 255, 1);
    Color UnSelectColor = new Color((float)102 / 255, (float)102 / 255, (float)102 / 255, 1);
    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// 调用接口播放音乐
    /// </summary>
    public void PlayMusic()
    {
        AudioControl.Instance.PlayMusic(BgmName);
    }

    /// <summary>
    /// 选中此条bgm || NoPlay是不播放音乐
    /// </summary>
    public void Select(bool NoPlay = false)
    {
        print("选中" + BgmName);
        GetComponent<Text>().color = SelectColor;
        if (!NoPlay)
        {
            PlayMusic();
        }
    }

    /// <summary>
    /// 取消选中
    /// </summary>
    public void UnSelect()
    {
        GetComponent<Text>().color = UnSelectColor;
    }
}

/*
 * Explanation panel, reached through a static Instance set in Awake. Show reveals its container
 * and hides the history red dot; the close button hides the whole object; the try button hides it
 * and opens HistoryControl with a null argument.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExplainScript : MonoBehaviour
{
    public static ExplainScript Instance;
    [Header("容器")]
    public GameObject Container;
    [Header("关闭按钮")]
    public Button CloseBtn;
    [Header("试一下")]
    public Button TryBtn;
    [Header("历史红点")]
    public GameObject RedPoint;
    private void Awake()
    {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        CloseBtn.onClick.AddListener(Hide);
        TryBtn.onClick.AddListener(Try);
    }

    public void Show()
    {
        Container.SetActive(true);
        RedPoint.SetActive(false);
    }
    public void Hide()
    {
        this.gameObject.SetActive(false);
    }
    private void Try()
    {
        Hide();
        HistoryControl.Instance.Show(null);
    }
}

/*
 * Drives history-rewind mode. Entering spends one stored rewind charge, or with none left plays a
 * rewarded ad that adds three and retries. While Game.HistoryState is set, right shift ends the
 * mode and the arrow keys step back or forward; otherwise left shift tries to enter. Starting,
 * stepping and ending are handed to HistoryDataManage.Instance, and brick changes go there through
 * UpdateBrick followed by Save. The HUD history button is hidden while browsing and restored on
 * exit.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HistoryControl : MonoBehaviour
{
    public delegate void CallBack(bool IsOpen);
    public static HistoryControl Instance;
    [Header("历史控制面板")]
    public GameObject HistoryCanvas;
    [Header("结束按钮")]
    public Button OverHistoryBtn;
    [Header("倒退按钮")]
    public Button PreBtn;
    [Header("前进按钮")]
    public Button NextBtn;
    private void Awake() {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        OverHistoryBtn.onClick.AddListener(OverHistory);
        PreBtn.onClick.AddListener(PreHistory);
        NextBtn.onClick.AddListener(NextHistory);
        SetHistoryCountText();
        // Starts with the panel closed and HistoryState false, so Update listens only for left
        // shift.
        Hide();

    }

    // Update is called once per frame
    void Update()
    {
        // Key input is ignored until HistoryDataManage exists, because every branch below calls
        // into it.
        if(HistoryDataManage.Instance == null){
            return;
        }
        if (Game.HistoryState) {
            if (Input.GetKeyDown(KeyCode.RightShift)) {
                OverHistory();
            }

            if (Input.GetKeyDown(KeyCode.LeftArrow)) {
                PreHistory();
            }
            if (Input.GetKeyDown(KeyCode.RightArrow)) {
                NextHistory();
            }
        }
        else {
            if(Input.GetKeyDown(KeyCode.LeftShift)) {
                Show();
            }
        }
    }
    public void InitHistory() {
        ClearHistory();
        Hide();
        HistoryDataManage.Instance.Save();
    }
    public void SetHistoryCountText() {
        HUDControl.Instance.SetHistoryCount(Game.Instance.GetHistoryCount().ToString());
    }

    public void SaveHistory(GameObject obj) {
        UpdateHistoryBrick(obj.GetComponent<Brick>());
        HistoryDataManage.Instance.Save();
    }

    public void UpdateHistoryBrick(Brick _brick) {
        HistoryDataManage.Instance.UpdateBrick(_brick);
    }

    private void ClearHistory() {
        
    }

    public void Show(CallBack _callBack = null) {
        int historyCount = Game.Instance.GetHistoryCount();
        if(historyCount>0) {
            Game.Instance.SetHistoryCount(historyCount-1);
            SetHistoryCountText();
            Game.HistoryState = true; 
            HistoryCanvas.SetActive(true);
            StartHistory();
            // The callback hears true only when the mode actually opened.
            if (_callBack != null) _callBack(true);
        }else {
            AdvControl.Instance.ShowAdv(AdvControl.BackID, (bool award) => {
                Game.Instance.SetHistoryCount(historyCount + 3);
                SetHistoryCountText();
                // After the ad adds three, Show runs again; the count is now above zero, so it
                // spends one: 0 becomes 3, then 2.
                Show(_callBack);
                print("播放成功");
            }, null);
        }
    }

    public void Hide() {
        Game.HistoryState = false;
        HistoryCanvas.SetActive(false);
    }

    private void StartHistory(){
        HistoryDataManage.Instance.StartHistory();
        HUDControl.Instance.HistoryBtn.gameObject.SetActive(false);
    }

    private void OverHistory(){
        HistoryDataManage.Instance.OverHistory();
        HUDControl.Instance.HistoryBtn.gameObject.SetActive(true);
        // Hide clears HistoryState, so Update goes back to waiting for left shift.
        Hide();
    }

    private void PreHistory(){
        HistoryDataManage.Instance.PreHistory();
    }

    private void NextHistory(){
        HistoryDataManage.Instance.NextHistory();
    }
}

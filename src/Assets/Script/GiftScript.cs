/*
 * Handles a pickup touched by a collider on layer 9. It hides itself, rolls a random reward type
 * and asks in a confirm dialog whether to watch an ad for triple the reward. Accepting plays the
 * ad and grants three on success, and declining grants one. Rewards go to the shared Game counters
 * and refresh the matching HUD text. Start hides the pickup when the saved Gift_<ID> value is 1.
 */
using UnityEngine;

public class GiftScript : MonoBehaviour
{
    [Header("ID")]
    public int ID;

    string[] texts = { "恭喜获得提示1次！", "贡献获得历史倒退1次！" };

    private bool IsEat;
    // Start is called before the first frame update
    void Start()
    {
        if (PlayerPrefs.GetInt("Gift_" + ID) == 1) {
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        if (IsEat) return;
        if (collision.gameObject.layer == 9) {
            gameObject.SetActive(false);
            // The int overload excludes the upper bound, so type is 0–9: 7–9 (3 in 10) give hints
            // and 0–6 give history rewinds.
            int type = Random.Range(0, 10);

            string str = texts[1] + "\n看视频广告可以获得3倍奖励哦~\n要不要看下？";
            if (type > 6) {
                str = texts[0] + "\n看视频广告可以获得3倍奖励哦~\n要不要看下？";
            }
            // The first callback runs on confirm and the second on decline; both capture type, so
            // the reward matches the message shown.
            DialogUI.Instance.Confirm(str, () => {
                print("看了广告");
                AdvControl.Instance.ShowAdv(AdvControl.TipID, (bool award) => {
                    print("播放成功");
                    if (type > 6) {
                        print("获得提示");
                        GetTip(3);
                    }
                    else {
                        print("获得历史");
                        GetHistory(3);
                    }
                }, null);
            }, () => {
                print("没看广告");
                if (type > 6) {
                    print("获得提示");
                    GetTip(1);
                }
                else {
                    print("获得历史");
                    GetHistory(1);
                }
            }, " ", " ", false);
        }
    }

    private void GetTip(int num) {
        int gametipCount = Game.Instance.GetGameTipCount();
        Game.Instance.SetGameTipCount(gametipCount + num);
        GameTipControl.Instance.SetTipText();
    }
    private void GetHistory(int num) {
        int historyCount = Game.Instance.GetHistoryCount();
        Game.Instance.SetHistoryCount(historyCount + num);
        HistoryControl.Instance.SetHistoryCountText();
    }
}

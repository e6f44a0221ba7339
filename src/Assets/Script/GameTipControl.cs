/*
 * Reveals hint objects in batches of up to five, spending one stored hint charge per batch; with
 * no charges left it plays a rewarded ad that adds three. ShowLen counts the revealed list
 * entries, and every "hints left" check compares it with the list size. RemoveTip keeps ShowLen in
 * step when a revealed hint leaves the list. HUD text and icon come from the shared Game charge
 * count and from that difference.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameTipControl : MonoBehaviour
{
    public static GameTipControl Instance;
    [Header("GameTip 列表")]
    public List<GameTip> GameTipList;
    [Header("有提示图片")]
    public Sprite TipImage;
    [Header("没提示图片")]
    public Sprite NoTipImage;

    private int ShowLen;

    private void Awake() {
        Instance = this;
    }
    private void Start()
    {
        SetTipText();
        SetTipImg();
    }

    public void ShowTip() {
        if(GameTipList.Count- ShowLen <=0) {
            DialogUI.Instance.Alert("NoTip", 2f);
            print("没有提示了");
            return;
        }

        int count = Game.Instance.GetGameTipCount();
        print("游戏提示次数"+count);
        if (count > 0) {
            Game.Instance.SetGameTipCount(count-1);
            SetTipText();
            ShowTipLate();
        }
        else {
            print("要看广告了");
            // On success this only adds charges and refreshes the text, so revealing waits for the
            // next ShowTip; count is the value read before the ad, so 0 becomes 3.
            AdvControl.Instance.ShowAdv(AdvControl.TipID, (bool award) => {
                print("播放成功");
                Game.Instance.SetGameTipCount(count + 3);
                SetTipText();
            }, null);
        }
        
    }

    private void ShowTipLate() {
        int ShowCount = 5;
        // Clamps the batch to what remains: with 12 tips and ShowLen 10, ShowCount is 2 rather
        // than 5.
        if (GameTipList.Count - ShowLen < 5) {
            ShowCount = GameTipList.Count - ShowLen;
        }
        ShowCount += ShowLen;
        print("长度"+ShowCount);
        // Every entry from index 0 to the new end is shown again with 1-based numbers: 12 tips and
        // ShowLen 5 give ShowCount 10, so entries 0–9 get numbers 1–10.
        for(int _=0;_< ShowCount; _++) {
            int index = _ + 1;
            print(index);
            GameTipList[_].ShowTip(index);
        }
        ShowLen = ShowCount;
        print("ShowLen"+ShowLen);
        if (GameTipList.Count - ShowLen <= 0) {
            SetTipImg();
        }
    }

    public void RemoveTip(GameTip t) {

        // Only a revealed tip lowers ShowLen, so the count still matches how many remaining
        // entries are shown.
        if (t.GetIsShow()) {
            ShowLen--;
        }
        GameTipList.Remove(t);
    }

    private void SetTipImg() {
        HUDControl.Instance.SetTipImg(GameTipList.Count - ShowLen > 0 ? TipImage : NoTipImage);
    }

    public void SetTipText() {
        HUDControl.Instance.SetTipCount(Game.Instance.GetGameTipCount().ToString());
    }

    // Update is called once per frame
    void Update()
    {
        if(Input.GetKeyDown(KeyCode.H)) {
            ShowTip();
        }
    }
}

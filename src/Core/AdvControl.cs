/*
 * Sets up the TGSDK ad SDK and routes its events back to the game. On Start it initializes the SDK
 * with an app id, preloads ads and registers its own handlers for each SDK callback. ShowAdv
 * stores a close delegate and an optional failure delegate. It then asks the player to confirm
 * through DialogUI before showing the ad. The SDK later calls OnAdClose or OnAdShowFailed, which
 * pass their result on to the stored delegates. Only one pair of delegates is kept, so each
 * ShowAdv call replaces the pair from the previous call.
 */
using UnityEngine;
using Together;

public class AdvControl : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to whichever AdvControl woke most recently.
    /// </summary>
    public static AdvControl Instance;

    public static string TipID = "TIP_SCENE_ID_PLACEHOLDER";
    public static string BackID = "BACK_SCENE_ID_PLACEHOLDER";
    public delegate void AdvClose(bool award);
    public delegate void AdvPlayFail(string error);
    private AdvClose AdvControlClose;
    private AdvPlayFail AdvControlFail;
    private void Awake()
    {
        Instance = this;

    }
    private void Start()
    {
        Init();
    }
    private void Init()
    {
        TGSDK.Initialize("TGSDK_APP_ID_PLACEHOLDER");
        TGSDK.PreloadAd();
        InitEvent();
    }

    private void InitEvent()
    {
        // Each SDK callback slot holds this instance's method.
        TGSDK.PreloadAdSuccessCallback = this.PreLoadSuccess;
        TGSDK.PreloadAdFailedCallback = this.PreLoadFailed;
        TGSDK.AwardVideoLoadedCallback = this.AwardVideoLoaded;
        TGSDK.AdShowSuccessCallback = this.OnAdShowSuccess;
        TGSDK.AdShowFailedCallback = this.OnAdShowFailed;
        TGSDK.AdCloseCallback = this.OnAdClose;
        TGSDK.AdClickCallback = this.OnAdClick;
    }

    public void ShowAdv(string ID, AdvClose SuccessCallback, AdvPlayFail FailCallback = null)
    {
        // Stored before the dialog opens, so any SDK result after the player confirms goes to
        // these delegates.
        AdvControlClose = SuccessCallback;
        AdvControlFail = FailCallback;
        // The cancel action is null, so if the player declines no ad is shown and neither delegate
        // is called. The delegates stay stored until the next ShowAdv.
        DialogUI.Instance.Confirm("Adv0", () =>
        {
            TGSDK.ShowAd(ID);
        }, null, "Adv0Confirm", "Adv0Cancel");
    }


    private void PreLoadSuccess(string ret)
    {
        Debug.Log("预加载成功");
    }

    private void PreLoadFailed(string error)
    {
        Debug.Log("预加载失败");
    }

    private void AwardVideoLoaded(string ret)
    {
        Debug.Log("奖励视频加载成功");
    }

    #region 广告回调接口

    /// <summary>
    /// 广告手动显示成功
    /// scene, name 在广告后台拿到的参数
    /// </summary>
    public void OnAdShowSuccess(string scene, string name)
    {
        Debug.Log("成功播放广告" + scene + " - " + name);
    }

    /// <summary>
    /// 广告手动显示失败
    /// scene, name 在广告后台拿到的参数
    /// error 可能为空字符的错误消息, 有些失败并没有对应的错误信息
    /// </summary>
    public void OnAdShowFailed(string scene, string name, string error)
    {
        Debug.Log("广告播放失败" + scene + " - " + error);
        // The null-conditional call makes FailCallback optional. The error passed on may be an
        // empty string.
        AdvControlFail?.Invoke(error);
    }

    /// <summary>
    /// 广告关闭
    /// award == true 发放奖励 !列如贴片广告永远是 true
    /// </summary>
    public void OnAdClose(string scene, string name, bool award)
    {
        Debug.Log("广告关闭" + scene + " - " + name);
        // Passes the SDK's award flag unchanged to the delegate from the latest ShowAdv.
        AdvControlClose(award);
    }

    /// <summary>
    /// 有用户点击了广告
    /// </summary>
    public void OnAdClick(string scene, string name)
    {
        Debug.Log("点击了广告" + scene + " - " + name);
    }

		#endregion
}

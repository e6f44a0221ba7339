// Stand-in for the TGSDK ad service (Together). There is no ad service here: nothing is preloaded, and ShowAd
// reports a failure through AdShowFailedCallback. No reward is ever granted by this stand-in; only a test's own
// call of AdCloseCallback plays the ad service closing an ad with an award.
using System;

namespace Together
{
    public static class TGSDK
    {
        public static Action<string> PreloadAdSuccessCallback, PreloadAdFailedCallback, AwardVideoLoadedCallback;
        public static Action<string, string> AdShowSuccessCallback, AdClickCallback;
        public static Action<string, string, string> AdShowFailedCallback;
        public static Action<string, string, bool> AdCloseCallback;

        public static void Initialize(string appId) { }
        public static void PreloadAd() { }
        public static void ShowAd(string scene) => AdShowFailedCallback?.Invoke(scene, "", "no ad service");
    }
}

// Stand-in for the Heyzap ads SDK: an ad service. Fetch makes a rewarded video available; Show plays
// it, tells the display listener how it ended and uses it up; an interstitial's Show tells its
// listener "show". The host sets HZIncentivizedAd.NextIncomplete to close the next video early.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;

        public static void Start(string publisherId, int options)
        {
        }

        public static void ShowMediationTestSuite()
        {
            Debug.Log("Heyzap mediation test suite opens");
        }
    }

    public static class HZInterstitialAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        private static AdDisplayListener listener;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Show()
        {
            Debug.Log("Heyzap interstitial ad shown");
            listener?.Invoke("show", "default");
        }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string adState, string adTag);

        // Set by the host: the next rewarded video is closed before its end. Cleared when it plays.
        public static bool NextIncomplete;

        private static AdDisplayListener listener;
        private static bool available;

        public static void SetDisplayListener(AdDisplayListener displayListener)
        {
            listener = displayListener;
        }

        public static void Fetch()
        {
            available = true;
        }

        public static bool IsAvailable()
        {
            return available;
        }

        public static void Show()
        {
            if (!available)
            {
                Debug.Log("Heyzap rewarded video: none available");
                return;
            }
            available = false;
            string result = NextIncomplete ? "incentivized_result_incomplete" : "incentivized_result_complete";
            NextIncomplete = false;
            Debug.Log("Heyzap rewarded video shown: " + result);
            listener?.Invoke(result, "default");
        }
    }
}

// Stand-in for the Heyzap ad SDK: an ad is there once one was fetched; a shown video is watched to
// the end unless the host makes the next one end unwatched. No ad is shown for real.
using UnityEngine;

namespace Heyzap
{
    public static class HeyzapAds
    {
        public const int FLAG_NO_OPTIONS = 0;
        public static void Start(string publisherId, int options) { Debug.Log("Heyzap: started for " + publisherId); }
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        static AdDisplayListener listener;
        static bool fetched, unwatched;

        static HZIncentivizedAd() { Engine.resets.Add(() => { fetched = unwatched = false; listener = null; }); }

        public static void Fetch() { fetched = true; }
        public static bool IsAvailable() { return fetched; }
        public static void SetDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

        public static void Show()
        {
            if (!fetched) return;
            fetched = false;
            listener?.Invoke("show", "default");
            listener?.Invoke(unwatched ? "incentivized_result_incomplete" : "incentivized_result_complete", "default");
            listener?.Invoke("hide", "default");
            unwatched = false;
        }

        /// <summary>The next video shown is closed before its end.</summary>
        public static void LeaveNextUnwatched() { unwatched = true; }

    }

    public static class HZInterstitialAd
    {
        static bool fetched;

        static HZInterstitialAd() { Engine.resets.Add(() => fetched = false); }

        public static void Fetch() { fetched = true; }

        public static void Show()
        {
            if (!fetched) return;
            fetched = false;
            Debug.Log("Heyzap: interstitial shown");
        }
    }
}

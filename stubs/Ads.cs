// Stand-ins for the ad networks (Unity Ads, AdMob, Vungle, Heyzap, StartApp), not the game's code:
// no ad can be fetched here, so each network starts not ready and a public switch sets it; what is
// shown or placed is one Debug.Log line.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine.Advertisements
{
    /// <summary>
    /// Unlike Unity Ads, where the result comes after the ad has closed, Show here calls the
    /// callback at once. It does this whether or not the network is ready, and always with the
    /// preset result.
    /// </summary>
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool ready;
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId = null) => ready;

        public static void Show(string placementId = null, ShowOptions options = null)
        {
            Debug.Log(("Unity Ads: show " + placementId).Trim());
            options?.resultCallback?.Invoke(result);
        }
    }
}

namespace admob
{
    public enum AdSize
    {
        Banner,
        IABBanner,
        MediumRectangle
    }

    public enum AdPosition
    {
        TOP_CENTER,
        TOP_LEFT,
        MIDDLE_LEFT
    }

    public class Admob
    {
        static readonly Admob instance = new Admob();
        public static bool interstitialReady, rewardedVideoReady;
        /// <summary>The banners placed, by name: size and position.</summary>
        public readonly Dictionary<string, string> banners = new Dictionary<string, string>();

        public static Admob Instance() => instance;

        public void loadInterstitial() => Debug.Log("AdMob: load interstitial");

        public bool isInterstitialReady() => interstitialReady;

        public void showInterstitial() => Debug.Log("AdMob: show interstitial");

        public bool isRewardedVideoReady() => rewardedVideoReady;

        public void showRewardedVideo() => Debug.Log("AdMob: show rewarded video");

        public void removeBanner(string name) => banners.Remove(name);

        public void showBannerRelative(AdSize size, AdPosition position, int marginY, string name)
        {
            banners[name] = size + " " + position;
            Debug.Log("AdMob: banner " + name + " " + banners[name]);
        }
    }
}

public static class Vungle
{
    public static bool ready;

    public static bool isAdvertAvailable(string placementId) => ready;

    public static void playAd(string placementId) => Debug.Log("Vungle: show " + placementId);

    public static void loadAd(string placementId) => Debug.Log("Vungle: load " + placementId);
}

namespace Heyzap
{
    public static class HZInterstitialAd
    {
        public static bool ready;

        public static bool IsAvailable() => ready;

        public static void Show() => Debug.Log("Heyzap: show interstitial");
    }

    public static class HZIncentivizedAd
    {
        public delegate void AdDisplayListener(string state, string tag);
        public static bool ready;
        internal static AdDisplayListener listener;

        public static bool IsAvailable() => ready;

        public static void SetDisplayListener(AdDisplayListener displayListener) => listener = displayListener;

        public static void Fetch()
        {
            Debug.Log("Heyzap: fetch");
            listener?.Invoke(ready ? "available" : "fetch_failed", null);
        }

        /// <summary>
        /// Show here reports "incentivized_result_complete" to the listener at once on every call,
        /// even when nothing is available. The real Heyzap network reports the result only after
        /// the video ends.
        /// </summary>
        public static void Show()
        {
            Debug.Log("Heyzap: show incentivized");
            listener?.Invoke("incentivized_result_complete", null);
        }
    }
}

namespace StartApp
{
    public static class StartAppWrapper
    {
        public static void loadAd() => Debug.Log("StartApp: load ad");

        public static void showAd() => Debug.Log("StartApp: show ad");
    }
}

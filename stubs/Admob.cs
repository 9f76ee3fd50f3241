// Stand-in for the Admob plugin (an ad service): records what it is asked; a load raises
// onAdLoaded to the handlers on the next frame.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEngine
{
    public static partial class Engine
    {
        static partial void ResetAds() => admob.Admob.instance = null;
    }
}

namespace admob
{
    public delegate void AdmobEventHandler(string eventName, string msg);

    public static class AdmobEvent { public const string onAdLoaded = "onAdLoaded"; }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public static class AdPosition { public const int TOP_CENTER = 2; }

    public class Admob
    {
        internal static Admob instance;
        bool interstitialReady, rewardedReady;

        /// <summary>What the ad service was asked, in order.</summary>
        public readonly List<string> Calls = new List<string>();
        public event AdmobEventHandler interstitialEventHandler;
        public event AdmobEventHandler rewardedVideoEventHandler;

        public static Admob Instance() => instance ??= new Admob();

        public void initAdmob(string bannerID, string fullID) => Calls.Add("init " + bannerID + " " + fullID);
        public void setTesting(bool v) => Calls.Add("testing " + v);
        public void setForChildren(bool v) => Calls.Add("for children " + v);
        public void showBannerRelative(AdSize size, int position, int marginY) => Calls.Add("show banner");
        public void removeBanner() => Calls.Add("remove banner");

        public void loadInterstitial()
        {
            Calls.Add("load interstitial");
            Engine.NextFrame(() => { interstitialReady = true; interstitialEventHandler?.Invoke(AdmobEvent.onAdLoaded, ""); });
        }
        public bool isInterstitialReady() => interstitialReady;
        public void showInterstitial() { Calls.Add("show interstitial"); interstitialReady = false; }

        public void loadRewardedVideo(string id)
        {
            Calls.Add("load rewarded video " + id);
            Engine.NextFrame(() => { rewardedReady = true; rewardedVideoEventHandler?.Invoke(AdmobEvent.onAdLoaded, ""); });
        }
        public bool isRewardedVideoReady() => rewardedReady;
        public void showRewardedVideo() { Calls.Add("show rewarded video"); rewardedReady = false; }
    }
}

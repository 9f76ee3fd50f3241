/*
 * Wraps the Admob singleton. Start initialises it with the banner and interstitial unit IDs, and
 * the public methods show or remove a top banner or load interstitial and rewarded ads. Static
 * handlers display each full-screen ad as soon as its load event arrives, so calling a load method
 * is enough to get the ad shown.
 */
using UnityEngine;
using admob;

public class ShowAds : MonoBehaviour {
    private const bool isTesting = false;

    string bannerAds = "ca-app-pub-0000000000000000/0000000000";
    string interstitialAds = "ca-app-pub-0000000000000000/0000000001";
    string rewardedAds = "ca-app-pub-0000000000000000/0000000002";

    // Use this for initialization
    void Start () {
	    Admob.Instance().initAdmob(bannerAds, interstitialAds);
        Admob.Instance().setTesting(isTesting);
		Admob.Instance().setForChildren(false);
	}

    // Update is called once per frame
    void Update () {
    }

    public void ShowBanner ()
    {
		RemoveBanner();
        Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0);

    }

    public void RemoveBanner() {
        Admob.Instance().removeBanner();
    }

    public void LoadInterstitial()
    {
        Admob.Instance().loadInterstitial();
        // Unsubscribing before subscribing leaves exactly one handler attached however often this
        // runs, so each load event shows the ad only once.
        Admob.Instance().interstitialEventHandler -= onInterstitialEvent;
        Admob.Instance().interstitialEventHandler += onInterstitialEvent;
    }

    // Handler for all events sent from interstitial ads.
    static void onInterstitialEvent(string eventName, string msg)
    {
        if (eventName == AdmobEvent.onAdLoaded && Admob.Instance().isInterstitialReady())
        {
            Admob.Instance().showInterstitial();
        }
    }

    // Handler for all events sent from rewarded video ads.
    static void onInterstitialRewardedEvent(string eventName, string msg)
    {
        if (eventName == AdmobEvent.onAdLoaded && Admob.Instance().isRewardedVideoReady())
        {
            Admob.Instance().showRewardedVideo();
        }
    }

    public void LoadRewardedVideo()
    {
        // The rewarded unit ID is passed here at load time, because initAdmob received only the
        // banner and interstitial IDs.
        Admob.Instance().loadRewardedVideo(rewardedAds);
        Admob.Instance().rewardedVideoEventHandler -= onInterstitialRewardedEvent;
        Admob.Instance().rewardedVideoEventHandler += onInterstitialRewardedEvent;
    }
}

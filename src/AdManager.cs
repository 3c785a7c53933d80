using System;
using GoogleMobileAds.Api;

/// <summary>
/// AdMob: the banner, the interstitial and the rewarded video for coins. WordjoyAdManager decides
/// when each is shown.
/// </summary>
public class AdManager
{
    // AdMob test ids
    private string appId = "ca-app-pub-3940256099942544~3347511713";
    private string bannerUnitId = "ca-app-pub-3940256099942544/6300978111";
    private string interstitialUnitId = "ca-app-pub-3940256099942544/1033173712";
    private string rewardUnitId = "ca-app-pub-3940256099942544/5224354917";

    private static AdManager _instance;

    public AdBannerView adBannerView;
    public AdInterstitial adInterstitial;
    public AdRewardVideo adForCoin;

    private AdManager()
    {
        MobileAds.Initialize(appId);
        adBannerView = new AdBannerView(bannerUnitId);
        adInterstitial = new AdInterstitial(interstitialUnitId);
        adForCoin = new AdRewardVideo(rewardUnitId);
    }

    public static AdManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new AdManager();
            }
            return _instance;
        }
    }
}

/// <summary>
/// Bottom banner. It is requested on first need; once loaded it is shown and hidden as the game
/// asks.
/// </summary>
public class AdBannerView
{
    public bool requestSucess;
    public bool requesting;

    private string adUnitId;
    private BannerView bannerView;

    public AdBannerView(string adUnitId)
    {
        this.adUnitId = adUnitId;
    }

    public void requestBannerAd()
    {
        if (bannerView == null)
        {
            bannerView = new BannerView(adUnitId, AdSize.Banner, AdPosition.Bottom);
            bannerView.OnAdLoaded += HandleAdLoaded;
            bannerView.OnAdFailedToLoad += HandleAdFailedToLoad;
        }
        requesting = true;
        requestSucess = false;
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void showBannerAd()
    {
        if (bannerView != null)
        {
            bannerView.Show();
        }
    }

    public void hideBannerAd()
    {
        if (bannerView != null)
        {
            bannerView.Hide();
        }
    }

    private void HandleAdLoaded(object sender, EventArgs args)
    {
        requesting = false;
        requestSucess = true;
    }

    // requesting is cleared so the next showBaner asks again.
    private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        requesting = false;
        requestSucess = false;
    }
}

/// <summary>
/// Full-screen ad between levels. An interstitial shows once, so a new one is loaded when it closes.
/// </summary>
public class AdInterstitial
{
    private string adUnitId;
    private InterstitialAd interstitial;

    public AdInterstitial(string adUnitId)
    {
        this.adUnitId = adUnitId;
        requestInterstitialAd();
    }

    private void requestInterstitialAd()
    {
        if (interstitial != null)
        {
            interstitial.Destroy();
        }
        interstitial = new InterstitialAd(adUnitId);
        interstitial.OnAdClosed += HandleAdClosed;
        interstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public bool IsLoaded()
    {
        return interstitial.IsLoaded();
    }

    public void showInterstitialAd()
    {
        if (interstitial.IsLoaded())
        {
            interstitial.Show();
        }
    }

    private void HandleAdClosed(object sender, EventArgs args)
    {
        requestInterstitialAd();
    }

    /// <summary>
    /// Called now and then by WordjoyAdManager: asks again when nothing is loaded.
    /// </summary>
    public void update()
    {
        if (!interstitial.IsLoaded())
        {
            requestInterstitialAd();
        }
    }
}

/// <summary>
/// Rewarded video for coins; a video watched to the end pays through WordjoyAdManager.RewardCoin.
/// </summary>
public class AdRewardVideo
{
    private string adUnitId;
    private RewardBasedVideoAd rewardBasedVideo;

    public AdRewardVideo(string adUnitId)
    {
        this.adUnitId = adUnitId;
        rewardBasedVideo = RewardBasedVideoAd.Instance;
        rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
        rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoClosed;
        requestRewardAd();
    }

    private void requestRewardAd()
    {
        rewardBasedVideo.LoadAd(new AdRequest.Builder().Build(), adUnitId);
    }

    public bool IsLoaded()
    {
        return rewardBasedVideo.IsLoaded();
    }

    public void showRewardAD()
    {
        if (rewardBasedVideo.IsLoaded())
        {
            rewardBasedVideo.Show();
        }
    }

    private void HandleRewardBasedVideoRewarded(object sender, Reward args)
    {
        DebugConfig.DebugLog("admob reward: " + args.Type + " " + args.Amount);
        WordjoyAdManager.Instance.RewardCoin();
    }

    private void HandleRewardBasedVideoClosed(object sender, EventArgs args)
    {
        requestRewardAd();
    }

    public void update()
    {
        if (!rewardBasedVideo.IsLoaded())
        {
            requestRewardAd();
        }
    }
}

/*
 * Wraps Unity Ads for one interstitial placement ("video") and one rewarded placement
 * ("rewardedVideo") behind a lazily created singleton. Its constructor initializes the SDK only
 * when the platform supports ads. Readiness checks gate the show calls, and a rewarded view that
 * plays to the end is passed to WordjoyAdManager to grant coins.
 */
using UnityEngine;
using UnityEngine.Advertisements;

//Unity视频广告管理
public class UnityAdManager
{
    public static string ADEVENT_UnityAdRewarded_Coin = "adevent_unityadreward_coin";

    //unitystore的englishwords
    private string gameId = "YOUR_UNITY_GAME_ID";

    public static string UnityAd_RewardPlacementId = "rewardedVideo";

    public static string UnityAd_CommonPlacementId = "video";

    private static UnityAdManager _instance;

    //构造
    UnityAdManager()
    {
        // Initialization is skipped on unsupported platforms; both readiness methods also check
        // isSupported, so they report false there.
        if (Advertisement.isSupported)
            Advertisement.Initialize(gameId);
    }

    public static UnityAdManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new UnityAdManager();
            }
            return _instance;
        }
    }

    //插屏广告是否准备ok
    public bool InterstitialAdIsReady()
    {
        if (Advertisement.isSupported)
        {
            return Advertisement.IsReady (UnityAd_CommonPlacementId);
        }
    
        return false;
    }

    //显示插屏广告
    public void showInterstitialAd()
    {
        // Checks only placement readiness, not platform support; callers can ask
        // InterstitialAdIsReady first.
        if (Advertisement.IsReady(UnityAd_CommonPlacementId))
        {
            DebugConfig.DebugLog("显示Unity普通广告");
            Advertisement.Show (UnityAd_CommonPlacementId);
    
        }
    }

    //激励视频广告是否准备ok
    public bool RewardAdIsReady()
    {
        bool isready = Advertisement.IsReady(UnityAd_RewardPlacementId);
        bool supported = Advertisement.isSupported;
        // True only when the platform is supported and the rewarded placement is ready.
        return supported && isready;
    }

    //显示激励视频广告
    public void ShowRewardedVideo()
    {
        if (Advertisement.IsReady(UnityAd_RewardPlacementId))
        {
            DebugConfig.DebugLog("显示Unity激励广告");

            ShowOptions options = new ShowOptions();

            // The callback receives the outcome, so only a view that finished pays out.
            options.resultCallback = HandleShowResult_Coin;

            Advertisement.Show(UnityAd_RewardPlacementId, options);

        }
    }
       
        

    public void HandleShowResult_Coin(ShowResult result)
    {
        // Only ShowResult.Finished grants coins; skipped and failed views are only logged.
        if (result == ShowResult.Finished)
        {
            DebugConfig.DebugLog("获得金币激励");
            WordjoyAdManager.Instance.RewardCoin();
        }
        else if (result == ShowResult.Skipped)
        {
            Debug.LogWarning("Video was skipped - Do NOT reward the player");

        }
        else if (result == ShowResult.Failed)
        {
            DebugConfig.DebugLog("金币激励播放失败");
        }
    }

}

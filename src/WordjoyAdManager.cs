/*
 * Decides when banner, interstitial and rewarded ads are shown, combining the player's level and
 * no-ads flag with server config values. Interstitial and rewarded ads try AdMob first and fall
 * back to Unity Ads, each network gated by its own server switch. Interstitials also pass a random
 * gate whose chance grows with level between AD_RateUp_Start and AD_RateUp_End. update counts
 * calls and periodically lets the AdMob slots update, and RewardCoin grants a coin reward that
 * depends on how many were already granted that day.
 */
using System;
using UnityEngine;
using GoogleMobileAds.Api;

public class WordjoyAdManager
{
    private int _updateCount = 0;

    public WordjoyAdManager()
    {

    }
    private static WordjoyAdManager _instance;

    public static WordjoyAdManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new WordjoyAdManager();
            }

            return _instance;
        }
    }

    /// <summary>
    /// 出banner
    /// </summary>
    /// <returns>The baner.</returns>
    public bool showBaner()
	{
        // Players below the level where ads start ramping up never see a banner.
        if (UserInfoManager.Instance.userInfo.level < GameServerConfigInfoManager.Instance.serverInfo.AD_RateUp_Start)
        {
            return false;
        }
        if (UserInfoManager.Instance.userInfo.noads)
        {
            return false;
        }
        if (AdManager.Instance.adBannerView.requestSucess)
        {
            AdManager.Instance.adBannerView.showBannerAd();
            return true;
        }
        else if (!AdManager.Instance.adBannerView.requesting)
        {
            AdManager.Instance.adBannerView.requestBannerAd();
            return false;
        }
        return false;
	}

    /// <summary>
    /// 隐藏banner
    /// </summary>
    public void hideBaner()
    {
        AdManager.Instance.adBannerView.hideBannerAd();
    }


    /// <summary>
    /// 显示插屏广告
    /// </summary>
    public void showInterstitialAd()
    {
        // The random level-based gate runs before the no-ads check, so a number is drawn even for
        // no-ads players.
        if(adNotComeout())
        {
            return;
        }

        if (UserInfoManager.Instance.userInfo.noads)
        {
            return;
        }

        if (!GameServerConfigInfoManager.Instance.serverInfo.AD_NoAdmob && AdManager.Instance.adInterstitial.IsLoaded())
        {
            AdManager.Instance.adInterstitial.showInterstitialAd();
        }
        else if (!GameServerConfigInfoManager.Instance.serverInfo.AD_NoUnity && UnityAdManager.Instance.InterstitialAdIsReady())
        {
            UnityAdManager.Instance.showInterstitialAd();
        }
    }

    public void showRewardAd()
    {
        // Unlike interstitials, rewarded ads skip both the level gate and the no-ads flag.
        if (!GameServerConfigInfoManager.Instance.serverInfo.AD_NoAdmob && AdManager.Instance.adForCoin.IsLoaded())
        {
            AdManager.Instance.adForCoin.showRewardAD();
        }
        else if (!GameServerConfigInfoManager.Instance.serverInfo.AD_NoUnity && UnityAdManager.Instance.RewardAdIsReady())
        {
            UnityAdManager.Instance.ShowRewardedVideo();
        }
    }

    /// <summary>
    /// 判断 激励视频 是否加载完毕
    /// </summary>
    /// <returns></returns>
    public bool RewardAdIsReady()
    {
        // Unity Ads is checked first here, but since either source counts, the result agrees with
        // the AdMob-first order in showRewardAd.
        return (!GameServerConfigInfoManager.Instance.serverInfo.AD_NoUnity && UnityAdManager.Instance.RewardAdIsReady())
            || (!GameServerConfigInfoManager.Instance.serverInfo.AD_NoAdmob && AdManager.Instance.adForCoin.IsLoaded());
    }

    /// <summary>
    /// 概率广告什么时候出
    /// true 为不出
    /// flase为出
    /// </summary>
    /// <returns></returns>
    public bool adNotComeout()
    {
        int level = UserInfoManager.Instance.userInfo.level;
        int startLevel = GameServerConfigInfoManager.Instance.serverInfo.AD_RateUp_Start;
        int endLevel = GameServerConfigInfoManager.Instance.serverInfo.AD_RateUp_End;
        float topRate = GameServerConfigInfoManager.Instance.serverInfo.AD_RateTop;

        float rate = 0;

        if(level <= startLevel)
        {
            rate = 0;
        }
        if (level >= endLevel)
        {
            rate = topRate;
        }
        else
        {
            // Linear ramp between the two levels, e.g. start 5, end 15, top 0.5 and level 10 give
            // 0.5 * (10 - 5) / (15 - 5) = 0.25.
            rate = topRate * (level - startLevel)/(endLevel - startLevel);
        }

        System.Random random = new System.Random();

        // Next(1, 100) yields 1 to 99, so with rate 0.25 the ad is shown for draws 1 to 25 and
        // skipped for 26 to 99, and a rate of 1 or more always shows it.
        int result = random.Next(1, 100);


        DebugConfig.DebugLog(result);

        return result > rate *100;
    }


    public void update()
    {
        // The post-increment compares the old value, so the body runs when the counter is already
        // 901, i.e. on every 902nd call, and then restarts from 0.
        if (_updateCount++ > 900)
        {
            _updateCount = 0;
            if (!UserInfoManager.Instance.userInfo.noads && !GameServerConfigInfoManager.Instance.serverInfo.AD_NoAdmob)
            {
                AdManager.Instance.adInterstitial.update();
                AdManager.Instance.adForCoin.update();
            }
            
		}
    }
    public void RewardCoin()
    {
        Loom.QueueOnMainThread(() =>
        {
            //得到奖励是多少，注意今天已经加了多少了，这个即将服务器获得
            int[] rewardNum = GameServerConfigInfoManager.Instance.Get_AD_RewardCoin();

            // Today's count is read from a key built from the local short date followed by
            // RewardCoin.
            int hadGet = PlayerPrefs.GetInt(DateTime.Now.ToShortDateString() + "RewardCoin", 0);

            // Capping the index at 2 means the first reward of the day uses rewardNum[0], the
            // second rewardNum[1] and the third and later rewardNum[2], so the configured list
            // needs at least three entries.
            if (hadGet > 2)
            {
                hadGet = 2;
            }
            UserInfoManager.Instance.alterCoin(rewardNum[hadGet]);
            // The incremented count is saved under today's key after yesterday's key is deleted.
            hadGet++;
            //清理数据
            PlayerPrefs.DeleteKey(DateTime.Now.AddDays(-1).ToShortDateString() + "RewardCoin");

            PlayerPrefs.SetInt(DateTime.Now.ToShortDateString() + "RewardCoin", hadGet);
            AnimationManager.Instance.PlayAddCoin(AnimationManager.Instance.canvasRoot, 3, 0, true);
        });		
    }
}

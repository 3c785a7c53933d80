using UnityEngine.Purchasing;
using Xunit;

public class ShopTests
{
    [Fact]
    public void ShopFromHomeShowsTheServersProductsAndAPurchaseIsDeclined()
    {
        using (var s = new GameSession())
        {
            string output = s.Play("wait 3", "tap homeShopButton", "wait 2", "screen", "tap button", "wait 0.1", "screen",
                "tap buttonClose", "wait 1", "tap buttonNoADS", "wait 1", "screen");
            var screens = GameSession.Screens(output);
            Assert.Contains("PanelShop", screens[0]);
            // The store has no localized prices, so each item shows the server's dollar price.
            foreach (string item in new[] { "Ads Free", "$2.99", "200", "$0.99", "550", "$1.99", "1500", "$4.99", "3200", "30%", "$9.99", "7000", "$19.99" })
            {
                Assert.Contains("text: " + item + "\n", screens[0]);
            }
            // The last item is bought; the stand-in store takes no payment.
            Assert.Contains("text: Purchase failed: PaymentDeclined", screens[1]);
            Assert.Contains("text: 100\n", screens[1]);
            Assert.Contains("purchase of melrovan_coinpack5 declined", output);
            // The shop closes; home's no-ads button buys no-ads.
            Assert.DoesNotContain("PanelShop", screens[2]);
            Assert.Contains("purchase of melrovan_noads declined", output);
            Assert.DoesNotContain("Exception", output);
        }
    }

    [Fact]
    public void RewardedVideosPayByTodaysCountAndTheServerKeepsTheCoins()
    {
        using (var s = new GameSession())
        {
            // AD_RewardCoin "20,15,10": the third value repeats after that.
            string output = s.Play("wait 3", "tap homeShopButton", "wait 2", "tap buttonGetCoin", "wait 1", "screen",
                "tap buttonGetCoin", "wait 1", "tap buttonGetCoin", "wait 1", "tap buttonGetCoin", "wait 1", "screen");
            var screens = GameSession.Screens(output);
            Assert.Contains("text: 120\n", screens[0]);
            Assert.Contains("text: 155\n", screens[1]);
            Assert.DoesNotContain("Exception", output);

            string again = s.Play("wait 3", "screen");
            Assert.Contains("text: 155\n", GameSession.Screens(again)[0]);
        }
    }
}

[Collection("InProcess")]
public class AdAndPurchaseRuleTests
{
    [Fact]
    public void AdChanceAndBannerFollowTheLevelAndNoAds()
    {
        GameServerConfigInfoManager.Instance.serverInfo = new GameServerConfigInfoModel { AD_RateUp_Start = 10, AD_RateUp_End = 30, AD_RateTop = 1f };
        var user = UserInfoManager.Instance.userInfo = new UserInfo();
        var ads = WordjoyAdManager.Instance;

        // No interstitial up to the start level, always one from the end level at a top rate of 1.
        foreach (int level in new[] { 1, 10 })
        {
            user.level = level;
            for (int i = 0; i < 100; i++) Assert.True(ads.adNotComeout());
        }
        user.level = 30;
        for (int i = 0; i < 100; i++) Assert.False(ads.adNotComeout());
        // Half way the chance is one half.
        user.level = 20;
        int shown = 0;
        for (int i = 0; i < 2000; i++) if (!ads.adNotComeout()) shown++;
        Assert.InRange(shown, 800, 1200);

        // The banner: none below the start level or with no-ads; the first ask loads it, the next shows it.
        user.level = 9;
        Assert.False(ads.showBaner());
        user.level = 10;
        user.noads = true;
        Assert.False(ads.showBaner());
        user.noads = false;
        Assert.False(ads.showBaner());
        Assert.True(ads.showBaner());
    }

    [Fact]
    public void APaidPurchaseIsRefusedByTheReceiptCheckAndGrantsNothing()
    {
        UserInfoManager.Instance.userInfo = new UserInfo { coin = 100 };
        Purchaser.GetInstance().InitializePurchaser();
        Assert.True(Purchaser.GetInstance().initSucess);
        StandInStore.StandInPays = true;
        try
        {
            // A valid receipt would ask the server (GameBase, absent here) to confirm it.
            Purchaser.GetInstance().purchase("melrovan_coinpack1");
            Purchaser.GetInstance().purchase("melrovan_noads");
        }
        finally
        {
            StandInStore.StandInPays = false;
        }
        Assert.Equal(100, UserInfoManager.Instance.userInfo.coin);
        Assert.False(UserInfoManager.Instance.userInfo.noads);
    }
}

/*
 * Drives start-up, the loading overlay, ads and the no-ads purchase through real scenes, then
 * checks scene names, components, PlayerPrefs and the text gathered in Output. Tests advance time
 * with Engine.Run and Engine.Frame and press buttons with Click. The "wantAds" preference links
 * the flows: start-up leaves it at 1, and a paid no-ads purchase or restore sets it to 0, after
 * which showBanner adds no shown line.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StartAndAdsTests : GameTest
{
    [Fact]
    public void Splash_LoadsLandingAfterASecond_KeepingTheAdsAndInitialisingThem()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Splash");
        // 0.9 s stays just short of the one-second switch, so Splash must still be loaded; the
        // next 0.2 s brings the total to 1.1 s, past it.
        Engine.Run(0.9f);
        Assert.Equal("Splash", Scene);
        Engine.Run(0.2f);
        Assert.Equal("Landing", Scene);
        GameObject persistent = GameObject.Find("myPersistentGO");
        Assert.NotNull(persistent.GetComponent<myAds>());
        Assert.NotNull(persistent.GetComponent<myIAP>());
        Assert.Equal(1, PlayerPrefs.GetInt("wantAds"));
        Assert.Contains("Ads: SDK initialised", Output);
        Assert.DoesNotContain("Exception", Output);
    }

    [Fact]
    public void LoadingOverlay_ShowsAndHides()
    {
        PlayLevel(1);
        var loading = Get<myLoadingToggle>("myLoading");
        loading.showLoading(true);
        Assert.True(loading.myLoadingPopup.activeSelf);
        loading.showLoading(false);
        Assert.False(loading.myLoadingPopup.activeSelf);
    }

    [Fact]
    public void Ads_BannerBuiltOnceShownAndHidden_InterstitialShownOnlyWhenLoaded()
    {
        PlayLevel(4);
        // Counts rather than Contains prove the banner is built once: showing it again must raise
        // the shown count to 2 while the built count stays at 1.
        Assert.Equal(1, Count(Output, "banner YOUR_BANNER_AD_UNIT_ID built"));
        Assert.Equal(1, Count(Output, "Ads: banner shown"));
        Assert.Contains("interstitial YOUR_INTERSTITIAL_AD_UNIT_ID loaded", Output);
        var ads = Get<myAds>("myPersistentGO");
        ads.showBanner();
        Assert.Equal(1, Count(Output, "banner YOUR_BANNER_AD_UNIT_ID built"));
        Assert.Equal(2, Count(Output, "Ads: banner shown"));
        ads.hideBanner();
        Assert.Equal(1, Count(Output, "Ads: banner hidden"));
        // Showing the interstitial hides the banner first, raising the hidden count to 2; the
        // second call adds no shown line.
        ads.showInterstitial();
        Assert.Equal(2, Count(Output, "Ads: banner hidden"));
        Assert.Equal(1, Count(Output, "Ads: interstitial shown"));
        ads.showInterstitial();
        Assert.Equal(1, Count(Output, "Ads: interstitial shown"));
    }

    [Fact]
    public void WithAdsOff_NoSdkAndNoAdIsBuilt()
    {
        // Set before the level loads, so no SDK, build or interstitial line may appear even when
        // the ad methods are called directly.
        PlayerPrefs.SetInt("wantAds", 0);
        PlayLevel(3);
        var ads = Get<myAds>("myPersistentGO");
        ads.showBanner();
        ads.loadInterstitial();
        ads.showInterstitial();
        Assert.DoesNotContain("SDK initialised", Output);
        Assert.DoesNotContain("built", Output);
        Assert.DoesNotContain("interstitial", Output);
        Assert.Equal(0, PlayerPrefs.GetInt("wantAds"));
    }

    [Fact]
    public void NoAdsPurchase_Unpaid_IsDeclinedAndAdsStayOn_RestoreFindsNothing()
    {
        PlayLevel(1);
        // The product is not in paidProducts, so the purchase fails with PaymentDeclined, the
        // restore finds nothing and wantAds stays 1.
        Click("GameController", "onClick_IAP", myIAP.noAdsProductId);
        Engine.Frame();
        Assert.Contains("Ads: banner hidden", Output);
        Assert.Contains("was declined", Output);
        Assert.Contains("failed: PaymentDeclined", Output);
        Click("GameController", "onClick_IAP_Restore");
        Engine.Frame();
        Assert.Contains("IAP restore finished", Output);
        Assert.Equal(1, PlayerPrefs.GetInt("wantAds"));
    }

    [Fact]
    public void NoAdsPurchase_Paid_TurnsAdsOff()
    {
        // Marking the product paid before loading makes the purchase succeed; the shown count
        // taken just before showBanner must not grow.
        UnityPurchasing.paidProducts.Add(myIAP.noAdsProductId);
        PlayLevel(1);
        Click("GameController", "onClick_IAP", myIAP.noAdsProductId);
        Engine.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("wantAds"));
        int shown = Count(Output, "Ads: banner shown");
        Get<myAds>("myPersistentGO").showBanner();
        Assert.Equal(shown, Count(Output, "Ads: banner shown"));
    }

    [Fact]
    public void NoAdsRestore_Paid_TurnsAdsOff()
    {
        UnityPurchasing.paidProducts.Add(myIAP.noAdsProductId);
        PlayLevel(1);
        Click("GameController", "onClick_IAP_Restore");
        Engine.Frame();
        Assert.Equal(0, PlayerPrefs.GetInt("wantAds"));
        Assert.Contains("Ads: banner hidden", Output);
    }
}

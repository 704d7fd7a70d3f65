/*
 * Keeps itself alive across scene loads and runs one banner ad and one interstitial ad, all gated
 * on the PlayerPrefs flag "wantAds", which Start sets to 1 when it is missing. Start initializes
 * the Mobile Ads SDK once. The first showBanner call builds, loads and shows the banner; later
 * calls only show it again and then ask loadInterstitial for a new interstitial. loadInterstitial
 * keeps one interstitial object and replaces it only when it is missing or not yet loaded.
 * showInterstitial hides the banner first, then shows the interstitial only if it has finished
 * loading.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using GoogleMobileAds;
using GoogleMobileAds.Api;

public class myAds : MonoBehaviour
{
    /// <summary>
    /// The single interstitial in use; loadInterstitial destroys and replaces it whenever it is
    /// null or not yet loaded.
    /// </summary>
    InterstitialAd myInterstitial;
    bool showTestAdsOnly;
    AdRequest myAdRequestBanner;
    AdRequest myAdRequestInterstitial;
    BannerView myBanner;
    /// <summary>
    /// Set after the first BannerView is built, so later showBanner calls reuse myBanner instead of
    /// creating another banner.
    /// </summary>
    bool bannerPreviouslyLoaded = false;

    // ------------------------------------------

    void Start(){
        // Keeps this GameObject through scene loads, so the banner and interstitial references
        // survive when scenes change.
        DontDestroyOnLoad(this);

        // On first launch ads default to on, and the flag is saved, so every later
        // GetInt("wantAds") check reads 1 until something writes another value.
        if(!(PlayerPrefs.HasKey("wantAds"))){
            PlayerPrefs.SetInt("wantAds",1);
            PlayerPrefs.Save();
        }
           
        // The SDK is initialized only when ads are wanted; with wantAds not equal to 1,
        // showBanner, loadInterstitial and showInterstitial also skip all ad calls.
        if(PlayerPrefs.GetInt("wantAds") == 1){
            string appId = "YOUR_ADMOB_APP_ID";
            MobileAds.Initialize(appId);
        }
    }

    // ------------------------------------------

    public void showBanner(){
        if (PlayerPrefs.GetInt("wantAds") == 1){

            // On repeat calls the existing banner is shown again, and an interstitial request
            // starts (loadInterstitial keeps an interstitial that is already loaded).
            if(bannerPreviouslyLoaded){
                myBanner.Show();              
                loadInterstitial();
            }

            else{
                // your admob Unit ID of your ad
                string adUnitId = "YOUR_BANNER_AD_UNIT_ID";

                // Create a Banner at the top of the screen
                myBanner = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Top);

                // Raised when an ad is loaded into the banner view (alert handlers)
                myBanner.OnAdLoaded += HandleOnAdLoaded;
                myBanner.OnAdFailedToLoad += HandleOnAdFailedToLoad;

                // Both branches add the "game" keyword; the test branch also registers test
                // devices so the request is served as a test.
                if(showTestAdsOnly){
                    myAdRequestBanner = new AdRequest.Builder()
                        .AddTestDevice("SIMULATOR")
                        .AddTestDevice("YOUR_TEST_DEVICE_ID")
                        .AddKeyword("game")
                    .Build();
                }

                else{
                    myAdRequestBanner = new AdRequest.Builder()
                        .AddKeyword("game")
                    .Build();
                }

                // Show is called right after LoadAd without waiting for OnAdLoaded, and the flag
                // is set whether or not loading succeeds, so every later call re-shows this same
                // BannerView.
                myBanner.LoadAd(myAdRequestBanner);
                myBanner.Show();
                bannerPreviouslyLoaded = true;
            }
        }
    }

    // ------------------------------------------

    public void hideBanner(){
        // The null check lets this run before showBanner has ever built a banner; it does not look
        // at wantAds.
        if(myBanner != null)
            myBanner.Hide();
    }

    // ------------------------------------------

    public void loadInterstitial() {
        // A new interstitial request is made only when none exists or the current one hasn't
        // finished loading, so a loaded interstitial is kept for showInterstitial.
        if (PlayerPrefs.GetInt("wantAds") == 1){

            // your admob Unit ID of your ad
            if(myInterstitial == null || !myInterstitial.IsLoaded()) {
                string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
                // The previous interstitial, loading or shown, is released before it is replaced.
                if(myInterstitial != null){
                    myInterstitial.Destroy();
                }
                // Each new InterstitialAd needs its handlers attached again, because the previous
                // object was destroyed.
                myInterstitial = new InterstitialAd(adUnitId);

                // Called when an ad request has successfully loaded. (alert handlers)
                myInterstitial.OnAdLoaded += HandleOnInterstitialLoaded;
                myInterstitial.OnAdFailedToLoad += HandleOnInterstitialFailedToLoad;

                if(showTestAdsOnly){                    
                    myAdRequestInterstitial = new AdRequest.Builder()
                        .AddTestDevice("SIMULATOR")
                        .AddTestDevice("YOUR_TEST_DEVICE_ID")
                        .AddKeyword("game")
                    .Build();
                }

                else{                    
                    myAdRequestInterstitial = new AdRequest.Builder()
                        .AddKeyword("game")
                    .Build();
                }
                
                myInterstitial.LoadAd(myAdRequestInterstitial);
            }
        }
    }

    // ------------------------------------------

	public void showInterstitial () {
        // The banner is hidden even when wantAds is off or no interstitial is ready.
        hideBanner();
        if (PlayerPrefs.GetInt("wantAds") == 1){
            // Only a fully loaded interstitial is shown; otherwise nothing appears and the banner
            // stays hidden.
            if (myInterstitial != null && myInterstitial.IsLoaded()) {
                myInterstitial.Show();
            }
        }
	}

    // ------------------------------------------

    // When initial banner loads
    public void HandleOnAdLoaded(object sender, System.EventArgs args){}

    // If initial banner fails to load
    public void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args){}

    // ------------------------------------------

    // When initial interstitial loads
    public void HandleOnInterstitialLoaded(object sender, System.EventArgs args){}

    // If initital interstitial fails to load
    public void HandleOnInterstitialFailedToLoad(object sender, AdFailedToLoadEventArgs args){}

    // ------------------------------------------
}

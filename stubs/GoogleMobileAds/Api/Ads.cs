// Stand-in for the Google Mobile Ads plug-in (GoogleMobileAds.Api): no ad service is reached and
// nothing is drawn. A load succeeds once the SDK is initialised; what an ad would show or hide is
// printed. AdFailedToLoadEventArgs in src/GoogleMobileAds/Api carries the failures. See README.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        static bool initialized;

        public static void Initialize(string appId)
        {
            initialized = true;
            Console.WriteLine("Ads: SDK initialised for " + appId);
        }

        /// <summary>
        /// Raises the loaded event once the SDK is initialised, else the failed one.
        /// </summary>
        internal static bool Load(object ad, string what, EventHandler<EventArgs> loaded, EventHandler<AdFailedToLoadEventArgs> failed)
        {
            if (initialized)
            {
                Console.WriteLine("Ads: " + what + " loaded");
                loaded?.Invoke(ad, EventArgs.Empty);
            }
            else
            {
                var args = new AdFailedToLoadEventArgs { Message = "the SDK is not initialised" };
                Console.WriteLine("Ads: " + what + " failed to load: " + args.Message);
                failed?.Invoke(ad, args);
            }
            return initialized;
        }
    }

    public enum AdPosition
    {
        Top
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    /// <summary>
    /// No ad is targeted here, so test devices and keywords change nothing.
    /// </summary>
    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId) => this;

            public Builder AddKeyword(string keyword) => this;

            public AdRequest Build() => new AdRequest();
        }
    }

    public class BannerView
    {
        readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
            Console.WriteLine("Ads: banner " + adUnitId + " built at the " + position);
        }

        public void LoadAd(AdRequest request) => MobileAds.Load(this, "banner " + adUnitId, OnAdLoaded, OnAdFailedToLoad);

        public void Show() => Console.WriteLine("Ads: banner shown");

        public void Hide() => Console.WriteLine("Ads: banner hidden");
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request) => loaded = MobileAds.Load(this, "interstitial " + adUnitId, OnAdLoaded, OnAdFailedToLoad);

        public bool IsLoaded() => loaded;

        /// <summary>
        /// Shows a loaded interstitial once; it must be loaded again before the next show.
        /// </summary>
        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Console.WriteLine("Ads: interstitial shown");
        }

        /// <summary>
        /// Releases the ad: its handlers are dropped and it can no longer be shown.
        /// </summary>
        public void Destroy()
        {
            loaded = false;
            OnAdLoaded = null;
            OnAdFailedToLoad = null;
            Console.WriteLine("Ads: interstitial destroyed");
        }
    }

    public class CustomNativeTemplateAd
    {
    }
}

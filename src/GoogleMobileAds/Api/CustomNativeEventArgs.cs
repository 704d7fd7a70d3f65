/*
 * Event arguments that carry one settable CustomNativeTemplateAd reference to any subscribed
 * handlers.
 */
using System;

namespace GoogleMobileAds.Api
{
  public class CustomNativeEventArgs : EventArgs
  {
    public CustomNativeTemplateAd nativeAd { get; set; }
  }
}

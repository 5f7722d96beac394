// Plain stand-ins for the AdMob SDK (GoogleMobileAds.Api) and the Audience Network SDK
// (AudienceNetwork): ads that load, show and hide by printing so, nothing more.
using System;

namespace GoogleMobileAds.Api
{
    public enum AdPosition { Top, Bottom }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public static class MobileAds
    {
        // The app id comes from the Android manifest, as with the real SDK.
        public static void Initialize() { Console.WriteLine("[admob] initialized"); }
    }

    public class BannerView
    {
        public string adUnitId { get; }
        public bool isLoaded { get; private set; }
        public bool isShowing { get; private set; }

        public BannerView(string adUnitId, AdSize size, AdPosition position) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request)
        {
            // The banner loads and shows at once and never fails; the real SDK loads it over the
            // network and reports success or failure through its banner events.
            isLoaded = isShowing = true;
            Console.WriteLine("[admob] banner " + adUnitId + " loaded and shown");
        }

        public void Show() { isShowing = true; Console.WriteLine("[admob] banner " + adUnitId + " shown"); }
        public void Hide() { isShowing = false; Console.WriteLine("[admob] banner " + adUnitId + " hidden"); }
        public void Destroy() { isLoaded = isShowing = false; Console.WriteLine("[admob] banner " + adUnitId + " destroyed"); }
    }
}

namespace AudienceNetwork
{
    public enum AdSize { BANNER_HEIGHT_50 }
    public enum AdPosition { TOP, BOTTOM }

    public class AdView
    {
        public string placementId { get; }
        public bool isShowing { get; private set; }

        public AdView(string placementId, AdSize size) { this.placementId = placementId; }

        public void LoadAd() { Console.WriteLine("[audience network] banner " + placementId + " loaded"); }
        public void Show(AdPosition position) { isShowing = true; Console.WriteLine("[audience network] banner " + placementId + " shown"); }
    }

    public class InterstitialAd
    {
        public string placementId { get; }
        public bool isLoaded { get; private set; }

        public InterstitialAd(string placementId) { this.placementId = placementId; }

        public void LoadAd() { isLoaded = true; Console.WriteLine("[audience network] interstitial " + placementId + " loaded"); }
    }
}

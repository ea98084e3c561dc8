// Stand-in for the mobile ads SDK (see README.md): blank ads, loaded at once, nothing drawn.
#pragma warning disable CS0067 // OnAdOpening and OnAdLeavingApplication: a blank ad never raises them
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight, Center }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class BannerView
    {
        // Set only by a test: the next LoadAd of any banner fails instead.
        public static bool failNextLoad;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdOpening, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public bool IsShown { get; private set; }
        public bool IsLoaded { get; private set; }

        public BannerView(string adUnitId, AdSize size, AdPosition position) { }

        public void LoadAd(AdRequest request)
        {
            if (failNextLoad)
            {
                failNextLoad = false;
                OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = "load failed" });
                return;
            }
            // This stub loads at once and raises OnAdLoaded inside LoadAd, while the SDK raises it
            // later, after an asynchronous load.
            IsLoaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show() { IsShown = true; }
        public void Hide() { IsShown = false; }

        // Called only by a test: the user closed the ad.
        public void Close()
        {
            IsLoaded = false;
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd
    {
        bool loaded;

        public InterstitialAd(string adUnitId) { }

        public void LoadAd(AdRequest request)
        {
            // This stub marks the ad loaded at once, while in the SDK IsLoaded stays false until
            // the asynchronous load ends.
            loaded = true;
        }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (loaded) Console.WriteLine("ad: interstitial");
        }
    }
}

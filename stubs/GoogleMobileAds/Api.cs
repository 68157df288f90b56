// Stand-in for the rest of the AdMob plug-in (not Google's code): no ad service is reached.
// Each call prints an `ad ...` line with its app or unit id; an ad loads when asked, and Show
// prints it and then raises OnAdClosed, as a viewer closing it.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            Console.WriteLine("ad initialize " + appId);
        }
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize("Banner");

        readonly string name;

        AdSize(string name)
        {
            this.name = name;
        }

        public override string ToString()
        {
            return name;
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public Builder AddTestDevice(string deviceId)
            {
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        readonly string unitId;
        readonly AdSize size;
        readonly AdPosition position;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            unitId = adUnitId;
            size = adSize;
            this.position = position;
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("ad banner " + unitId + " " + size + " " + position + " loaded");
        }
    }

    public class InterstitialAd
    {
        readonly string unitId;
        bool loaded;

        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<EventArgs> OnAdLeavingApplication;

        public InterstitialAd(string adUnitId)
        {
            unitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            // Loading always succeeds at once here, so OnAdFailedToLoad is never raised, while the
            // plug-in loads over the network and can fail.
            loaded = true;
            Console.WriteLine("ad interstitial " + unitId + " loaded");
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            Console.WriteLine("ad interstitial " + unitId + " shown");
            // OnAdClosed is raised right after showing, while the plug-in raises it when the
            // viewer closes the ad.
            if (OnAdClosed != null) OnAdClosed(this, EventArgs.Empty);
        }

        public void Destroy()
        {
            loaded = false;
            Console.WriteLine("ad interstitial " + unitId + " destroyed");
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}

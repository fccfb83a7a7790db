// Stand-in for the AdMob plug-in (GoogleMobileAds.Api): an interstitial loads on the next frame and is used up once shown.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build() { return new AdRequest(); }
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool loaded;

        public InterstitialAd(string adUnitId) { this.adUnitId = adUnitId; }

        public void LoadAd(AdRequest request) { Engine.Later(() => loaded = true); }

        public bool IsLoaded() { return loaded; }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Console.WriteLine("[AdMob] interstitial " + adUnitId);
        }
    }

    // Named only by the plug-in's interfaces in src/.
    public class AdSize { }
    public class AdFailedToLoadEventArgs : EventArgs { }
}

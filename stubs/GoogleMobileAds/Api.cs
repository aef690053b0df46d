// Google Mobile Adsプラグインのスタンドイン（代役）。広告は出さず、出したことを表示するだけ。
using System;

namespace GoogleMobileAds.Api
{
    public enum AdSize
    {
        SmartBanner,
    }

    public enum AdPosition
    {
        Bottom,
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class BannerView
    {
        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
        }

        public void LoadAd(AdRequest request)
        {
            Console.WriteLine("ad: banner shown");
        }

        public void Destroy()
        {
        }
    }

    /// <summary>
    /// Showで表示し、すぐに閉じられたものとしてOnAdClosedを起こす。1回きりで、表示した後はもう読み込まない
    /// </summary>
    public class InterstitialAd
    {
        private bool isLoaded;

        private bool isShown;

        public InterstitialAd(string adUnitId)
        {
        }

        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request)
        {
            this.isLoaded = !this.isShown;
        }

        public bool IsLoaded()
        {
            return this.isLoaded;
        }

        public void Show()
        {
            Console.WriteLine("ad: interstitial shown");
            this.isLoaded = false;
            this.isShown = true;
            if(this.OnAdClosed != null)
            {
                this.OnAdClosed(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
        }
    }
}

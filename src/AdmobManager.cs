using GoogleMobileAds.Api;
using UnityEngine;

/// <summary>
/// admob管理
/// </summary>
public class AdmobManager : MonoBehaviour
{

    // 広告ユニットID (プラットフォームごとに設定)
    public string IosBannerUnitId;
    public string IosInterstitialUnitId;
    public string AndroidBannerUnitId;
    public string AndroidInterstitialUnitId;

    private BannerView bannerView;
    private InterstitialAd interstitialAd;

    /// <summary>
    /// Both ads are created here. ShowInterstitialAd and OnDestroy use these fields, so they expect
    /// Start to have run.
    /// </summary>
    private void Start()
    {
        requestBanner();
        requestInterstitial();
    }

    private void OnDestroy()
    {
        bannerView.Destroy();
        interstitialAd.Destroy();
    }

    /// <summary>
    /// Returns false without showing anything while no interstitial has loaded. Callers can poll
    /// it.
    /// </summary>
    public bool ShowInterstitialAd()
    {
        if (interstitialAd.IsLoaded())
        {
            interstitialAd.Show();
            return true;
        }
        else
        {
            Debug.Log("Interstitial is not ready yet.");
        }

        return false;
    }

    private void requestBanner()
    {
        string adUnitId = AndroidBannerUnitId;

        // Create a smart banner at the bottom of the screen.
        this.bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        // Create an empty ad request.
        AdRequest request = new AdRequest.Builder().Build();
        // Load the banner with the request.
        this.bannerView.LoadAd(request);
    }

    private void requestInterstitial()
    {
        string adUnitId = AndroidInterstitialUnitId;

        this.interstitialAd = new InterstitialAd(adUnitId);

        // Called when the ad is closed. An interstitial shows only once, so a new one is made.
        this.interstitialAd.OnAdClosed += (sender, e) => {
            this.interstitialAd.Destroy();
            requestInterstitial();
            };

        loadInterstitialAd();
    }

    private void loadInterstitialAd()
    {
        AdRequest request = new AdRequest.Builder().Build();
        this.interstitialAd.LoadAd(request);
    }
}

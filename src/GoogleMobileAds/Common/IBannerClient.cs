namespace GoogleMobileAds.Common
{
using System;
using GoogleMobileAds.Api;

/// <summary>
/// Client for interacting with GoogleMobileAds banners.
/// </summary>
internal interface IBannerClient
{
    /// <summary>
    /// This event is raised when an ad is successfully loaded.
    /// </summary>
    event EventHandler<EventArgs> OnAdLoaded;

    /// <summary>
    /// This event is raised when an ad fails to load.
    /// </summary>
    event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

    /// <summary>
    /// This event is raised when a click opens an intent.
    /// </summary>
    event EventHandler<EventArgs> OnAdOpening;

    /// <summary>
    /// This event is raised when an intent closes and the app returns to the
    /// ad view.
    /// </summary>
    event EventHandler<EventArgs> OnAdClosed;

    /// <summary>
    /// This event is raised when the ad triggers an application to exit, such
    /// as an ad the user engaged with or the Play store.
    /// </summary>
    event EventHandler<EventArgs> OnAdLeavingApplication;

    /// <summary>
    /// Creates an ad for a banner.
    /// </summary>
    /// <param name="adUnitId">The AdUnitId for your app from AdMob.</param>
    /// <param name="adSize">AdSize of the banner to create.</param>
    /// <param name="position"><see cref="AdSize"/> position on screen. See
    /// <see cref="AdPosition"/> for the full list.</see></param>
    void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);

    /// <summary>
    /// Loads an ad for a banner.
    /// </summary>
    /// <param name="request">AdRequest to use to load the ad.</param>
    void LoadAd(AdRequest request);

    /// <summary>
    /// Shows the banner on screen.
    /// </summary>
    void ShowBannerView();

    /// <summary>
    /// Hides the banner, if shown.
    /// </summary>
    void HideBannerView();

    /// <summary>
    /// Destroys the banner.
    /// </summary>
    void DestroyBannerView();
}
}

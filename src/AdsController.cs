/*
 * Serves rewarded videos and interstitials from one instance kept in the static instance field.
 * ShowUnityAds attaches one of two result handlers, chosen by its retry flag, and only a Finished
 * result changes game state, through GameManager, UIController and Timer. ShowAdMobInterstitial
 * needs Start to have run first, since interstitial is assigned only there.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using GoogleMobileAds.Api;

/// <summary>
/// Rewarded videos come from Unity Ads; interstitials come from AdMob and are requested at start
/// and after each one is shown.
/// </summary>
public class AdsController : MonoBehaviour {

	public static AdsController instance;

	[Header("UnityAds")] string unityAdsZoneIdRewarded = "rewardedVideo";
	string unityAdsZoneIdRewardedRetry = "retryVideo";

	[Header("AdMob")] string iOSAdMobInterstitialId = "ADMOB_IOS_INTERSTITIAL_ID";
	string androidAdMobInterstitialId = "ADMOB_ANDROID_INTERSTITIAL_ID";

	string adMobInterstitialId;
	[HideInInspector]
	public InterstitialAd interstitial;

	void Start ()
	{
		// A copy that returns early never reaches RequestInterstitial, so only the instance that
		// claimed the field holds an interstitial.
		if (!instance)
		{
			instance = this;
		}
		else
		{
			Destroy(gameObject);
			return;
		}
		// Persists across scene loads; a second copy is destroyed.
		DontDestroyOnLoad(gameObject);
		
		// Must be assigned before RequestInterstitial, which builds the ad from this id.
		adMobInterstitialId = androidAdMobInterstitialId;
		
		RequestInterstitial();
	}

	public void ShowUnityAds(bool retry)
	{
        if (retry)
        {
			// An empty zone id is replaced with null before it is passed to Advertisement.IsReady
			// and Show.
			if (string.IsNullOrEmpty(unityAdsZoneIdRewarded))
			{
				unityAdsZoneIdRewarded = null;
			}
			
			// When the zone is not ready, nothing is shown and no callback runs, so the caller
			// gets neither a reward nor an error.
			if (!Advertisement.IsReady(unityAdsZoneIdRewarded))
			{
				Debug.Log("UnityAds rewarded zone not ready");
				return;
			}
			
			ShowOptions options = new ShowOptions();
			// Retry videos report to HandleShowRetryResult, so a finished one restarts the timer
			// and continues the game instead of granting diamonds.
			options.resultCallback = HandleShowRetryResult;

			Advertisement.Show(unityAdsZoneIdRewarded, options);
        }
        else
        {
            if (string.IsNullOrEmpty(unityAdsZoneIdRewarded))
            {
                unityAdsZoneIdRewarded = null;
            }
			
            if (!Advertisement.IsReady(unityAdsZoneIdRewarded))
            {
                Debug.Log("UnityAds rewarded zone not ready");
                return;
            }
			
            ShowOptions options = new ShowOptions();
            options.resultCallback = HandleShowResult;

            Advertisement.Show(unityAdsZoneIdRewarded, options);
        }
	}

	void HandleShowResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("Video rewarded completed.");
			GameManager.Instance.MoreDiamonds();
			UIController.Instance.DeactivateBonusDiamondsButton();
			break;
		case ShowResult.Skipped:
			Debug.LogWarning("Video was skipped.");
			break;
		case ShowResult.Failed:
			Debug.LogError("Video failed to show.");
			break;
		}
	}

	void HandleShowRetryResult (ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Debug.Log("Video retry rewarded completed.");
			Timer.instance.StartTimer();
			GameManager.Instance.Continue();
			break;
		case ShowResult.Skipped:
			Debug.LogWarning("Video was skipped.");
			break;
		case ShowResult.Failed:
			Debug.LogError("Video failed to show.");
			break;
		}
	}
	
	public bool IsReady ()
	{
		return Advertisement.IsReady (unityAdsZoneIdRewarded);
	}
	
	void RequestInterstitial ()
	{
		interstitial = new InterstitialAd(adMobInterstitialId);
		AdRequest request = new AdRequest.Builder().Build();
		interstitial.LoadAd(request);
	}
	
	public void ShowAdMobInterstitial ()
	{
		// Shows only if loading has finished, then requests the next one.
		if (interstitial.IsLoaded())
		{
			interstitial.Show();
			RequestInterstitial();
		}
	}
}

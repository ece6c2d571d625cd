/*
 * On Start, requests a bottom banner and an interstitial ad using the unit IDs in its public
 * fields. RequestInterstitial replaces FullScreenAD with a newly requested ad, and OnDestroy
 * destroys the banner.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class ADS : MonoBehaviour {
	public string BannerID = "ca-app-pub-3940256099942544/6300978111";
	public string InterstitialID = "ca-app-pub-3940256099942544/1033173712";
	public BannerView bannerView;
	public InterstitialAd FullScreenAD;

	void Start () {
		bannerView = new BannerView (BannerID, AdSize.Banner, AdPosition.Bottom);
		bannerView.LoadAd (new AdRequest.Builder ().Build ());
		RequestInterstitial ();
	}

	void OnDestroy () {
		if (bannerView != null)
			bannerView.Destroy ();
	}

	public void RequestInterstitial () {
		FullScreenAD = new InterstitialAd (InterstitialID);
		FullScreenAD.LoadAd (new AdRequest.Builder ().Build ());
	}
}

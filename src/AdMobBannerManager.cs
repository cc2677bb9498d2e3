/*
 * Shows a bottom-anchored smart banner ad for the app's lifetime and lets other scripts hide or
 * re-show it; the inspector flag invisible suppresses every banner call.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdMobBannerManager : MonoBehaviour {

	public static AdMobBannerManager Instance;

	[SerializeField] //透明にするか
	private bool invisible;

	private BannerView bannerView;
	private AdRequest request;

	private const string Ad_Id = "YOUR_ADMOB_BANNER_UNIT_ID";

	// Use this for initialization
	void Awake () {
		if (Instance != null){
			Destroy(gameObject);
		} else {
			Instance = this;
		}

		DontDestroyOnLoad (this);
	}

	void Start () {
		// When invisible is set, RequestBanner never runs and bannerView stays null, so the same
		// check in showBanner and hideBanner keeps them from touching it.
		if (!invisible) {
			RequestBanner ();
			bannerView.Show ();
		}
	}

	private void RequestBanner(){
		bannerView = new BannerView (Ad_Id, AdSize.SmartBanner, AdPosition.Bottom);
		request = new AdRequest.Builder ().Build ();
		bannerView.LoadAd (request);
	}

	public void showBanner(){
		if (!invisible) {
			bannerView.Show ();
		}

	}

	public void hideBanner(){
		if (!invisible) {
			bannerView.Hide ();
		}

	}
		

}

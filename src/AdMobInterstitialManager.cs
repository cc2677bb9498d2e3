/*
 * Keeps one loaded full-screen ad and shows it while pausing the game and hiding the banner. After
 * it closes, it resumes play, loads a fresh ad and brings the banner back one second later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.SceneManagement;

public class AdMobInterstitialManager : MonoBehaviour {

	public static AdMobInterstitialManager Instance;

	private InterstitialAd interstitial;
	private int countAd;

	private const string Ad_Id = "YOUR_ADMOB_INTERSTITIAL_UNIT_ID";

	// Use this for initialization
	void Awake () {
		if (Instance != null){
			Destroy(gameObject);
		} else {
			Instance = this;
		}

		DontDestroyOnLoad (this);
	}

	void Start(){
		RequestInterstitial ();
		interstitial.OnAdClosed += HandleAdClosed;
	}

	/// <summary>
	/// Each load creates a new InterstitialAd object, so the close handler has to be attached again
	/// after RequestInterstitial.
	/// </summary>
	private void HandleAdClosed(object sender, EventArgs e){

		PauseScript.Resume ();
		interstitial.Destroy ();
		RequestInterstitial ();
		interstitial.OnAdClosed += HandleAdClosed;
		StartCoroutine (bannerShow ());

	}

	private IEnumerator bannerShow(){
		yield return new WaitForSeconds (1f);
		AdMobBannerManager.Instance.showBanner ();
	}

	private void RequestInterstitial(){

		interstitial = new InterstitialAd (Ad_Id);
		AdRequest request = new AdRequest.Builder ().Build();
		interstitial.LoadAd (request);

	}

	public void displayInterstitial(){
		if (interstitial.IsLoaded ()) {
			// countAd cycles 0, 1, 2. Loaded calls show on 0 and 1, and the third call only resets
			// it to 0, giving show, show, skip.
			if (countAd < 2) {
				AdMobBannerManager.Instance.hideBanner ();
				PauseScript.Pause ();
				interstitial.Show ();
				countAd++;
			}else{
				countAd = 0;
			}
		}
	}

	public void displayInterstitialOnce(){
		if (interstitial.IsLoaded ()) {
			AdMobBannerManager.Instance.hideBanner ();
			PauseScript.Pause ();
			interstitial.Show ();
		}
	}
}

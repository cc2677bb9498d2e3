/*
 * Loads rewarded videos through a shared ad instance, shows one on request and fires an
 * inspector-set event when the player earns the reward. After a close it reloads, and after a load
 * failure it retries three seconds later.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds.Api;
using UnityEngine.Events;

public class AdMobRewardManager : MonoBehaviour {

	public static AdMobRewardManager Instance;

	[SerializeField]
	private string ios_Reward;
	[SerializeField]
	private string Android_Reward;
	[SerializeField]
	private UnityEvent m_event;
	private RewardBasedVideoAd rewardBasedVideo;
	private bool isHandleRewardBasedVideoRewardedFailedCoRunning = false;
	private WaitForSeconds wait = new WaitForSeconds(3f);
	private AdRequest request;
	private string adUnitId = string.Empty;

	void Awake () {
		if (Instance != null){
			Destroy(gameObject);
			// Returning keeps the duplicate from initialising the SDK and loading an ad.
			return;
		} else {
			Instance = this;
		}

		DontDestroyOnLoad (this);

		AppLovin.InitializeSdk ();

		adUnitId = Android_Reward;

		RequestRewardBasedVideo ();
	}

	private void RequestRewardBasedVideo(){
		rewardBasedVideo = RewardBasedVideoAd.Instance;

		request = new AdRequest.Builder().Build();
		rewardBasedVideo.LoadAd (request,adUnitId);
		// The ad object is a shared instance reused on every reload, so handlers are removed
		// before being added; this keeps repeated calls from running each handler more than once.
		rewardBasedVideo.OnAdRewarded -= HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed -= HandleRewardBasedVideoRewardedClosed;
		rewardBasedVideo.OnAdFailedToLoad -= HandleRewardBasedVideoRewardedFailed;
		rewardBasedVideo.OnAdRewarded += HandleRewardBasedVideoRewarded;
		rewardBasedVideo.OnAdClosed += HandleRewardBasedVideoRewardedClosed;
		rewardBasedVideo.OnAdFailedToLoad += HandleRewardBasedVideoRewardedFailed;
	}

	public void pushAds(){
		if (rewardBasedVideo.IsLoaded ()) {
			rewardBasedVideo.Show ();
		}
	}

	private void HandleRewardBasedVideoRewarded(object sender, Reward args){
		m_event.Invoke ();
	}

	private void HandleRewardBasedVideoRewardedClosed(object sender,EventArgs args){
		RequestRewardBasedVideo ();
	}

	private void HandleRewardBasedVideoRewardedFailed(object sender,AdFailedToLoadEventArgs args){
		StartCoroutine (HandleRewardBasedVideoRewardedFailedCo ());
	}

	private IEnumerator HandleRewardBasedVideoRewardedFailedCo(){
		// Failures can arrive while a retry is already waiting, and this flag lets only one
		// pending retry exist.
		if (isHandleRewardBasedVideoRewardedFailedCoRunning) {
			yield break;
		}

		isHandleRewardBasedVideoRewardedFailedCoRunning = true;
		yield return wait;
		RequestRewardBasedVideo ();
		isHandleRewardBasedVideoRewardedFailedCoRunning = false;
	}

	public bool isLoaded(){
		// Returns false on an instance that never obtained the ad object, such as a duplicate that
		// returned early in Awake.
		if (rewardBasedVideo == null)
			return false;
	
		return rewardBasedVideo.IsLoaded ();
	}
}

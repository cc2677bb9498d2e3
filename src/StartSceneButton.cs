/*
 * Start-scene menu: the back key quits, and buttons open and close the record and daily bonus
 * boards, start the main game, show a reward video, share the game, or open store pages.
 */
using UnityEngine;
using SocialConnector;

public class StartSceneButton : MonoBehaviour {
	[SerializeField] private GameObject mainBoard,recordBoard,dailyBonusBoard;

	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			Application.Quit();
		}
	}

	public void toMainGame () {
		GameController.fromStartScene = true;
		FadeManager.Instance.LoadLevel("MainScene");
	}

	public void showRecordBoard () {
		recordBoard.SetActive (true);
	}

	public void closeRecordBoard () {
		recordBoard.SetActive (false);
	}

	public void showDailyBonusBoard () {
		dailyBonusBoard.SetActive (true);
	}

	/// <summary>
	/// Shows a reward video for the daily medal item without saving first, unlike getMedalPushWatch
	/// in the main scene.
	/// </summary>
	public void dailyBonuPushWatch () {
		RewardManager.Instance.showRewardVideo (RewardManager.RewardItem.DAILYMEDAL);
	}

	public void closeDailyBonusBoard () {
		dailyBonusBoard.SetActive (false);
	}

	public void pushShop () {
		ShowMessage.Instance.showMessage("あいうえお","aiueo");
	}

	public void showShare() {
		// Only the share title depends on the device language, with a Japanese prefix; the link is
		// the same for both.
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			SocialConnector.SocialConnector.Share("メダルゲーム Luminous Pusher", "https://play.google.com/store/apps/details?id=net.callania.LuminousPusher");
		} else {
			SocialConnector.SocialConnector.Share("Luminous Pusher", "https://play.google.com/store/apps/details?id=net.callania.LuminousPusher");
		}
	}

	public void showReview() {
		Application.OpenURL ("https://play.google.com/store/apps/details?id=net.callania.LuminousPusher");
	}

	public void showOtherApps() {
		Application.OpenURL("https://play.google.com/store/apps/developer?id=callania");
	}
}
// End of file. Please insert empty line here to prevent clipping in code preview of Unity editor. //

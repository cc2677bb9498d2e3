/*
 * Handles main-scene buttons and the back key. While premium mode runs, leaving by the back key or
 * the home button first shows a confirmation; otherwise it saves and quits or goes back to the
 * start scene.
 */
using UnityEngine;

public class MainButtonManager : MonoBehaviour {
	[SerializeField] private GameObject debugBar;
	[SerializeField] private GameObject noticeQuit;
	[SerializeField] private GameObject noticeQuit_backKey;
	[SerializeField] private GameObject getMedalPanel;


	void Update () {
		// The back key only shows a confirmation while premium mode runs; in any other mode it
		// saves and quits at once.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (SlotController.getSlotMode()==SlotController.SlotMode.PremiumMode) {
				noticeQuit_backKey.SetActive(true);
			} else {
				quitApp();
			}
		}
	}

	public void toStartScene () {
		SlotController.finishPremiumModeForcibly();
		AudioManager.Instance.stopBGM();
		SaveManager.Instance.saveAll();
		FadeManager.Instance.LoadLevel("Start");
	}

	public void homeButton () {
		if (SlotController.getSlotMode()==SlotController.SlotMode.PremiumMode) {
			showNoticeQuit();
		} else {
			toStartScene();
		}
	}

	public void showNoticeQuit () {
		noticeQuit.SetActive(true);
	}

	public void closeNoticeQuit () {
		noticeQuit.SetActive(false);
	}

	public void showGetMedalPanel() {
		PauseScript.Pause();
		getMedalPanel.SetActive(true);
	}

	public void closeGetMedalPanel() {
		PauseScript.Resume();
		getMedalPanel.SetActive(false);
	}

	/// <summary>
	/// Hides the panel without calling Resume, unlike closeGetMedalPanel, so the pause from
	/// showGetMedalPanel stays in effect.
	/// </summary>
	public void closeGetMedalPanelOnWatch() {
		getMedalPanel.SetActive(false);
	}

	public void getMedalPushWatch(){
		SaveManager.Instance.saveAll();
		RewardManager.Instance.showRewardVideo (RewardManager.RewardItem.MEDAL_0);
	}

	public void pushShop () {
		ShowMessage.Instance.showMessage("あいうえお","aiueo");
	}

	public void quitApp () {
		SaveManager.Instance.saveAll();
		Application.Quit();
	}

	public void showDebugBar() {
		// Each press flips the debug bar between shown and hidden.
		if(debugBar.activeSelf){
			debugBar.SetActive(false);
		} else {
			debugBar.SetActive(true);
		}
	}
}

/*
 * Closes the message panel, restoring normal time scale and resuming paused music.
 */
using UnityEngine;

public class ShowMessagePanel : MonoBehaviour {

	public void pushOK () {
		this.gameObject.SetActive(false);
		Time.timeScale = 1f;
		if (AudioManager.Instance != null) {
			AudioManager.Instance.unpauseAllBGM();
		}
	}
}

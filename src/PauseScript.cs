using UnityEngine;

public static class PauseScript {

	public static void Pause () {
		Time.timeScale = 0f;
		if (AudioManager.Instance != null) {
			AudioManager.Instance.pauseAllBGM();
		}
	}

	/// <summary>
	/// The same as ShowMessagePanel.pushOK without closing a panel.
	/// </summary>
	public static void Resume () {
		Time.timeScale = 1f;
		if (AudioManager.Instance != null) {
			AudioManager.Instance.unpauseAllBGM();
		}
	}
}

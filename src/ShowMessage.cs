/*
 * Sets a text to the Japanese or English message according to the system language, then activates
 * a panel. Each Awake overwrites Instance, so the last object woken wins.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowMessage : MonoBehaviour {

	public static ShowMessage Instance;

	[SerializeField] private GameObject panel; //ShowMessagePanel付き、OKで閉じる
	[SerializeField] private Text text;

	void Awake () {
		Instance = this;
	}

	public void showMessage (string japanese, string english) {
		// Any language other than Japanese gets the English text.
		if (Application.systemLanguage == SystemLanguage.Japanese) {
			text.text = japanese;
		} else {
			text.text = english;
		}
		panel.SetActive(true);
	}
}

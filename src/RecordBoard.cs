/*
 * Each time the board is enabled, it shows three saved record counts as text, read through
 * SaveData. A record never saved shows 0.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecordBoard : MonoBehaviour {
	[SerializeField] private Text text_topMedals;
	[SerializeField] private Text text_topPMMedals;
	[SerializeField] private Text text_topSGInfinityMedals;

	// Reread each time the board opens.
	void OnEnable () {
		text_topMedals.text = SaveData.GetInt("SAVE_RECORD_TOP_MEDALS", 0).ToString();
		text_topPMMedals.text = SaveData.GetInt("SAVE_RECORD_TOP_PM_MEDALS", 0).ToString();
		text_topSGInfinityMedals.text = SaveData.GetInt("SAVE_RECORD_TOP_SG_INFINITY_MEDALS", 0).ToString();
	}
}

/*
 * Remembers which reward a video ad was requested for and grants it once the ad reports it was
 * watched. showRewardVideo stores the item and starts the ad, and giveReward later reads that item
 * to add medals, save and show a message in two languages. The first instance survives scene
 * loads, and later duplicates destroy their object.
 */
using UnityEngine;

public class RewardManager : MonoBehaviour {

	public static RewardManager Instance;

	public enum RewardItem {
		MEDAL_0, DAILYMEDAL
	}

	/// <summary>
	/// Only one pending reward is kept, so a second showRewardVideo before giveReward replaces the
	/// first item.
	/// </summary>
	private RewardItem rewardItem;

	void Awake () {
		if (Instance != null) {
			Destroy(gameObject);
		} else {
			Instance = this;
		}

		DontDestroyOnLoad(this);
	}

	public void showRewardVideo (RewardItem item) {
		rewardItem = item;
		AdMobRewardManager.Instance.pushAds();
	}

	/// <summary>
	/// Called by AdMobRewardManager's m_event when the video has been watched.
	/// </summary>
	public void giveReward () {
		switch (rewardItem) {
		case RewardItem.MEDAL_0:
			GameController.medal += 50;
			SaveManager.Instance.saveAll();
			ShowMessage.Instance.showMessage("50メダル獲得！", "You got 50 medals!");
			break;
		case RewardItem.DAILYMEDAL:
			GameController.medal += 100;
			// Stamps the current local time under this key, stored as MyDateData JSON.
			SaveData.SetClass("SAVE_LAST_DAILY_BONUS_GOT_DAY", new MyDateData());
			SaveManager.Instance.saveAll();
			ShowMessage.Instance.showMessage("デイリーボーナス 100メダル獲得！", "Daily bonus: you got 100 medals!");
			break;
		}
	}
}

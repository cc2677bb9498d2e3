/*
 * Checks the start scene's buttons and boards, each test beginning on a fresh launch from Play
 * with English as the system language and its own saved preferences.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartSceneTests : Play {
	[Fact]
	public void StartButtonFadesToMainSceneAndDropsASecondRequest () {
		Do("click toMainGame");
		// A second LoadLevel during the fade is dropped. At 0.4 seconds the scene is still Start,
		// and two seconds later it is MainScene, not BC.
		FadeManager.Instance.LoadLevel("BC");
		Do("wait 0.4");
		Assert.Equal("Start", EngineHost.ActiveScene);
		Do("wait 2");
		Assert.Equal("MainScene", EngineHost.ActiveScene);
	}

	[Fact]
	public void RecordBoardShowsTheThreeSavedRecordsAndCloses () {
		SaveData.SetInt("SAVE_RECORD_TOP_MEDALS", 1200);
		SaveData.SetInt("SAVE_RECORD_TOP_PM_MEDALS", 340);
		SaveData.SetInt("SAVE_RECORD_TOP_SG_INFINITY_MEDALS", 560);
		Do("click showRecordBoard");
		Assert.Contains("1200", Text("TopMedals"));
		Assert.Contains("340", Text("TopPMMedals"));
		Assert.Contains("560", Text("TopSGInfinityMedals"));
		Do("click closeRecordBoard");
		Assert.Null(Find("RecordBoard"));
	}

	[Fact]
	public void DailyBonusWatchGivesMedalsOncePerDay () {
		// Watching gives 100 medals (100 to 200) and saves today's day. The button stays disabled
		// for the rest of that day, and after Restart the click is refused.
		Do("click showDailyBonusBoard", "wait 1.5", "click closeDailyBonusBoard", "click showDailyBonusBoard");
		Scenes.Kept();  // a second copy of the kept managers, which destroys itself
		Do("click dailyBonuPushWatch", "wait 0.5");
		Assert.Equal(200, GameController.medal);
		Assert.Contains("100 medals", Text("MessagePanelText"));
		MyDateData day = SaveData.GetClass<MyDateData>("SAVE_LAST_DAILY_BONUS_GOT_DAY", null);
		Assert.Equal(DateTime.Now.Day, day.day);
		Do("click pushOK", "wait 3");
		Assert.False(Find("dailyBonuPushWatch").GetComponent<Button>().interactable);
		Do("click closeDailyBonusBoard");
		Assert.Null(Find("DailyBonusBoard"));
		Restart();
		Do("click showDailyBonusBoard");
		Assert.False(Game.Play("click dailyBonuPushWatch"));
		Do("wait 1.5");
		Assert.False(Find("dailyBonuPushWatch").GetComponent<Button>().interactable);
	}

	[Fact]
	public void DailyBonusStaysOffWhileTheVideoFailsToLoadAndRetriesEveryThreeSeconds () {
		// An empty reward unit id makes each load fail. Seven seconds bring three failures, so
		// loading is retried every three seconds, and finally restores the id for later tests.
		Scenes.RewardUnitId = "";
		try {
			Restart();
			Do("click showDailyBonusBoard", "wait 7");
		} finally {
			Scenes.RewardUnitId = "reward-unit";
		}
		Assert.Equal(3, Regex.Matches(output.ToString(), "rewarded video failed to load").Count);
		Assert.False(Find("dailyBonuPushWatch").GetComponent<Button>().interactable);
	}

	[Fact]
	public void ShareHandsOnTheTextOfTheSystemLanguage () {
		Do("click showShare");
		Assert.Contains("[share] Luminous Pusher https://play.google.com/store/apps/details?id=net.callania.LuminousPusher", output.ToString());
		// The share text follows the system language at the moment of the click.
		Application.systemLanguage = SystemLanguage.Japanese;
		Do("click showShare");
		Assert.Contains("[share] メダルゲーム Luminous Pusher https://", output.ToString());
	}

	[Fact]
	public void ReviewAndOtherAppsOpenTheirLinks () {
		Do("click showReview", "click showOtherApps");
		Assert.Contains("[url] https://play.google.com/store/apps/details?id=net.callania.LuminousPusher", output.ToString());
		Assert.Contains("[url] https://play.google.com/store/apps/developer?id=callania", output.ToString());
	}

	[Fact]
	public void ShopMessageClosesWithOkAndResumes () {
		// Time is paused first, so OK on the shop message must bring time scale back to 1.
		PauseScript.Pause();
		Do("click pushShop");
		Assert.Equal("aiueo", Text("MessagePanelText"));
		Do("click pushOK");
		Assert.Null(Find("MessagePanel"));
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void BackKeyQuits () {
		Do("key Escape");
		Assert.True(Application.isQuitting);
	}
}

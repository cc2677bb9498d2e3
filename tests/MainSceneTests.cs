/*
 * Drives the main scene through the Play base. Each test reaches the scene with ToMainScene, then
 * feeds taps, drags, trigger entries, clicks and waits through Do. It checks static game state,
 * saved values, active tagged objects and printed output. SlotTests and MainScreenTests force the
 * slot's next draw by overwriting its weight tables with ForceYaku or ForcePremium before a medal
 * enters the checker. Several tests reload MainScene through FadeManager, or call Restart, to
 * check what carries over.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainSceneTests : Play {
	[Fact]
	public void TapDropsAMedalFromThatHalfAndDragTurnsTheChute () {
		ToMainScene();
		Do("tap 200 300");
		// One medal is spent per tap from a start of 100, so one tap leaves 99. A tap at x 200 is
		// on the left half and drops at x -2, and a tap at x 900 is on the right half and drops at
		// x 2.
		Assert.Equal(99, GameController.medal);
		Assert.Equal(-2f, Active("Medal").Single().transform.position.x);
		Do("tap 900 300");
		Assert.Equal(2f, Active("Medal")[1].transform.position.x);
		// With no medals left, a tap drops nothing, so the two earlier medals stay the only active
		// ones.
		GameController.medal = 0;
		Do("tap 200 300");
		Assert.Equal(2, Active("Medal").Length);

		// Dragging right from the left edge and left from the right edge turns the chutes to 30
		// and 330 degrees, and the angles must survive a reload of MainScene.
		Do("drag 100 1000 500 1000", "drag 1000 1000 600 1000");
		Assert.Equal(30f, Find("ChuteLeft").transform.eulerAngles.y);
		Assert.Equal(330f, Find("ChuteRight").transform.eulerAngles.y);
		FadeManager.Instance.LoadLevel("MainScene");
		Do("wait 2");
		Assert.Equal(30f, Find("ChuteLeft").transform.eulerAngles.y);
		Assert.Equal(330f, Find("ChuteRight").transform.eulerAngles.y);
	}

	[Fact]
	public void MedalsThroughDestroyerCreditDestroyerSideTakesAndCheckerStocks () {
		ToMainScene();
		// A medal through Destroyer is credited back, returning the count to 100, and the saved
		// top-medal record follows it. A medal through DestroyerSide is lost, leaving 99 and no
		// active medal.
		Do("tap 200 300", "enter Destroyer Medal");
		Assert.Equal(100, GameController.medal);
		Assert.Equal(100, SaveData.GetInt("SAVE_RECORD_TOP_MEDALS", 0));
		Do("tap 200 300", "enter DestroyerSide Medal");
		Assert.Equal(99, GameController.medal);
		Assert.Empty(Active("Medal"));
		// With slot running off, checker medals are stocked instead of spun. Eleven entries leave
		// a count of ten, and the tenth stock lamp shows red.
		GameController.setCanSlotRunning(false);
		for (int i = 0; i < 11; i++) Do("tap 200 300", "enter Checker Medal");
		var stock = Find("Stock").GetComponent<SlotStockManager>();
		Assert.Equal(10, stock.getCount());
		Assert.Equal("red", Find("StockLamp10").GetComponent<Renderer>().sharedMaterial.name);
	}
}

public class SlotTests : Play {
	/// <summary>
	/// Looked up again on each use, so it finds the current controller after a reload.
	/// </summary>
	SlotController Slot { get { return Find("SlotController").GetComponent<SlotController>(); } }

	/// <summary>
	/// Reads the private reelNumber grid and takes element [r, 2] for r of 0, 1 and 2 as the three
	/// payline numbers.
	/// </summary>
	int[] Payline () {
		var numbers = (int[,])Get(Slot, "reelNumber");
		return new[] { numbers[0, 2], numbers[1, 2], numbers[2, 2] };
	}

	[Fact]
	public void AStockSpinsTheReelsToTheDrawAndTheEvenPaylinePays () {
		ToMainScene();
		// Weight 1000 on index 0 makes it the draw. The reels must stop with the payline on the
		// drawn numbers, play the hit sound, pay 50 (100 − 1 + 50 = 149) and add one slot step.
		ForceYaku(0);
		Do("tap 200 300", "enter Checker Medal", "wait 1");
		Assert.True(SlotController.getSlotRunning());
		WaitUntil(() => !SlotController.getSlotRunning());
		Assert.Equal((int[])Get(Slot, "number"), Payline());
		Assert.Contains("[sound] hit", output.ToString());
		Assert.Equal(149, GameController.medal);
		Assert.Equal(1, Find("SlotStep").GetComponent<SlotStepManager>().Count());
	}

	/// <summary>
	/// Forces the draw and then runs one full spin through the base class's Spin.
	/// </summary>
	void Spin (int yaku) {
		ForceYaku(yaku);
		Spin();
	}

	[Fact]
	public void OddEntersKakuhenTheBallSymbolDropsABallAndEvenEndsKakuhen () {
		ToMainScene();
		// Index 1 enters Kakuhen and pays like index 0, giving 149. Index 2 then drops a ball, and
		// index 0 ends Kakuhen and removes its text.
		Spin(1);
		Assert.Equal(SlotController.SlotMode.Kakuhen, SlotController.getSlotMode());
		Assert.NotNull(Find("KakuhenText"));
		Assert.Equal(149, GameController.medal);
		Spin(2);
		Assert.Single(Active("Ball"));
		Spin(0);
		Assert.Equal(SlotController.SlotMode.Normal, SlotController.getSlotMode());
		Assert.Null(Find("KakuhenText"));
	}

	[Theory]
	[InlineData(5, "JPC")]
	[InlineData(4, "FC")]
	[InlineData(3, "LC")]
	public void SevenElevenAndTwelveGoToTheirScenes (int yaku, string scene) {
		ToMainScene();
		// The base Spin stops waiting once the active scene is no longer MainScene, so the scene
		// check sees the jump.
		Spin(yaku);
		Assert.Equal(scene, EngineHost.ActiveScene);
	}

	[Fact]
	public void TheSeventhBonusStepGoesToBC () {
		ToMainScene();
		// Six presses of slotStepPlus set up six steps, so the step a winning spin adds is the
		// seventh. That step goes to BC and resets the saved step count to 0.
		Do("click showDebugBar");
		for (int i = 0; i < 6; i++) Do("click slotStepPlus");
		Spin(0);
		Assert.Equal("BC", EngineHost.ActiveScene);
		Assert.Equal(0, SaveData.GetInt("SAVE_SLOT_STEP_COUNT", -1));
	}
}

public class MainScreenTests : Play {
	[Fact]
	public void BallsThroughDestroyerStepUpAndThreeLampsGoToFCWithTheirOdds () {
		ToMainScene();
		// The debug bar drops a ball, an SP ball and a second ball. The first ball through
		// Destroyer lights step lamp one green, and after the SP ball and the second ball the game
		// moves to FC with odds ×2.
		Do("click showDebugBar", "click ballPlus", "click spballPlus", "click ballPlus", "wait 0.2");
		Do("enter Destroyer Ball", "wait 1");
		Assert.Equal("green", Find("BallStepLamp1").GetComponent<Renderer>().sharedMaterial.name);
		Do("enter Destroyer SPBall", "enter Destroyer Ball");
		WaitUntil(() => EngineHost.ActiveScene == "FC");
		Do("wait 1");
		Assert.Equal("ODDS : ×2", Text("OddsText"));
	}

	/// <summary>
	/// Premium mode draws from its own four-entry table, yakuProb_pm, so only the chosen index gets
	/// weight.
	/// </summary>
	static void ForcePremium (int index) {
		var weights = new int[4];
		weights[index] = 1000;
		Set(Find("SlotController").GetComponent<SlotController>(), "yakuProb_pm", weights);
	}

	void SpinPremium (int index) {
		ForcePremium(index);
		Spin();
	}

	[Fact]
	public void PremiumModePaysItsSymbolsIntoItsTotal () {
		ToMainScene();
		// Premium mode takes effect at the next load of MainScene, with its music playing and the
		// total at zero. Index 1 adds 50 and index 0 adds 30, making 80; the medals are 100 minus
		// the two spent plus the 80 won.
		Do("click showDebugBar", "click premiumModeOn");
		FadeManager.Instance.LoadLevel("MainScene");
		Do("wait 8");
		Assert.Contains("music: PM_BGM", Game.Screen());
		Assert.Equal("00000", Text("PMTotalText"));
		SpinPremium(1);
		Assert.Equal("00050", Text("PMTotalText"));
		SpinPremium(0);
		Assert.Equal("00080", Text("PMTotalText"));
		Assert.Equal(100 - 2 + 80, GameController.medal);
		SpinPremium(2);
		Assert.Single(Active("Ball"));
		SpinPremium(3);
		Assert.Equal("FC", EngineHost.ActiveScene);
	}

	[Fact]
	public void PremiumModeOffShowsTheTotalAndKeepsTheBest () {
		// A saved best of 100 is below the total of 130. Turning the mode off and reloading shows
		// the total, stores 130 as the best, and removes the total text and the music.
		SaveData.SetInt("SAVE_RECORD_TOP_PM_MEDALS", 100);
		ToMainScene();
		Do("click showDebugBar", "click premiumModeOn");
		FadeManager.Instance.LoadLevel("MainScene");
		Do("wait 8");
		SlotController.addPMTotalWinForFC(130);
		Do("click showDebugBar", "click premiumModeOff");
		FadeManager.Instance.LoadLevel("MainScene");
		Do("wait 4");
		Assert.Equal("PREMIUM MODE\nTOTAL\n130 WIN", Text("MessageText"));
		Assert.Equal(130, SaveData.GetInt("SAVE_RECORD_TOP_PM_MEDALS", 0));
		Assert.Null(Find("PMTotalText"));
		Assert.DoesNotContain("music:", Game.Screen());
	}

	[Fact]
	public void HomeAndBackKeyAskFirstInPremiumMode () {
		ToMainScene();
		// Outside premium mode Escape quits at once. In premium mode it opens a notice; closing
		// the notice keeps the mode, and going home resets the mode to Normal with no music, even
		// after returning.
		Do("key Escape");
		Assert.True(Application.isQuitting);
		Restart();
		ToMainScene();
		Do("click showDebugBar", "click premiumModeOn");
		FadeManager.Instance.LoadLevel("MainScene");
		Do("wait 8", "key Escape");
		Assert.NotNull(Find("NoticeQuitBackKey"));
		Do("click closeNoticeQuitBackKey", "wait 1");
		Assert.Null(Find("NoticeQuitBackKey"));
		Assert.False(Application.isQuitting);
		Assert.Equal(SlotController.SlotMode.PremiumMode, SlotController.getSlotMode());
		Do("click homeButton", "click toStartScene", "wait 2");
		Assert.Equal("Start", EngineHost.ActiveScene);
		Assert.Equal(SlotController.SlotMode.Normal, SlotController.getSlotMode());
		Assert.DoesNotContain("music:", Game.Screen());
		ToMainScene();
		Assert.DoesNotContain("music:", Game.Screen());
	}

	[Fact]
	public void GetMedalPanelPausesAndItsVideoGivesFiftyMedals () {
		ToMainScene();
		// The panel pauses with time scale 0 and closing it resumes. The video grants 50 medals
		// (100 to 150), and its message keeps the pause until OK is pressed.
		Do("click showGetMedalPanel");
		Assert.Equal(0f, Time.timeScale);
		Do("click closeGetMedalPanel");
		Assert.Equal(1f, Time.timeScale);
		Do("click showGetMedalPanel", "click getMedalPushWatch", "wait 0.5");
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(150, GameController.medal);
		Assert.Equal("You got 50 medals!", Text("MessagePanelText"));
		Do("click pushOK");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ShopDebugBarAndQuitButtons () {
		ToMainScene();
		Do("click pushShop");
		Assert.Equal("aiueo", Text("MessagePanelText"));
		Do("click showDebugBar");
		Assert.NotNull(Find("DebugBar"));
		Do("click showDebugBar");
		Assert.Null(Find("DebugBar"));
		GameController.medal = 321;
		// quitApp stores the current medal count under SAVE_MEDAL before quitting.
		Do("click quitApp");
		Assert.True(Application.isQuitting);
		Assert.Equal(321, SaveData.GetInt("SAVE_MEDAL", 0));
	}

	[Fact]
	public void DebugBarButtonsChangeTheGame () {
		ToMainScene();
		// One press each: winPlus raises medals from 100 to 200, jpPlus sets the jackpot to 500,
		// slotStepPlus adds a step, and ballPlus and spballPlus each drop one ball.
		Do("click showDebugBar", "click winPlus", "click jpPlus", "click slotStepPlus", "click ballPlus", "click spballPlus");
		Do("wait 2");
		Assert.Equal(200, GameController.medal);
		Assert.Equal("500", Text("JackpotText"));
		Assert.Equal(1, Find("SlotStep").GetComponent<SlotStepManager>().Count());
		Assert.Single(Active("Ball"));
		Assert.Single(Active("SPBall"));
		GameController.setCanSlotRunning(false);
		// With slot running off, slotPlus adds one stock, and clearMedals removes both the active
		// medals and the active balls.
		Do("click slotPlus", "tap 200 300", "click clearMedals");
		Assert.Equal(1, Find("Stock").GetComponent<SlotStockManager>().getCount());
		Assert.Empty(Active("Medal"));
		Assert.Empty(Active("Ball"));
		Do("click premiumModeOn", "click premiumModeOff");
		Assert.True(SlotController.isPMStart && SlotController.isPMFinish);
		Do("click toFC", "wait 2");
		Assert.Equal("FC", EngineHost.ActiveScene);
		Assert.True(GameController.isDirect);
	}

	[Fact]
	public void QuittingAndStartingAgainBringsTheGameBack () {
		ToMainScene();
		// Values set before quitApp are read back by Restart before any scene is entered. The slot
		// and ball step counts reappear once MainScene is entered again.
		Do("click showDebugBar", "click jpPlus", "click slotStepPlus", "click ballPlus", "wait 0.1", "enter Destroyer Ball", "wait 3");
		GameController.medal = 250;
		GameController.medal_win = 40;
		GameController.ball = 2;
		Do("click quitApp");
		Restart();
		Assert.Equal(250, GameController.medal);
		Assert.Equal(40, GameController.medal_win);
		Assert.Equal(2, GameController.ball);
		Assert.Equal(500, GameController.jpMedals);
		ToMainScene();
		Assert.Equal(1, Find("SlotStep").GetComponent<SlotStepManager>().Count());
		Assert.Equal(1, Find("BallStep").GetComponent<BallStepManager>().Count());
	}

	[Fact]
	public void BannerShowsAndReturnsShowTheInterstitialShowShowSkip () {
		ToMainScene();
		Assert.Contains("[ad] banner shown", output.ToString());
		// Only the first two of three returns to MainScene pause time for an interstitial, so only
		// those wait for time scale to drop to 0 and come back to 1. The output then holds exactly
		// two interstitial lines.
		for (int i = 0; i < 3; i++) {
			FadeManager.Instance.LoadLevel("MainScene");
			if (i < 2) {
				WaitUntil(() => Time.timeScale == 0f);
				WaitUntil(() => Time.timeScale == 1f);
			}
			Do("wait 2");
		}
		Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(output.ToString(), "interstitial shown").Count);
	}

	[Fact]
	public void GuideHintPulsesAndATapFadesItOutForGood () {
		ToMainScene();
		Image hint = Find("Tap").GetComponent<Image>();
		float min = 1, max = 0;
		// Over 150 frames the hint's alpha must sweep from near 0 to near 1. After a tap it is
		// gone and its alpha stops changing, and it stays gone after a restart.
		for (int i = 0; i < 150; i++) {
			EngineHost.Frame();
			min = System.Math.Min(min, hint.color.a);
			max = System.Math.Max(max, hint.color.a);
		}
		Assert.True(min < 0.05f && max > 0.95f);
		Do("click Tap", "wait 0.5");
		Assert.Null(Find("Tap"));
		float alpha = hint.color.a;
		Do("wait 1");
		Assert.Equal(alpha, hint.color.a);
		Restart();
		ToMainScene();
		Assert.Null(Find("Tap"));
	}

	[Fact]
	public void LowResolutionCameraDrawsAPointFilteredTextureToTheScreen () {
		ToMainScene();
		// The main camera renders into a 540 by 960 point-filtered texture without mipmaps. Its
		// child camera culls everything with mask 0 and draws that texture through a single blit
		// after everything.
		Transform main = Find("Main Camera").transform;
		RenderTexture texture = main.GetComponent<Camera>().targetTexture;
		Assert.Equal(new[] { 540, 960 }, new[] { texture.width, texture.height });
		Assert.Equal(FilterMode.Point, texture.filterMode);
		Assert.False(texture.useMipMap);
		Camera child = main.FindChild("Camera").GetComponent<Camera>();
		Assert.Equal(0, child.cullingMask);
		var blit = child.GetCommandBuffers(UnityEngine.Rendering.CameraEvent.AfterEverything).Single().blits.Single();
		Assert.Same(texture, blit.source);
	}
}

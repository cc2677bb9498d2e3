/*
 * Exercises the bonus roulette scenes by loading them through FadeManager, writing chosen prizes
 * into the roulettes' private arrays by reflection, running scripted steps through the base
 * class's Do and asserting on medals, jackpot pool, scene changes, lamp materials and saved
 * records. LoadScene and SetPrize are used by nearly every test: the scene is loaded first, and
 * only then is a pocket's prize overwritten before the ball steps, so the outcome of that pocket
 * is fixed. Some tests begin with ToMainScene and carry GameController state such as odds and
 * medals into the bonus scene.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class BonusSceneTests : Play {
	/// <summary>Sets one pocket's prize in a roulette's private prize array.</summary>
	static void SetPrize (MonoBehaviour roulette, string field, int pocket, int prize) {
		var prizes = (Array)Get(roulette, field);
		// Enum.ToObject boxes the int as the array's element enum type, so the stored value has
		// that type; pockets are numbered from 1, so pocket 3 writes index 2.
		prizes.SetValue(Enum.ToObject(prizes.GetType().GetElementType(), prize), pocket - 1);
	}

	void LoadScene (string scene) {
		FadeManager.Instance.LoadLevel(scene);
		Do("wait 0.1");
		// Waiting for ActiveScene alone is not enough: the test also waits for FadeManager's
		// private canLoadLevel flag to be true again, so the next load or step is not issued while
		// it is false.
		WaitUntil(() => EngineHost.ActiveScene == scene && (bool)Get(FadeManager.Instance, "canLoadLevel"));
	}

	/// <summary>
	/// FindObjectOfType skips objects that are not active in the hierarchy, so this finds the
	/// roulette of the scene now loaded.
	/// </summary>
	static T Roulette<T> () where T : MonoBehaviour { return UnityEngine.Object.FindObjectOfType<T>(); }

	[Fact]
	public void BCLightsItsPrizesTurnsAndPaysTheHitPocketInMainScene () {
		ToMainScene();
		LoadScene("BC");
		var bc = Roulette<BCController>();
		var prizes = (Array)Get(bc, "bonus_list");
		string[] colours = { "white", "gold", "red", "orange", "green" };
		for (int i = 0; i < 6; i++) {
			// A prize is shifted by one to index the colours, so a prize of -1 expects "white" and
			// 3 expects "green"; each lamp's material sits on the first child of LightN.
			Assert.Equal(colours[(int)prizes.GetValue(i) + 1], Find("Light" + (i + 1)).transform.GetChild(0).GetComponent<Renderer>().material.name);
		}
		float angle = bc.transform.eulerAngles.y;
		Do("wait 0.1");
		// The roulette must have turned about y within a tenth of a second.
		Assert.NotEqual(angle, bc.transform.eulerAngles.y);

		// Pocket 3 is made -1, the prize the later assertions read as "100WIN".
		SetPrize(bc, "bonus_list", 3, -1);
		Do("enter BC3 Ball");
		Renderer lamp = Find("Light3").transform.GetChild(0).GetComponent<Renderer>();
		var seen = new System.Collections.Generic.HashSet<string>();
		// Sampling 30 separate frames catches the lit pocket's lamp in both its "off" and "white"
		// states.
		for (int i = 0; i < 30; i++) {
			EngineHost.Frame();
			seen.Add(lamp.material.name);
		}
		Assert.Contains("off", seen);
		Assert.Contains("white", seen);
		Do("wait 1.5");
		Assert.Equal("100WIN", Text("MessageText"));
		WaitUntil(() => EngineHost.ActiveScene == "MainScene");
		Do("wait 2");
		Assert.Equal(200, GameController.medal);
	}

	[Theory]
	[InlineData(0, "JPC")]
	[InlineData(1, "FC")]
	public void BCJackpotAndFCPocketsGoToTheirScenes (int prize, string scene) {
		// With InlineData, prize 0 must lead to the JPC scene and prize 1 to the FC scene.
		LoadScene("BC");
		SetPrize(Roulette<BCController>(), "bonus_list", 1, prize);
		Do("enter BC1 Ball");
		WaitUntil(() => EngineHost.ActiveScene == scene);
	}

	[Fact]
	public void ABallAtRestIsPutBackAtItsStart () {
		LoadScene("BC");
		GameObject ball = Find("Ball");
		Vector3 start = ball.transform.position;
		ball.transform.position = new Vector3(3, 0, 0);
		Do("rest Ball", "wait 3.5");
		Assert.Equal(start, ball.transform.position);
		// The ball must be back at its start and no longer sleeping.
		Assert.False(ball.GetComponent<Rigidbody>().IsSleeping());
	}

	[Theory]
	[InlineData(GameController.RouletResult.WIN100, 200, 0, 0, 0, 0)]
	[InlineData(GameController.RouletResult.SP_BALL_PLUS, 0, 1, 0, 0, 0)]
	[InlineData(GameController.RouletResult.BALL_PLUS3, 0, 0, 3, 0, 0)]
	[InlineData(GameController.RouletResult.JP_PLUS, 0, 0, 0, 30, 0)]
	[InlineData(GameController.RouletResult.WINPMFC, 200, 0, 0, 0, 200)]
	[InlineData(GameController.RouletResult.SG_WIN, 70, 0, 0, 0, 0)]
	public void MainScenePaysTheWaitingRouletteResult (GameController.RouletResult result, int won, int spBalls, int balls, int jackpot, int premium) {
		ToMainScene();
		GameController.rouletResult = result;
		GameController.setOdds(2);
		GameController.jpPlus = 30;
		GameController.sg_win = 70;
		LoadScene("MainScene");
		Do("wait 4");
		// The expected pays follow the data: WIN100 at odds 2 gives 200, and SG_WIN gives the 70
		// set in sg_win.
		Assert.Equal(100 + won, GameController.medal);
		Assert.Equal(spBalls, Active("SPBall").Length);
		Assert.Equal(balls, Active("Ball").Length);
		Assert.Equal(jackpot, GameController.jpMedals);
		Assert.Equal(premium, SlotController.getPMTotalWin());
		// Paying consumes the waiting result and sets the odds back to 1.
		Assert.Equal(GameController.RouletResult.None, GameController.rouletResult);
		Assert.Equal(1, GameController.getOdds());
	}

	[Fact]
	public void FCDrawsPocketsOneToNineAndPocketTenIsAlwaysJPC () {
		LoadScene("FC");
		var fc = Roulette<FCController>();
		var yaku = (Array)Get(fc, "fc_yakuArray");
		// Index 9, pocket ten, is checked as JPC both before and after the redraw.
		Assert.Equal("JPC", yaku.GetValue(9).ToString());
		string[] colours = { "white", "red", "purple" };
		for (int i = 0; i < 9; i++) {
			// Here prize -1 maps to "white", 0 to "red" and 1 to "purple".
			Assert.Equal(colours[(int)yaku.GetValue(i) + 1], Find("FC" + (i + 1)).GetComponent<Renderer>().material.name);
		}
		// When every pocket draws WIN100, one or two of them are made JP-up or SG.
		Set(fc, "fc_yaku_prob", new[] { new int[3], new int[3] });
		typeof(FCController).GetMethod("Start", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(fc, null);
		Assert.Contains(Enumerable.Range(0, 9), i => (int)yaku.GetValue(i) != -1);
		Assert.Equal("JPC", yaku.GetValue(9).ToString());
	}

	[Fact]
	public void FCWin100PaysHundredTimesTheOdds () {
		LoadScene("FC");
		GameController.setOdds(2);
		SetPrize(Roulette<FCController>(), "fc_yakuArray", 1, -1);
		Do("enter FC1 Ball");
		WaitUntil(() => EngineHost.ActiveScene == "MainScene");
		Do("wait 4");
		Assert.Equal(300, GameController.medal);
	}

	[Fact]
	public void FCJackpotUpTakesThreeDigitsTimesTheOddsIntoThePool () {
		LoadScene("FC");
		GameController.setOdds(2);
		SetPrize(Roulette<FCController>(), "fc_yakuArray", 1, 0);
		Do("enter FC1 Ball", "wait 6");
		Assert.NotNull(Find("JPUpText"));
		Do("enter FC3 Ball", "wait 3.5", "enter FC5 Ball", "wait 3.5", "enter FC10 Ball", "wait 3.5");
		// The three digits taken from pockets 3, 5 and 10 read as 953, and the pool receives 953 ×
		// odds 2 = 1906.
		Assert.Equal("TOTAL : 953", Text("JPUpText"));
		WaitUntil(() => EngineHost.ActiveScene == "MainScene");
		Do("wait 1");
		Assert.Equal(1906, GameController.jpMedals);
	}

	[Theory]
	[InlineData(1, 1)]
	[InlineData(10, 2)]
	public void FCSGAndJPCPocketsGoToTheirScenes (int pocket, int prize) {
		LoadScene("FC");
		SetPrize(Roulette<FCController>(), "fc_yakuArray", pocket, prize);
		Do("enter FC" + pocket + " Ball");
		WaitUntil(() => EngineHost.ActiveScene != "FC");
		Do("wait 1.5");
		// Prize 2 must lead to JPC; prize 1 may lead to either SG scene.
		Assert.Contains(EngineHost.ActiveScene, prize == 2 ? new[] { "JPC" } : new[] { "SG_NEXT", "SG_INFINITY" });
	}

	[Fact]
	public void FCBallBelowTheBoardIsPutBack () {
		LoadScene("FC");
		Transform ball = Find("Ball").transform;
		Vector3 start = ball.position;
		// A y of -6 puts the ball below the board; a tenth of a second later it must be back at
		// its start.
		ball.position = new Vector3(0, -6, 0);
		Do("wait 0.1");
		Assert.Equal(start, ball.position);
	}

	[Fact]
	public void FCInPremiumModeContinuesOnAFirstHitAndEndsOnASecond () {
		ToMainScene();
		// The debug bar's buttons turn premium mode on before the two FC rounds.
		Do("click showDebugBar", "click premiumModeOn");
		LoadScene("MainScene");
		for (int hit = 0; hit < 2; hit++) {
			LoadScene("FC");
			Assert.Equal(hit == 0 ? "red" : "blue", Find("FC4").GetComponent<Renderer>().material.name);
			Do("enter FC4 Ball", "wait 2.1");
			Assert.StartsWith(hit == 0 ? "PREMIUM MODE\nCONTINUED !" : "PREMIUM MODE\nEND", Text("MessageText"));
			// After either hit, pocket 4's premium state reads 1.
			Assert.Equal(1, FCController.getPMPocketState(4));
			WaitUntil(() => EngineHost.ActiveScene == "MainScene");
			Do("wait 8");
		}
		Assert.Equal(300, GameController.medal);
		Assert.Equal(SlotController.SlotMode.Normal, SlotController.getSlotMode());
		Assert.Equal(200, SaveData.GetInt("SAVE_RECORD_TOP_PM_MEDALS", 0));
	}

	[Fact]
	public void SGInfinityAddsItsPocketsUntilPocketOneAndPaysTheTotalTimesTheOdds () {
		SaveData.SetInt("SAVE_RECORD_TOP_SG_INFINITY_MEDALS", 100);
		LoadScene("SG_INFINITY");
		string[] colors = { "off", "green", "blue", "red", "blue", "green" };
		for (int i = 0; i < 6; i++) {
			// Enumerating a Transform walks its children, so every lamp under LightN must show
			// that light's colour.
			foreach (Transform lamp in Find("Light" + (i + 1)).transform) Assert.Equal(colors[i], lamp.GetComponent<Renderer>().material.name);
		}
		GameController.setOdds(3);
		Do("wait 2.1");
		Assert.Equal("INFINITY GAME", Text("MessageText"));
		Do("wait 3");
		GameObject ball = Find("Ball");
		Vector3 start = ball.transform.position, away = new Vector3(3, 0, 0);
		ball.transform.position = away;
		Do("rest Ball");
		WaitUntil(() => ball.transform.position == start);
		ball.transform.position = away;
		Do("wait 1.5");
		// A second reset does not come within 1.5 seconds, so the ball stays where it was put.
		Assert.Equal(away, ball.transform.position);
		Do("enter SG4 Ball", "wait 7", "enter SG2 Ball", "wait 7");
		// The pockets hit, 4 and 2, add up to 70, shown with four digits as "0070".
		Assert.Equal("TOTAL : 0070", Text("TotalText"));
		Do("enter SG1 Ball", "wait 2.1");
		// 70 times the odds of 3 pays 210, which also replaces the record of 100 set at the start.
		Assert.Equal("70 × 3\nTOTAL 210 WIN", Text("MessageText"));
		WaitUntil(() => EngineHost.ActiveScene == "MainScene");
		Do("wait 4");
		Assert.Equal(310, GameController.medal);
		Assert.Equal(210, SaveData.GetInt("SAVE_RECORD_TOP_SG_INFINITY_MEDALS", 0));
	}

	[Fact]
	public void LCJPCAndSGNextHaveAHomeButtonThatSavesAndReturns () {
		foreach (string scene in new[] { "LC", "JPC", "SG_NEXT" }) {
			LoadScene(scene);
			GameController.medal = 77;
			// For each of LC, JPC and SG_NEXT, the home button must save the medal count of 77 and
			// return to the Start scene.
			Do("click toStartScene", "wait 1.5");
			Assert.Equal("Start", EngineHost.ActiveScene);
			Assert.Equal(77, SaveData.GetInt("SAVE_MEDAL", 0));
		}
	}
}

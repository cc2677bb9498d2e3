using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainSceneTests : Play {
	[Fact]
	public void TapDropsAMedalFromThatHalfAndDragTurnsTheChute () {
		ToMainScene();
		Do("tap 200 300");
		Assert.Equal(99, GameController.medal);
		Assert.Equal(-2f, Active("Medal").Single().transform.position.x);
		Do("tap 900 300");
		Assert.Equal(2f, Active("Medal")[1].transform.position.x);
		GameController.medal = 0;
		Do("tap 200 300");
		Assert.Equal(2, Active("Medal").Length);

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
		Do("tap 200 300", "enter Destroyer Medal");
		Assert.Equal(100, GameController.medal);
		Assert.Equal(100, SaveData.GetInt("SAVE_RECORD_TOP_MEDALS", 0));
		Do("tap 200 300", "enter DestroyerSide Medal");
		Assert.Equal(99, GameController.medal);
		Assert.Empty(Active("Medal"));
		GameController.setCanSlotRunning(false);
		for (int i = 0; i < 11; i++) Do("tap 200 300", "enter Checker Medal");
		var stock = Find("Stock").GetComponent<SlotStockManager>();
		Assert.Equal(10, stock.getCount());
		Assert.Equal("red", Find("StockLamp10").GetComponent<Renderer>().sharedMaterial.name);
	}
}

public class SlotTests : Play {
	SlotController Slot { get { return Find("SlotController").GetComponent<SlotController>(); } }

	int[] Payline () {
		var numbers = (int[,])Get(Slot, "reelNumber");
		return new[] { numbers[0, 2], numbers[1, 2], numbers[2, 2] };
	}

	[Fact]
	public void AStockSpinsTheReelsToTheDrawAndTheEvenPaylinePays () {
		ToMainScene();
		ForceYaku(0);
		Do("tap 200 300", "enter Checker Medal", "wait 1");
		Assert.True(SlotController.getSlotRunning());
		WaitUntil(() => !SlotController.getSlotRunning());
		Assert.Equal((int[])Get(Slot, "number"), Payline());
		Assert.Contains("[sound] hit", output.ToString());
		Assert.Equal(149, GameController.medal);
		Assert.Equal(1, Find("SlotStep").GetComponent<SlotStepManager>().Count());
	}

	void Spin (int yaku) {
		ForceYaku(yaku);
		Do("tap 200 300", "enter Checker Medal", "wait 1");
		WaitUntil(() => !SlotController.getSlotRunning() || EngineHost.ActiveScene != "MainScene");
	}

	[Fact]
	public void OddEntersKakuhenTheBallSymbolDropsABallAndEvenEndsKakuhen () {
		ToMainScene();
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
		Spin(yaku);
		Assert.Equal(scene, EngineHost.ActiveScene);
	}

	[Fact]
	public void TheSeventhBonusStepGoesToBC () {
		ToMainScene();
		Do("click showDebugBar");
		for (int i = 0; i < 6; i++) Do("click slotStepPlus");
		Spin(0);
		Assert.Equal("BC", EngineHost.ActiveScene);
		Assert.Equal(0, SaveData.GetInt("SAVE_SLOT_STEP_COUNT", -1));
	}
}

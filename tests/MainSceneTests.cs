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

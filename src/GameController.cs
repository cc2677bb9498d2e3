using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour {

	public enum RouletResult {
		None, WIN100, SP_BALL_PLUS, BALL_PLUS3, JP_PLUS, WINPMFC, SG_WIN
	}

	public enum GameMode {
		Normal, Jp
	}

	[SerializeField] private Text text_medal;
	[SerializeField] private Text text_jp;

	// Roulette result waiting to be paid when MainScene starts.
	public static RouletResult rouletResult = RouletResult.None;
	public static GameMode gameMode = GameMode.Normal;
	public static bool isDirect = false;
	public static bool fromStartScene = false;

	public static int medal = 100; //クレジット
	public static int medal_win = 0; //払い出し待ち
	public static int ball = 0;
	public static int spball = 0;
	public static int jpPlus = 0;
	public static int sg_win = 0;
	public static int jpMedals = 0; //ジャックポット

	private static int odds = 1;
	private static bool canSlotRunning = true;

	void Awake () {
		switch (rouletResult) {
		case RouletResult.WIN100:
			medal_win += 100 * odds;
			break;
		case RouletResult.SP_BALL_PLUS:
			spball++;
			break;
		case RouletResult.BALL_PLUS3:
			ball += 3;
			break;
		case RouletResult.JP_PLUS:
			jpMedalsPlus(jpPlus);
			jpPlus = 0;
			break;
		case RouletResult.WINPMFC:
			medal_win += 100 * odds;
			SlotController.addPMTotalWinForFC(100 * odds);
			break;
		case RouletResult.SG_WIN:
			medal_win += sg_win;
			sg_win = 0;
			break;
		}

		rouletResult = RouletResult.None;
		odds = 1;
		isDirect = false;
		// A step up into FC leaves slots blocked; a new MainScene lets them run again.
		canSlotRunning = true;
	}

	void Start () {
		AdMobBannerManager.Instance.showBanner();
		if (fromStartScene) {
			fromStartScene = false;
		} else {
			AdMobInterstitialManager.Instance.displayInterstitial();
		}
	}

	void Update () {
		// Won medals are paid one a frame.
		if (medal_win > 0) {
			medal_win--;
			medal++;
			topMedalsCheck();
		}
		if (ball > 0) {
			ball--;
			BallPool.instance.getBall();
		}
		if (spball > 0) {
			spball--;
			BallPool.instance.getSPBall();
		}

		text_medal.text = medal.ToString();
		text_jp.text = jpMedals.ToString();
	}

	public static int getOdds () {
		return odds;
	}

	public static void setOdds (int value) {
		odds = value;
	}

	public static bool getCanSlotRunning () {
		return canSlotRunning;
	}

	public static void setCanSlotRunning (bool value) {
		canSlotRunning = value;
	}

	public static void jpMedalsPlus (int medals) {
		jpMedals += medals;
	}

	public static void topMedalsCheck () {
		if (medal > SaveData.GetInt("SAVE_RECORD_TOP_MEDALS", 0)) {
			SaveData.SetInt("SAVE_RECORD_TOP_MEDALS", medal);
			SaveData.Save();
		}
	}

	public static void saveGameController () {
		SaveData.SetInt("SAVE_MEDAL", medal);
		SaveData.SetInt("SAVE_MEDAL_WIN", medal_win);
		SaveData.SetInt("SAVE_BALL", ball);
		SaveData.SetInt("SAVE_SPBALL", spball);
		SaveData.SetInt("SAVE_JP_MEDALS", jpMedals);
	}

	public static void loadGameController () {
		medal = SaveData.GetInt("SAVE_MEDAL", 100);
		medal_win = SaveData.GetInt("SAVE_MEDAL_WIN", 0);
		ball = SaveData.GetInt("SAVE_BALL", 0);
		spball = SaveData.GetInt("SAVE_SPBALL", 0);
		jpMedals = SaveData.GetInt("SAVE_JP_MEDALS", 0);
	}
}

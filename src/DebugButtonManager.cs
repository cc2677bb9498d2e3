/*
 * Debug-bar button handlers that save everything before switching scenes, or write straight into
 * shared game state: medals won, balls, special balls, slot stock, slot steps, jackpot medals and
 * the premium-mode start and finish flags.
 */
using UnityEngine;

public class DebugButtonManager : MonoBehaviour {
	private SlotStockManager slotStockManager;
	private SlotStepManager slotStepManager;

	// Use this for initialization
	void Start () {
		// Looked up by object name once at start, so slotPlus and slotStepPlus need objects named
		// Stock and SlotStep in the scene.
		slotStockManager = GameObject.Find("Stock").GetComponent<SlotStockManager>();
		slotStepManager = GameObject.Find("SlotStep").GetComponent<SlotStepManager>();
	}

	public void toLC () {
		SaveManager.Instance.saveAll();
		FadeManager.Instance.LoadLevel("LC");
	}

	public void toBC () {
		SaveManager.Instance.saveAll();
		FadeManager.Instance.LoadLevel("BC");
	}

	public void toFC () {
		GameController.isDirect = true;
		SaveManager.Instance.saveAll();
		FadeManager.Instance.LoadLevel("FC");
	}

	public void toJPC () {
		GameController.isDirect = true;
		SaveManager.Instance.saveAll();
		FadeManager.Instance.LoadLevel("JPC");
	}

	public void clearMedals () {
        // Clears the ball pool along with the medal pool.
        MedalPool.instance.deleteMedal ();
        BallPool.instance.deleteBall();
    }

	public void winPlus () {
		GameController.medal_win += 100;
	}

	public void slotPlus () {
		slotStockManager.Push ();
	}

	public void slotStepPlus () {
		slotStepManager.slotStepPlus ();
	}

	public void ballPlus () {
		GameController.ball++;
	}

	public void spballPlus () {
		GameController.spball++;
	}
	public void premiumModeOn () {
		SlotController.isPMStart = true;
    }
    public void premiumModeOff () {
		SlotController.isPMFinish = true;
    }
	public void jpPlus () {
		GameController.jpMedalsPlus (500);
	}
}
// End of file. Please insert empty line here to prevent clipping in code preview of Unity editor. //

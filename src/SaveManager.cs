using UnityEngine;

public class SaveManager : MonoBehaviour {

	public static SaveManager Instance;

	/// <summary>
	/// The first instance is kept across scenes and loads the saved game once.
	/// </summary>
	void Awake () {
		if (Instance != null) {
			Destroy(gameObject);
		} else {
			Instance = this;
			GameController.loadGameController();
		}

		DontDestroyOnLoad(this);
	}

	public void saveAll () {
		GameController.saveGameController();
		BallStepManager.saveBallStepManager();
		SlotStepManager.saveSlotStepManager();
		SaveData.Save();
	}
}

/*
 * Lights seven step lamps from a step count held in a static field. The count is loaded from
 * SaveData in Awake and written back through the static saveSlotStepManager.
 */
using UnityEngine;

public class SlotStepManager : MonoBehaviour {
	[SerializeField] private Material material_off;
	[SerializeField] private Material material_off_gold;
	[SerializeField] private Material material_blue;
	[SerializeField] private Material material_gold;
	[SerializeField] private Renderer[] slotStep = new Renderer[7]; //ランプ
	private static int slotStepCount = 0;

	public static void saveSlotStepManager() {
		SaveData.SetInt("SAVE_SLOT_STEP_COUNT",slotStepCount);
	}

	private void loadSlotStepManager() {
		slotStepCount = SaveData.GetInt("SAVE_SLOT_STEP_COUNT",0);
	}

	void Awake () {
		loadSlotStepManager();
	}

	void Start () {
		setLump();
	}

	/// <summary>
	/// The first slotStepCount lamps are lit, and index 6 uses the gold pair. A count of 3 lights
	/// lamps 0–2 blue and leaves lamp 6 off gold; a count of 7 or more lights them all.
	/// </summary>
	private void setLump(){
		for (int i=0;i<slotStep.Length;i++) {
			if (i < slotStepCount) {
				if (i == 6) {
					slotStep[i].sharedMaterial = material_gold;
				} else {
					slotStep[i].sharedMaterial = material_blue;
				}
			} else if (i == 6) {
				slotStep[i].sharedMaterial = material_off_gold;
			} else {
				slotStep[i].sharedMaterial = material_off;
			}
		}
	}

	public void slotStepPlus () {
		slotStepCount++;
		setLump();
	}

	public void resetSlotStep() {
		slotStepCount = 0;
		setLump();
	}

	public int Count() {
		return slotStepCount;
	}
}

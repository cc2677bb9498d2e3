/*
 * Keeps up to ten slot stocks as a queue in a static array that outlives scene reloads, and shows
 * each filled slot as a red lamp.
 */
using UnityEngine;

public class SlotStockManager : MonoBehaviour {
	[SerializeField] private Material material_off, material_red;
	[SerializeField] private Renderer[] slotStock = new Renderer[10];
	private static int[] slotStockArray = new int[10];

	void Start () {
		setLump();
	}

	private void setLump() {
		for(int i=0;i<slotStockArray.Length;i++){
			if (slotStockArray[i] == 0){
				slotStock[i].sharedMaterial = material_off;
			} else if (slotStockArray[i] == 1) {
				slotStock[i].sharedMaterial = material_red;
			} else if (slotStockArray[i] == 2) {
				slotStock[i].sharedMaterial = material_red;
			}
		}
	}

	/// <summary>
	/// Fills the first empty slot; when all ten slots are full, the push is dropped.
	/// </summary>
	public void Push () {
		for (int i=0;i<slotStock.Length;i++){
			if (slotStockArray[i] == 0) {
				slotStockArray[i] = 1;
				setLump();
				return;
			}
		}
	}

	public int Pop () {
		// Takes the front entry and shifts the rest down: [1,1,0…] returns 1 and leaves [1,0…]. An
		// empty queue returns 0.
		int removeTerm = slotStockArray[0];
		for (int i=0;i<slotStockArray.Length-1;i++){
			slotStockArray[i] = slotStockArray[i+1];
		}
		slotStockArray[slotStockArray.Length-1] = 0;
		setLump();
		return removeTerm;
	}

	public int getCount() {
		int result = 0;
		for (int i=0;i<slotStockArray.Length;i++){
			if (slotStockArray[i] != 0) {
				result++;
			}
		}
		return result;
	}
}

using UnityEngine;

public static class Prob {

	/// <summary>
	/// Weights are per mille. Returns -1 when the draw falls past their sum.
	/// </summary>
	public static int GetRandomIndex (int[] weights) {
		int value = Random.Range(0, 1000);
		int total = 0;
		for (int i = 0; i < weights.Length; i++) {
			total += weights[i];
			if (value < total) {
				return i;
			}
		}
		return -1;
	}
}

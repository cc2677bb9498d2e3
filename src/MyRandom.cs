/*
 * Random helpers over Unity's generator: a fair coin, a percent chance, and a weighted pick of a
 * key.
 */
using System.Collections.Generic;
using UnityEngine;

public static class MyRandom {
	public static bool RandomBool() {
		return UnityEngine.Random.Range(0, 2) == 0;
	}

	public static bool RandomBool(int percent) {
		return UnityEngine.Random.Range(0, 100) < percent;
	}

	/// <summary>
	/// キーの重みづけから選択する汎用関数
	/// </summary>
	public static T SelectFromDict<T>(Dictionary<T, float> targetDict) {
		float sum = 0f;
		foreach (float weight in targetDict.Values) {
			sum += weight;
		}

		// Subtracts weights in turn until the draw drops below zero; with weights {a:1, b:3}, a
		// draw of 2.5 picks b.
		float select = UnityEngine.Random.Range(0f, sum);
		foreach(KeyValuePair<T, float> pair in targetDict) {
			select -= pair.Value;
			if (select < 0) {
				return pair.Key;
			}
		}

		Debug.LogError("SelectFromDict error");
		return new List<T>(targetDict.Keys)[0];
	}
}

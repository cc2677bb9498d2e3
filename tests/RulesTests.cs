/*
 * Checks the random helpers directly, without a scene. Each test seeds UnityEngine.Random and
 * compares counts over 20000 draws with the weights, within a tolerance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The draws that the slot and the roulettes rest on; they need no scene.</summary>
public class RulesTests {
	/// <summary>
	/// Counts are shifted by one so a draw of -1 lands in slot 0. With weights 30, 100, 200 and
	/// 200, that slot gets 1000 − 530 per mille.
	/// </summary>
	static int[] Counts (int[] weights, int draws) {
		var counts = new int[weights.Length + 1];
		for (int i = 0; i < draws; i++) {
			int index = Prob.GetRandomIndex(weights);
			counts[index + 1]++;
		}
		return counts;
	}

	[Fact]
	public void ProbDrawsPerMilleBandsAndMinusOnePastTheirSum () {
		UnityEngine.Random.InitState(1);
		int[] counts = Counts(new[] { 30, 100, 200, 200 }, 20000);
		// counts[0] is -1: the callers' WIN100 or None, 470 in 1000.
		double[] expected = { 0.47, 0.03, 0.10, 0.20, 0.20 };
		for (int i = 0; i < counts.Length; i++) Assert.InRange(counts[i] / 20000.0, expected[i] - 0.015, expected[i] + 0.015);
		// A single weight of 1000 always draws index 0, and all-zero weights always draw -1.
		Assert.Equal(20000, Counts(new[] { 1000 }, 20000)[1]);
		Assert.Equal(20000, Counts(new[] { 0, 0 }, 20000)[0]);
	}

	[Fact]
	public void RandomBoolKeepsItsPercent () {
		UnityEngine.Random.InitState(2);
		int hits = Enumerable.Range(0, 20000).Count(i => MyRandom.RandomBool(20));
		Assert.InRange(hits / 20000.0, 0.185, 0.215);
		Assert.DoesNotContain(true, Enumerable.Range(0, 1000).Select(i => MyRandom.RandomBool(0)));
		Assert.DoesNotContain(false, Enumerable.Range(0, 1000).Select(i => MyRandom.RandomBool(100)));
	}

	[Fact]
	public void SelectFromDictFollowsTheWeights () {
		UnityEngine.Random.InitState(3);
		var weights = new Dictionary<string, float> { { "a", 1f }, { "b", 3f } };
		int b = Enumerable.Range(0, 20000).Count(i => MyRandom.SelectFromDict(weights) == "b");
		Assert.InRange(b / 20000.0, 0.735, 0.765);
	}

	[Fact]
	public void ShuffleReturnsAShuffledCopyAndLeavesTheInput () {
		int[] input = Enumerable.Range(0, 50).ToArray();
		// Shuffle returns a new array: the input keeps its order, while the result differs from it
		// and sorts back to the same values.
		int[] shuffled = input.Shuffle();
		Assert.Equal(Enumerable.Range(0, 50), input);
		Assert.NotEqual(input, shuffled);
		Assert.Equal(input, shuffled.OrderBy(x => x));
	}
}

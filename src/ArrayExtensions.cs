/*
 * Returns a shuffled copy of an array, leaving the input unchanged, by a Fisher–Yates pass that
 * swaps each slot, from the end down, with a random index at or before it.
 */
using UnityEngine;

public static class ArrayExtensions
{
	public static T[] Shuffle<T>(this T[] array)
	{
		var length = array.Length;
		var shuffledArray = new T[length];
		System.Array.Copy(array, shuffledArray, length);
		var randomSource = new System.Random();
		
		for (var n = length; 1 < n; )
		{
			--n;
			var k = randomSource.Next(n + 1);
			var val = shuffledArray[k];
			shuffledArray[k] = shuffledArray[n];
			shuffledArray[n] = val;
		}
		return shuffledArray;
	}
}

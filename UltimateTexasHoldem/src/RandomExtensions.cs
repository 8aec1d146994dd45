/*
 * Shuffles an array in place using the caller's Random.
 */
using System;

namespace UltimateTexasHoldem
{
	internal static class RandomExtensions
	{
		public static void Shuffle<T>(this Random rng, T[] array)
		{
			int n = array.Length;

			//Fisher-Yates algorithm
			while (n > 1)
			{
				// Next gets the old n, so with n = 3 index 2 swaps with 0, 1 or 2.
				int k = rng.Next(n--);
				T temp = array[n];
				array[n] = array[k];
				array[k] = temp;
			}
		}
	}
}

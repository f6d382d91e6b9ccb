/*
 * Holds a generic in-place array shuffle driven by Unity's random generator.
 */
using UnityEngine;

namespace EduUtils.Common
{
	public static class ArrayUtils
	{
		// Shuffles in place (Fisher-Yates).
		public static void randomize<T>(ref T[] array)
		{
			for (int i = array.Length - 1; i > 0; i--)
			{
				// Unity's int Range leaves out its maximum, hence i + 1.
				int j = Random.Range(0, i + 1);
				T temp = array[i];
				array[i] = array[j];
				array[j] = temp;
			}
		}
	}
}

/*
 * Non-generic subclasses fix the element type to ObjectSequence or GameObject, for use as the
 * TArray of a grid. The constructor fills elements with size default values, which is null for
 * these reference types.
 */
using System;
using UnityEngine;
using EduUtils.Visual;

namespace EduUtils.GameUtil
{
	// A serialized row of elements, so arrays of arrays show in the inspector.
	[Serializable]
	public class MultiDimensionalArray<T>
	{
		public T[] elements;

		public MultiDimensionalArray(int size)
		{
			elements = new T[size];
		}

		public T this[int index]
		{
			get { return elements[index]; }
		}
	}

	[Serializable]
	public class MultiDimensionalSpriteArray : MultiDimensionalArray<ObjectSequence>
	{
		public MultiDimensionalSpriteArray(int size) : base(size)
		{
		}
	}

	[Serializable]
	public class MultiDimensionalGameObjectArray : MultiDimensionalArray<GameObject>
	{
		public MultiDimensionalGameObjectArray(int size) : base(size)
		{
		}
	}
}

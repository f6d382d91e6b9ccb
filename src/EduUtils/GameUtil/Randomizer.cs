/*
 * RandomRule keeps a list of blocked numbers, and each draw picks uniformly among the numbers of
 * [min, max] not in it, then blocks that pick. Randomizer wraps one rule and, once every number is
 * used, either throws or clears the blocks, depending on autoReset. Blocking a number outside the
 * range leaves the pool unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Random = UnityEngine.Random;

namespace EduUtils.GameUtil
{
	// The numbers of [min, max] not yet drawn or blocked.
	public class RandomRule
	{
		public readonly int min;
		public readonly int max;
		List<int> _blocked = new List<int>();
		int _lastBlock;

		public RandomRule(int min, int max)
		{
			this.min = min;
			this.max = max;
		}

		List<int> numbersLeft()
		{
			List<int> left = new List<int>();
			// The pool is rebuilt on every call, scanning the whole range against the block list.
			for (int i = min; i <= max; i++)
			{
				if (!_blocked.Contains(i))
					left.Add(i);
			}
			return left;
		}

		public bool hasNumbersLeft()
		{
			return numbersLeft().Count > 0;
		}

		public void Reset()
		{
			_blocked.Clear();
		}

		public void addBlock(int number)
		{
			_blocked.Add(number);
			_lastBlock = number;
		}

		// The number most recently drawn or blocked.
		public int getLastBlock()
		{
			return _lastBlock;
		}

		internal int draw()
		{
			List<int> left = numbersLeft();
			// Example: with min 1, max 3 and 2 blocked, left is [1, 3]; Range(0, 2) returns index
			// 0 or 1, giving 1 or 3.
			int number = left[Random.Range(0, left.Count)];
			addBlock(number);
			return number;
		}
	}

	// Draws whole numbers of [min, max] without repeat.
	public class Randomizer
	{
		public RandomRule randomRule;
		bool _autoReset;

		public Randomizer(int min, int max, bool autoReset = false)
		{
			randomRule = new RandomRule(min, max);
			_autoReset = autoReset;
		}

		// One number per index of the collection.
		public Randomizer(ICollection collection, bool autoReset = false) : this(0, collection.Count - 1, autoReset)
		{
		}

		public int getRandom(bool ignoreRule = false)
		{
			if (ignoreRule)
				return Random.Range(randomRule.min, randomRule.max + 1);
			if (!randomRule.hasNumbersLeft())
			{
				if (!_autoReset)
					throw new InvalidOperationException("Randomizer has no numbers left");
				randomRule.Reset();
			}
			return randomRule.draw();
		}
	}
}

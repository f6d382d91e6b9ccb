/*
 * Holds a grid of components as an array of column wrappers, indexed this[x][y]. It can enumerate
 * every cell column by column, find the cell of a given component, and list the in-bounds four-way
 * neighbours of a point. Columns may differ in length, so each bounds check reads that column's
 * own length.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace EduUtils.GameUtil
{
	public struct GridPoint
	{
		public int x;
		public int y;

		public GridPoint(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}

	// A grid of T held as columns: this[x][y].
	public class GridRepGenereic<T, TArray> : MonoBehaviour, IEnumerable<T> where T : Component where TArray : MultiDimensionalArray<T>
	{
		public TArray[] columns;

		public TArray this[int x]
		{
			get { return columns[x]; }
		}

		public IEnumerator<T> GetEnumerator()
		{
			foreach (TArray column in columns)
			{
				foreach (T element in column.elements)
					yield return element;
			}
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public GridPoint getPositionOfDirectChild(T child)
		{
			for (int x = 0; x < columns.Length; x++)
			{
				// Array.IndexOf compares with Equals and returns the first match. For a component
				// stored twice, the lowest x and then the lowest y wins.
				int y = Array.IndexOf(columns[x].elements, child);
				if (y != -1)
					return new GridPoint(x, y);
			}
			throw new ArgumentException(child + " is not in the grid");
		}

		// The up, down, left and right points that lie inside the grid.
		public GridPoint[] getNeighbors(GridPoint point)
		{
			List<GridPoint> neighbors = new List<GridPoint>();
			// Example: for (0,0) in a 3 x 3 grid, (0,-1) and (-1,0) fail the check, leaving (0,1)
			// and (1,0) in that order.
			foreach (GridPoint p in new[] { new GridPoint(point.x, point.y + 1), new GridPoint(point.x, point.y - 1),
				new GridPoint(point.x - 1, point.y), new GridPoint(point.x + 1, point.y) })
			{
				if (p.x >= 0 && p.x < columns.Length && p.y >= 0 && p.y < columns[p.x].elements.Length)
					neighbors.Add(p);
			}
			return neighbors.ToArray();
		}
	}
}

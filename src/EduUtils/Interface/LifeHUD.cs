using UnityEngine;

namespace EduUtils.Interface
{
	// One active child per life.
	public class LifeHUD : MonoBehaviour
	{
		// Hides the last life shown and returns how many are left.
		public int decreaseLifes()
		{
			int left = 0;
			Transform last = null;
			foreach (Transform life in transform)
			{
				if (life.gameObject.activeSelf)
				{
					left++;
					last = life;
				}
			}
			if (last == null)
				return 0;
			last.gameObject.SetActive(false);
			return left - 1;
		}
	}
}

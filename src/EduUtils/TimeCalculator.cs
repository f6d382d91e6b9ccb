using UnityEngine;

namespace EduUtils
{
	// Time to cover a distance at the speed distance / time.
	public class TimeCalculator
	{
		float _speed;

		public TimeCalculator(float distance, float time)
		{
			_speed = distance / time;
		}

		public float calcTime(Vector3 a, Vector3 b)
		{
			return Vector3.Distance(a, b) / _speed;
		}
	}
}

using UnityEngine;

namespace EduUtils.Visual
{
	// Rotation about z, in degrees.
	public static class TransformExtensions
	{
		public static void set2DRotation(this Transform t, float degrees)
		{
			t.localEulerAngles = new Vector3(0, 0, degrees);
		}

		public static float get2DRotation(this Transform t)
		{
			return t.localEulerAngles.z;
		}

		// Turns the local x axis toward the target.
		public static void LookAt2D(this Transform t, Transform target)
		{
			Vector3 d = target.position - t.position;
			t.rotation = Quaternion.Euler(0, 0, (float)(System.Math.Atan2(d.y, d.x) * 180 / System.Math.PI));
		}
	}
}

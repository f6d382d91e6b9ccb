using UnityEngine;

namespace EduUtils.Visual
{
	// Puts its object back where it was when it woke.
	public class ObjectResetter : MonoBehaviour
	{
		Vector3 _position;
		Quaternion _rotation;
		Vector3 _scale;

		void Awake()
		{
			_position = transform.localPosition;
			_rotation = transform.localRotation;
			_scale = transform.localScale;
		}

		public void DoReset()
		{
			transform.localPosition = _position;
			transform.localRotation = _rotation;
			transform.localScale = _scale;
		}
	}
}

using UnityEngine;

namespace EduUtils.Visual
{
	// Holds the main camera; made on first use on its own object.
	public class EDUCam : MonoBehaviour
	{
		static EDUCam _instance;

		public Camera attachedCamera;

		public static EDUCam Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new GameObject("EDUCam").AddComponent<EDUCam>();
					_instance.attachedCamera = Camera.main;
				}
				return _instance;
			}
		}
	}
}

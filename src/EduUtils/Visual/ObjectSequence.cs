using UnityEngine;

namespace EduUtils.Visual
{
	// Shows exactly one of its direct children. Everything is read from the transform's children,
	// with no Awake or Update, because subclasses (PipeElement) declare their own.
	public class ObjectSequence : MonoBehaviour
	{
		[SerializeField]
		uint _currentChildIndex;

		public GameObject[] children
		{
			get
			{
				GameObject[] result = new GameObject[transform.childCount];
				for (int i = 0; i < result.Length; i++)
					result[i] = transform.GetChild(i).gameObject;
				return result;
			}
		}

		// One component per child, named as the child: its Transform.
		public Component[] SavedComponents
		{
			get
			{
				Component[] result = new Component[transform.childCount];
				for (int i = 0; i < result.Length; i++)
					result[i] = transform.GetChild(i);
				return result;
			}
		}

		public uint CurrentChildIndex
		{
			get { return _currentChildIndex; }
		}

		public GameObject CurrentChild
		{
			get { return transform.GetChild((int)_currentChildIndex).gameObject; }
		}

		public void setCurrentChildIndex(int index)
		{
			setCurrentChildIndex((uint)index);
		}

		public void setCurrentChildIndex(uint index)
		{
			_currentChildIndex = index;
			for (int i = 0; i < transform.childCount; i++)
				transform.GetChild(i).gameObject.SetActive(i == index);
		}

		public void setRandomCurrentChildIndex()
		{
			setCurrentChildIndex(Random.Range(0, transform.childCount));
		}

		public T GetSavedComponentAt<T>(int index) where T : Component
		{
			return SavedComponents[index].GetComponent<T>();
		}

		public T GetCurrentSavedComponent<T>() where T : Component
		{
			return GetSavedComponentAt<T>((int)_currentChildIndex);
		}
	}
}

using UnityEngine;

namespace EduUtils.Visual
{
	// A two-digit number: numbers[0] the tens, hidden below 10, numbers[1] the units.
	public class ObjectSequenceNumberDisplay : MonoBehaviour
	{
		public ObjectSequence[] numbers;

		public int currentNumber { get; private set; }

		public void setNumber(int number)
		{
			currentNumber = number;
			numbers[0].gameObject.SetActive(number >= 10);
			numbers[0].setCurrentChildIndex(number / 10);
			numbers[1].setCurrentChildIndex(number % 10);
		}
	}
}

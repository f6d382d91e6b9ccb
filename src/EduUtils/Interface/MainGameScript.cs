using UnityEngine;
using EduUtils.Events;

namespace EduUtils.Interface
{
	// Base of every mini-game.
	public class MainGameScript : MonoBehaviour
	{
		// Ends the game: 1 won, 0 lost.
		protected void die(int result)
		{
			Debug.Log(result == 1 ? "Game over: won" : "Game over: lost");
			MouseEventProccessor.Instance.captureEvents = false;
		}
	}
}

/*
 * Holds only a chapter page index set in the inspector; it has no behaviour.
 */
using UnityEngine;

public class ContentButton : MonoBehaviour
{
	public int chapterPageIndex;
}

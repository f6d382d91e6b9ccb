/*
 * Swaps the renderer's sprite to blueLetterColored while the pointer is over this object, and
 * restores the sprite captured in Start when the pointer leaves.
 */
using UnityEngine;
using EduUtils.Events;
using EduUtils.Visual;
using EduUtils.GameUtil;

public class ChangeSpriteOnMouseOver : MonoBehaviour
{
	public SpriteRenderer thisSpriteRenderer;
	public Sprite blueLetterColored;
	private Sprite originalSprite;
    // Start is called before the first frame update
    void Start()
    {
    	originalSprite=thisSpriteRenderer.sprite;
    }

	void OnMouseEnter()
	{
		thisSpriteRenderer.sprite=blueLetterColored;
	}

	void OnMouseExit()
	{
		thisSpriteRenderer.sprite=originalSprite;
	}
}

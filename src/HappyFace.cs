/*
 * Switches a SpriteRenderer between a set happy sprite and the sprite it showed when Refresh last
 * ran, and sets its sorting order. Refresh must run first.
 */
using DG.Tweening;
using UnityEngine;

public class HappyFace : MonoBehaviour
{

    public Sprite happyFaceSprite;
    private SpriteRenderer happyFaceRenderer;
    private Sprite originalFaceSprite;
    
    // Start is called before the first frame update
    void Start()
    {
        Refresh();
    }

    public void DoHappyFace()
    {
        happyFaceRenderer.sprite = happyFaceSprite;
    }

    public void DoOriginalFace()
    {
        happyFaceRenderer.sprite = originalFaceSprite;
    }

    public void Refresh()
    {
        happyFaceRenderer = GetComponent<SpriteRenderer>();
        // The sprite shown right now becomes the one DoOriginalFace restores. Calling Refresh
        // after DoHappyFace would therefore capture the happy sprite.
        originalFaceSprite = happyFaceRenderer.sprite;
    }

    public void ChangeSortingOrder(int newSortingOrder)
    {
        happyFaceRenderer.sortingOrder = newSortingOrder;
    }

}

/*
 * Data holder for a sprite renderer and two sprites, with no behaviour.
 */
using UnityEngine;

public class LetterScript : MonoBehaviour {
    public SpriteRenderer spriteRenderer;
    public Sprite whiteLetter;
    public Sprite blueLetter;
}

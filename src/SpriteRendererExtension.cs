/*
 * Extension that sets one colour on a renderer's object and on every SpriteRenderer below it,
 * inactive ones included.
 */
using UnityEngine;

public static class SpriteRendererExtension
{
    public static void SetColorWithChildren(this SpriteRenderer sRenderer, Color c)
    {
        SpriteRenderer[] sRenderers = sRenderer.gameObject.GetComponentsInChildren<SpriteRenderer>(true);

        foreach (SpriteRenderer sr in sRenderers)
        {
            sr.color = c;
        }
    }
}

/*
 * Builds a cover object at runtime with a sprite scaled to the main orthographic camera's view.
 * The cover starts as opaque black only for VISIBLE and is transparent otherwise. FadeInOut runs a
 * coroutine that fades alpha to 1, raises VISIBLE then NO_CHANGE, holds, raises OUT, fades to 0
 * and raises INVISIBLE. The object stays in place afterwards. FadeTo interpolates linearly from
 * whatever alpha the renderer has at that moment.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace EduUtils.Visual.FadeScreen
{
    public enum FadeState { VISIBLE, INVISIBLE, NO_CHANGE, OUT }

    /// <summary>
    /// A black full-screen cover that fades in and out on its sorting layer.
    /// </summary>
    public class FadeScreen : MonoBehaviour
    {
        public event UnityAction<FadeScreen, FadeState> FadeEvent;

        SpriteRenderer _renderer;

        public static FadeScreen CreateFadeScreen(FadeState state, string sortingLayer)
        {
            GameObject cover = new GameObject("FadeScreen");
            SpriteRenderer sr = cover.AddComponent<SpriteRenderer>();
            // A 1 x 1 unit blank sprite, scaled to the camera view.
            sr.sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), new Vector2(.5f, .5f), 4);
            sr.sortingLayerName = sortingLayer;
            sr.color = new Color(0, 0, 0, state == FadeState.VISIBLE ? 1 : 0);

            Camera cam = Camera.main;
            float height = cam.orthographicSize * 2;
            // Only x and y are taken from the camera, and only once, so a camera that moves later
            // leaves the cover behind.
            cover.transform.position = new Vector3(cam.transform.position.x, cam.transform.position.y, 0);
            // Width is height times the screen aspect. With orthographicSize 5 on a 1920 x 1080
            // screen, the cover is 17.78 by 10 units.
            cover.transform.localScale = new Vector3(height * Screen.width / Screen.height, height, 1);

            FadeScreen screen = cover.AddComponent<FadeScreen>();
            screen._renderer = sr;
            return screen;
        }

        public void FadeInOut(float fadeTime, float holdTime = 0.5f)
        {
            StartCoroutine(DoFadeInOut(fadeTime, holdTime));
        }

        IEnumerator DoFadeInOut(float fadeTime, float holdTime)
        {
            yield return FadeTo(1, fadeTime);
            FadeEvent?.Invoke(this, FadeState.VISIBLE);
            // NO_CHANGE follows VISIBLE in the same frame, before the hold starts.
            FadeEvent?.Invoke(this, FadeState.NO_CHANGE);
            yield return new WaitForSeconds(holdTime);
            FadeEvent?.Invoke(this, FadeState.OUT);
            yield return FadeTo(0, fadeTime);
            FadeEvent?.Invoke(this, FadeState.INVISIBLE);
        }

        IEnumerator FadeTo(float alpha, float time)
        {
            Color c = _renderer.color;
            float from = c.a;
            // A time of 0 or less skips the loop and sets the target alpha at once. The loop ends
            // with t just short of time, so the final alpha is set exactly after it.
            for (float t = 0; t < time; t += Time.deltaTime)
            {
                c.a = from + (alpha - from) * t / time;
                _renderer.color = c;
                yield return null;
            }
            c.a = alpha;
            _renderer.color = c;
        }
    }
}

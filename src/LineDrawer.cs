/*
 * Draws a polyline one segment at a time. Each pair of consecutive points gets its own child
 * LineRenderer, and its end point is tweened from the start to the target over half a second. The
 * next segment only starts once that tween completes. Each name is accepted once per instance, and
 * when the last segment finishes, OnLineDrawComplete reports this drawer and that name.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class LineDrawer : MonoBehaviour
{
    /// <summary>
    /// Holds every name that has been passed in so far. It is never cleared, so a repeated name is
    /// refused for the lifetime of this component.
    /// </summary>
    private List<string> usedNames = new List<string>();

    public Material lineMaterial;
    public int positionCount = 2;
    public float widthMultiplier = 0.5f;
    public Color startColor = Color.green;
    public Color endColor = Color.green;
    public int numCapVertices = 10;
    public string sortingLayerName = "foreground4";

    public event UnityAction<LineDrawer, string> OnLineDrawComplete;

    public void DrawLineAnimated(Vector3[] points, string name, Material material = null)
    {
        if (usedNames.Contains(name))
        {
            Debug.LogError($"Line with name: {name} allready exists!");
            return;
        }
        usedNames.Add(name);

        // A material passed in replaces lineMaterial for this draw and for every later draw that
        // passes none.
        if (material != null)
        {
            lineMaterial = material;
        }

        StartCoroutine(DrawLine(points, name));
    }

    IEnumerator DrawLine(Vector3[] points, string name)
    {
        Debug.Log("Start drawing lines!");

        // Starting at 1 pairs each point with the one before it, so 4 points give 3 segments. With
        // fewer than 2 points nothing is drawn and the event fires straight away.
        for (int i = 1; i < points.Length; i++)
        {
            GameObject newLine = new GameObject(string.Format("Line{0}", i));
            newLine.transform.SetParent(gameObject.transform);

            var newPoints = new[] { points[i - 1], points[i] };

            LineRenderer lineRenderer = newLine.AddComponent<LineRenderer>();
            lineRenderer.positionCount = 2;
            lineRenderer.widthMultiplier = widthMultiplier;
            lineRenderer.startColor = startColor;
            lineRenderer.endColor = endColor;
            lineRenderer.numCapVertices = numCapVertices;
            lineRenderer.material = lineMaterial;
            lineRenderer.sortingLayerName = sortingLayerName;
            lineRenderer.sortingOrder = 5;

            // Both ends start at the first point, so the segment first appears with zero length
            // and then grows toward its end.
            lineRenderer.SetPosition(0, newPoints[0]);
            lineRenderer.SetPosition(1, newPoints[0]);

            // Yielding on completion keeps the segments in order, so a 4-point line takes about
            // 1.5 s.
            yield return DOTween.To(() => lineRenderer.GetPosition(1), x => lineRenderer.SetPosition(1, x), newPoints[1],0.5f)
                .SetEase(Ease.Linear)
                .Play()
                .WaitForCompletion();

        }

        OnLineDrawComplete?.Invoke(this, name);
    }
}

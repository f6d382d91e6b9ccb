/*
 * Describes one pipe shape as pairs of opening colliders, where each pair is a passage through the
 * pipe. Path tracing asks getColision which opening touches a given collider, then asks
 * getExitCollider for the other opening of that same pair.
 */
using UnityEngine;

public class Pipe : MonoBehaviour
{
    [System.Serializable]
    public struct ColliderPair
    {
        public BoxCollider2D col1;
        public BoxCollider2D col2;
    }

    public ColliderPair[] colliders;

    public PipeElement parentElement
    {
        get
        {
            return transform.parent.GetComponent<PipeElement>();
        }
    }

    /// <summary>
    /// Returns the partner of entrance within its pair, or null when entrance belongs to no pair.
    /// An end pipe always returns the first pair's col1, whatever the entrance.
    /// </summary>
    public BoxCollider2D getExitCollider(BoxCollider2D entrance, bool isEndPipe = false)
    {
        if(isEndPipe)
        {
            return colliders[0].col1;
        }

        foreach(ColliderPair c in colliders)
        {
            if (c.col1 == entrance)
            {
                return c.col2;
            }
            else if(c.col2 == entrance)
            {
                return c.col1;
            }
        }

        return null;
    }

    /// <summary>
    /// Checks openings in pair order, col1 before col2, and returns the first one whose bounds
    /// overlap coll. Unset openings are skipped, and null means nothing overlaps.
    /// </summary>
    public PipePathCollision getColision(BoxCollider2D coll)
    {
        foreach (ColliderPair c in colliders)
        {
            if (c.col1 != null)
            {
                if (c.col1.bounds.Intersects(coll.bounds))
                {
                    return new PipePathCollision(c.col1, this);
                }
            }

            if (c.col2 != null)
            {
                if (c.col2.bounds.Intersects(coll.bounds))
                {
                    return new PipePathCollision(c.col2, this);
                }
            }
        }

        return null;
    }
}

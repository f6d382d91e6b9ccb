// Stand-in for the Unity engine (not rebuilt here): 2D box colliders with world-space bounds, point
// queries; the trigger and mouse-over messages are sent by the frame loop (EngineHost).
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        public Vector2 offset;

        /// <summary>
        /// The axis-aligned box around the collider's four corners in world space.
        /// </summary>
        public override Bounds bounds
        {
            get
            {
                Vector3 min = new Vector3(float.MaxValue, float.MaxValue), max = new Vector3(float.MinValue, float.MinValue);
                for (int i = 0; i < 4; i++)
                {
                    Vector3 corner = transform.TransformPoint(new Vector3(offset.x + size.x * (i % 2 - .5f), offset.y + size.y * (i / 2 - .5f)));
                    min = Vector3.Min(min, corner);
                    max = Vector3.Max(max, corner);
                }
                Vector3 center = (min + max) / 2;
                return new Bounds(new Vector3(center.x, center.y, transform.position.z), new Vector3(max.x - min.x, max.y - min.y));
            }
        }
    }

    public static class Physics2D
    {
        public static Collider2D[] OverlapPointAll(Vector2 point) => EngineHost.OverlapPointAll(point);

        /// <summary>
        /// Bounds are always derived from the current transforms, so there is nothing to sync.
        /// </summary>
        public static void SyncTransforms() { }
    }
}

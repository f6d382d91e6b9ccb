// Stand-in for the Unity engine (not rebuilt here): nothing is drawn; renderers, sprites, textures,
// materials, line renderers and gizmos keep their values only. Sprite bounds use 100 pixels a unit.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public Material material;
        public string sortingLayerName = "Default";
        public int sortingOrder;
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public Vector2 size = new Vector2(1, 1);

        public override Bounds bounds
        {
            get
            {
                if (sprite is null)
                {
                    return base.bounds;
                }
                // Rotation is ignored here; Unity's bounds enclose the rotated sprite.
                Vector3 size = Vector3.Scale(new Vector3(sprite.rect.width, sprite.rect.height) / sprite.pixelsPerUnit, transform.lossyScale);
                Vector3 pivotOffset = new Vector3((.5f - sprite.pivot.x) * size.x, (.5f - sprite.pivot.y) * size.y);
                return new Bounds(transform.position + pivotOffset, new Vector3(System.Math.Abs(size.x), System.Math.Abs(size.y)));
            }
        }
    }

    public class Sprite : Object
    {
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        /// <summary>
        /// pivot is normalized: (.5, .5) is the centre. As in the engine, a rect outside the texture
        /// logs an error and gives no sprite.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100)
        {
            if (rect.x < 0 || rect.y < 0 || rect.x + rect.width > texture.width || rect.y + rect.height > texture.height)
            {
                Debug.LogError("Could not create sprite: the rect lies outside texture '" + texture.name + "' of " + texture.width + " x " + texture.height);
                return null;
            }
            return new Sprite { rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public class Texture2D : Object
    {
        public int width { get; }
        public int height { get; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Material : Object
    {
    }

    public class LineRenderer : Renderer
    {
        readonly List<Vector3> positions = new List<Vector3>();
        public float widthMultiplier = 1;
        public Color startColor = Color.white, endColor = Color.white;
        public int numCapVertices;

        public int positionCount
        {
            get { return positions.Count; }
            set
            {
                while (positions.Count < value) positions.Add(Vector3.zero);
                positions.RemoveRange(value, positions.Count - value);
            }
        }

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
    }
}

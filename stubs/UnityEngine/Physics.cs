// Stand-in for Unity's 2D physics queries: gravity, the circle and box colliders the game's
// scenes use, OverlapCircle filtered by layer mask, and the project's named layers.
using System.Linq;

namespace UnityEngine
{
    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);

        public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask) =>
            GameObject.Active().Where(g => (layerMask & (1 << g.layer)) != 0)
                .SelectMany(g => g.components).OfType<Collider2D>()
                .FirstOrDefault(c => c.enabled && c.Overlaps(point - (Vector2)c.transform.position - c.offset, radius));
    }

    public abstract class Collider2D : Behaviour
    {
        public Vector2 offset;

        /// <summary>Whether a circle at <paramref name="p"/>, relative to the collider's centre, touches it.</summary>
        internal abstract bool Overlaps(Vector2 p, float radius);
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override bool Overlaps(Vector2 p, float r) => p.x * p.x + p.y * p.y <= (radius + r) * (radius + r);
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1f, 1f);

        internal override bool Overlaps(Vector2 p, float r)
        {
            var dx = Mathf.Max(Mathf.Abs(p.x) - size.x / 2f, 0f);
            var dy = Mathf.Max(Mathf.Abs(p.y) - size.y / 2f, 0f);
            return dx * dx + dy * dy <= r * r;
        }
    }

    public static class LayerMask
    {
        static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Level", "Characters", "CurrentCharacter" };

        public static int NameToLayer(string layerName) => System.Array.IndexOf(layers, layerName);
    }
}

// Stand-in for the engine's 2D physics: box colliders and the point query that the game makes.
using System.Linq;

namespace UnityEngine
{
    public class Collider2D : MonoBehaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Holds(Vector2 point)
        {
            Vector3 centre = transform.position;
            return isActiveAndEnabled && System.Math.Abs(point.x - centre.x) <= size.x / 2 && System.Math.Abs(point.y - centre.y) <= size.y / 2;
        }
    }

    public static class Physics2D
    {
        /// <summary>The front-most (least z) active box that holds the point, on a layer in the mask.</summary>
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            return Object.FindObjectsOfType<BoxCollider2D>().Where(c => (layerMask & 1 << c.gameObject.layer) != 0 && c.Holds(point))
                .OrderBy(c => c.transform.position.z).FirstOrDefault();
        }
    }
}

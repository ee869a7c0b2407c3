// Stand-in for the Unity engine's physics and navigation (not Unity's code): every active Collider is an
// axis-aligned box of its size centred on its object; a NavMeshAgent drives straight to its destination.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public Vector3 size = Vector3.one;
        public bool isTrigger;

        /// <summary>
        /// Rotation and scale are ignored here, unlike Unity, where a collider's box turns and
        /// scales with its transform.
        /// </summary>
        internal Vector3 min => transform.position - size * 0.5f;
        internal Vector3 max => transform.position + size * 0.5f;

        internal bool Overlaps(Collider other) =>
            min.x < other.max.x && other.min.x < max.x && min.y < other.max.y && other.min.y < max.y && min.z < other.max.z && other.min.z < max.z;
    }

    public class BoxCollider : Collider { }

    public class CharacterController : Collider
    {
        public bool isGrounded { get; private set; }

        /// <summary>Moves by motion, but not down through a solid collider below it.</summary>
        public void Move(Vector3 motion)
        {
            var bottom = min.y;
            var to = transform.position + motion;
            isGrounded = false;
            foreach (var c in FindObjectsOfType<Collider>())
            {
                if (c == this || c.isTrigger || c.max.y > bottom + 1e-4f || c.max.y <= to.y - size.y / 2) continue;
                if (Math.Abs(to.x - c.transform.position.x) * 2 < size.x + c.size.x && Math.Abs(to.z - c.transform.position.z) * 2 < size.z + c.size.z)
                {
                    to.y = c.max.y + size.y / 2;
                    isGrounded = true;
                }
            }
            transform.position = to;
        }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            // The direction is kept as given, unlike Unity, which normalises it, so Raycast here
            // measures maxDistance in multiples of this vector.
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public static class Physics
    {
        /// <summary>The nearest box along the ray within maxDistance on a layer in layerMask.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            foreach (var c in Object.FindObjectsOfType<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0))
            {
                // A ray that starts inside a box hits that box at the ray's origin here, unlike
                // Unity, which misses such colliders.
                float near = 0f, far = maxDistance;
                for (int a = 0; a < 3; a++)
                {
                    float o = ray.origin[a], d = ray.direction[a], lo = c.min[a], hi = c.max[a];
                    if (d == 0f)
                    {
                        if (o < lo || o > hi) near = float.MaxValue;
                        continue;
                    }
                    near = Math.Max(near, Math.Min((lo - o) / d, (hi - o) / d));
                    far = Math.Min(far, Math.Max((lo - o) / d, (hi - o) / d));
                }
                if (near > far) continue;
                hitInfo = new RaycastHit { point = ray.origin + ray.direction * near, collider = c };
                maxDistance = near;
            }
            return hitInfo.collider != null;
        }

        /// <summary>The boxes that reach into the sphere.</summary>
        public static Collider[] OverlapSphere(Vector3 position, float radius) => Object.FindObjectsOfType<Collider>().Where(c =>
            Vector3.Distance(position, new Vector3(Math.Clamp(position.x, c.min.x, c.max.x), Math.Clamp(position.y, c.min.y, c.max.y), Math.Clamp(position.z, c.min.z, c.max.z))) <= radius).ToArray();
    }

    /// <summary>In UnityEngine, as the game's scripts name it. Each frame it moves straight towards its destination.</summary>
    public class NavMeshAgent : MonoBehaviour
    {
        public float speed = 3.5f;
        public Vector3 destination { get; private set; }
        bool hasDestination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            // Always returns true here, while Unity's agent can return false.
            return hasDestination = true;
        }

        void Update()
        {
            if (hasDestination) transform.position = Vector3.MoveTowards(transform.position, destination, speed * Time.deltaTime);
        }
    }
}

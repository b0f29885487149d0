// Stand-in for the Unity engine's camera and physics: Camera (an orthographic mapping between screen and world),
// Ray, RaycastHit, Physics.Raycast (hits the object the host put under the pointer this frame, see
// EngineHost.PointerDown), Collider and BoxCollider, which only hold their state, and Rigidbody, which falls under
// gravity each frame while its object is active.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        float HalfHeight
        {
            get { return orthographicSize; }
        }

        float HalfWidth
        {
            get { return orthographicSize * Screen.width / Screen.height; }
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(position), transform.forward);
        }

        /// <summary>
        /// The mapping is always orthographic here, with no perspective projection of the kind a
        /// Unity perspective camera uses.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float x = (position.x / Screen.width - 0.5f) * 2f * HalfWidth;
            float y = (position.y / Screen.height - 0.5f) * 2f * HalfHeight;
            return transform.position + transform.rotation * new Vector3(x, y, position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / (2f * HalfWidth) + 0.5f) * Screen.width, (local.y / (2f * HalfHeight) + 0.5f) * Screen.height, local.z);
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 origin { get; }

        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        /// <summary>
        /// The ray's origin and direction are not used, unlike Unity, which tests them against the
        /// colliders in the scene.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            GameObject under = Input.under;
            if (under == null || !under.activeInHierarchy)
            {
                return false;
            }
            foreach (Collider c in under.GetComponents<Collider>())
            {
                if (c.enabled)
                {
                    hitInfo.collider = c;
                    return true;
                }
            }
            return false;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
    }

    public class Rigidbody : Component
    {
        static readonly Vector3 gravity = new Vector3(0f, -9.81f, 0f);

        public Vector3 velocity { get; set; }

        internal void Fall(float seconds)
        {
            velocity += gravity * seconds;
            transform.position += velocity * seconds;
        }
    }
}

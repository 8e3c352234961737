// Stand-in for the Unity engine (UnityEngine): cameras, box colliders, ray casts and rigid bodies.
// Unity itself cannot run here; this is a plain replacement with the geometry the scripts need.
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public bool orthographic = true;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;

        public float aspect => (float)Screen.width / Screen.height;
        public float pixelHeight => Screen.height;

        // The enabled camera tagged MainCamera.
        public static Camera main => Host.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
        public static Camera mainCamera => main;

        float HalfHeight(float distance) =>
            orthographic ? orthographicSize : distance * Mathf.Sin(fieldOfView * Mathf.Deg2Rad / 2) / Mathf.Cos(fieldOfView * Mathf.Deg2Rad / 2);

        // Screen x, y in pixels and z in world units in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = HalfHeight(p.z);
            Vector3 local = new Vector3((2 * p.x / Screen.width - 1) * h * aspect, (2 * p.y / Screen.height - 1) * h, p.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            float h = HalfHeight(local.z);
            return new Vector3((local.x / (h * aspect) + 1) / 2 * Screen.width, (local.y / h + 1) / 2 * Screen.height, local.z);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.forward : near - transform.position);
        }

        public override string Describe() => orthographic ? "orthographic size " + orthographicSize.ToString("F2") : "perspective";
    }

    public class Collider : Component
    {
        public bool enabled = true;

        /// <summary>
        /// Every collider other than a box never reports a hit in this stub, whereas Unity casts
        /// against each collider shape.
        /// </summary>
        public virtual bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            return false;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        // The ray is taken into the box's own space (position, rotation, scale) and cut by its
        // three slabs. A ray that starts inside the box does not hit it.
        public override bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            Vector3 o = transform.InverseTransformPoint(ray.origin);
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            float[] oc = { o.x, o.y, o.z }, dc = { d.x, d.y, d.z };
            float[] lo = { center.x - size.x / 2, center.y - size.y / 2, center.z - size.z / 2 };
            float[] hi = { center.x + size.x / 2, center.y + size.y / 2, center.z + size.z / 2 };
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(dc[i]) < 1e-9f)
                {
                    if (oc[i] < lo[i] - 1e-5f || oc[i] > hi[i] + 1e-5f) return false;
                    continue;
                }
                float t1 = (lo[i] - oc[i]) / dc[i], t2 = (hi[i] - oc[i]) / dc[i];
                near = Mathf.Max(near, Mathf.Min(t1, t2));
                far = Mathf.Min(far, Mathf.Max(t1, t2));
            }
            if (near > far + 1e-5f || near < 0 || near > distance) return false;
            hitInfo.point = ray.GetPoint(near);
            hitInfo.distance = near;
            hitInfo.collider = this;
            return true;
        }

        public override string Describe() => "collider centre " + center + " size " + size;
    }

    public static class Physics
    {
        const int IgnoreRaycastLayer = 2;
        const int DefaultRaycastLayers = ~(1 << IgnoreRaycastLayer);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) =>
            Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) =>
            Raycast(ray, out hitInfo, distance, DefaultRaycastLayers);

        // The nearest hit among the enabled colliders of active objects in the mask's layers.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask) =>
            Cast(ray, out hitInfo, distance, layerMask, null);

        static bool Cast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask, Transform ignore)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (GameObject go in Host.objects.ToArray())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                if (ignore != null && go.transform.root == ignore) continue;
                foreach (Collider c in go.GetComponents<Collider>())
                {
                    if (c.enabled && c.Raycast(ray, out RaycastHit hit, distance) && (!found || hit.distance < hitInfo.distance))
                    {
                        hitInfo = hit;
                        found = true;
                    }
                }
            }
            return found;
        }

        // One fixed step for every body: it moves by its velocity, and a step that crosses a
        // collider stops at it and tells both objects.
        internal static void Step()
        {
            foreach (Rigidbody body in Host.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Rigidbody>())
                .Where(b => b != null).ToArray())
            {
                Vector3 move = body.velocity * Time.fixedDeltaTime;
                if (move == Vector3.zero) continue;
                Transform t = body.transform;
                if (Cast(new Ray(t.position, move), out RaycastHit hit, move.magnitude, DefaultRaycastLayers, t.root))
                {
                    t.position = hit.point;
                    body.velocity = Vector3.zero;
                    body.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = hit.collider }, SendMessageOptions.DontRequireReceiver);
                    hit.collider.gameObject.SendMessage("OnCollisionEnter", new Collision { collider = t.GetComponent<Collider>() }, SendMessageOptions.DontRequireReceiver);
                }
                else
                {
                    t.position += move;
                }
            }
        }
    }

    public enum ForceMode { VelocityChange }

    public class Rigidbody : Component
    {
        public Vector3 velocity;

        public void AddForce(Vector3 force, ForceMode mode) => velocity += force;

        public override string Describe() => "velocity " + velocity;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject => collider == null ? null : collider.gameObject;
    }
}

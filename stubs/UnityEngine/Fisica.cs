// Stand-in for the Unity engine (not Unity's code): physics is input, not simulation. The host reports
// contacts; the camera looks straight down, screen (x, y) being world (x, z); colliders are circles in x, z.
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        /// <summary>A force over one 0.02 s step on mass 1.</summary>
        public void AddForce(Vector3 force) => velocity = velocity + force * World.Paso;
    }

    public class SphereCollider : Component
    {
        public float radius = 0.5f;
    }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    public class Collision
    {
        public readonly GameObject gameObject;
        public readonly ContactPoint[] contacts;
        public Collision(GameObject otro, Vector3 punto) { gameObject = otro; contacts = new[] { new ContactPoint { point = punto } }; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Rigidbody rigidbody;
        internal GameObject objeto;
    }

    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        public Ray ScreenPointToRay(Vector3 p) => Rayo(p);
        internal static Ray Rayo(Vector3 p) => new Ray(new Vector3(p.x, 1000f, p.y), new Vector3(0, -1, 0));
    }

    public static class Physics
    {
        /// <summary>Hits the highest active object whose circle holds the ray's x, z.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity)
        {
            Vector3 o = ray.origin;
            SphereCollider c = World.Current.Activos<SphereCollider>()
                .Where(s => { Vector3 p = s.transform.position; return (p.x - o.x) * (p.x - o.x) + (p.z - o.z) * (p.z - o.z) <= s.radius * s.radius; })
                .OrderByDescending(s => s.transform.position.y).FirstOrDefault();
            hit = c == null ? new RaycastHit() : new RaycastHit
            {
                point = new Vector3(o.x, c.transform.position.y, o.z),
                rigidbody = c.GetComponent<Rigidbody>(),
                objeto = c.gameObject
            };
            return c != null;
        }
    }
}

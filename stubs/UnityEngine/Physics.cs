// Stand-in for the Unity engine: Physics.Raycast (hits the collider the host's pointer is on), Ray, RaycastHit, Collider family.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider { }

    public static class Physics
    {
        /// <summary>The collider under the host's pointer (set by EngineHost.Touch, cleared once the button is up).</summary>
        internal static Collider s_PointerCollider;

        private static bool Hit(out RaycastHit hit)
        {
            Collider c = s_PointerCollider;
            hit = default(RaycastHit);
            if (c == null || !c.enabled || !c.gameObject.activeInHierarchy) return false;
            hit.collider = c;
            hit.distance = 1f;
            return true;
        }

        /// <summary>
        /// Every overload in this stub ignores the ray, the distance and the layer mask, and
        /// reports a hit at distance 1 on the enabled, active collider under the host's pointer;
        /// Unity casts the ray through the scene.
        /// </summary>
        public static bool Raycast(Ray ray) { return Hit(out RaycastHit h); }
        public static bool Raycast(Ray ray, float maxDistance) { return Hit(out RaycastHit h); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Hit(out hitInfo); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Hit(out hitInfo); }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) { return Hit(out hitInfo); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Hit(out hitInfo); }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) { return Hit(out hitInfo); }

        internal static void EngineReset() { s_PointerCollider = null; }
    }
}

// Stand-in for the Unity engine (not the engine): rays against the active box and mesh colliders,
// the project's layers, and the meshes that the chunks and cursors are made of.
using System;

namespace UnityEngine
{
    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point, normal;
        public float distance;
        public Collider collider;
    }

    public static class LayerMask
    {
        /// <summary>
        /// Layer names come from this fixed table, unlike Unity, which reads them from the
        /// project's layer settings.
        /// </summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Building", "Chunk", "Pan", "rotationpan" };
        public static int NameToLayer(string name) { return Array.IndexOf(names, name); }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            return Raycast(ray, out hit, maxDistance, ~(1 << 2));
        }

        /// <summary>The nearest hit on an active collider of the masked layers; a box that holds
        /// the ray's origin is not hit.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance, int layerMask)
        {
            hit = new RaycastHit();
            bool found = false;
            foreach (GameObject go in Engine.objects)
            {
                if ((layerMask & (1 << go.layer)) == 0 || !go.activeInHierarchy || !go.inScene)
                    continue;
                Transform t = go.transform;
                Vector3 o = t.InverseTransformPoint(ray.origin), d = t.InverseTransformPoint(ray.origin + ray.direction) - o;
                foreach (Component c in go.components)
                {
                    Collider col = c as Collider;
                    float distance;
                    Vector3 normal;
                    if (col != null && col.Cast(o, d, maxDistance, out distance, out normal))
                    {
                        maxDistance = distance;
                        hit = new RaycastHit { point = ray.origin + ray.direction * distance, normal = (t.rotation * normal).normalized, distance = distance, collider = col };
                        found = true;
                    }
                }
            }
            return found;
        }

        /// <summary>Entry distance of a ray into a box, with the normal of the face it enters.</summary>
        internal static bool Box(Vector3 min, Vector3 max, Vector3 o, Vector3 d, out float enter, out float exit, out Vector3 normal)
        {
            enter = float.NegativeInfinity;
            exit = float.PositiveInfinity;
            normal = Vector3.zero;
            float[] mn = { min.x, min.y, min.z }, mx = { max.x, max.y, max.z }, oo = { o.x, o.y, o.z }, dd = { d.x, d.y, d.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dd[i]) < 1e-9f)
                {
                    if (oo[i] < mn[i] || oo[i] > mx[i])
                        return false;
                    continue;
                }
                float a = (mn[i] - oo[i]) / dd[i], b = (mx[i] - oo[i]) / dd[i];
                if (a > b)
                {
                    float s = a;
                    a = b;
                    b = s;
                }
                if (a > enter)
                {
                    enter = a;
                    normal = Vector3.zero;
                    if (i == 0) normal.x = -Math.Sign(dd[i]);
                    if (i == 1) normal.y = -Math.Sign(dd[i]);
                    if (i == 2) normal.z = -Math.Sign(dd[i]);
                }
                exit = Math.Min(exit, b);
            }
            return enter <= exit && exit >= 0;
        }
    }

    public abstract class Collider : Component
    {
        internal abstract bool Cast(Vector3 o, Vector3 d, float maxDistance, out float distance, out Vector3 normal);
    }

    /// <summary>A box in its object's local space.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        internal override bool Cast(Vector3 o, Vector3 d, float maxDistance, out float distance, out Vector3 normal)
        {
            float exit;
            return Physics.Box(center - size * 0.5f, center + size * 0.5f, o, d, out distance, out exit, out normal) && distance >= 0 && distance <= maxDistance;
        }
    }

    /// <summary>The triangles of its mesh, hit from either side; the normal faces the ray.</summary>
    public class MeshCollider : Collider
    {
        /// <summary>
        /// The triangles are read afresh on each cast here, unlike Unity, which keeps the collision
        /// data built when the mesh is assigned and ignores later edits until it is assigned again.
        /// </summary>
        public Mesh sharedMesh;

        internal override bool Cast(Vector3 o, Vector3 d, float maxDistance, out float distance, out Vector3 normal)
        {
            distance = maxDistance;
            normal = Vector3.zero;
            float enter, exit;
            Vector3 boxnormal;
            if (sharedMesh == null || sharedMesh.vertices.Length == 0 || !Physics.Box(sharedMesh.min, sharedMesh.max, o, d, out enter, out exit, out boxnormal) || enter > maxDistance)
                return false;
            Vector3[] v = sharedMesh.vertices;
            int[] tri = sharedMesh.triangles;
            bool found = false;
            for (int i = 0; i + 2 < tri.Length; i += 3)
            {
                Vector3 a = v[tri[i]], e1 = v[tri[i + 1]] - a, e2 = v[tri[i + 2]] - a;
                Vector3 p = Vector3.Cross(d, e2);
                float det = Vector3.Dot(e1, p);
                if (Math.Abs(det) < 1e-12f)
                    continue;
                Vector3 s = o - a;
                float u = Vector3.Dot(s, p) / det;
                if (u < 0 || u > 1)
                    continue;
                Vector3 q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(d, q) / det, t = Vector3.Dot(e2, q) / det;
                if (w < 0 || u + w > 1 || t < 0 || t > distance)
                    continue;
                distance = t;
                normal = Vector3.Cross(e1, e2).normalized;
                // Back faces count as hits here, unlike Unity, where Physics.queriesHitBackfaces
                // is off by default and a ray passes through them.
                if (Vector3.Dot(normal, d) > 0)
                    normal = -normal;
                found = true;
            }
            return found;
        }
    }

    public class Mesh : Object
    {
        Vector3[] verts = new Vector3[0];
        internal Vector3 min, max;
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];

        public Vector3[] vertices
        {
            // The getter hands out the stored array itself, unlike Unity, whose vertices getter
            // returns a new copy each time.
            get { return verts; }
            set
            {
                verts = value;
                min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
                max = -min;
                foreach (Vector3 p in verts)
                {
                    min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                    max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
                }
            }
        }

        public void Clear()
        {
            vertices = new Vector3[0];
            triangles = new int[0];
            uv = new Vector2[0];
        }
    }

    public class MeshFilter : Component
    {
        /// <summary>
        /// This is a plain field here, unlike Unity, whose mesh getter first gives the filter its
        /// own copy of a shared mesh.
        /// </summary>
        public Mesh mesh;
    }
}

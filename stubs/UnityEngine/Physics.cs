// Stand-in for the Unity engine's Physics (not the engine): rays against the enabled box colliders of
// active objects (each box in its object's local space), nearest hit first; a box the ray starts in
// is not hit.
using System;

namespace UnityEngine
{
    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity, -1);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool hit = false;
            foreach (Object o in Object.FindObjectsOfType(typeof(BoxCollider)))
            {
                BoxCollider box = (BoxCollider)o;
                if (!box.enabled || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                float d;
                if (!HitBox(box, ray, out d) || d > maxDistance || hit && d >= hitInfo.m_Distance) continue;
                hit = true;
                hitInfo.m_Collider = box;
                hitInfo.m_Distance = d;
                hitInfo.m_Point = ray.GetPoint(d);
            }
            return hit;
        }

        // Slab test in the box's local space.
        static bool HitBox(BoxCollider box, Ray ray, out float distance)
        {
            distance = 0f;
            Transform t = box.transform;
            Vector3 o = t.InverseTransformPoint(ray.origin);
            Vector3 p = t.InverseTransformPoint(ray.origin + ray.direction);
            Vector3 dir = p - o;
            Vector3 min = box.center - box.size * 0.5f, max = box.center + box.size * 0.5f;
            double tmin = double.NegativeInfinity, tmax = double.PositiveInfinity;
            float[] os = { o.x, o.y, o.z }, ds = { dir.x, dir.y, dir.z }, mins = { min.x, min.y, min.z }, maxs = { max.x, max.y, max.z };
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(ds[i]) < 1e-12)
                {
                    if (os[i] < mins[i] || os[i] > maxs[i]) return false;
                    continue;
                }
                double t1 = (mins[i] - os[i]) / ds[i], t2 = (maxs[i] - os[i]) / ds[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            // A box the ray starts inside is not hit, as in the engine.
            if (tmin < 0 || tmax < tmin) return false;
            // Back to world distance: the local parameter counts whole world direction vectors.
            distance = (float)tmin;
            return true;
        }
    }
}

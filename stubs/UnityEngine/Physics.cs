// Plain stand-in for part of the Unity engine (not the engine: no drawing, sound output or
// physics simulation). Physics queries test only BoxColliders, as axis-aligned boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public enum QueryTriggerInteraction
{
    UseGlobal,
    Ignore,
    Collide
}

public enum RigidbodyInterpolation
{
    None,
    Interpolate,
    Extrapolate
}

public static class Physics
{
    public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

    public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -5, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
    {
        return Raycast(origin, direction, out RaycastHit _, maxDistance, layerMask, queryTriggerInteraction);
    }

    // As in Unity, a box the ray starts inside is not hit.
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -5, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
    {
        hitInfo = default;
        float best = float.PositiveInfinity;
        Vector3 d = direction.normalized;
        float[] o = { origin.x, origin.y, origin.z }, dir = { d.x, d.y, d.z };
        foreach (BoxCollider b in Boxes(layerMask, queryTriggerInteraction))
        {
            Vector3 c = b.transform.position + b.center, h = b.size / 2f;
            float[] lo = { c.x - h.x, c.y - h.y, c.z - h.z }, hi = { c.x + h.x, c.y + h.y, c.z + h.z };
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (dir[i] == 0f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i])
                    {
                        near = float.PositiveInfinity;
                    }
                    continue;
                }
                float t0 = (lo[i] - o[i]) / dir[i], t1 = (hi[i] - o[i]) / dir[i];
                near = Math.Max(near, Math.Min(t0, t1));
                far = Math.Min(far, Math.Max(t0, t1));
            }
            if (near >= 0f && near <= far && near <= maxDistance && near < best)
            {
                best = near;
            }
        }
        if (best == float.PositiveInfinity)
        {
            return false;
        }
        hitInfo.point = origin + d * best;
        return true;
    }

    public static bool CheckSphere(Vector3 position, float radius, int layerMask = -5, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
    {
        foreach (BoxCollider b in Boxes(layerMask, queryTriggerInteraction))
        {
            Vector3 c = b.transform.position + b.center, h = b.size / 2f;
            Vector3 near = new Vector3(Mathf.Clamp(position.x, c.x - h.x, c.x + h.x), Mathf.Clamp(position.y, c.y - h.y, c.y + h.y), Mathf.Clamp(position.z, c.z - h.z, c.z + h.z));
            if ((near - position).magnitude <= radius)
            {
                return true;
            }
        }
        return false;
    }

    static List<BoxCollider> Boxes(int layerMask, QueryTriggerInteraction q)
    {
        var boxes = new List<BoxCollider>();
        foreach (GameObject g in EngineHost.all)
        {
            if (!g.activeInHierarchy || (layerMask & (1 << g.layer)) == 0)
            {
                continue;
            }
            foreach (Component c in g.comps)
            {
                if (c is BoxCollider b && b.enabled && !(b.isTrigger && q == QueryTriggerInteraction.Ignore))
                {
                    boxes.Add(b);
                }
            }
        }
        return boxes;
    }
}

public struct RaycastHit
{
    public Vector3 point;
}

public struct LayerMask
{
    public int value { get; set; }

    public static implicit operator int(LayerMask mask) => mask.value;

    public static implicit operator LayerMask(int intVal) => new LayerMask { value = intVal };

    public static int NameToLayer(string layerName)
    {
        switch (layerName)
        {
            case "Default": return 0;
            case "Water": return 4;
            case "Ground": return 8;
            case "Motorcycle": return 9;
            default: return -1;
        }
    }
}

public class Rigidbody : Component
{
    public Vector3 velocity;
    public Vector3 angularVelocity;
    public RigidbodyInterpolation interpolation;
}

public class Joint : Component
{
    public float breakForce = float.PositiveInfinity;
}

public class FixedJoint : Joint
{
}

public class Collider : Component
{
    public bool enabled = true;
    public bool isTrigger;
}

public class BoxCollider : Collider
{
    public Vector3 center;
    public Vector3 size = Vector3.one;
}

public class Collision
{
    public GameObject gameObject;
}

public class PhysicMaterial : Object
{
    public float dynamicFriction;
}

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
        float BestDistance = float.PositiveInfinity;
        Vector3 RayDirection = direction.normalized;
        float[] OriginAxes = { origin.x, origin.y, origin.z }, DirectionAxes = { RayDirection.x, RayDirection.y, RayDirection.z };
        foreach (BoxCollider Box in CandidateBoxes(layerMask, queryTriggerInteraction))
        {
            // The box takes only the transform's position, so rotation and scale neither turn nor
            // resize it, unlike a Unity BoxCollider.
            Vector3 Center = Box.transform.position + Box.center, HalfSize = Box.size / 2f;
            float[] Low = { Center.x - HalfSize.x, Center.y - HalfSize.y, Center.z - HalfSize.z }, High = { Center.x + HalfSize.x, Center.y + HalfSize.y, Center.z + HalfSize.z };
            float NearDistance = float.NegativeInfinity, FarDistance = float.PositiveInfinity;
            for (int Axis = 0; Axis < 3; Axis++)
            {
                if (DirectionAxes[Axis] == 0f)
                {
                    if (OriginAxes[Axis] < Low[Axis] || OriginAxes[Axis] > High[Axis])
                    {
                        NearDistance = float.PositiveInfinity;
                    }
                    continue;
                }
                float LowDistance = (Low[Axis] - OriginAxes[Axis]) / DirectionAxes[Axis], HighDistance = (High[Axis] - OriginAxes[Axis]) / DirectionAxes[Axis];
                NearDistance = Math.Max(NearDistance, Math.Min(LowDistance, HighDistance));
                FarDistance = Math.Min(FarDistance, Math.Max(LowDistance, HighDistance));
            }
            if (NearDistance >= 0f && NearDistance <= FarDistance && NearDistance <= maxDistance && NearDistance < BestDistance)
            {
                BestDistance = NearDistance;
            }
        }
        if (BestDistance == float.PositiveInfinity)
        {
            return false;
        }
        // Only point is filled in; distance, normal and collider keep their defaults, while Unity
        // sets them all on a hit.
        hitInfo.point = origin + RayDirection * BestDistance;
        return true;
    }

    public static bool CheckSphere(Vector3 position, float radius, int layerMask = -5, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
    {
        foreach (BoxCollider Box in CandidateBoxes(layerMask, queryTriggerInteraction))
        {
            Vector3 Center = Box.transform.position + Box.center, HalfSize = Box.size / 2f;
            Vector3 Nearest = new Vector3(Mathf.Clamp(position.x, Center.x - HalfSize.x, Center.x + HalfSize.x), Mathf.Clamp(position.y, Center.y - HalfSize.y, Center.y + HalfSize.y), Mathf.Clamp(position.z, Center.z - HalfSize.z, Center.z + HalfSize.z));
            if ((Nearest - position).magnitude <= radius)
            {
                return true;
            }
        }
        return false;
    }

    static List<BoxCollider> CandidateBoxes(int Mask, QueryTriggerInteraction TriggerInteraction)
    {
        var Boxes = new List<BoxCollider>();
        foreach (GameObject Obj in EngineHost.AllObjects)
        {
            if (!Obj.activeInHierarchy || (Mask & (1 << Obj.layer)) == 0)
            {
                continue;
            }
            foreach (Component Comp in Obj.Components)
            {
                // UseGlobal is treated like Collide, so triggers are hit; in Unity it follows
                // Physics.queriesHitTriggers, which is true by default.
                if (Comp is BoxCollider Box && Box.enabled && !(Box.isTrigger && TriggerInteraction == QueryTriggerInteraction.Ignore))
                {
                    Boxes.Add(Box);
                }
            }
        }
        return Boxes;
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
        // Layer names come from a fixed table here, while Unity reads them from the project's tag
        // and layer settings.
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

// Plain stand-in for part of the Unity engine (not the engine: no drawing, sound output or
// physics simulation). Component, Behaviour and Transform.
using System.Collections.Generic;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject Owner;

    public GameObject gameObject => Owner;

    public Transform transform => Owner.transform;

    public T GetComponent<T>()
    {
        return Owner.GetComponent<T>();
    }
}

public class Behaviour : Component
{
    internal bool IsBehaviourEnabled = true;

    public bool enabled
    {
        get { return IsBehaviourEnabled; }
        set
        {
            if (IsBehaviourEnabled != value)
            {
                IsBehaviourEnabled = value;
                (this as MonoBehaviour)?.SyncActivation();
            }
        }
    }
}

// Simplified: rotations are kept as Euler angles (localEulerAngles reads back exactly as set);
// world position = parent's world position + localPosition, and world angles = parent's world
// angles + local angles. A parent's rotation and scale do not move its children.
public class Transform : Component
{
    internal Transform ParentTransform;
    internal List<Transform> Children = new List<Transform>();

    public Vector3 localPosition { get; set; }

    public Vector3 localEulerAngles { get; set; }

    public Vector3 localScale { get; set; } = Vector3.one;

    public Quaternion localRotation
    {
        get { return Quaternion.Euler(localEulerAngles); }
        set { localEulerAngles = value.eulerAngles; }
    }

    Vector3 WorldAngles => ParentTransform is null ? localEulerAngles : ParentTransform.WorldAngles + localEulerAngles;

    public Vector3 position
    {
        get { return ParentTransform is null ? localPosition : ParentTransform.position + localPosition; }
        set { localPosition = ParentTransform is null ? value : value - ParentTransform.position; }
    }

    public Quaternion rotation
    {
        get { return Quaternion.Euler(WorldAngles); }
        set { localEulerAngles = ParentTransform is null ? value.eulerAngles : value.eulerAngles - ParentTransform.WorldAngles; }
    }

    // Setting the parent keeps the world position and angles, as in Unity.
    public Transform parent
    {
        get { return ParentTransform; }
        set
        {
            if (ReferenceEquals(value, ParentTransform))
            {
                return;
            }
            bool WasActive = Owner.activeInHierarchy;
            Vector3 WorldPosition = position, OldWorldAngles = WorldAngles;
            ParentTransform?.Children.Remove(this);
            ParentTransform = value ? value : null;
            ParentTransform?.Children.Add(this);
            position = WorldPosition;
            localEulerAngles = ParentTransform is null ? OldWorldAngles : OldWorldAngles - ParentTransform.WorldAngles;
            if (WasActive != Owner.activeInHierarchy)
            {
                GameObject.RefreshHierarchy(Owner);
            }
        }
    }

    public int childCount => Children.Count;

    public Transform GetChild(int index)
    {
        return Children[index];
    }
}

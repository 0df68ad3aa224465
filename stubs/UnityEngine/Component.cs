// Plain stand-in for part of the Unity engine (not the engine: no drawing, sound output or
// physics simulation). Component, Behaviour and Transform.
using System.Collections.Generic;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject go;

    public GameObject gameObject => go;

    public Transform transform => go.transform;

    public T GetComponent<T>()
    {
        return go.GetComponent<T>();
    }
}

public class Behaviour : Component
{
    internal bool on = true;

    public bool enabled
    {
        get { return on; }
        set
        {
            if (on != value)
            {
                on = value;
                (this as MonoBehaviour)?.Sync();
            }
        }
    }
}

// Simplified: rotations are kept as Euler angles (localEulerAngles reads back exactly as set);
// world position = parent's world position + localPosition, and world angles = parent's world
// angles + local angles. A parent's rotation and scale do not move its children.
public class Transform : Component
{
    internal Transform up;
    internal List<Transform> kids = new List<Transform>();

    public Vector3 localPosition { get; set; }

    public Vector3 localEulerAngles { get; set; }

    public Vector3 localScale { get; set; } = Vector3.one;

    Vector3 Angles => up is null ? localEulerAngles : up.Angles + localEulerAngles;

    public Vector3 position
    {
        get { return up is null ? localPosition : up.position + localPosition; }
        set { localPosition = up is null ? value : value - up.position; }
    }

    public Quaternion rotation
    {
        get { return Quaternion.Euler(Angles.x, Angles.y, Angles.z); }
        set { localEulerAngles = up is null ? value.eulerAngles : value.eulerAngles - up.Angles; }
    }

    // Setting the parent keeps the world position and angles, as in Unity.
    public Transform parent
    {
        get { return up; }
        set
        {
            if (ReferenceEquals(value, up))
            {
                return;
            }
            bool was = go.activeInHierarchy;
            Vector3 p = position, e = Angles;
            up?.kids.Remove(this);
            up = value ? value : null;
            up?.kids.Add(this);
            position = p;
            localEulerAngles = up is null ? e : e - up.Angles;
            if (was != go.activeInHierarchy)
            {
                GameObject.Refresh(go);
            }
        }
    }

    public int childCount => kids.Count;

    public Transform GetChild(int index)
    {
        return kids[index];
    }
}

// Plain stand-in for part of the Unity engine (not the engine: no drawing, sound output or
// physics simulation). GameObject: components, activation and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class GameObject : Object
{
    internal List<Component> Components = new List<Component>();
    internal bool IsActiveSelf = true;
    internal bool IsKeptOnLoad;
    public int layer;

    public GameObject(string name)
    {
        ObjectName = name;
        transform = new Transform();
        transform.Owner = this;
        Components.Add(transform);
        EngineHost.AllObjects.Add(this);
    }

    public Transform transform { get; }

    public bool activeSelf => IsActiveSelf;

    public bool activeInHierarchy => IsActiveSelf && IsAlive && (transform.ParentTransform is null || transform.ParentTransform.Owner.activeInHierarchy);

    public T AddComponent<T>() where T : Component
    {
        T Added = (T)AttachComponent(typeof(T));
        if (activeInHierarchy)
        {
            (Added as MonoBehaviour)?.SyncActivation();
        }
        return Added;
    }

    internal Component AttachComponent(Type ComponentType)
    {
        Component Comp = (Component)Activator.CreateInstance(ComponentType, true);
        Comp.Owner = this;
        Components.Add(Comp);
        if (Comp is MonoBehaviour Script)
        {
            EngineHost.Behaviours.Add(Script);
        }
        return Comp;
    }

    public T GetComponent<T>()
    {
        foreach (Component Comp in Components)
        {
            if (Comp is T Match)
            {
                return Match;
            }
        }
        return default;
    }

    public void SetActive(bool value)
    {
        if (IsActiveSelf == value)
        {
            return;
        }
        bool WasActive = activeInHierarchy;
        IsActiveSelf = value;
        if (WasActive != activeInHierarchy)
        {
            RefreshHierarchy(this);
        }
    }

    // Brings every behaviour in the hierarchy in line with its activation state.
    internal static void RefreshHierarchy(GameObject Obj)
    {
        foreach (Component Comp in Obj.Components.ToArray())
        {
            (Comp as MonoBehaviour)?.SyncActivation();
        }
        foreach (Transform Child in Obj.transform.Children.ToArray())
        {
            RefreshHierarchy(Child.Owner);
        }
    }

    internal void DestroyHierarchy()
    {
        var Hierarchy = new List<GameObject>();
        CollectHierarchy(Hierarchy);
        foreach (GameObject Obj in Hierarchy)
        {
            foreach (Component Comp in Obj.Components.ToArray())
            {
                (Comp as MonoBehaviour)?.DisableForDestroy();
            }
        }
        transform.ParentTransform?.Children.Remove(transform);
        transform.ParentTransform = null;
        foreach (GameObject Obj in Hierarchy)
        {
            Obj.IsDestroyed = true;
            foreach (Component Comp in Obj.Components)
            {
                Comp.IsDestroyed = true;
            }
        }
        EngineHost.AllObjects.RemoveAll(CurObj => CurObj.IsDestroyed);
    }

    void CollectHierarchy(List<GameObject> Hierarchy)
    {
        Hierarchy.Add(this);
        foreach (Transform Child in transform.Children)
        {
            Child.Owner.CollectHierarchy(Hierarchy);
        }
    }

    /// <summary>
    /// Finds only active objects and matches the whole name exactly; unlike Unity, a name
    /// containing '/' is not followed as a path down the hierarchy.
    /// </summary>
    public static GameObject Find(string name)
    {
        foreach (GameObject Obj in EngineHost.AllObjects)
        {
            if (Obj.ObjectName == name && Obj.activeInHierarchy)
            {
                return Obj;
            }
        }
        return null;
    }

    public void SendMessage(string methodName)
    {
        DeliverMessage(methodName, false, null);
    }

    public void SendMessage(string methodName, object value)
    {
        DeliverMessage(methodName, true, value);
    }

    void DeliverMessage(string MethodName, bool HasValue, object Value)
    {
        if (!activeInHierarchy)
        {
            return;
        }
        bool WasReceived = false;
        foreach (Component Comp in Components.ToArray())
        {
            MethodInfo Method = Comp is MonoBehaviour ? FindReceiver(Comp.GetType(), MethodName, HasValue, Value) : null;
            if (Method == null)
            {
                continue;
            }
            // Parameters left null take their type's default when invoked.
            ParameterInfo[] Params = Method.GetParameters();
            object[] Args = new object[Params.Length];
            for (int Index = 0; Index < Params.Length; Index++)
            {
                Args[Index] = Index == 0 && HasValue ? Value : Params[Index].HasDefaultValue ? Params[Index].DefaultValue : null;
            }
            WasReceived = true;
            Method.Invoke(Comp, BindingFlags.DoNotWrapExceptions, null, Args, null);
        }
        if (!WasReceived)
        {
            Debug.LogError("SendMessage " + MethodName + " has no receiver!");
        }
    }

    // Prefers an overload whose first parameter takes the value (or none when no value is sent).
    static MethodInfo FindReceiver(Type ReceiverType, string MethodName, bool HasValue, object Value)
    {
        MethodInfo BestMethod = null;
        int BestScore = 0;
        for (Type CurType = ReceiverType; CurType != null; CurType = CurType.BaseType)
        {
            foreach (MethodInfo Method in CurType.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (Method.Name != MethodName || Method.ContainsGenericParameters)
                {
                    continue;
                }
                ParameterInfo[] Params = Method.GetParameters();
                int Score;
                if (Params.Length == 0)
                {
                    Score = HasValue ? 1 : 3;
                }
                else if (!HasValue)
                {
                    Score = 2;
                }
                else
                {
                    Type FirstParamType = Params[0].ParameterType;
                    Score = (Value == null ? !FirstParamType.IsValueType : FirstParamType.IsInstanceOfType(Value)) ? 3 : 0;
                }
                if (Score > BestScore)
                {
                    BestMethod = Method;
                    BestScore = Score;
                }
            }
        }
        return BestMethod;
    }
}

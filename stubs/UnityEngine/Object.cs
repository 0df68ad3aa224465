// Plain stand-in for part of the Unity engine (not the engine: no drawing, sound output or
// physics simulation). Object: identity, Unity-style null checks, cloning and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine;

public class Object
{
    internal string ObjectName = "";
    internal bool IsDestroyed;
    // EngineHost.Reset bumps the generation, which kills every older object at once.
    internal int Generation = EngineHost.Generation;

    public string name
    {
        get { return this is Component Comp && Comp.Owner is not null ? Comp.Owner.ObjectName : ObjectName; }
        set
        {
            if (this is Component Comp && Comp.Owner is not null)
            {
                Comp.Owner.ObjectName = value;
            }
            else
            {
                ObjectName = value;
            }
        }
    }

    internal bool IsAlive => !IsDestroyed && Generation == EngineHost.Generation;

    public static implicit operator bool(Object exists)
    {
        return exists is not null && exists.IsAlive;
    }

    // As in Unity, a destroyed object is == null (and == any other destroyed object).
    public static bool operator ==(Object x, Object y)
    {
        bool LeftExists = x, RightExists = y;
        return LeftExists && RightExists ? ReferenceEquals(x, y) : LeftExists == RightExists;
    }

    public static bool operator !=(Object x, Object y)
    {
        return !(x == y);
    }

    public override bool Equals(object other)
    {
        return other is Object OtherObject ? this == OtherObject : other == null && !this;
    }

    // All destroyed objects are equal, so they share one hash code.
    public override int GetHashCode()
    {
        return IsAlive ? RuntimeHelpers.GetHashCode(this) : 0;
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        // Only GameObjects and Components can be cloned here; any other Object, such as a
        // Material, fails the cast, while Unity clones those as well.
        GameObject Source = original as GameObject ?? ((Component)original).gameObject;
        var CloneMap = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        var SourceComponents = new List<Component>();
        GameObject CloneRoot = CopyHierarchy(Source, null, CloneMap, SourceComponents);
        CloneRoot.ObjectName = Source.ObjectName + "(Clone)";
        CloneRoot.transform.localPosition = position;
        CloneRoot.transform.localEulerAngles = rotation.eulerAngles;
        foreach (Component Comp in SourceComponents)
        {
            CopyFields(Comp, (Component)CloneMap[Comp], CloneMap);
        }
        if (CloneRoot.activeInHierarchy)
        {
            GameObject.RefreshHierarchy(CloneRoot);
        }
        return original is Component ? CloneMap[original] : CloneRoot;
    }

    // Builds the clone hierarchy without running any script.
    static GameObject CopyHierarchy(GameObject Source, Transform Parent, Dictionary<Object, Object> CloneMap, List<Component> SourceComponents)
    {
        GameObject Clone = new GameObject(Source.ObjectName);
        Clone.IsActiveSelf = Source.IsActiveSelf;
        Clone.layer = Source.layer;
        Transform CloneTransform = Clone.transform, SourceTransform = Source.transform;
        CloneTransform.localPosition = SourceTransform.localPosition;
        CloneTransform.localEulerAngles = SourceTransform.localEulerAngles;
        CloneTransform.localScale = SourceTransform.localScale;
        if (Parent is not null)
        {
            CloneTransform.ParentTransform = Parent;
            Parent.Children.Add(CloneTransform);
        }
        CloneMap[Source] = Clone;
        CloneMap[SourceTransform] = CloneTransform;
        foreach (Component Comp in Source.Components)
        {
            if (Comp is not Transform)
            {
                CloneMap[Comp] = Clone.AttachComponent(Comp.GetType());
                SourceComponents.Add(Comp);
            }
        }
        foreach (Transform Child in SourceTransform.Children)
        {
            CopyHierarchy(Child.Owner, CloneTransform, CloneMap, SourceComponents);
        }
        return Clone;
    }

    // Engine types copy every field; script types (MonoBehaviour-derived) their public ones.
    static void CopyFields(Component Source, Component Destination, Dictionary<Object, Object> CloneMap)
    {
        for (Type CurType = Source.GetType(); CurType != typeof(Component); CurType = CurType.BaseType)
        {
            if (CurType == typeof(MonoBehaviour))
            {
                continue;
            }
            bool IsScriptType = CurType.Assembly != typeof(Object).Assembly;
            foreach (FieldInfo Field in CurType.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Unity also copies private script fields marked [SerializeField] and skips
                // [NonSerialized] ones; here only public, non-readonly script fields are copied,
                // of any type.
                if (!IsScriptType || (Field.IsPublic && !Field.IsInitOnly))
                {
                    Field.SetValue(Destination, Remap(Field.GetValue(Source), CloneMap));
                }
            }
        }
    }

    static object Remap(object Value, Dictionary<Object, Object> CloneMap)
    {
        if (Value is Object Original && CloneMap.TryGetValue(Original, out Object Replacement))
        {
            return Replacement;
        }
        Type ActualType = Value?.GetType();
        // Only List<T> values get a new, remapped list; arrays and other reference values are
        // shared with the original, whereas Unity copies serialized arrays too.
        if (ActualType != null && ActualType.IsGenericType && ActualType.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList RemappedList = (IList)Activator.CreateInstance(ActualType);
            foreach (object Element in (IList)Value)
            {
                RemappedList.Add(Remap(Element, CloneMap));
            }
            return RemappedList;
        }
        return Value;
    }

    // Deferred to the end of the frame when called during EngineHost.Step (as in Unity);
    // called outside a frame step, the object is destroyed at once.
    public static void Destroy(Object obj)
    {
        if (!obj)
        {
            return;
        }
        if (EngineHost.IsInFrame)
        {
            EngineHost.PendingDestroys.Add(obj);
        }
        else
        {
            DestroyNow(obj);
        }
    }

    public static void DestroyImmediate(Object obj)
    {
        DestroyNow(obj);
    }

    public static void DontDestroyOnLoad(Object target)
    {
        GameObject Obj = target as GameObject ?? (target as Component)?.gameObject;
        if (Obj)
        {
            Obj.IsKeptOnLoad = true;
        }
    }

    internal static void DestroyNow(Object Target)
    {
        // Destroying a Transform is silently ignored here; Unity refuses it as well, but logs an
        // error.
        if (!Target || Target is Transform)
        {
            return;
        }
        if (Target is GameObject Obj)
        {
            Obj.DestroyHierarchy();
        }
        else if (Target is Component Comp)
        {
            (Comp as MonoBehaviour)?.DisableForDestroy();
            Comp.Owner.Components.Remove(Comp);
            Comp.IsDestroyed = true;
        }
        else
        {
            Target.IsDestroyed = true;
        }
    }
}

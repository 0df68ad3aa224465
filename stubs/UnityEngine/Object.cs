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
    internal string nm = "";
    internal bool dead;
    // EngineHost.Reset bumps the generation, which kills every older object at once.
    internal int gen = EngineHost.gen;

    public string name
    {
        get { return this is Component c && c.go is not null ? c.go.nm : nm; }
        set
        {
            if (this is Component c && c.go is not null)
            {
                c.go.nm = value;
            }
            else
            {
                nm = value;
            }
        }
    }

    internal bool Alive => !dead && gen == EngineHost.gen;

    public static implicit operator bool(Object exists)
    {
        return exists is not null && exists.Alive;
    }

    // As in Unity, a destroyed object is == null (and == any other destroyed object).
    public static bool operator ==(Object x, Object y)
    {
        bool a = x, b = y;
        return a && b ? ReferenceEquals(x, y) : a == b;
    }

    public static bool operator !=(Object x, Object y)
    {
        return !(x == y);
    }

    public override bool Equals(object other)
    {
        return other is Object o ? this == o : other == null && !this;
    }

    // All destroyed objects are equal, so they share one hash code.
    public override int GetHashCode()
    {
        return Alive ? RuntimeHelpers.GetHashCode(this) : 0;
    }

    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        GameObject src = original as GameObject ?? ((Component)original).gameObject;
        var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
        var comps = new List<Component>();
        GameObject root = Copy(src, null, map, comps);
        root.nm = src.nm + "(Clone)";
        root.transform.localPosition = position;
        root.transform.localEulerAngles = rotation.eulerAngles;
        foreach (Component c in comps)
        {
            CopyFields(c, (Component)map[c], map);
        }
        if (root.activeInHierarchy)
        {
            GameObject.Refresh(root);
        }
        return original is Component ? map[original] : root;
    }

    // Builds the clone hierarchy without running any script.
    static GameObject Copy(GameObject s, Transform parent, Dictionary<Object, Object> map, List<Component> comps)
    {
        GameObject g = new GameObject(s.nm);
        g.self = s.self;
        g.layer = s.layer;
        Transform t = g.transform, st = s.transform;
        t.localPosition = st.localPosition;
        t.localEulerAngles = st.localEulerAngles;
        t.localScale = st.localScale;
        if (parent is not null)
        {
            t.up = parent;
            parent.kids.Add(t);
        }
        map[s] = g;
        map[st] = t;
        foreach (Component c in s.comps)
        {
            if (c is not Transform)
            {
                map[c] = g.Attach(c.GetType());
                comps.Add(c);
            }
        }
        foreach (Transform k in st.kids)
        {
            Copy(k.go, t, map, comps);
        }
        return g;
    }

    // Engine types copy every field; script types (MonoBehaviour-derived) their public ones.
    static void CopyFields(Component s, Component d, Dictionary<Object, Object> map)
    {
        for (Type t = s.GetType(); t != typeof(Component); t = t.BaseType)
        {
            if (t == typeof(MonoBehaviour))
            {
                continue;
            }
            bool script = t.Assembly != typeof(Object).Assembly;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!script || (f.IsPublic && !f.IsInitOnly))
                {
                    f.SetValue(d, Remap(f.GetValue(s), map));
                }
            }
        }
    }

    static object Remap(object v, Dictionary<Object, Object> map)
    {
        if (v is Object o && map.TryGetValue(o, out Object n))
        {
            return n;
        }
        Type t = v?.GetType();
        if (t != null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList list = (IList)Activator.CreateInstance(t);
            foreach (object e in (IList)v)
            {
                list.Add(Remap(e, map));
            }
            return list;
        }
        return v;
    }

    // Deferred to the end of the frame when called during EngineHost.Step (as in Unity);
    // called outside a frame step, the object is destroyed at once.
    public static void Destroy(Object obj)
    {
        if (!obj)
        {
            return;
        }
        if (EngineHost.inFrame)
        {
            EngineHost.doomed.Add(obj);
        }
        else
        {
            Kill(obj);
        }
    }

    public static void DestroyImmediate(Object obj)
    {
        Kill(obj);
    }

    public static void DontDestroyOnLoad(Object target)
    {
        GameObject g = target as GameObject ?? (target as Component)?.gameObject;
        if (g)
        {
            g.keep = true;
        }
    }

    internal static void Kill(Object obj)
    {
        if (!obj || obj is Transform)
        {
            return;
        }
        if (obj is GameObject g)
        {
            g.Kill();
        }
        else if (obj is Component c)
        {
            (c as MonoBehaviour)?.Off();
            c.go.comps.Remove(c);
            c.dead = true;
        }
        else
        {
            obj.dead = true;
        }
    }
}

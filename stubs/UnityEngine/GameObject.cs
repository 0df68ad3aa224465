// Plain stand-in for part of the Unity engine (not the engine: no drawing, sound output or
// physics simulation). GameObject: components, activation and messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class GameObject : Object
{
    internal List<Component> comps = new List<Component>();
    internal bool self = true;
    internal bool keep;
    public int layer;

    public GameObject(string name)
    {
        nm = name;
        transform = new Transform();
        transform.go = this;
        comps.Add(transform);
        EngineHost.all.Add(this);
    }

    public Transform transform { get; }

    public bool activeSelf => self;

    public bool activeInHierarchy => self && Alive && (transform.up is null || transform.up.go.activeInHierarchy);

    public T AddComponent<T>() where T : Component
    {
        T c = (T)Attach(typeof(T));
        if (activeInHierarchy)
        {
            (c as MonoBehaviour)?.Sync();
        }
        return c;
    }

    internal Component Attach(Type type)
    {
        Component c = (Component)Activator.CreateInstance(type, true);
        c.go = this;
        comps.Add(c);
        if (c is MonoBehaviour m)
        {
            EngineHost.mbs.Add(m);
        }
        return c;
    }

    public T GetComponent<T>()
    {
        foreach (Component c in comps)
        {
            if (c is T t)
            {
                return t;
            }
        }
        return default;
    }

    public void SetActive(bool value)
    {
        if (self == value)
        {
            return;
        }
        bool was = activeInHierarchy;
        self = value;
        if (was != activeInHierarchy)
        {
            Refresh(this);
        }
    }

    // Brings every behaviour in the hierarchy in line with its activation state.
    internal static void Refresh(GameObject g)
    {
        foreach (Component c in g.comps.ToArray())
        {
            (c as MonoBehaviour)?.Sync();
        }
        foreach (Transform k in g.transform.kids.ToArray())
        {
            Refresh(k.go);
        }
    }

    internal void Kill()
    {
        var sub = new List<GameObject>();
        Collect(sub);
        foreach (GameObject g in sub)
        {
            foreach (Component c in g.comps.ToArray())
            {
                (c as MonoBehaviour)?.Off();
            }
        }
        transform.up?.kids.Remove(transform);
        transform.up = null;
        foreach (GameObject g in sub)
        {
            g.dead = true;
            foreach (Component c in g.comps)
            {
                c.dead = true;
            }
        }
        EngineHost.all.RemoveAll(x => x.dead);
    }

    void Collect(List<GameObject> sub)
    {
        sub.Add(this);
        foreach (Transform k in transform.kids)
        {
            k.go.Collect(sub);
        }
    }

    public static GameObject Find(string name)
    {
        foreach (GameObject g in EngineHost.all)
        {
            if (g.nm == name && g.activeInHierarchy)
            {
                return g;
            }
        }
        return null;
    }

    public void SendMessage(string methodName)
    {
        Send(methodName, false, null);
    }

    public void SendMessage(string methodName, object value)
    {
        Send(methodName, true, value);
    }

    void Send(string methodName, bool hasValue, object value)
    {
        if (!activeInHierarchy)
        {
            return;
        }
        bool received = false;
        foreach (Component c in comps.ToArray())
        {
            MethodInfo m = c is MonoBehaviour ? Receiver(c.GetType(), methodName, hasValue, value) : null;
            if (m == null)
            {
                continue;
            }
            // Parameters left null take their type's default when invoked.
            ParameterInfo[] p = m.GetParameters();
            object[] args = new object[p.Length];
            for (int i = 0; i < p.Length; i++)
            {
                args[i] = i == 0 && hasValue ? value : p[i].HasDefaultValue ? p[i].DefaultValue : null;
            }
            received = true;
            m.Invoke(c, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
        if (!received)
        {
            Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    // Prefers an overload whose first parameter takes the value (or none when no value is sent).
    static MethodInfo Receiver(Type type, string methodName, bool hasValue, object value)
    {
        MethodInfo best = null;
        int bestScore = 0;
        for (Type t = type; t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (m.Name != methodName || m.ContainsGenericParameters)
                {
                    continue;
                }
                ParameterInfo[] p = m.GetParameters();
                int score;
                if (p.Length == 0)
                {
                    score = hasValue ? 1 : 3;
                }
                else if (!hasValue)
                {
                    score = 2;
                }
                else
                {
                    Type first = p[0].ParameterType;
                    score = (value == null ? !first.IsValueType : first.IsInstanceOfType(value)) ? 3 : 0;
                }
                if (score > bestScore)
                {
                    best = m;
                    bestScore = score;
                }
            }
        }
        return best;
    }
}

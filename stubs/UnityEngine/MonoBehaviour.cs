// Plain stand-in for part of the Unity engine (not the engine: no drawing, sound output or
// physics simulation). MonoBehaviour lifecycle and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
    // Reflection lookups per script type; holds no game state.
    static readonly Dictionary<(Type, string), MethodInfo> found = new Dictionary<(Type, string), MethodInfo>();

    internal bool awoken, live, started;

    // Runs the routine at once up to its first yield. Nested IEnumerator or Coroutine yields
    // are not followed: they wait one frame like yield return null.
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
            return null;
        }
        Coroutine c = new Coroutine(this, routine);
        EngineHost.routines.Add(c);
        EngineHost.Advance(c);
        return c;
    }

    // Calls a lifecycle message (public or private, declared here or on a base type) if present.
    internal void Call(string message)
    {
        Type type = GetType();
        if (!found.TryGetValue((type, message), out MethodInfo m))
        {
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            found[(type, message)] = m;
        }
        m?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    // Awake on first activation, then OnEnable/OnDisable whenever "enabled and active" changes.
    internal void Sync()
    {
        if (!this)
        {
            return;
        }
        bool active = go.activeInHierarchy;
        if (active && !awoken)
        {
            awoken = true;
            Call("Awake");
            active = go.activeInHierarchy;
        }
        bool want = active && on && awoken;
        if (want && !live)
        {
            live = true;
            Call("OnEnable");
        }
        else if (!want && live)
        {
            live = false;
            Call("OnDisable");
        }
        if (!go.activeInHierarchy)
        {
            EngineHost.Stop(this);
        }
    }

    internal void Off()
    {
        if (live)
        {
            live = false;
            Call("OnDisable");
        }
        EngineHost.Stop(this);
    }
}

public sealed class Coroutine
{
    internal MonoBehaviour owner;
    internal IEnumerator routine;
    internal int wait;      // 0: next frame, 1: seconds, 2: end of frame
    internal double left;   // seconds still to wait
    internal int frame;     // frame of the last yield; it never resumes in that same frame
    internal bool dead;

    internal Coroutine(MonoBehaviour owner, IEnumerator routine)
    {
        this.owner = owner;
        this.routine = routine;
    }
}

public sealed class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds)
    {
        this.seconds = seconds;
    }
}

public sealed class WaitForEndOfFrame
{
}

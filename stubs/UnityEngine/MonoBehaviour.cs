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
    static readonly Dictionary<(Type, string), MethodInfo> MessageCache = new Dictionary<(Type, string), MethodInfo>();

    internal bool HasAwoken, IsLive, HasStarted;

    // Runs the routine at once up to its first yield. Nested IEnumerator or Coroutine yields
    // are not followed: they wait one frame like yield return null.
    public Coroutine StartCoroutine(IEnumerator routine)
    {
        if (!gameObject.activeInHierarchy)
        {
            Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
            return null;
        }
        Coroutine Started = new Coroutine(this, routine);
        EngineHost.Coroutines.Add(Started);
        EngineHost.AdvanceCoroutine(Started);
        return Started;
    }

    // Calls a lifecycle message (public or private, declared here or on a base type) if present.
    internal void CallMessage(string Message)
    {
        Type ScriptType = GetType();
        if (!MessageCache.TryGetValue((ScriptType, Message), out MethodInfo Method))
        {
            for (Type CurType = ScriptType; Method == null && CurType != typeof(MonoBehaviour); CurType = CurType.BaseType)
            {
                Method = CurType.GetMethod(Message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            MessageCache[(ScriptType, Message)] = Method;
        }
        Method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    // Awake on first activation, then OnEnable/OnDisable whenever "enabled and active" changes.
    internal void SyncActivation()
    {
        if (!this)
        {
            return;
        }
        bool IsActive = Owner.activeInHierarchy;
        if (IsActive && !HasAwoken)
        {
            HasAwoken = true;
            CallMessage("Awake");
            IsActive = Owner.activeInHierarchy;
        }
        bool ShouldBeLive = IsActive && IsBehaviourEnabled && HasAwoken;
        if (ShouldBeLive && !IsLive)
        {
            IsLive = true;
            CallMessage("OnEnable");
        }
        else if (!ShouldBeLive && IsLive)
        {
            IsLive = false;
            CallMessage("OnDisable");
        }
        if (!Owner.activeInHierarchy)
        {
            EngineHost.StopCoroutines(this);
        }
    }

    internal void DisableForDestroy()
    {
        if (IsLive)
        {
            IsLive = false;
            CallMessage("OnDisable");
        }
        EngineHost.StopCoroutines(this);
    }
}

public sealed class Coroutine
{
    internal MonoBehaviour Owner;
    internal IEnumerator Routine;
    internal int WaitKind;          // 0: next frame, 1: seconds, 2: end of frame
    internal double SecondsLeft;    // seconds still to wait
    internal int LastYieldFrame;    // frame of the last yield; it never resumes in that same frame
    internal bool IsFinished;

    internal Coroutine(MonoBehaviour Owner, IEnumerator Routine)
    {
        this.Owner = Owner;
        this.Routine = Routine;
    }
}

public sealed class WaitForSeconds
{
    internal float Seconds;

    public WaitForSeconds(float seconds)
    {
        Seconds = seconds;
    }
}

public sealed class WaitForEndOfFrame
{
}

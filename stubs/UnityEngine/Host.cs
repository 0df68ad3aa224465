// Plain stand-in for part of the Unity engine (not the engine: no drawing, sound output or
// physics simulation). The frame loop and the engine's static state.
using System;
using System.Collections.Generic;

namespace UnityEngine;

// Not part of Unity's API: the calls this stand-in offers to the program hosting it.
public static class EngineHost
{
    internal static int gen, frame;
    internal static bool inFrame;
    internal static List<GameObject> all = new List<GameObject>();
    internal static List<MonoBehaviour> mbs = new List<MonoBehaviour>();
    internal static List<Coroutine> routines = new List<Coroutine>();
    internal static List<Object> doomed = new List<Object>();
    internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
    internal static List<AsyncOperation> loads = new List<AsyncOperation>();

    // Unscaled seconds per frame.
    public static float FrameTime { get; set; } = 1f / 30f;

    // Every live GameObject, active or not, in creation order.
    public static IEnumerable<GameObject> Objects => all.ToArray();

    public static void RegisterScene(string name, Action build) => scenes[name] = build;

    public static void SetKeyUp(KeyCode key) => Input.ups.Add(key);

    public static void SetAxis(string axisName, float value) => Input.axes[axisName] = value;

    public static void SetAcceleration(Vector3 acceleration) => Input.acceleration = acceleration;

    // Runs one frame. Exceptions from scripts propagate to the caller.
    public static void Step()
    {
        frame++;
        Time.unscaledDeltaTime = FrameTime;
        Time.deltaTime = FrameTime * Time.timeScale;
        mbs.RemoveAll(m => !m);
        inFrame = true;
        try
        {
            foreach (MonoBehaviour m in mbs.ToArray())
            {
                if (m.live && !m.started)
                {
                    m.started = true;
                    m.Call("Start");
                }
            }
            Each("Update");
            Resume(false);
            Each("LateUpdate");
            Resume(true);
        }
        finally
        {
            inFrame = false;
        }
        while (doomed.Count > 0)
        {
            Object o = doomed[0];
            doomed.RemoveAt(0);
            Object.Kill(o);
        }
        if (loads.Count > 0)
        {
            AsyncOperation op = loads[0];
            if (++op.steps < 10)
            {
                op.progress = op.steps / 10f;
            }
            else
            {
                loads.RemoveAt(0);
                Load(op.scene);
                op.progress = 1f;
                op.isDone = true;
            }
        }
        Input.ups.Clear();
    }

    static void Each(string message)
    {
        foreach (MonoBehaviour m in mbs.ToArray())
        {
            if (m.live && m.started)
            {
                m.Call(message);
            }
        }
    }

    static void Resume(bool endOfFrame)
    {
        foreach (Coroutine c in routines.ToArray())
        {
            if (c.dead || c.frame >= frame || (c.wait == 2) != endOfFrame)
            {
                continue;
            }
            if (c.wait == 1 && (c.left -= Time.deltaTime) > 0)
            {
                continue;
            }
            Advance(c);
        }
        routines.RemoveAll(c => c.dead);
    }

    internal static void Advance(Coroutine c)
    {
        bool more;
        try
        {
            more = c.routine.MoveNext();
        }
        catch
        {
            c.dead = true;
            throw;
        }
        if (!more)
        {
            c.dead = true;
            return;
        }
        object y = c.routine.Current;
        c.frame = frame;
        c.wait = y is WaitForSeconds ? 1 : y is WaitForEndOfFrame ? 2 : 0;
        c.left = y is WaitForSeconds w ? w.seconds : 0;
    }

    internal static void Stop(MonoBehaviour owner)
    {
        foreach (Coroutine c in routines)
        {
            if (ReferenceEquals(c.owner, owner))
            {
                c.dead = true;
            }
        }
    }

    // Destroys every root not marked DontDestroyOnLoad, then builds the scene.
    internal static void Load(string name)
    {
        foreach (GameObject g in all.ToArray())
        {
            if (g && !g.keep && g.transform.up is null)
            {
                Object.Kill(g);
            }
        }
        scenes[name]();
    }

    public static void Reset()
    {
        gen++;
        frame = 0;
        inFrame = false;
        all.Clear();
        mbs.Clear();
        routines.Clear();
        doomed.Clear();
        scenes.Clear();
        loads.Clear();
        FrameTime = 1f / 30f;
        Input.axes.Clear();
        Input.ups.Clear();
        Input.acceleration = Vector3.zero;
        Physics.gravity = new Vector3(0f, -9.81f, 0f);
        Time.deltaTime = 0f;
        Time.unscaledDeltaTime = 0f;
        Time.timeScale = 1f;
        RenderSettings.skybox = null;
        Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;
        Random.rng = new System.Random(Random.Seed);
        PlayerPrefs.Clear();
    }
}

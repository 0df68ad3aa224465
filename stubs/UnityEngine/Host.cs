// Plain stand-in for part of the Unity engine (not the engine: no drawing, sound output or
// physics simulation). The frame loop and the engine's static state.
using System;
using System.Collections.Generic;

namespace UnityEngine;

// Not part of Unity's API: the calls this stand-in offers to the program hosting it.
public static class EngineHost
{
    internal static int Generation, FrameCount;
    internal static bool IsInFrame;
    internal static List<GameObject> AllObjects = new List<GameObject>();
    internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
    internal static List<Coroutine> Coroutines = new List<Coroutine>();
    internal static List<Object> PendingDestroys = new List<Object>();
    internal static Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
    internal static List<AsyncOperation> PendingLoads = new List<AsyncOperation>();

    // Unscaled seconds per frame.
    public static float FrameTime { get; set; } = 1f / 30f;

    // Every live GameObject, active or not, in creation order.
    public static IEnumerable<GameObject> Objects => AllObjects.ToArray();

    public static void RegisterScene(string name, Action build) => SceneBuilders[name] = build;

    public static void SetKeyUp(KeyCode key) => Input.KeysUp.Add(key);

    public static void SetAxis(string axisName, float value) => Input.Axes[axisName] = value;

    public static void SetAcceleration(Vector3 acceleration) => Input.acceleration = acceleration;

    // Runs one frame. Exceptions from scripts propagate to the caller.
    public static void Step()
    {
        FrameCount++;
        Time.unscaledDeltaTime = FrameTime;
        // Every frame lasts exactly FrameTime, and deltaTime is that value times timeScale; in
        // Unity, deltaTime is the measured length of the last frame.
        Time.deltaTime = FrameTime * Time.timeScale;
        Behaviours.RemoveAll(Script => !Script);
        IsInFrame = true;
        try
        {
            foreach (MonoBehaviour Script in Behaviours.ToArray())
            {
                if (Script.IsLive && !Script.HasStarted)
                {
                    Script.HasStarted = true;
                    Script.CallMessage("Start");
                }
            }
            CallOnStartedBehaviours("Update");
            ResumeCoroutines(false);
            CallOnStartedBehaviours("LateUpdate");
            ResumeCoroutines(true);
        }
        finally
        {
            IsInFrame = false;
        }
        while (PendingDestroys.Count > 0)
        {
            Object Doomed = PendingDestroys[0];
            PendingDestroys.RemoveAt(0);
            Object.DestroyNow(Doomed);
        }
        if (PendingLoads.Count > 0)
        {
            AsyncOperation Operation = PendingLoads[0];
            // Only the first queued load advances, one step per frame: steps 1 to 9 set progress
            // to 0.1 through 0.9, and the tenth step loads the scene. In Unity, the load time
            // depends on the scene.
            if (++Operation.StepsTaken < 10)
            {
                Operation.progress = Operation.StepsTaken / 10f;
            }
            else
            {
                PendingLoads.RemoveAt(0);
                LoadScene(Operation.SceneName);
                Operation.progress = 1f;
                Operation.isDone = true;
            }
        }
        Input.KeysUp.Clear();
    }

    static void CallOnStartedBehaviours(string Message)
    {
        foreach (MonoBehaviour Script in Behaviours.ToArray())
        {
            if (Script.IsLive && Script.HasStarted)
            {
                Script.CallMessage(Message);
            }
        }
    }

    static void ResumeCoroutines(bool IsEndOfFrame)
    {
        foreach (Coroutine CurCoroutine in Coroutines.ToArray())
        {
            if (CurCoroutine.IsFinished || CurCoroutine.LastYieldFrame >= FrameCount || (CurCoroutine.WaitKind == 2) != IsEndOfFrame)
            {
                continue;
            }
            if (CurCoroutine.WaitKind == 1 && (CurCoroutine.SecondsLeft -= Time.deltaTime) > 0)
            {
                continue;
            }
            AdvanceCoroutine(CurCoroutine);
        }
        Coroutines.RemoveAll(CurCoroutine => CurCoroutine.IsFinished);
    }

    internal static void AdvanceCoroutine(Coroutine CurCoroutine)
    {
        bool HasMore;
        try
        {
            HasMore = CurCoroutine.Routine.MoveNext();
        }
        catch
        {
            CurCoroutine.IsFinished = true;
            throw;
        }
        if (!HasMore)
        {
            CurCoroutine.IsFinished = true;
            return;
        }
        object Yielded = CurCoroutine.Routine.Current;
        CurCoroutine.LastYieldFrame = FrameCount;
        // Any other yielded value, including a nested coroutine or an AsyncOperation, resumes on
        // the next frame; Unity waits for that coroutine or operation to finish.
        CurCoroutine.WaitKind = Yielded is WaitForSeconds ? 1 : Yielded is WaitForEndOfFrame ? 2 : 0;
        CurCoroutine.SecondsLeft = Yielded is WaitForSeconds Wait ? Wait.Seconds : 0;
    }

    internal static void StopCoroutines(MonoBehaviour Owner)
    {
        foreach (Coroutine CurCoroutine in Coroutines)
        {
            if (ReferenceEquals(CurCoroutine.Owner, Owner))
            {
                CurCoroutine.IsFinished = true;
            }
        }
    }

    // Destroys every root not marked DontDestroyOnLoad, then builds the scene.
    internal static void LoadScene(string SceneName)
    {
        foreach (GameObject Obj in AllObjects.ToArray())
        {
            if (Obj && !Obj.IsKeptOnLoad && Obj.transform.ParentTransform is null)
            {
                Object.DestroyNow(Obj);
            }
        }
        SceneBuilders[SceneName]();
    }

    public static void Reset()
    {
        Generation++;
        FrameCount = 0;
        IsInFrame = false;
        AllObjects.Clear();
        Behaviours.Clear();
        Coroutines.Clear();
        PendingDestroys.Clear();
        SceneBuilders.Clear();
        PendingLoads.Clear();
        FrameTime = 1f / 30f;
        Input.Axes.Clear();
        Input.KeysUp.Clear();
        Input.acceleration = Vector3.zero;
        Physics.gravity = new Vector3(0f, -9.81f, 0f);
        Time.deltaTime = 0f;
        Time.unscaledDeltaTime = 0f;
        Time.timeScale = 1f;
        RenderSettings.skybox = null;
        Application.backgroundLoadingPriority = ThreadPriority.BelowNormal;
        Random.Generator = new System.Random(Random.Seed);
        PlayerPrefs.Clear();
    }
}

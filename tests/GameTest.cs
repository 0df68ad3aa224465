using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Boots the game as the host does: a clean engine stand-in and PlayerPrefs, SceneSetup's scenes,
/// scene_loading first, then frames until the menu's Intro screen is open. What the game logs is
/// kept in Output.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly StringWriter Output = new StringWriter();
    private readonly TextWriter OldOut = Console.Out;

    protected GameTest()
    {
        EngineHost.Reset();
        Console.SetOut(Output);
        SceneSetup.Register();
        SceneManager.LoadScene("scene_loading");
        Frames(30);
    }

    public void Dispose()
    {
        Console.SetOut(OldOut);
    }

    protected static void Frames(int Count)
    {
        for (int i = 0; i < Count; i++)
            EngineHost.Step();
    }

    protected static void Wait(float Seconds)
    {
        Frames((int)Math.Ceiling(Seconds / EngineHost.FrameTime));
    }

    protected static void Key(KeyCode Code)
    {
        EngineHost.SetKeyUp(Code);
        Frames(1);
    }

    protected static GameObject Find(string Name)
    {
        return EngineHost.Objects.Where(Obj => Obj.name == Name).OrderBy(Obj => Obj.activeInHierarchy ? 0 : 1).First();
    }

    protected static T Get<T>(string Name) where T : Component
    {
        return Find(Name).GetComponent<T>();
    }

    protected static bool IsOpen(MenuScreenManager.ScreenNames Screen)
    {
        return MenuScreenManager.Instance.IsScreenOpen(Screen);
    }

    /// <summary>The message log's text, as shown.</summary>
    protected static string Log
    {
        get { return Get<UILabel>("MessageLog").text; }
    }

    /// <summary>
    /// PrepareMission as the plane select button calls it, then frames until the level runs with
    /// the ControlSelection screen open.
    /// </summary>
    protected static void StartMission(int PlaneID = 0)
    {
        LevelManager.Instance.PrepareMission(PlaneID);
        Wait(2.5f);
    }

    /// <summary>
    /// Picks the joystick on ControlSelection, then dismisses the tutorial popups with the back key,
    /// leaving the plane on the runway with the game running.
    /// </summary>
    protected static void TakeControl()
    {
        Find("ControlJoystickButton").SendMessage("OnPress", true);
        Wait(0.5f);
        while (MessagePopupHandler.Instance.MessageContainer.activeSelf)
        {
            Key(KeyCode.Escape);
            Frames(1);
        }
    }

    protected static FlightHandler CurrentPlane
    {
        get { return FlightManager.Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane]; }
    }
}

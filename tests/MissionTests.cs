/*
 * Runs a mission on level 0 from spawn to each way it can end: the start and timer, the no-fly
 * zone, landing, a crash, running out of time, retry and quit, waypoints, rings, runway lights and
 * landing zones. Most tests call StartMission and TakeControl from GameTest, then act through the
 * public singletons, by setting fields directly or by sending trigger messages, and step frames so
 * that the game handles the change before the asserts run. Failed endings are checked through
 * AssertFailed. Rings reads a private dictionary of MinimapManager by reflection, so that test
 * depends on the field's name and its keyed list shape.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Screens = MenuScreenManager.ScreenNames;

public class MissionTests : GameTest
{
    static LevelManager Level
    {
        get { return LevelManager.Instance; }
    }

    static FlightManager Flight
    {
        get { return FlightManager.Instance; }
    }

    static AirportData Airport(int ID)
    {
        // Looks only in level 0's DestinationAirport list. Zone goes from that airport object
        // through RunwayData.RunwayPos to the LandingZoneHandler on it.
        return Level.Levels[0].DestinationAirport[ID];
    }

    static LandingZoneHandler Zone(int ID)
    {
        return Airport(ID).Obj.GetComponent<RunwayData>().RunwayPos.GetComponent<LandingZoneHandler>();
    }

    static void AssertFailed(string Reason)
    {
        // A failure must appear in three places at once: the level state, the open Fail screen and
        // the reason label.
        Assert.Equal(LevelManager.PlayerLevelStates.Fail, Level.ActiveLevelState);
        Assert.True(IsOpen(Screens.Fail));
        Assert.Equal(Reason, Get<UILabel>("FailReasonLabel").text);
    }

    [Fact]
    public void MissionStart()
    {
        // A starting position asked for before LevelInit selects one spawn airport, not two.
        List<AirportData> Airports = Level.Levels[0].SpawnAirports;
        // Every spawn airport is given its spawn point and then hidden, so that the single assert
        // afterwards proves the call showed exactly one.
        Level.CurLevelDataHandler.SpawnPoints = Airports.Select(Spawn => Spawn.Obj.GetComponent<RunwayData>().SpawnPosFwd).ToList();
        Airports.ForEach(Spawn => Spawn.Obj.SetActive(false));
        Level.CurLevelDataHandler.GetStartingPosition();
        Assert.Single(Airports, Spawn => Spawn.Obj.activeSelf);

        StartMission(0);

        Assert.True(IsOpen(Screens.Ingame));
        Assert.True(IsOpen(Screens.ControlSelection));
        Assert.Equal(LevelManager.PlayerLevelStates.Ingame, Level.ActiveLevelState);
        int Spawn = Level.SelectedSpawnAirportID;
        int Destination = Level.LastDestinationAirportID;
        // The destination is a different airport from the spawn, and both of them are shown.
        Assert.NotEqual(Spawn, Destination);
        Assert.True(Level.Levels[0].SpawnAirports[Spawn].Obj.activeSelf);
        Assert.True(Airport(Destination).Obj.activeSelf);
        Assert.Equal(100, Level.CollectableRings.Count);

        float Time = TimerManager.Instance.TimeRemaining;
        // The timer starts from 120 but has already run for some frames, so the test expects a
        // value between 119 and 120.
        Assert.InRange(Time, 119.0f, 120.0f);
        Wait(1.0f);
        // One waited second should take about one second off the timer, give or take 0.1.
        Assert.InRange(TimerManager.Instance.TimeRemaining, Time - 1.1f, Time - 0.9f);

        Vector3 SpawnPos = Level.CurLevelDataHandler.SpawnPoints[Spawn].position;
        // The plane sits on the chosen spawn point's x and z, with its height fixed at 3.
        Assert.True(Vector3.Distance(new Vector3(SpawnPos.x, 3.0f, SpawnPos.z), CurrentPlane.transform.position) < 0.01f);
    }

    [Fact]
    public void OutOfBounds()
    {
        StartMission();
        TakeControl();

        // Setting x to 42001 puts the plane outside the map, which starts a countdown in the log
        // that falls by one each second while the level keeps running.
        CurrentPlane.transform.position = new Vector3(42001.0f, 500.0f, 0.0f);
        Frames(1);
        Assert.Contains("Failure in (10)", Log);
        Wait(1.0f);
        Assert.Contains("Failure in (9)", Log);
        Wait(1.0f);
        Assert.Contains("Failure in (8)", Log);
        Assert.Equal(LevelManager.PlayerLevelStates.Ingame, Level.ActiveLevelState);

        // One frame and 2 s have already passed, so waiting NoFlyZoneTime minus 2 reaches the end.
        // For example, a time of 10 is reached by 2 s plus 8 s.
        Wait(Flight.NoFlyZoneTime - 2.0f);
        AssertFailed("Left the map");
    }

    [Fact]
    public void Landing()
    {
        StartMission();
        TakeControl();
        int OldDestination = Level.LastDestinationAirportID;
        // The parent is saved to prove later that the new destination comes from a different group
        // of airports.
        Transform OldParent = Airport(OldDestination).Obj.transform.parent;
        float Time = TimerManager.Instance.TimeRemaining;
        LandingZoneHandler Destination = Zone(OldDestination);
        Collider PlaneCollider = CurrentPlane.GetComponent<Collider>();
        Assert.True(Destination.IsActive);
        Assert.False(Zone(Level.SelectedSpawnAirportID).IsActive);

        // On the ground with the gear down from the spawn; an inactive zone scores nothing.
        Flight.IsOnGround = true;
        Destination.SetActiveState(false);
        // While the zone is inactive an entry scores nothing, and the stage stays 0.
        Destination.gameObject.SendMessage("OnTriggerEnter", PlaneCollider);
        Frames(1);
        Assert.Equal(0, Level.ActiveLevelStage);

        Destination.SetActiveState(true);
        Destination.gameObject.SendMessage("OnTriggerEnter", PlaneCollider);
        // Leaving the zone clears IsInLandingZone, so only the last entry, followed by one frame,
        // counts as the landing.
        Destination.gameObject.SendMessage("OnTriggerExit", PlaneCollider);
        Assert.False(Flight.IsInLandingZone);
        Destination.gameObject.SendMessage("OnTriggerEnter", PlaneCollider);
        Frames(1);

        int NewDestination = Level.LastDestinationAirportID;
        Assert.NotEqual(OldParent, Airport(NewDestination).Obj.transform.parent);
        Assert.True(Airport(NewDestination).Obj.activeSelf);
        Assert.True(Airport(NewDestination).Obj.GetComponent<RunwayData>().RunwayPos.gameObject.activeSelf);
        // After landing, the old destination becomes the spawn, the stage goes up to 1, and only
        // the new destination's zone is active.
        Assert.Equal(OldDestination, Level.SelectedSpawnAirportID);
        Assert.Equal(1, Level.ActiveLevelStage);
        Assert.False(Destination.IsActive);
        Assert.True(Zone(NewDestination).IsActive);
        // The timer also ran down during the frame stepped after landing, so one FrameTime is
        // added back. For example, 110 s before and 229.98 s after, with a 0.02 s frame, gives
        // exactly 120.
        float Added = TimerManager.Instance.TimeRemaining - Time + EngineHost.FrameTime;
        Assert.InRange(Added, 99.9f, 150.0f);
        Assert.Contains("+" + Mathf.RoundToInt(Added) + " seconds!", Log);
    }

    [Fact]
    public void Crash()
    {
        StartMission();
        TakeControl();
        // The engine is started first so that the crash can be seen turning it off.
        Flight.SetEngine(true, true);

        // OnCrashed stops the engine and its sound and shows the respawn button at once, while the
        // Fail screen only follows after a frame.
        Flight.OnCrashed();
        Assert.False(Flight.IsEngineStarted);
        Assert.False(CurrentPlane.EngineSound.isPlaying);
        Assert.True(Find("RespawnButton").activeSelf);
        Assert.False(IsOpen(Screens.Fail));

        Frames(1);
        AssertFailed("Plane crashed");
        // Any one of these three pilot messages is accepted, each showing a count of zero.
        string[] PilotMessages = { "You completed.. 0 landings?", "You scored 0!", "You landed at 0 airports.." };
        Assert.Contains(PilotMessages, Message => Log.Contains(Message));
        Assert.Equal("Slow down and lower your landing gear before touching down.", Get<UILabel>("FailTipLabel").text);
        // The crash is counted in PlayerPrefs, which every test starts cleared, so one crash gives
        // 1.
        Assert.Equal(1, PlayerPrefs.GetInt("TotalCrashes"));
    }

    [Fact]
    public void OutOfTime()
    {
        StartMission();
        TakeControl();

        // With 0.1 s left, four frames end the level, and the timer label must show 0:00.
        TimerManager.Instance.TimeRemaining = 0.1f;
        Frames(4);
        AssertFailed("Out of time");
        Assert.Equal("0:00", Get<UILabel>("TimerLabel").text);
    }

    [Fact]
    public void RetryAndQuit()
    {
        // Plane ID 1 is the object Plane2, and a retry has to keep that plane.
        StartMission(1);
        TakeControl();
        Flight.OnCrashed();
        Frames(1);
        Wait(0.3f);

        Level.RetryLevel();
        Wait(2.5f);
        Assert.Equal(LevelManager.PlayerLevelStates.Ingame, Level.ActiveLevelState);
        Assert.True(IsOpen(Screens.Ingame));
        Assert.Equal(1, PlaneManager.Instance.CurrentPlane);
        Assert.True(Find("Plane2").activeSelf);
        Assert.False(Find("Plane1").activeSelf);

        // The joystick, still on from the failed level, is picked again.
        Assert.True(IsOpen(Screens.ControlSelection));
        Find("ControlJoystickButton").SendMessage("OnPress", true);
        Wait(0.5f);
        Assert.False(IsOpen(Screens.ControlSelection));
        Assert.Equal(GameManager.ControlModes.Joystick, GameManager.Instance.ActiveControlMode);
        Assert.True(Find("MessagePopup").activeSelf);

        // The rings and the jeep are saved beforehand; after quitting they test false as Unity
        // objects, which shows they were destroyed.
        List<GameObject> Rings = Level.CollectableRings.ToList();
        GameObject Jeep = JeepDropManager.Instance.ActiveJeepObject;
        Assert.Equal(100, Rings.Count);
        Assert.True(Jeep);

        Level.QuitLevel();
        Frames(1);
        // Quitting resets the plane index to -1, empties the ring list, hides the main map and
        // returns the state to Menu.
        Assert.Equal(-1, PlaneManager.Instance.CurrentPlane);
        Assert.Empty(Level.CollectableRings);
        Assert.DoesNotContain(Rings, Ring => Ring);
        Assert.False(Jeep);
        Assert.False(MenuScreenManager.Instance.MainMap.activeSelf);
        Assert.Equal(LevelManager.PlayerLevelStates.Menu, Level.ActiveLevelState);
    }

    [Fact]
    public void Waypoints()
    {
        StartMission();
        TakeControl();
        LevelDataHandler Handler = Level.CurLevelDataHandler;
        AudioSource Sound = SoundManager.Instance.SoundSources[(int)SoundManager.SoundList.WaypointCollected];
        // The goal is the parent of the first goal position and stays hidden until the third
        // waypoint is collected.
        GameObject Goal = Handler.GoalPositions[0].parent.gameObject;
        Assert.Equal(WaypointHandler.WaypointStates.Active, Handler.Waypoints[0].WaypointState);
        Assert.Equal(WaypointHandler.WaypointStates.Inactive, Handler.Waypoints[1].WaypointState);
        Assert.False(Goal.activeSelf);

        // Inactive waypoints flown through count for nothing.
        Find("Waypoint2").SendMessage("OnTriggerEnter");
        Find("Waypoint3").SendMessage("OnTriggerEnter");
        Find("Waypoint3").SendMessage("OnTriggerEnter");
        Assert.Equal(WaypointHandler.WaypointStates.Inactive, Handler.Waypoints[1].WaypointState);
        Assert.False(Handler.HasCollectedAllWaypoints());

        for (int i = 0; i < 3; i++)
        {
            // Collecting in order activates the next waypoint and raises the sound's pitch by
            // 0.5/3 each time: 1.167, 1.333, then 1.5, compared to 3 decimals.
            Find("Waypoint" + (i + 1)).SendMessage("OnTriggerEnter");
            Assert.Equal(WaypointHandler.WaypointStates.Collected, Handler.Waypoints[i].WaypointState);
            if (i < 2)
                Assert.Equal(WaypointHandler.WaypointStates.Active, Handler.Waypoints[i + 1].WaypointState);
            Assert.True(Sound.isPlaying);
            Assert.Equal(1.0f + 0.5f * (i + 1) / 3.0f, Sound.pitch, 3);
            Assert.Equal(i == 2, Goal.activeSelf);
        }
    }

    [Fact]
    public void Rings()
    {
        // The flown plane collects a ring it enters, with its minimap marker; another plane does not.
        StartMission();
        GameObject Ring = Level.CollectableRings[5];
        // Plane 0 is the one flown, so only the second call, with its collider, is expected to
        // collect the ring.
        Ring.SendMessage("OnTriggerEnter", Find("Plane2").GetComponent<Collider>());
        Ring.SendMessage("OnTriggerEnter", CurrentPlane.GetComponent<Collider>());
        Frames(1);
        Assert.False(Ring);
        Assert.Equal(99, Level.CollectableRings.Count);
        Assert.Equal(1, SaveDataManager.Instance.PlayerAnalytics.TotalRingsCollected);
        // The private Markers dictionary maps each MarkerType to a list. The collected ring's
        // entry is set to null rather than removed, so later entries keep the same index as their
        // rings.
        IDictionary Markers = (IDictionary)typeof(MinimapManager).GetField("Markers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(MinimapManager.Instance);
        List<object> RingMarkers = ((IList)Markers[MinimapManager.MarkerType.Collectable]).Cast<object>().ToList();
        Assert.Null(RingMarkers[5]);
        Assert.Equal(99, RingMarkers.Count(Marker => Marker != null));

        // A retry keeps the collected ring gone and rebuilds only the remaining 99.
        Level.RetryLevel();
        Wait(2.5f);
        Assert.Equal(99, Level.CollectableRings.Count);

        int Mask = Level.RingCollisionLayers;

        // Generation gives 250 points between heights 100 and 2000, none within 10 units of a
        // collider on the mask (triggers included), and each above something the downward ray
        // hits.
        Level.GenerateRandomRingPositions();
        List<Vector3> Positions = Level.CollectableRingPositions;
        Assert.Equal(250, Positions.Count);
        Assert.All(Positions, Pos => Assert.InRange(Pos.y, 100.0f, 2000.0f));
        Assert.DoesNotContain(Positions, Pos => Physics.CheckSphere(Pos, 10.0f, Mask, QueryTriggerInteraction.Collide));
        Assert.All(Positions, Pos => Assert.True(Physics.Raycast(Pos, Vector3.down, 100000.0f, Mask)));

        // The scene rings mirror the positions by index, and CopyRingsFromScene reads their moved
        // positions back into the list.
        Level.AddRingsToScene();
        List<GameObject> DebugRings = Level.DebugRingsInScene.ToList();
        Assert.Equal(250, DebugRings.Count);
        Assert.Equal(Positions[7], DebugRings[7].transform.position);

        Vector3 Moved = new Vector3(1.0f, 200.0f, 2.0f);
        DebugRings[7].transform.position = Moved;
        Level.CopyRingsFromScene();
        Assert.Equal(Moved, Level.CollectableRingPositions[7]);

        Level.RemoveRingsFromScene();
        Assert.Empty(Level.DebugRingsInScene);
        Assert.DoesNotContain(DebugRings, Ring => Ring);

        List<Vector3> Generated = Level.CollectableRingPositions.ToList();
        // Randomizing to 100 keeps only positions drawn from the generated set.
        Level.RandomizeRingPositions(100);
        Assert.Equal(100, Level.CollectableRingPositions.Count);
        Assert.Subset(Generated.ToHashSet(), Level.CollectableRingPositions.ToHashSet());
    }

    [Fact]
    public void RunwayLights()
    {
        StartMission();
        AirportData Spawn = Level.Levels[0].SpawnAirports[Level.SelectedSpawnAirportID];
        RunwayLightFlash Lights = Spawn.Obj.GetComponent<RunwayLightFlash>();
        LightHandler Light = Lights.Lights[0];
        Renderer LightRenderer = Light.GetComponent<Renderer>();

        // After the mode is set, the light's renderer is still on just before FlashInterval, off
        // just after it, and on again one interval later.
        Light.SetLight(true);
        Lights.SetRunwayMode(Spawn.RunwayMode);
        Assert.Equal(Spawn.RunwayMode, Lights.RunwayMode);
        Wait(Lights.FlashInterval - 0.05f);
        Assert.True(LightRenderer.enabled);
        Wait(0.1f);
        Assert.False(LightRenderer.enabled);
        Wait(Lights.FlashInterval);
        Assert.True(LightRenderer.enabled);

        Wait(0.25f);
        // Turning the light on again 0.25 s into a phase is still expected to leave it lit three
        // intervals later.
        Light.SetLight(true);
        Wait(Lights.FlashInterval * 3);
        Assert.True(LightRenderer.enabled);
    }

    [Fact]
    public void LandingZone()
    {
        // RunwayPos1 is inactive before any mission, and SetActiveState switches IsActive both on
        // and off.
        LandingZoneHandler Zone = Get<LandingZoneHandler>("RunwayPos1");
        Assert.False(Zone.IsActive);
        Zone.SetActiveState(true);
        Assert.True(Zone.IsActive);
        Zone.SetActiveState(false);
        Assert.False(Zone.IsActive);
    }
}

using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelManager : MonoBehaviour
{
    public static LevelManager Instance;

    public PlayerLevelStates ActiveLevelState { get; private set; }
    public int LastBriefLevel { get; set; }

    public int ActiveLevelStage { get; set; }
    public int LastDestinationAirportID { get; set; }
    public int SelectedSpawnAirportID { get; set; } // We need this to remove the aircraft's retry spawn from our destination pool.
    public bool DifficultyChangedDuringLevel { get; set; }

    public bool DebugUnlockAllLevels = false;

    public int LevelsPerPage = 4;
    public int DistanceFromDebug;
    public List<LevelData> Levels = new List<LevelData>();
    public List<string> PageNames = new List<string>();
    public ProFlareBatch PrimaryProFlaresBatch;
    public ProFlareBatch MinimapProFlaresBatch;
    public LevelDataHandler CurLevelDataHandler;

	// Use this for initialization
	void Awake()
    {
        Instance = this;
    }

    public void SetLevelState(PlayerLevelStates NewLevelState)
    {
        if (NewLevelState == PlayerLevelStates.Ingame)
        {
            GoogleAnalytics.Instance.LogScreen("Ingame");

            // The game can lock up if the download content ops are still running and we start a level.
            // Lower the background loading priority.
            Application.backgroundLoadingPriority = ThreadPriority.Low;
        }
        else
        {
            // Set the background loading priority back to normal.
            Application.backgroundLoadingPriority = ThreadPriority.Normal;
        }

        ActiveLevelState = NewLevelState;
    }

    public void SetWaterTriggerMode(bool IsTrigger)
    {
        if(!MenuScreenManager.Instance.MainMap)
        {
            return;
        }

        WaterReferences CurWaterRef = MenuScreenManager.Instance.MainMap.GetComponent<WaterReferences>();

        if(CurWaterRef != null)
        {
            foreach(BoxCollider CurCollider in CurWaterRef.WaterColliders)
            {
                CurCollider.isTrigger = IsTrigger;
            }
        }
    }

    public void QuitLevel()
    {
        SaveDataManager.Instance.PlayerAnalytics.TotalPlayTime += FlightManager.Instance.TotalTimeInLevel;

        // We save here to report our playtime in the event of a player fail. This has the potential to be called twice for fails unfortunately.
        // It also means we skip saving score updates. That doesn't require immediate storage, though.
        SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Analytics);

        // Every non-null spawn point's parent airport is hidden here; LoadMission re-fills
        // SpawnPoints on the next load, so a null entry is only skipped.
        for (int i = 0; i < Instance.CurLevelDataHandler.SpawnPoints.Count; ++i)
        {
            if (Instance.CurLevelDataHandler.SpawnPoints[i] != null)
            {
                Instance.CurLevelDataHandler.SpawnPoints[i].parent.gameObject.SetActive(false);
            }
        }

        Instance.SetLevelState(PlayerLevelStates.Menu);

        MenuScreenManager.Instance.CloseScreen(MenuScreenManager.ScreenNames.Ingame);
        GameManager.Instance.UpdateControlsIngame();
        GameManager.Instance.SetTopBarState(true);
        PlaneManager.Instance.HideAllPlaneSelectPlanes();

        // Cleanup our player plane, messages, and mission tutorials.
        FlightManager.Instance.ResetPlane();
        TutorialManager.Instance.ResetTutorials();
        MinimapManager.Instance.ClearAllMarkers();

        // Set to a value that won't have a plane model we can use.
        PlaneManager.Instance.CurrentPlane = -1;

        // Reset our ambiance to our menu music since we're out of the level..
        SoundManager.Instance.PlaySound(SoundManager.SoundList.MenuMusic, 1.0f, 1.0f, true);

        // Disable the main map so we can't see it while loading.
        if (MenuScreenManager.Instance.MainMap != null)
        {
            MenuScreenManager.Instance.MainMap.SetActive(false);
        }

        // Disable any objects we need to when we leave a level, such as the player plane so menu planes don't bump it off screen.
        List<GameObject> LevelOnlyObjects = MenuScreenManager.Instance.IngameOnlyObjects;

        for (int i = 0; i < LevelOnlyObjects.Count; ++i)
        {
            if (LevelOnlyObjects[i] != null)
            {
                LevelOnlyObjects[i].SetActive(false);
            }
        }

        // Destroy our cached rings to save on memory.
        if (CollectableRings.Count > 0)
        {
            for (int i = 0; i < CollectableRings.Count; ++i)
            {
                if (CollectableRings[i] != null)
                {
                    Destroy(CollectableRings[i]);
                }
            }

            CollectableRings.Clear();
        }

        CleanupStartingRings();

        // Make sure to cleanup our Jeep if we're quitting the level..
        JeepDropManager.Instance.CleanupJeep();

        // Make sure to reset our time scale back to normal incase we quit the level while paused
        GameManager.Instance.TogglePause(false);
    }

    // This is called when the player explicitly quits on their own or by using the menu's quit button.
    public void RetryLevel(bool CountAsFail = false)
    {
        // Captured before QuitLevel, which sets CurrentPlane to -1; without this the retry would
        // select a plane that has no model.
        int PreviousPlaneID = PlaneManager.Instance.CurrentPlane;

        if(CountAsFail)
        {
            // The explicit fail counts twice when LevelFailed already ran this level, since both
            // paths increment TotalFailsThisSession.
            ++Instance.TotalFailsThisSession; // This is stored in the analytics file at session end, so we don't save explicitly here.

            // If we're going back to the main menu because the player died several times, we want to show the interstitial.
            GameManager.Instance.InterstitialWanted = true;
        }

        // Any interstitial still pending, whether set by LevelFailed or just above, is shown at
        // once and the ad timer restarts from zero.
        if (GameManager.Instance.InterstitialWanted)
        {
            // We tried to prepare an interstitial to show, but the time ran out so we'll now do it instantly.
            AdMob_Manager.Instance.LoadInterstitial(true, false);
            GameManager.Instance.TimeSinceLastInterstitial = 0;
            GameManager.Instance.InterstitialWanted = false;
        }

        // QuitLevel must run before PrepareMission so the rings, markers and level objects from
        // the old run are gone before LoadMission starts building new ones.
        QuitLevel();
        PrepareMission(PreviousPlaneID);
        PlaneManager.Instance.SelectPlane(PreviousPlaneID, true); // Apparently the selected plane doesn't already initialize here after a retry, so it keeps the old plane.
        SkyboxManager.Instance.ReSetTime();

        SaveDataManager.Instance.PlayerAnalytics.LastUsedPlaneID = PreviousPlaneID;
        SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Analytics);
    }

    public enum TimeOfDay
    {
        Morning,
        Midday,
        Afternoon,
        Dusk,
        Night
    }

    public enum WeatherStates
    {
        Sunny,
        Clear,
        Cloudy,
        MinRain,
        MidRain,
        HeavyRain,
        ThunderStorms
    }

    public enum PlayerLevelStates
    {
        Menu,
        PlaneSelection,
        Loading,
        Ingame,
        Win,
        Fail
    }

    public LayerMask RingCollisionLayers;

    private GameObject RingContainer = null;

    /// <summary>
    /// Editor helper: spawns one ring object per stored position under a shared container so the
    /// positions can be moved by hand.
    /// </summary>
    [ContextMenu("Add Ring Positions to scene")]
    public void AddRingsToScene()
    {
        if(RingContainer == null)
        {
            RingContainer = new GameObject("Ring Container");
        }

        for (int i = 0; i < CollectableRingPositions.Count; ++i)
        {
            DebugRingsInScene.Add((GameObject)Instantiate(CollectableRing, CollectableRingPositions[i], Quaternion.identity));
            DebugRingsInScene[DebugRingsInScene.Count - 1].transform.parent = RingContainer.transform;
        }
    }

    /// <summary>
    /// Writes moved editor rings back into CollectableRingPositions by index, so both lists must
    /// still line up one to one.
    /// </summary>
    [ContextMenu("Copy Ring Positions from scene")]
    public void CopyRingsFromScene()
    {
        if (DebugRingsInScene.Count != CollectableRingPositions.Count)
        {
            Debug.Log("Ring count does not match debug ring count in scene!");
            return;
        }

        for (int i = 0; i < DebugRingsInScene.Count; ++i)
        {
            CollectableRingPositions[i] = DebugRingsInScene[i].transform.position;
        }
    }

    [ContextMenu("Remove Rings from scene")]
    public void RemoveRingsFromScene()
    {
        // The container is destroyed on the first pass and set to null, so later passes only call
        // DestroyImmediate on null; the rings go with their parent.
        for (int i = 0; i < DebugRingsInScene.Count; ++i)
        {
            DestroyImmediate(RingContainer);
            RingContainer = null;
        }
        DebugRingsInScene.Clear();

        if(RingContainer != null)
        {
            Destroy(RingContainer);
            RingContainer = null;
        }
    }

    [ContextMenu("Generate Random Ring Positions")]
    public void GenerateRandomRingPositions()
    {
        CollectableRingPositions.Clear();

        // Keeps trying until 250 positions pass, so a layer mask that covers the whole area would
        // make this loop never end.
        for (int i = 0; i < 250; ++i)
        {
            // Track if the check failed during any loop
            bool CheckFailed = false;
            // Range covers 60000 units on X and Z, at heights from 100 to 2000.
            Vector3 RandomPosition = new Vector3(Random.Range(-30000, 30000), Random.Range(100, 2000), Random.Range(-30000, 30000));

            CheckFailed = Physics.CheckSphere(RandomPosition, 10.0f, RingCollisionLayers, QueryTriggerInteraction.Collide);

            if (!CheckFailed)
            {
                // WARNING: THIS IS INCREDIBLY EXPENSIVE! We have to check downwards because about 99.9% of the terrain locations are also at perfect snapping points.
                // We drop down 100km empty above the map/world because otherwise our wav sea doodads and/or event detection layers get in the way. Hacky, but it works!
                CheckFailed = !Physics.Raycast(RandomPosition, Vector3.down, 100000.0f, RingCollisionLayers, QueryTriggerInteraction.Collide);
            }

            if (!CheckFailed)
            {
                CollectableRingPositions.Add(RandomPosition);
            }

            if (CheckFailed)
            {
                // A rejected try is undone by stepping i back, so only accepted positions count
                // toward the 250.
                --i;
            }
        }
    }

    /// <summary>
    /// Shuffles by drawing random entries and keeps only the first LimitSorting of them (all when
    /// negative); the rest are dropped from the list for good.
    /// </summary>
    public void RandomizeRingPositions(int LimitSorting = -1)
    {
        List<Vector3> AutomaticRings = new List<Vector3>();
        int TotalPositions = CollectableRingPositions.Count;
        int NumRings = 0;

        // A LimitSorting larger than the list count makes Random.Range return 0 on an empty list
        // and RemoveAt throw.
        while(NumRings < (LimitSorting >= 0 ? LimitSorting : TotalPositions))
        {
            int ListPos = Random.Range(0, CollectableRingPositions.Count);
            AutomaticRings.Add(CollectableRingPositions[ListPos]);
            CollectableRingPositions.RemoveAt(ListPos);
            ++NumRings;
        }

        // This replaces the stored list, so each call leaves fewer positions for the next load
        // unless they are refilled.
        CollectableRingPositions = AutomaticRings;
    }
    
    public List<Vector3> CollectableRingPositions = new List<Vector3>();
    public List<GameObject> CollectableRings = new List<GameObject>();
    public List<GameObject> StartingCollectableRings = new List<GameObject>();
    public List<GameObject> DebugRingsInScene = new List<GameObject>();
    public bool CollectableEnabled = false;
    public GameObject CollectableRing;

    /// <summary>
    /// Does nothing while collectables are off, even if the list holds objects.
    /// </summary>
    public void CleanupStartingRings()
    {
        if (!Instance.CollectableEnabled)
        {
            return;
        }

        for (int i = 0; i < StartingCollectableRings.Count; ++i)
        {
            Destroy(StartingCollectableRings[i]);
        }

        StartingCollectableRings.Clear();
    }

    public void PrepareMission(int PlaneID)
    {
        PlaneManager.Instance.CurrentPlane = PlaneID; // This should be set here since it's here where it SHOULD actually always change.
        TutorialManager.Instance.ResetTutorials();

        SoundManager.Instance.FadeOutAudio(SoundManager.SoundList.MenuMusic, false);

        StartCoroutine(LoadMission());

    }

    public enum FailureReason
    {
        Unknown,
        Crashed,
        TimeUp,
        OutOfBounds
    }

    /// <summary>
    /// Yields split the load across frames; each wait lets the step before it (quit cleanup, map
    /// enable, plane select) settle before the next step reads its results.
    /// </summary>
    IEnumerator LoadMission()
    {
        Time.timeScale = 1.0f; // Make sure we're not still in slo-mo.

        // Wait a frame so the quit code can process.
        yield return new WaitForEndOfFrame();

        MenuScreenManager.Instance.OpenScreen(MenuScreenManager.ScreenNames.Loading, true);

        // Wait a few seconds before starting the level so the sound can "ramp into place".
        yield return new WaitForSeconds(1.5f);
        // The state changes only after the 1.5 second wait, so for that time the level state is
        // still the one QuitLevel set.
        Instance.SetLevelState(PlayerLevelStates.Loading);

        if(GameManager.Instance.InterstitialWanted && AdMob_Manager.Instance.IntIsReady)
        {
            // An interstitial is wanted and ready, so show it now.
            AdMob_Manager.Instance.LoadInterstitial(true, true);
            GameManager.Instance.InterstitialWanted = false;
        }

        // Wait a frame so the plane has a chance to hide for cleanups/etc.
        yield return new WaitForEndOfFrame();

        // Force our skybox to match our time of day.
        SkyboxManager.Instance.SetTimeAsWanted();

        // We have our manager handle this since there are multiple locations I wish to re-enable this from.
        MenuScreenManager.Instance.MainMap.SetActive(true);

        // Wait another frame so the map can re-initialize.
        yield return new WaitForEndOfFrame();

        // Now that we've disabled all our plane models, we need to re-select the model we actually want to use.
        PlaneManager.Instance.SelectPlane(PlaneManager.Instance.CurrentPlane, false); // Don't play sfx after first entering our level

        // One more frame to let the plane select do its thing, etc.
        yield return new WaitForEndOfFrame();

        // We're done doing our stuff for setup, so now we have our flight manager pull in our Player, etc.
        List<GameObject> IngameObjects = MenuScreenManager.Instance.IngameOnlyObjects;

        foreach (GameObject CurIngameObj in IngameObjects)
        {
            if (CurIngameObj != null)
            {
                CurIngameObj.SetActive(true);
            }
            else
            {
                Debug.Log("MenuScreenManager has a null object in the IngameObjects list!");
            }
        }

        // Initialize our starting rings.
        if (CollectableEnabled)
        {
            // Rings left = 100 minus rings collected; with 30 collected, 70 positions are kept and
            // 70 rings spawned.
            RandomizeRingPositions(100 - SaveDataManager.Instance.PlayerAnalytics.TotalRingsCollected);

            if (RingContainer == null)
            {
                RingContainer = new GameObject("Ring Container");
            }

            // If the player has collected more than 100 rings the count is negative and no rings
            // spawn.
            for (int i = 0; i < (100 - SaveDataManager.Instance.PlayerAnalytics.TotalRingsCollected); ++i)
            {
                // Relies on CollectableRings being empty here, which QuitLevel ensures, so index i
                // matches the entry just added.
                CollectableRings.Add((GameObject)Instantiate(CollectableRing, CollectableRingPositions[i], Quaternion.identity));
                CollectableRings[i].transform.parent = RingContainer.transform;
                CollectableRings[i].GetComponent<CollectableHandler>().RingID = i; // This has to be set so the pickup actually knows which minimap to destroy.
            }

            // Initialize our minimap ring markers.
            MinimapManager.Instance.CreateMarkerPool(MinimapManager.MarkerType.Collectable, (100 - SaveDataManager.Instance.PlayerAnalytics.TotalRingsCollected), CollectableRingPositions, MinimapManager.MarkerSprites.GoldRing);
        }

        // Now we collect our spawn airports to pass to our save/spawn pickup code.
        List<Transform> SpawnPositions = new List<Transform>();
        // Disable all spawn airports and collect their spawn positions.
        for (int i = 0; i < Levels[0].SpawnAirports.Count; ++i)
        {
            Levels[0].SpawnAirports[i].Obj.SetActive(false);
            Levels[0].SpawnAirports[i].Obj.GetComponent<RunwayData>().RunwayPos.gameObject.SetActive(false);

            switch (Levels[0].SpawnAirports[i].RunwayMode)
            {
                default:
                    {
                        SpawnPositions.Add(Levels[0].SpawnAirports[i].Obj.GetComponent<RunwayData>().SpawnPosFwd);
                    }
                    break;
                case RunwayLightFlash.RunwayModes.Reverse:
                    {
                        SpawnPositions.Add(Levels[0].SpawnAirports[i].Obj.GetComponent<RunwayData>().SpawnPosBkwd);
                    }
                    break;
            }

            Levels[0].SpawnAirports[i].Obj.GetComponent<RunwayLightFlash>().SetColor(Levels[0].SpawnAirports[i].RunwayLightColor);
            Levels[0].SpawnAirports[i].Obj.GetComponent<RunwayLightFlash>().SetRunwayMode(Levels[0].SpawnAirports[i].RunwayMode);
        }

        // Apply our spawn airports to our handler and pick a random spawn location for the player to start from.
        CurLevelDataHandler.SpawnPoints = SpawnPositions;
        CurLevelDataHandler.SelectSpawnPoint();

        // Now we collect our destination airports for the plane to use.
        List<Transform> DestPositions = new List<Transform>();

        for (int i = 0; i < Levels[0].DestinationAirport.Count; ++i)
        {
            // The spawn airport is skipped so it is never hidden or offered as a goal;
            // SelectedSpawnAirportID must be set by SelectSpawnPoint before this line.
            if (Levels[0].DestinationAirport[i].Obj == CurLevelDataHandler.SpawnPoints[SelectedSpawnAirportID].parent.gameObject)
            {
                continue;
            }

            Levels[0].DestinationAirport[i].Obj.SetActive(false);
            Levels[0].DestinationAirport[i].Obj.GetComponent<RunwayData>().RunwayPos.gameObject.SetActive(true);

            DestPositions.Add(Levels[0].DestinationAirport[i].Obj.GetComponent<RunwayData>().RunwayPos);
            Levels[0].DestinationAirport[i].Obj.GetComponent<RunwayLightFlash>().SetColor(Levels[0].DestinationAirport[i].RunwayLightColor);
            Levels[0].DestinationAirport[i].Obj.GetComponent<RunwayLightFlash>().SetRunwayMode(Levels[0].DestinationAirport[i].RunwayMode);
        }

        // If our destination is on the same parent as our spawn, we've had a recent level reload and need to adjust it to avoid any collision confusion.
        Transform PreviousRunwayParent = Instance.Levels[0].SpawnAirports[SelectedSpawnAirportID].Obj.transform.parent;
        int TotalDestinations = Levels[0].DestinationAirport.Count;
        int SelectedRunway = -1;

        // With more than three destinations a random pick is retried until it differs from the
        // spawn airport and its parent; if every destination shares that parent this never ends.
        if (Levels[0].DestinationAirport.Count > 3)
        {
            do
            {
                SelectedRunway = Random.Range(0, TotalDestinations);
            } while (SelectedRunway < 0 || Levels[0].DestinationAirport[SelectedRunway].Obj.transform.parent == PreviousRunwayParent || Levels[0].DestinationAirport[SelectedRunway].Obj == Instance.Levels[0].SpawnAirports[SelectedSpawnAirportID].Obj);
        }
        else
        {
            // With three or fewer destinations the first one is always used, even if it is the
            // spawn airport.
            SelectedRunway = 0;
            Debug.Log("Not enough DestinationAirports set to safely select a random airport! Make sure you didn't forget to setup destinations for this mission!");
        }

        LastDestinationAirportID = SelectedRunway;

        // Enable it because we disabled all our destinations above.
        Levels[0].DestinationAirport[SelectedRunway].Obj.SetActive(true);

        // Tell our flightmanager which destination airport we are using (the flightmanager is created at level load, so it exists in scene BEFORE this)
        FlightManager.Instance.CurrentTargetDestination = Levels[0].DestinationAirport[SelectedRunway].Obj.transform.position;

        MinimapManager.Instance.CreateMarker(MinimapManager.MarkerType.LandingZone, Levels[0].DestinationAirport[SelectedRunway].Obj.transform.position, new Vector3(1.75f, 1.75f, 1.75f), new Color(1.0f, 1.0f, 1.0f, 0.9f), true, false, true, MinimapManager.MarkerStates.Hidden, MinimapManager.MarkerSprites.LandingZone, MinimapManager.MarkerSprites.DefaultOffScreen);

        // Assign our destinations to our handler as well. We don't use these right now, but mabye in the future we wish to cycle between a set of destinations for the player to land at or similar.
        CurLevelDataHandler.GoalPositions = DestPositions;

        // Now we set the flightmanager to grab the levelmanager's data.
        FlightManager.Instance.LoadedLevelPrefab = CurLevelDataHandler;

        TimerManager.Instance.TimeRemaining = FlightManager.Instance.LoadedLevelPrefab.TotalLevelTime;

        if (FlightManager.Instance.LoadedLevelPrefab.IsLevelTimed)
        {
            TimerManager.Instance.SetTimerRunning(true);
        }
        else
        {
            TimerManager.Instance.SetTimerRunning(false);
        }

        // We disable this for all *land* based planes, otherwise since the map has no ocean on top of it the plane would simply sink past 0.
        Instance.SetWaterTriggerMode(!PlaneManager.Instance.Planes[PlaneManager.Instance.CurrentPlane].IsSeaPlane);

        // Force our interstitial ad to cancel if it is visible.
        if(AdMob_Manager.Instance.IntWantedVisible)
        {
            GameManager.Instance.InterstitialWanted = true;
            AdMob_Manager.Instance.CancelInterstitial();
        }

        // Force our proflare to refresh.
        PrimaryProFlaresBatch.ForceRefresh(true);
        MinimapProFlaresBatch.ForceRefresh(true);

        // Wait another frame so our FlightManager gets a frame's time to initialize.
        yield return new WaitForEndOfFrame();

        MenuScreenManager.Instance.CloseAllScreens(false); // Force closure all the menu screens.
        MenuScreenManager.Instance.OpenScreen(MenuScreenManager.ScreenNames.Ingame, true); // We now manually transition to our ingame screen.
        FlightManager.Instance.StartLevel();

        // With no control mode chosen, the control picker opens over the level and tutorials wait
        // until a mode is picked.
        if (GameManager.Instance.ActiveControlMode == GameManager.ControlModes.None)
        {
            MenuScreenManager.Instance.OpenScreen(MenuScreenManager.ScreenNames.ControlSelection, false);
            TutorialManager.Instance.SetTutorialsPaused(true);
        }
    }

    public void OutOfTime()
    {
        FlightManager.Instance.IsControllable = false;
        LevelFailed(FailureReason.TimeUp, true);
    }

    public int TotalFailsThisSession { get; set; }

    public void LevelFailed(FailureReason FailReason = FailureReason.Unknown, bool ShowScreen = true)
    {
        // We use this to prevent this function from being called multiple times, since it can overwritten after death if multiple items are able to call it.
        // This is only reset with retry level, so it won't affect fails at all.
        if(Instance.ActiveLevelState != PlayerLevelStates.Ingame)
        {
            return;
        }

        // Log our failure analytics.
        GoogleAnalytics.Instance.LogEvent("Level Failed", "(" + (GameManager.Instance.ActiveControlMode == GameManager.ControlModes.Accelerometer ? "tilt" : "joystick") + ") (" + (FlightManager.Instance.HasMadeValidLandingTouchDown ? "touchdown true" : "touchdown false") + ")", FailReason.ToString(), 0);
        
        // Picks one of three message sets; each set then buckets the landing count into 0, 1, 2, 3
        // to 5, and over 5.
        int RandomFailMessage = Random.Range(0, 3);
        string PilotMessage = string.Empty;

        // Now we generate a failure message that is fitting for the situation. Some actions won't make sense to "praise" the player for and would instead "justify" it for them.
        switch (RandomFailMessage)
        {
            case 0:
                {
                    if (ActiveLevelStage <= 0)
                    {
                        PilotMessage = "You completed.. " + ActiveLevelStage + " landings? What happened pilot?!?";
                    }
                    else if (ActiveLevelStage <= 1)
                    {
                        PilotMessage = "You only managed to make " + ActiveLevelStage + " successful landing, you can do better pilot!";
                    }
                    else if (ActiveLevelStage <= 2)
                    {
                        PilotMessage = "Pretty good flying but I'm sure you could easily get more than " + ActiveLevelStage + " successful landings!";
                    }
                    else if (ActiveLevelStage <= 5)
                    {
                        PilotMessage = "Nice flying pilot! You successfully completed " + ActiveLevelStage + " landings!";
                    }
                    else
                    {
                        PilotMessage = "That was the greatest flying I've ever seen! " + ActiveLevelStage + " landings completed!";
                    }
                }
                break;
            case 1:
                {
                    if (ActiveLevelStage <= 0)
                    {
                        PilotMessage = "You didn't even manage to make a single landing! You scored " + ActiveLevelStage + "!";
                    }
                    else if (ActiveLevelStage <= 1)
                    {
                        PilotMessage = "Pilot what happened? You only landed at " + ActiveLevelStage + " airport!";
                    }
                    else if (ActiveLevelStage <= 2)
                    {
                        PilotMessage = "Pilot you can manage more landings than that! You only completed " + ActiveLevelStage + " successful landings!";
                    }
                    else if (ActiveLevelStage <= 5)
                    {
                        PilotMessage = "Nice flying pilot! You successfully completed " + ActiveLevelStage + " landings!";
                    }
                    else
                    {
                        PilotMessage = "Wow you were amazing pilot! You completed a total of " + ActiveLevelStage + " landings!";
                    }
                }
                break;
            default:
                {
                    if (ActiveLevelStage <= 0)
                    {
                        PilotMessage = "Boo! You landed at " + ActiveLevelStage + " airports..";
                    }
                    else if (ActiveLevelStage <= 1)
                    {
                        PilotMessage = "You only successfully managed to land at " + ActiveLevelStage + " airport?";
                    }
                    else if (ActiveLevelStage <= 2)
                    {
                        PilotMessage = "Keep going pilot; there's more passengers needing transport! You just completed " + ActiveLevelStage + " successful landings!";
                    }
                    else if (ActiveLevelStage <= 5)
                    {
                        PilotMessage = "Great job pilot! " + ActiveLevelStage + " landings successfully completed!";
                    }
                    else
                    {
                        PilotMessage = "Excellent flight skills pilot! You completed " + ActiveLevelStage + " landings!";
                    }
                }
                break;
        }

        // Display our quote as a message to the player.
        MessageLogManager.Instance.AddMessage(PilotMessage, MessageLogManager.MessageType.Normal, true);

        if(ShowScreen)
        {
            GameManager.Instance.SetTopBarState(true);
        }

        // At the same time, lets stop playing certain sounds.
        SoundManager.Instance.StopSound(SoundManager.SoundList.PullUpWarn);
        SoundManager.Instance.StopSound(SoundManager.SoundList.FireAlarm);
        SoundManager.Instance.StopSound(SoundManager.SoundList.ClockAlarm);
        SoundManager.Instance.StopSound(SoundManager.SoundList.Alarm1);
        SoundManager.Instance.StopSound(SoundManager.SoundList.Alarm2);
        SoundManager.Instance.StopSound(SoundManager.SoundList.TerrainWarn);

        if(FlightManager.Instance != null)
        { 
            FlightManager.Instance.IsControllable = false; 
        }

        TotalFailsThisSession++;
        SaveDataManager.Instance.PlayerAnalytics.TotalCrashes++; // Update our crash count for reference later.

        // Reset our control state because otherwise the up/down will carry into the next level!
        GameManager.Instance.ActiveControlMode = GameManager.ControlModes.None;

        // Put our interstitial ad request in the pipe (it will show as soon as all other actions are complete - currently fail splash screen show)
        GameManager.Instance.InterstitialWanted = true;

        if(ShowScreen)
        {
            Instance.SetLevelState(PlayerLevelStates.Fail);

        }

        if (ShowScreen)
        {
            // Bring our fail modal to the foreground.. literally
            MenuScreenManager.Instance.OpenScreen(MenuScreenManager.ScreenNames.Fail, true);

        }

        // Since we crashed, lets save our playtime (this is a seperate save function from analytics saveing) Other updates are not saved until theplayer closes the game.
        SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Analytics);

        // Bit of pretty text formatting to make them more palette-able to the player.
        if (ShowScreen)
        {
            DisplayShortFailureReason.Instance.SetShortFailReason(FailReason);
        }

        if(ShowScreen)
        {
            // Display a tip on the screen to "help" the player succeed next time.
            DisplayFailTips.Instance.SetFailTipsReason(FailReason);
        }
    }
}

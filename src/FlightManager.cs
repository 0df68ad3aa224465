/*
 * Runs the active flight as a scene-wide singleton. It holds the player's flight flags, counters
 * and timers. Each in-game frame it sets gravity and wheel friction from controllability, tracks
 * the distance to the destination and times the out-of-bounds countdown. When the plane stops in a
 * landing zone, it moves the player on to a new random destination airport and adds time.
 * StartLevel calls ResetPlane to clear state and then arms control, while OnCrashed drops control
 * and fails the level a frame later through a coroutine. Per-plane work goes to the FlightHandler
 * at the current plane index in FlightHandlerList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Awake overwrites Instance, so if several of these components exist, the last one to wake is the
/// one every caller reaches.
/// </summary>
public class FlightManager : MonoBehaviour
{
    #region Vars
    /// <summary>
    /// Set in Awake. This class also reads its own members through Instance, for example FireEffect
    /// in CreatePooledExplosions, so Instance must be set before the pool is built.
    /// </summary>
    public static FlightManager Instance;
    /// <summary>
    /// Nothing in this class assigns it. Each in-game frame it is compared with the current plane's
    /// position to give DistanceFromDest.
    /// </summary>
    public Vector3 CurrentTargetDestination { get; set; }
    
    public bool IsCrashed { get; set; }
    public bool IsControllable { get; set; }
    public bool IsInNoFlyZone { get; set; }
    public bool IsOverWater { get; set; }
    public bool IsOnGround { get; set; }
    public bool IsEngineStarted { get; set; }
    public bool IsLowAltitudeAlertActive { get; set; }
    public bool IsInLandingZone { get; set; }
    public int CurFlightStage { get; set; }

    public bool IsDoorLocked { get; set; }
    public bool IsComsActive { get; set; }
    public bool IsSeatbeltActive { get; set; }
    public bool IsElectricEnabled { get; set; }
    public bool IsElectricLocked { get; set; }
    public bool IsBacklightEnabled { get; set; }
    public bool IsLandingGearDown { get; set; }
    public bool IsDrivingGearForward { get; set; }
    public bool HasLeftGround { get; set; }
    public bool HasTouchedJoystick { get; set; }

    public float FlightSpeed { get; set; }
    public float GroundHitForce { get; set; }
    public bool BonusStarCollected { get; set; }
    
    public float Altitude { get; set; }
    public float PrevAltitude { get; set; }
    
    public float FixedAltitude { get; set; }
    public float PrevFixedAltitude { get; set; }
    /// <summary>
    /// Grows only while the plane is controllable and off the ground; ResetPlane sets it back to 0.
    /// </summary>
    public float TimeOffGround { get; set; }
    /// <summary>
    /// Accumulated from unscaled delta time, so double speed does not make it run faster. It only
    /// grows while the plane is controllable.
    /// </summary>
    public float TotalTimeInLevel { get; private set; }
    /// <summary>
    /// Scaled seconds spent in the current stretch beyond the bounds radius. OnExitNoFlyZone and
    /// ResetPlane set it back to 0.
    /// </summary>
    public float TimeInNoFlyZone { get; private set; }

    public LayerMask GroundLayerMask;
    public Material ActiveWaypointMaterial;
    public Material InactiveWaypointMaterial;
    public Material CollectedWaypointMaterial;
    public GlobalPlaneConfig PlaneSettings;
    public GameObject SplashEffect;
    public GameObject FireEffect;
    
    public List<FlightHandler> FlightHandlerList = new List<FlightHandler>();
    
    public float BreakForceMultiplier = 1;
    /// <summary>
    /// Seconds allowed outside the bounds before the level fails with OutOfBounds. With the default
    /// of 10, the warning counts down from 10 to 0.
    /// </summary>
    public float NoFlyZoneTime = 10;
    
    public LevelDataHandler LoadedLevelPrefab { get; set; }
    public List<GameObject> ActiveSplashEffects { get; set; }
    
    /// <summary>
    /// Refreshed only while the level state is Ingame, so outside play it keeps its last value.
    /// </summary>
    public float DistanceFromDest { get; private set; }
    
    private float Angle;
    
    public MenuButtonHandler SpecialButtonHandler;
    public PhysicMaterial FakeWheelPhysicsMaterial;
    /// <summary>
    /// Set while the plane is grounded in a landing zone with its gear down. It is cleared once the
    /// stop there is handled, and by ResetPlane.
    /// </summary>
    public bool HasMadeValidLandingTouchDown { get; private set; }
    /// <summary>
    /// Number of fire effects created up front in Awake.
    /// </summary>
    int MaxExplosionPool = 5;
    public int TotalChainedCrashes { get; set; }
    
    private float TimeRemaningToGetAltitude;
    private float TargetAltitude;
    
    /// <summary>
    /// Counts up toward RandChatterDelay. A delay of 0 means no chatter has been scheduled since
    /// the last reset.
    /// </summary>
    private float TimeSinceLastChatter;
    private float RandChatterDelay;
    #endregion
    /// <summary>
    /// ExplosionPool must exist before CreatePooledExplosions adds to it, and Instance must be set
    /// because the pool reads FireEffect through it.
    /// </summary>
    void Awake()
    {
        Instance = this;
        ActiveSplashEffects = new List<GameObject>();
        ExplosionPool = new List<GameObject>();
        CreatePooledExplosions();
    }
    public int CurExplosionPoolID { get; set; }
    public List<GameObject> ExplosionPool { get; set; }
    public bool IsMalfunctionActive { get; set; }
    /// <summary>
    /// Instantiates MaxExplosionPool copies of FireEffect at the origin and stops each particle
    /// system, children included, so the pool starts idle.
    /// </summary>
    void CreatePooledExplosions()
    {
        for(int i = 0; i < MaxExplosionPool; i++)
        {
            GameObject NewExp = (GameObject)Instantiate(Instance.FireEffect, Vector3.zero, Quaternion.identity);
            NewExp.GetComponent<ParticleSystem>().Stop(true);
            ExplosionPool.Add(NewExp);
        }
    }
    
    /// <summary>
    /// Straight-line world distance from the current plane's rigidbody transform to
    /// CurrentTargetDestination.
    /// </summary>
    public void UpdateDistanceFromDest()
    {
        if (LevelManager.Instance.ActiveLevelState != LevelManager.PlayerLevelStates.Ingame) return;

        DistanceFromDest = Vector3.Distance(Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane].SelfRigidbody.transform.position, CurrentTargetDestination);
    }
    
    public int GetPublicFixedAltitude()
    {
        // Same scale as GetPublicAltitude, 4 shown units per world unit; a FixedAltitude of 250.4
        // shows as 1002.
        return Mathf.RoundToInt(FixedAltitude * 4.0f);
    }
    
    /// <summary>
    /// Altitude times 4, rounded; for example, an Altitude of 12.3 shows as 49.
    /// </summary>
    public int GetPublicAltitude()
    {
        return Mathf.RoundToInt(Altitude * 4.0f);
    }
    
    /// <summary>
    /// Returns the PlaneSettings of the PlaneManager entry at the current plane index. The roll
    /// checks below read MaxRoll from it.
    /// </summary>
    public PlaneConfig GetActivePlaneConfig()
    {
        return PlaneManager.Instance.Planes[PlaneManager.Instance.CurrentPlane].PlaneSettings;
    }
    
    public bool IsDoubleSpeedActive { get; set; }

    /// <summary>
    /// Sets the flag to Force instead of flipping it. ResetPlane uses this to turn double speed
    /// off.
    /// </summary>
    public void ToggleDoubleSpeed(bool Force)
    {
        IsDoubleSpeedActive = Force;
        UpdateTimescaleDoubleSpeed();
    }

    public void ToggleDoubleSpeed()
    {
        IsDoubleSpeedActive = !IsDoubleSpeedActive;        
        UpdateTimescaleDoubleSpeed();
    }

    /// <summary>
    /// Only changes timeScale when it is at least 1, so a paused (0) or slowed game is left alone.
    /// The flag still changes and is applied the next time this runs at normal speed.
    /// </summary>
    public void UpdateTimescaleDoubleSpeed()
    {
        if(Time.timeScale >= 1)
            Time.timeScale = IsDoubleSpeedActive ? 2 : 1;
    }
    
    #region Main Logic
    /// <summary>
    /// Does nothing unless the level is in game. Gravity and wheel friction are set every frame
    /// from IsControllable, before the distance and minimap updates.
    /// </summary>
    void Update()
    {
        if (LevelManager.Instance.ActiveLevelState != LevelManager.PlayerLevelStates.Ingame) return;

        if (IsControllable)
        {
            Physics.gravity = new Vector3(0, -1 * 9.81f, 0); // Regular gravity
            // FakeWheelPhysicsMaterial is a shared material, so changing its friction (0 when
            // controllable, 0.5 otherwise) affects every collider that uses it at once.
            FakeWheelPhysicsMaterial.dynamicFriction = 0;
        }
        else
        {
            Physics.gravity = new Vector3(0, -2 * 9.81f, 0); // 2 times gravity when out of control
            FakeWheelPhysicsMaterial.dynamicFriction = 0.5f;
        }

        UpdateDistanceFromDest();

        // The self marker is only moved when a plane is selected (index 0 or more).
        if (PlaneManager.Instance.CurrentPlane >= 0)
        {
            MinimapManager.Instance.SetMarkerLocation(MinimapManager.MarkerType.SelfMarker, 0, FlightHandlerList[PlaneManager.Instance.CurrentPlane].SelfRigidbody.transform.position);
        }
        
        // None of the timing, no-fly or landing logic below runs without control, so a crashed or
        // not-yet-started plane collects no time and completes no landings.
        if(IsControllable) // Active part of flight
        {
            // Runs before the no-fly block so that IsInNoFlyZone reflects this frame's position.
            CheckInNoFlyZone();
            TimeSinceLastChatter += Time.deltaTime;
            // After a reset RandChatterDelay is 0, so the first pass only draws a 10 to 40 second
            // delay. Each later time the counter reaches that delay, a chatter plays and a new
            // delay is drawn.
            if(TimeSinceLastChatter >= RandChatterDelay)
            {
                if(RandChatterDelay > 0)//So this wont make the first chatter on load
                {
                    SoundManager.Instance.PlayChatter();
                }
                RandChatterDelay = UnityEngine.Random.Range(10f, 40f);
                TimeSinceLastChatter = 0;
            }
            TotalTimeInLevel += Time.unscaledDeltaTime; // non scaled
            
            
            if(IsInNoFlyZone)
            {
                // Uses scaled time, so under double speed the countdown runs twice as fast in real
                // seconds.
                TimeInNoFlyZone += Time.deltaTime;
                // Posted every frame while outside the bounds, and the countdown shown is the
                // seconds left before failure, rounded.
                MessageLogManager.Instance.AddMessage("You're leaving the map! Failure in (" + Mathf.RoundToInt(NoFlyZoneTime - TimeInNoFlyZone) + ")", MessageLogManager.MessageType.Critical);
                // Once the count reaches NoFlyZoneTime the level fails and control is dropped,
                // which also stops this whole block from running again.
                if(TimeInNoFlyZone >= NoFlyZoneTime)
                {
                    LevelManager.Instance.LevelFailed(LevelManager.FailureReason.OutOfBounds, true);
                    IsControllable = false;
                }
            }
            
            if(IsInLandingZone && IsOnGround)
            {
                if(IsLandingGearDown)
                {
                    HasMadeValidLandingTouchDown = true;
                }
                // A leg is complete once the plane is grounded in the zone at a speed of 1 or
                // less.
                if(FlightHandlerList[PlaneManager.Instance.CurrentPlane].PlaneSpeed <= 1)
                {
                    // The current destination's parent is captured before the IDs change, so that
                    // the draw below can reject any airport sharing that parent.
                    Transform CurDestinationParent = LevelManager.Instance.Levels[0].DestinationAirport[LevelManager.Instance.LastDestinationAirportID].Obj.transform.parent;
                    // Cleared at once so a plane that is still stopped does not complete the leg
                    // again on the next frame.
                    IsInLandingZone = false;
                    
                    FlightHandlerList[PlaneManager.Instance.CurrentPlane].PartActiveCollisionRemove("Landing Zone", FlightHandlerList[PlaneManager.Instance.CurrentPlane].PartCollisions);
                    HasMadeValidLandingTouchDown = false;
                    
                    //Disappear or replace old destination and spawn new destination 
                    if(LevelManager.Instance.ActiveLevelStage == 0)
                    {
                        // From stage 1 on, SelectedSpawnAirportID holds the previous leg's
                        // destination because of the swap below, so the else branch hides the
                        // airport the plane took off from.
                        LevelManager.Instance.Levels[0].SpawnAirports[LevelManager.Instance.SelectedSpawnAirportID].Obj.SetActive(false);
                    }
                    else
                    {
                        LevelManager.Instance.Levels[0].DestinationAirport[LevelManager.Instance.SelectedSpawnAirportID].Obj.SetActive(false);
                    }
                    LevelManager.Instance.Levels[0].DestinationAirport[LevelManager.Instance.LastDestinationAirportID].Obj.GetComponent<RunwayData>().RunwayPos.gameObject.SetActive(false);
                    int NumOfAirports = LevelManager.Instance.Levels[0].DestinationAirport.Count;
                    int NewAirport = -1;
                    // NewAirport starts at -1, so at least one draw always happens. Drawing
                    // repeats until the airport's parent differs from the one just reached, so
                    // DestinationAirport needs at least one entry under a different parent for
                    // this loop to end.
                    while(NewAirport < 0 || LevelManager.Instance.Levels[0].DestinationAirport[NewAirport].Obj.transform.parent == CurDestinationParent)
                    {
                        NewAirport = UnityEngine.Random.Range(0, NumOfAirports);
                    }
                    // The airport just reached becomes the new spawn airport, and the drawn one
                    // becomes the destination.
                    LevelManager.Instance.SelectedSpawnAirportID = LevelManager.Instance.LastDestinationAirportID;
                    LevelManager.Instance.LastDestinationAirportID = NewAirport;
                    // Integer Random.Range excludes its upper bound, and the stage is read before
                    // it is incremented. Stage 0 adds 100 to 149 seconds and stage 4 adds 80 to
                    // 149. From stage 16 onward the lower bound is clamped at 20.
                    TimerManager.Instance.AddTime(UnityEngine.Random.Range(Mathf.Clamp(100 - LevelManager.Instance.ActiveLevelStage*5, 20, 100), 150), true);
                    LevelManager.Instance.ActiveLevelStage++;
                    MinimapManager.Instance.ClearMarkers(MinimapManager.MarkerType.LandingZone);
                    LevelManager.Instance.Levels[0].DestinationAirport[NewAirport].Obj.SetActive(true);
                    LevelManager.Instance.Levels[0].DestinationAirport[NewAirport].Obj.GetComponent<RunwayData>().RunwayPos.gameObject.SetActive(true);
                    MinimapManager.Instance.CreateMarker(MinimapManager.MarkerType.LandingZone,LevelManager.Instance.Levels[0].DestinationAirport[NewAirport].Obj.transform.position, new Vector3(1.75f, 1.75f, 1.75f), new Color(1, 1, 1, 0.8f), true, false, true, MinimapManager.MarkerStates.Hidden, MinimapManager.MarkerSprites.LandingZone, MinimapManager.MarkerSprites.DefaultOffScreen);
                    
                    LevelManager.Instance.PrimaryProFlaresBatch.ForceRefresh(true);
                    LevelManager.Instance.MinimapProFlaresBatch.ForceRefresh(true);
                }
                
            }
            if (!IsOnGround)
            {
               TimeOffGround += Time.deltaTime;
            }
        }
        else if(IsCrashed)
        {
        }
    }
    #endregion

    #region Game Functions
    /// <summary>
    /// Counts and saves the play in analytics first. ResetPlane leaves the plane uncontrollable and
    /// off the ground, so the lines after it restore the spawn state (grounded, gear down,
    /// controllable, engine off) before the plane's own StartLevel runs.
    /// </summary>
    public void StartLevel()
    {
        SaveDataManager.Instance.PlayerAnalytics.TotalPlays++;
        SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Analytics);
        
        ResetPlane();
        LevelManager.Instance.SetLevelState(LevelManager.PlayerLevelStates.Ingame);
        GameManager.Instance.UpdateControlsIngame();
        GameManager.Instance.SetTopBarState(false);
        AccelerometerManager.Instance.SetCalibrationAngle();
        IsOnGround = true;
        IsLandingGearDown = true; // You spawn on the ground
        IsControllable = true;
        IsEngineStarted = false;
        IsDoorLocked = false;
        IsDrivingGearForward = true;
        TargetAltitude = 0;
        FlightHandlerList[PlaneManager.Instance.CurrentPlane].StartLevel();
        
        MinimapManager.Instance.PlayerTransform = FlightHandlerList[PlaneManager.Instance.CurrentPlane].SelfRigidbody.transform;
        MinimapManager.Instance.UpdatingEnabled = true;
        
        CameraFollow.Instance.ResetCamera();
        JeepDropManager.Instance.SpawnJeep();
        
        MenuScreenManager.Instance.UpdateButtonStateHandlers();
    }
    
    /// <summary>
    /// Returns every flight flag, counter and timer to its start value and resets the plane,
    /// controls and UI. The plane is left uncontrollable; StartLevel turns control back on
    /// afterwards.
    /// </summary>
    public void ResetPlane()
    {
        GameManager.Instance.SetPrimaryRenderPlane(false);
        
        PlaneManager.Instance.ResetPlanePositions();
        IsCrashed = false;
        IsControllable = false;
        IsInNoFlyZone = false;
        IsOverWater = false;
        IsOnGround = false;
        IsInLandingZone = false;
        HasLeftGround = false;
        HasTouchedJoystick = false;
        HasMadeValidLandingTouchDown = false;
        IsMalfunctionActive = false;
        IsElectricLocked = false;
        IsElectricEnabled = true;
        IsBacklightEnabled = false;
        
        BonusStarCollected = false;
        CurFlightStage = 0;
        // A zero delay makes the first chatter check only schedule a chatter, not play one.
        RandChatterDelay = 0;
        Angle = 110;
        // This also restores timeScale to 1, unless the game is paused or slowed below 1.
        ToggleDoubleSpeed(false);
        SoundManager.Instance.StopChatter();
        if(WaterSprayerManager.Instance != null)
        {
            WaterSprayerManager.Instance.SetWaterSpray(false);
            WaterSprayerManager.Instance.WaterLevel = 1;
            WaterSprayerManager.Instance.HasLoggedOutOfWater = false;
        }
        
        
        FlightSpeed = 0;
        GroundHitForce = 0;
        
        Altitude = 0;
        PrevAltitude = 0;
        FixedAltitude = 0;
        PrevFixedAltitude = 0;
        TimeOffGround = 0;
        TotalTimeInLevel = 0;
        TimeInNoFlyZone = 0;
        
        // These calls pass Manual as false, so they still apply even though IsControllable was
        // just cleared, and they post no messages. SetLandingGearState returns early when the gear
        // flag already matches, so the gear model is only touched if the gear was up.
        SetComsState(false);
        SetDoorState(false, false); 
        SetDrivingGearState(true);
        SetLandingGearState(true, false);
        SetSeatbeltState(false, false);
        SetEngine(false, false);
        
        
        if(ThrottleStateHandler.Instance != null) {
            ThrottleStateHandler.Instance.SetThrottle(0, ThrottleStateHandler.ThrottleType.Left);
            ThrottleStateHandler.Instance.SetThrottle(0, ThrottleStateHandler.ThrottleType.Right);
            ThrottleStateHandler.Instance.SetThrottle(0, ThrottleStateHandler.ThrottleType.Middle);
        }
        
        if (PlaneManager.Instance.CurrentPlane >= 0)
        {
            FlightHandlerList[PlaneManager.Instance.CurrentPlane].ResetPlane();
            MinimapManager.Instance.CreateMarker(MinimapManager.MarkerType.SelfMarker, FlightHandlerList[PlaneManager.Instance.CurrentPlane].SelfRigidbody.transform.position, Vector3.one, Color.white, true, false, false, MinimapManager.MarkerStates.Hidden, MinimapManager.MarkerSprites.SelfMarker, MinimapManager.MarkerSprites.SelfMarker);
            if (FlightHandlerList[PlaneManager.Instance.CurrentPlane].SpecialIsToggle)
            {
                SpecialButtonHandler.SendAgainOnRelease = false;
            }
            else
            {
                SpecialButtonHandler.SendAgainOnRelease = true;
            }
            
            MenuScreenManager.Instance.UpdateButtonStateHandlers();
        }

        RespawnButtonManager.Instance.SetRespawnButtonActive(false);
    }
    
    public Vector3 GetStartingPosition()
    {
        return(LoadedLevelPrefab.GetStartingPosition());
    }
    
    public Quaternion GetStartingRotation()
    {
        return(LoadedLevelPrefab.GetStartingRotation());
    }
    
    /// <summary>
    /// Maps the saved quality level to a camera far clip distance of 10000, 17500 or 50000. Any
    /// other level leaves the distance unchanged.
    /// </summary>
    public void QualitySettingsChanged()
    {
        GameManager.QualityLevels QualitySetting = SaveDataManager.Instance.PlayerSettings.QualityLevel;
        switch(QualitySetting)
        {
            case GameManager.QualityLevels.Low:
                CameraFollow.Instance.SetFarClipRange(10000);
                break;
            
            case GameManager.QualityLevels.Mid:
                 CameraFollow.Instance.SetFarClipRange(17500);
                break;
            
            case GameManager.QualityLevels.High:
                CameraFollow.Instance.SetFarClipRange(50000);
                break;
        }
    }
    
    public void GivePlayerControl()
    {
        IsControllable = true;
    }
    
    /// <summary>
    /// In DelayedFailLevel, OutOfTime fails the level with TimeUp, while Other and Water fail it
    /// with Crashed. Only OutOfTime and Water play a sound there.
    /// </summary>
    public enum CrashTypes
    {
        Water,
        OutOfTime,
        ShotDown,
        Other,
    }
    
    /// <summary>
    /// Acts once per crash: after IsCrashed is set and control is dropped, further calls do
    /// nothing. Passing true to ToggleEngine turns the engine off whatever its state. The level
    /// itself fails later, in DelayedFailLevel.
    /// </summary>
    public void OnCrashed(CrashTypes CrashReason = CrashTypes.Other)
    {
        if(!IsCrashed && IsControllable)
        {
            ToggleEngine(true); // Forces engine off
            LevelManager.Instance.SetWaterTriggerMode(true);
            GameManager.Instance.SetPrimaryRenderPlane(true);
            GoogleAnalytics.Instance.LogScreen("Crash Popup");
            RespawnButtonManager.Instance.SetRespawnButtonActive(true);
            LevelManager.Instance.SetWaterTriggerMode(true);
            MessageLogManager.Instance.AddMessage("Major collision! Plane wrecked!", MessageLogManager.MessageType.Critical);
            IsCrashed = true;
            IsControllable = false;
            StartCoroutine(DelayedFailLevel(CrashReason));
        }
    }
    
    /// <summary>
    /// Plays the reason's sound, then waits until the end of the frame before resetting timeScale
    /// and the stored pre-pause scale to 1 and clearing effects. The level is failed last.
    /// </summary>
    public IEnumerator DelayedFailLevel(CrashTypes CrashReason)
    {
        int RandVal = UnityEngine.Random.Range(0, 3);
        switch(CrashReason)
        {
            case CrashTypes.OutOfTime:
                SoundManager.Instance.PlaySound(SoundManager.SoundList.ClockAlarm);
                break;
            
            case CrashTypes.Water:
                SoundManager.Instance.PlaySound(SoundManager.SoundList.WaterCrash);
                break;
        }
        yield return new WaitForEndOfFrame();
        Time.timeScale = 1;
        GameManager.Instance.TimeScalePrePause = 1;
        foreach (GameObject CurSplashEffect in ActiveSplashEffects) 
        {
            Destroy(CurSplashEffect);
        }
        
        // The pooled explosions are unparented rather than destroyed, so destroying whatever they
        // were attached to does not take them with it.
        foreach (GameObject CurExplosionEffect in ExplosionPool) 
        {
            CurExplosionEffect.transform.parent = null;
        }
        
        // Cleared after the loop so the list no longer holds references to the destroyed effects.
        ActiveSplashEffects.Clear();
        
        switch(CrashReason)
        {
            case CrashTypes.Other:
                LevelManager.Instance.LevelFailed(LevelManager.FailureReason.Crashed);
            break;
        
            case CrashTypes.OutOfTime:
                LevelManager.Instance.LevelFailed(LevelManager.FailureReason.TimeUp);
            break;
            
            case CrashTypes.Water:
                LevelManager.Instance.LevelFailed(LevelManager.FailureReason.Crashed);
            break;
        }
    }
    
    /// <summary>
    /// The bounds are a sphere of radius 42000 world units around the origin, and the boundary
    /// itself counts as outside. Coming back inside resets the countdown, so a later exit starts
    /// again from NoFlyZoneTime.
    /// </summary>
    private void CheckInNoFlyZone()
    {
        if (Vector3.Distance(Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane].SelfRigidbody.transform.position , Vector3.zero) >= 42000)
        {
            OnEnterNoFlyZone();
        }
        else
        {
            if (IsInNoFlyZone)
            {
                OnExitNoFlyZone();
            }
        }
    }
    
    /// <summary>
    /// Only sets the flag, so calling it every frame does not restart TimeInNoFlyZone.
    /// </summary>
    public void OnEnterNoFlyZone()
    {
        IsInNoFlyZone = true;
    }
    
    public void OnExitNoFlyZone()
    {
        IsInNoFlyZone = false;
        TimeInNoFlyZone = 0;
    }

    /// <summary>
    /// The touchdown sound depends on the gear. A belly landing also posts a warning.
    /// </summary>
    public void OnPlaneGrounded()
    {
        IsOnGround = true;
        SoundManager.Instance.PlaySound(IsLandingGearDown ? SoundManager.SoundList.WheelTouchdown : SoundManager.SoundList.BellyTouchdown);
        if(!IsLandingGearDown)
        {
            MessageLogManager.Instance.AddMessage("Landed without lowering landing gear! Lower landing gear to allow ground turning!", MessageLogManager.MessageType.Warning);
        }
        MenuScreenManager.Instance.UpdateButtonStateHandlers();
    }
    
    public void OnPlaneLiftOff()
    {
        IsOnGround = false;
        MenuScreenManager.Instance.UpdateButtonStateHandlers();
    }
    
    /// <summary>
    /// With ForceStoppedByScript the engine always ends up off, even without control. Otherwise the
    /// call flips the engine and is ignored while uncontrollable. A message is posted either way.
    /// </summary>
    public void ToggleEngine(bool ForceStoppedByScript = false)
    {
        if(!ForceStoppedByScript && !IsControllable) return;
        IsEngineStarted = ForceStoppedByScript? false : !IsEngineStarted;
        MessageLogManager.Instance.AddMessage(IsEngineStarted ? "Engine started" : "Engine stopped", MessageLogManager.MessageType.Normal, true);
        FlightHandlerList[PlaneManager.Instance.CurrentPlane].UpdateEngineSFXState();
    }
    
    /// <summary>
    /// Manual calls are refused without control and post a message. Script calls (Manual false)
    /// always apply silently. The engine sound is refreshed only when a plane is selected.
    /// </summary>
    public void SetEngine(bool State, bool Manual)
    {
        if(Manual && !IsControllable) return;
        IsEngineStarted = State;
        
        if(Manual)
        {
            MessageLogManager.Instance.AddMessage(IsEngineStarted ? "Engine started" : "Engine stopped", MessageLogManager.MessageType.Normal, true);
        }
        if (PlaneManager.Instance.CurrentPlane >= 0)
        {
            FlightHandlerList[PlaneManager.Instance.CurrentPlane].UpdateEngineSFXState();
        }
    }
    
    /// <summary>
    /// Manual is not read here.
    /// </summary>
    public void SetDoorState(bool State, bool Manual)
    {
        IsDoorLocked = State;
    }
    
    public void SetComsState(bool State)
    {
        IsComsActive = State;
    }
    
    public void SetSeatbeltState(bool State, bool Manual)
    {
        IsSeatbeltActive = State;
    }
    
    /// <summary>
    /// In the air the gear is always forward, whatever State is; reverse only takes effect on the
    /// ground, and only there is a message posted. For example, State false while airborne still
    /// gives true.
    /// </summary>
    public void SetDrivingGearState(bool State)
    {
        IsDrivingGearForward = !IsOnGround || State;
        
        if(IsOnGround)
        {
            MessageLogManager.Instance.AddMessage(State ? "Forward gear set" : "Reverse gear set", MessageLogManager.MessageType.Normal, true);
        }
    }
    
    /// <summary>
    /// Returns at once if the flag already equals State. A plane without retractable gear keeps it
    /// down: both the model and IsLandingGearDown get true whatever State is, and a manual attempt
    /// only posts a warning.
    /// </summary>
    public void SetLandingGearState(bool State, bool Manual = true)
    {
        if(IsLandingGearDown == State)
        {
            return;
        }
        
        bool HasLandingGear = PlaneManager.Instance.Planes[PlaneManager.Instance.CurrentPlane].HasLandingGear;
        
        if(HasLandingGear)
        {
            if(Manual)
            {
                MessageLogManager.Instance.AddMessage(State ? "Landing gear lowered" : "Landing gear raised", MessageLogManager.MessageType.Normal, true);
            }
            
            if(Manual)
            {
                SoundManager.Instance.PlaySound(State ? SoundManager.SoundList.WheelDown : SoundManager.SoundList.WheelUp);
               
            }
        }
        else
        {
            if(Manual)
            {
                MessageLogManager.Instance.AddMessage("The landing gear of this plane cannot be raised!", MessageLogManager.MessageType.Warning);
            }
        }
        
        FlightHandlerList[PlaneManager.Instance.CurrentPlane].SelfPlanePartHandler.SetLandingGear(!HasLandingGear || State);
        
        IsLandingGearDown = !HasLandingGear || State;
    }
    
    /// <summary>
    /// Once a call passes Locked as true, all later calls are ignored until ResetPlane clears
    /// IsElectricLocked. The locking call still applies its own State.
    /// </summary>
    public void SetElectricState(bool State, bool Locked = false)
    {
        if (IsElectricLocked) {
            return;
        }
        IsElectricLocked = Locked;
        IsElectricEnabled = State;
    }
    
    public void SetBacklightState(bool State)
    {
        IsBacklightEnabled = State;
    }
    #endregion
    
    #region UtilityFunctions
    /// <summary>
    /// Brings the angle into 0..360 by adding or subtracting 360, then shifts values above 180
    /// down, giving a result in (-180, 180]. For example, 370 gives 10, -90 gives 270 and then -90,
    /// and 360 gives 0.
    /// </summary>
    public float GetFixedDegrees(float Angle)
    {
        while(Angle < 0)
        {
            Angle += 360;
        }
        
        while(Angle > 360)
        {
            Angle -= 360;
        }
        
        if(Angle > 180)
        {
            Angle = Angle - 360;
        }
        
        return Angle;
    }
    
    public bool IsValidPitch(float XRotation) // There is no pitch limitation
    {
        return true;
    }
    
    /// <summary>
    /// Since the wrapped angle never exceeds 180 in magnitude, this fails only when it is exactly
    /// 180, that is, for inputs equal to 180 modulo 360.
    /// </summary>
    public bool IsValidYaw(float YRotation)
    {  
        return Mathf.Abs(GetFixedDegrees(YRotation)) < 180;
    }
    
    /// <summary>
    /// Direction 1 requires the wrapped angle to be below MaxRoll; any other Direction requires it
    /// above -MaxRoll. With a MaxRoll of 60, 70 fails for direction 1, while 350 wraps to -10 and
    /// passes either way.
    /// </summary>
    public bool IsValidRoll(float ZRotation, int Direction)
    {
        return Direction == 1 ? GetFixedDegrees(ZRotation) < GetActivePlaneConfig().MaxRoll : GetFixedDegrees(ZRotation) > -GetActivePlaneConfig().MaxRoll;
    }
    
    /// <summary>
    /// The fraction of MaxRoll reached toward the given side, clamped to 0..1. With a MaxRoll of
    /// 60, direction 1 at 30 gives 0.5. At 330 (-30), direction 1 gives 0 and the other direction
    /// gives 0.5.
    /// </summary>
    public float GetRollPercent(float ZRotation, int Direction)
    {
        return Mathf.Clamp( Direction == 1 ? GetFixedDegrees(ZRotation) / GetActivePlaneConfig().MaxRoll : GetFixedDegrees(ZRotation) / -GetActivePlaneConfig().MaxRoll, 0, 1);
    }
    #endregion
}

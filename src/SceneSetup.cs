/*
 * Registers two builder callbacks with EngineHost under scene names. Each builder creates objects
 * through small helpers (Make, MakeAt, Label, Sprite, Tween, Box, Render) that parent, place and
 * set up components. BuildLoading makes the loading camera, progress label and plane, then three
 * parentless service objects. BuildMenu makes inactive templates, one screen per ScreenNames value
 * before Unknown, a map with ground, water and five airports, the level data, two planes, the
 * managers, the ingame controls and the popups. It wires references between them as it goes.
 * Several lists filled here are read elsewhere by enum index, so their order has to match the
 * enums.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the game's two scenes in code, in place of the engine's scene files. Each scene is built
/// under an inactive root and every field is filled before the root is activated, so every Awake
/// sees its fields set. Art is a blank placeholder (an empty Material, a sprite name).
/// </summary>
public static class SceneSetup
{
    /// <summary>
    /// Maps each scene name to its builder; a builder runs only when EngineHost calls it.
    /// </summary>
    public static void Register()
    {
        EngineHost.RegisterScene("scene_loading", BuildLoading);
        EngineHost.RegisterScene("scene_menu", BuildMenu);
    }

    /// <summary>
    /// With a null Parent the object is left as a root object, and its transform is not touched.
    /// </summary>
    static GameObject Make(string Name, GameObject Parent)
    {
        GameObject Obj = new GameObject(Name);
        // Parented before any component is added, so nothing wakes under an inactive root; it
        // starts at its parent's position.
        if (Parent != null)
        {
            Obj.transform.parent = Parent.transform;
            Obj.transform.localPosition = Vector3.zero;
        }
        return Obj;
    }

    /// <summary>
    /// Returns the new component, not the object; callers reach the object through .gameObject.
    /// </summary>
    static T Make<T>(string Name, GameObject Parent) where T : Component
    {
        return Make(Name, Parent).AddComponent<T>();
    }

    /// <summary>
    /// The world position is set after Make zeroed the local one, so Position is absolute and not
    /// relative to Parent. For example, Water at (0, 0, 36000) sits at z 36000 in the world
    /// wherever MainMap is.
    /// </summary>
    static GameObject MakeAt(string Name, GameObject Parent, Vector3 Position)
    {
        GameObject Obj = Make(Name, Parent);
        Obj.transform.position = Position;
        return Obj;
    }

    /// <summary>
    /// An omitted Text leaves the label empty, for a script to fill in later.
    /// </summary>
    static UILabel Label(string Name, GameObject Parent, string Text = "")
    {
        UILabel NewLabel = Make<UILabel>(Name, Parent);
        NewLabel.text = Text;
        return NewLabel;
    }

    static UISprite Sprite(string Name, GameObject Parent, string SpriteName)
    {
        UISprite NewSprite = Make<UISprite>(Name, Parent);
        NewSprite.spriteName = SpriteName;
        return NewSprite;
    }

    static UITweener Tween(GameObject Obj, float Duration)
    {
        UITweener NewTween = Obj.AddComponent<UITweener>();
        NewTween.duration = Duration;
        // Tweens play only when their owner starts them.
        NewTween.enabled = false;
        return NewTween;
    }

    /// <summary>
    /// IsTrigger true gives overlap volumes (rings, runway zones, waypoints); false gives solid
    /// ones (ground, water, plane bodies).
    /// </summary>
    static BoxCollider Box(GameObject Obj, Vector3 Center, Vector3 Size, bool IsTrigger)
    {
        BoxCollider NewBox = Obj.AddComponent<BoxCollider>();
        NewBox.center = Center;
        NewBox.size = Size;
        NewBox.isTrigger = IsTrigger;
        return NewBox;
    }

    /// <summary>
    /// Each call creates a separate Material, named only so it can be told apart.
    /// </summary>
    static Renderer Render(GameObject Obj, string MaterialName)
    {
        Renderer NewRenderer = Obj.AddComponent<Renderer>();
        NewRenderer.material = new Material();
        NewRenderer.material.name = MaterialName;
        return NewRenderer;
    }

    /// <summary>
    /// LoadingScript's three fields are all set while LoadingRoot is inactive, then the root is
    /// turned on once.
    /// </summary>
    static void BuildLoading()
    {
        GameObject Root = new GameObject("LoadingRoot");
        Root.SetActive(false);

        LoadingScript Loading = Make<LoadingScript>("LoadingScript", Root);
        Loading.SelfCamera = Make<Camera>("LoadingCamera", Root);
        Loading.ProgressPercent = Label("ProgressPercent", Root, "Loading.. (0%)");
        // AddComponent returns the wobble component, whose transform is the plane's. The plane
        // sits at world (0, 1, 5) through MakeAt, and its local rotation is (10, 180, 5).
        MakeAt("LoadingPlane", Root, new Vector3(0.0f, 1.0f, 5.0f)).AddComponent<LoadingPlaneWobble>().transform.localEulerAngles = new Vector3(10.0f, 180.0f, 5.0f);

        Root.SetActive(true);

        // Root objects of their own, kept across loads by their own Awake.
        Make<GoogleAnalytics>("GoogleAnalytics", null);
        Make<AdMob_Manager>("AdMob_Manager", null);
        Make<IAS_Manager>("IAS_Manager", null);
    }

    /// <summary>
    /// Later sections reuse objects made earlier, such as the screens, MainMap, CollectableRing,
    /// the jeep manager and IngameControls. A section cannot move above the objects it reads.
    /// </summary>
    static void BuildMenu()
    {
        GameObject Root = new GameObject("MenuRoot");
        Root.SetActive(false);

        // Prefabs stay active under an inactive holder, so only their clones run.
        GameObject Prefabs = Make("Prefabs", Root);
        Prefabs.SetActive(false);
        GameObject FireEffect = Make<ParticleSystem>("FireEffect", Prefabs).gameObject;
        GameObject SplashEffect = Make<ParticleSystem>("SplashEffect", Prefabs).gameObject;
        GameObject JeepObject = Make<Rigidbody>("JeepObject", Prefabs).gameObject;
        // The parachute is a child of the jeep template and is referenced by that template's
        // JeepDropHandler.
        JeepObject.AddComponent<JeepDropHandler>().SelfParachute = Make("JeepParachute", JeepObject);
        GameObject CollectableRing = Make<CollectableHandler>("CollectableRing", Prefabs).gameObject;
        // The trigger is 40 by 40 across and 5 deep along z, so the ring is a thin flat gate.
        Box(CollectableRing, Vector3.zero, new Vector3(40.0f, 40.0f, 5.0f), true);

        // Screens, in ScreenNames order; Loading and Ingame have no tweens.
        MenuScreenManager Menu = Make<MenuScreenManager>("MenuScreenManager", Root);
        // One title per screen index, so Titles needs at least as many entries as the loop runs.
        // The last entry is empty, so that screen gets no title label.
        string[] Titles = { "Tap to start", "Choose your plane", "Options", "Quit the game?", "Loading..", "Mission failed", "Paused", "Choose your controls", "" };
        // Runs once per ScreenNames value below Unknown. It adds to ScreenObjects and ScreenTweens
        // in step, so both lists index by (int)ScreenName.
        for (int i = 0; i < (int)MenuScreenManager.ScreenNames.Unknown; i++)
        {
            MenuScreenManager.ScreenNames ScreenName = (MenuScreenManager.ScreenNames)i;
            // The name comes from the enum; for example, Options becomes "OptionsScreen".
            GameObject Screen = Make(ScreenName + "Screen", Root);
            // Every screen starts hidden.
            Screen.SetActive(false);
            if (Titles[i] != "")
                Label(ScreenName + "Title", Screen, Titles[i]);
            Menu.ScreenObjects.Add(Screen);

            ScreenTweenHandler Handler = null;
            if (ScreenName != MenuScreenManager.ScreenNames.Loading && ScreenName != MenuScreenManager.ScreenNames.Ingame)
            {
                Handler = Screen.AddComponent<ScreenTweenHandler>();
                Handler.Tweens = new List<UITweener> { Tween(Screen, 0.25f) };
            }
            // A null entry is still added for Loading and Ingame, which keeps ScreenTweens aligned
            // with ScreenObjects.
            Menu.ScreenTweens.Add(Handler);
        }
        // These lookups by enum index work only because the loop added the screens in enum order.
        GameObject IntroScreen = Menu.ScreenObjects[(int)MenuScreenManager.ScreenNames.Intro];
        GameObject OptionsScreen = Menu.ScreenObjects[(int)MenuScreenManager.ScreenNames.Options];
        GameObject FailScreen = Menu.ScreenObjects[(int)MenuScreenManager.ScreenNames.Fail];
        GameObject ControlScreen = Menu.ScreenObjects[(int)MenuScreenManager.ScreenNames.ControlSelection];
        GameObject IngameScreen = Menu.ScreenObjects[(int)MenuScreenManager.ScreenNames.Ingame];

        Menu.PlaneSelectHangar = Make("PlaneSelectHangar", Root);
        Menu.PlaneSelectHangar.SetActive(false);

        // The map, hidden until a mission: ground on layer Ground with its top at y = 0.
        GameObject MainMap = Make("MainMap", Root);
        MainMap.SetActive(false);
        Menu.MainMap = MainMap;
        GameObject Ground = Make("Ground", MainMap);
        Ground.layer = LayerMask.NameToLayer("Ground");
        // Centered 50 below with a height of 100, the box runs from y = -100 to 0. It spans 60000
        // on x and z, from -30000 to 30000.
        Box(Ground, new Vector3(0.0f, -50.0f, 0.0f), new Vector3(60000.0f, 100.0f, 60000.0f), false);
        // The box below runs from z 30000 to 42000, starting where the ground ends. It runs from y
        // -10 to 0, so its top is level with the ground's.
        GameObject Water = MakeAt("Water", MainMap, new Vector3(0.0f, 0.0f, 36000.0f));
        Water.layer = LayerMask.NameToLayer("Water");
        // The water box is also put in WaterReferences.WaterColliders, so code holding that list
        // reaches it.
        MainMap.AddComponent<WaterReferences>().WaterColliders.Add(Box(Water, new Vector3(0.0f, -5.0f, 0.0f), new Vector3(60000.0f, 10.0f, 12000.0f), false));
        Box(Make<LogCollision>("LogCollision", MainMap).gameObject, Vector3.zero, new Vector3(20.0f, 20.0f, 20.0f), true);
        // IngameMarkers is the first IngameOnlyObjects entry, so index 0 reaches it; it starts
        // hidden.
        Menu.IngameOnlyObjects.Add(Make("IngameMarkers", Root));
        Menu.IngameOnlyObjects[0].SetActive(false);

        // Airports, each under its own parent.
        LevelManager Level = Make<LevelManager>("LevelManager", Root);
        // A single level, in which every airport is both a spawn choice and a destination choice.
        LevelData FirstLevel = new LevelData();
        FirstLevel.LevelName = "Free Flight";
        FirstLevel.DepartureTime = LevelManager.TimeOfDay.Afternoon;
        FirstLevel.Weather = LevelManager.WeatherStates.Sunny;
        for (int i = 1; i <= 5; i++)
        {
            // Odd i gives z 6000 and even i gives z -6000, with x stepping by 9000. So airport 1
            // is at (-18000, 0, 6000), airport 2 at (-9000, 0, -6000), and airport 5 at (18000, 0,
            // 6000), all inside the ground.
            GameObject AirportParent = MakeAt("AirportParent" + i, MainMap, new Vector3(i * 9000.0f - 27000.0f, 0.0f, (i % 2) * 12000.0f - 6000.0f));
            // Made with Make, so the airport sits at its parent's position.
            GameObject Airport = Make("Airport" + i, AirportParent);
            RunwayData Runway = Airport.AddComponent<RunwayData>();
            // The airport's position is added because MakeAt takes world positions. The forward
            // spawn is 10 up and 400 toward -z; for airport 1 that is (-18000, 10, 5600), and the
            // backward spawn below is at (-18000, 10, 6400).
            Runway.SpawnPosFwd = MakeAt("SpawnPosFwd" + i, Airport, Airport.transform.position + new Vector3(0.0f, 10.0f, -400.0f)).transform;
            Runway.SpawnPosBkwd = MakeAt("SpawnPosBkwd" + i, Airport, Airport.transform.position + new Vector3(0.0f, 10.0f, 400.0f)).transform;
            // Turned 180 degrees about y, so the backward spawn faces the other way along the
            // runway.
            Runway.SpawnPosBkwd.localEulerAngles = new Vector3(0.0f, 180.0f, 0.0f);
            Runway.RunwayPos = Make<LandingZoneHandler>("RunwayPos" + i, Airport).transform;
            // The zone spans local z -500 to 500 and y 0 to 20, so both spawn points, at z ±400
            // and y 10, lie inside it.
            Box(Runway.RunwayPos.gameObject, new Vector3(0.0f, 10.0f, 0.0f), new Vector3(60.0f, 20.0f, 1000.0f), true);
            RunwayLightFlash Lights = Airport.AddComponent<RunwayLightFlash>();
            Lights.Lights = new List<LightHandler>();
            for (int j = 1; j <= 2; j++)
            {
                // The name joins airport and light, for example "RunwayLight3_2".
                LightHandler Light = Make<LightHandler>("RunwayLight" + i + "_" + j, Airport);
                Render(Light.gameObject, "RunwayLight");
                Lights.Lights.Add(Light);
            }
            // Only airport 3 uses Reverse. The same mode goes into both the spawn entry and the
            // destination entry, which are separate AirportData objects.
            RunwayLightFlash.RunwayModes Mode = i == 3 ? RunwayLightFlash.RunwayModes.Reverse : RunwayLightFlash.RunwayModes.Normal;
            FirstLevel.SpawnAirports.Add(new AirportData { Obj = Airport, RunwayMode = Mode });
            FirstLevel.DestinationAirport.Add(new AirportData { Obj = Airport, RunwayMode = Mode });
        }
        Level.Levels.Add(FirstLevel);
        Level.PrimaryProFlaresBatch = Make<ProFlareBatch>("PrimaryProFlares", Root);
        Level.MinimapProFlaresBatch = Make<ProFlareBatch>("MinimapProFlares", Root);
        // A mask with only the Ground layer's bit set; if Ground were layer 8 the mask would be
        // 256. An unknown layer name makes NameToLayer return -1, and 1 << -1 sets only bit 31.
        Level.RingCollisionLayers = 1 << LayerMask.NameToLayer("Ground");
        Level.CollectableEnabled = true;
        Level.CollectableRing = CollectableRing;
        for (int i = 0; i < 100; i++)
            Level.CollectableRingPositions.Add(new Vector3((i % 10) * 5000.0f - 22500.0f, 300.0f + i * 10.0f, (i / 10) * 5000.0f - 22500.0f));

        LevelDataHandler LevelHandler = Make<LevelDataHandler>("LevelDataHandler", Root);
        LevelHandler.IsLevelTimed = true;
        // 120 seconds, matching the "2:00" the timer label starts with.
        LevelHandler.TotalLevelTime = 120.0f;
        for (int i = 1; i <= 3; i++)
        {
            // The three waypoints are at (0, 200, 2000), (0, 250, 4000) and (0, 300, 6000).
            WaypointHandler Waypoint = MakeAt("Waypoint" + i, MainMap, new Vector3(0.0f, 150.0f + i * 50.0f, i * 2000.0f)).AddComponent<WaypointHandler>();
            Box(Waypoint.gameObject, Vector3.zero, new Vector3(60.0f, 60.0f, 10.0f), true);
            Render(Waypoint.gameObject, "Waypoint");
            LevelHandler.Waypoints.Add(Waypoint);
        }
        Level.CurLevelDataHandler = LevelHandler;

        // Planes: the second has no retractable landing gear.
        FlightManager Flight = Make<FlightManager>("FlightManager", Root);
        PlaneManager Planes = Make<PlaneManager>("PlaneManager", Root);
        Planes.Planes = new List<PlaneData>();
        for (int i = 1; i <= 2; i++)
        {
            // Each plane is made inactive before its components are added, so activating Root
            // wakes none of them. PlaneManager.SelectPlane later shows one. The planes start at x
            // 20 and x 40, 2 above the ground.
            GameObject Plane = MakeAt("Plane" + i, Root, new Vector3(i * 20.0f, 2.0f, 0.0f));
            Plane.SetActive(false);
            FlightHandler Handler = Plane.AddComponent<FlightHandler>();
            Handler.SelfRigidbody = Plane.AddComponent<Rigidbody>();
            Box(Plane, Vector3.zero, new Vector3(15.0f, 4.0f, 12.0f), false);
            Handler.SelfPlanePartHandler = Plane.AddComponent<PlanePartHandler>();
            // Both planes get a gear object, but only plane 1 is marked HasLandingGear below.
            Handler.SelfPlanePartHandler.LandingGear = new List<GameObject> { Make("Plane" + i + "Gear", Plane) };
            Handler.EngineSound = Plane.AddComponent<AudioSource>();
            Handler.EngineSound.clip = new AudioClip();
            Handler.SpecialIsToggle = true;

            GameObject Wing = Make<Rigidbody>("Plane" + i + "Wing", Plane).gameObject;
            // The joint can break once the force on it passes 5000, and the listener holds this
            // wing's PlanePartCollisionHandler.
            Wing.AddComponent<FixedJoint>().breakForce = 5000.0f;
            Wing.AddComponent<JointBreakListener>().CollisionHandler = Wing.AddComponent<PlanePartCollisionHandler>();

            PlaneData Data = new PlaneData();
            // Plane 1 rolls up to 60 degrees and plane 2 up to 45.
            Data.PlaneSettings.MaxRoll = i == 1 ? 60.0f : 45.0f;
            Data.HasLandingGear = i == 1;
            Planes.Planes.Add(Data);
            // Planes.Planes and FlightHandlerList grow together, so plane data i and handler i
            // describe the same plane.
            Flight.FlightHandlerList.Add(Handler);
        }
        Flight.GroundLayerMask = 1 << LayerMask.NameToLayer("Ground");
        Flight.ActiveWaypointMaterial = new Material();
        Flight.InactiveWaypointMaterial = new Material();
        Flight.CollectedWaypointMaterial = new Material();
        Flight.PlaneSettings = new GlobalPlaneConfig();
        Flight.SplashEffect = SplashEffect;
        Flight.FireEffect = FireEffect;
        Flight.FakeWheelPhysicsMaterial = new PhysicMaterial();

        JeepDropManager Jeep = Make<JeepDropManager>("JeepDropManager", Root);
        Jeep.JeepObject = JeepObject;
        // The spawn point is a child of plane 1 only, at local (0, -5, -10): 5 below and 10 behind
        // it.
        Jeep.JeepSpawnPos = Make("JeepSpawnPos", Flight.FlightHandlerList[0].gameObject).transform;
        Jeep.JeepSpawnPos.localPosition = new Vector3(0.0f, -5.0f, -10.0f);

        // Managers.
        SoundManager Sound = Make<SoundManager>("SoundManager", Root);
        Sound.SoundSources = new List<AudioSource>();
        // One source per SoundList value, in enum order, matching how SoundManager indexes
        // SoundSources by (int)sound.
        foreach (SoundManager.SoundList CurSound in System.Enum.GetValues(typeof(SoundManager.SoundList)))
        {
            AudioSource Source = Make<AudioSource>("Sound" + CurSound, Sound.gameObject);
            Source.clip = new AudioClip();
            Sound.SoundSources.Add(Source);
        }
        Sound.ChatterSource = Make<AudioSource>("ChatterSource", Sound.gameObject);
        // Three chatter clips; PlayChatter picks one at random each time.
        Sound.ChatterClips = new List<AudioClip> { new AudioClip(), new AudioClip(), new AudioClip() };

        GameManager Game = Make<GameManager>("GameManager", Root);
        Game.TopBar = Make("TopBar", Root);
        Label("TopBarTitle", Game.TopBar, "Flight Menu");
        Game.PrimaryRenderPlane = Make("PrimaryRenderPlane", Root);
        Game.PrimaryRenderPlane.SetActive(false);

        Make<MinimapManager>("MinimapManager", Root);
        Make<SaveDataManager>("SaveDataManager", Root);
        Make<AccelerometerManager>("AccelerometerManager", Root);
        Make<InputManager>("InputManager", Root);

        MessageLogManager MessageLog = Make<MessageLogManager>("MessageLogManager", Root);
        // The log stays on screen over every screen, so the fail screen shows the pilot's message.
        MessageLog.LogLabel = Label("MessageLog", Root);

        TutorialManager Tutorials = Make<TutorialManager>("TutorialManager", Root);
        // The three tutorial texts, in the order they are listed.
        Tutorials.TutorialTexts = new List<string> { "Start the engine, then push the throttle up.", "Pull the joystick down to lift off once you have speed.", "Land at the marked airport to earn more time." };

        SkyboxManager Skybox = Make<SkyboxManager>("SkyboxManager", Root);
        Skybox.Skyboxes = new List<Material>();
        // One material per TimeOfDay value, in enum order, matching SkyboxManager's lookup by
        // (int)WantedTime.
        foreach (LevelManager.TimeOfDay CurTime in System.Enum.GetValues(typeof(LevelManager.TimeOfDay)))
        {
            Material SkyMaterial = new Material();
            SkyMaterial.name = "Skybox" + CurTime;
            Skybox.Skyboxes.Add(SkyMaterial);
        }

        CameraFollow Follow = Make<CameraFollow>("MainCamera", Root);
        // The camera sits on the same object as CameraFollow.
        Follow.SelfCamera = Follow.gameObject.AddComponent<Camera>();

        MakeCubemap Cubemap = Make<MakeCubemap>("CubemapCamera", Root);
        Cubemap.SelfCamera = Cubemap.gameObject.AddComponent<Camera>();
        Cubemap.InCubemap = new Cubemap();

        // Ingame screen: the controls, the timer and the respawn button.
        TimerManager Timer = Make<TimerManager>("TimerManager", Root);
        // The timer label starts at "2:00", matching TotalLevelTime of 120 seconds.
        Timer.TimerLabel = Label("TimerLabel", IngameScreen, "2:00");
        Game.IngameControls = Make("IngameControls", IngameScreen);

        Joystick_NGUI Stick = Make<Joystick_NGUI>("Joystick", Game.IngameControls);
        Game.Joystick = Stick.gameObject;
        UISprite StickButton = Sprite("JoystickButton", Stick.gameObject, "joystick_button");
        StickButton.width = 180;
        StickButton.height = 113;
        Stick.JoystickObject = StickButton.gameObject;
        JoystickButtonAlpha StickAlpha = Make<JoystickButtonAlpha>("JoystickAlpha", Stick.gameObject);
        StickAlpha.JoystickBG = Sprite("JoystickBG", Stick.gameObject, "joystick_bg");
        StickAlpha.JoystickButton = StickButton;

        ThrottleStateHandler Throttle = Make<ThrottleStateHandler>("ThrottleStateHandler", Root);
        // The levers are made in LeverNames order, so index 0 is left, 1 is right and 2 is middle
        // when they are assigned below.
        Lever_2DNGUI[] Levers = new Lever_2DNGUI[3];
        string[] LeverNames = { "ThrottleLeft", "ThrottleRight", "ThrottleMiddle" };
        for (int i = 0; i < 3; i++)
        {
            Levers[i] = Make<Lever_2DNGUI>(LeverNames[i], Game.IngameControls);
            Levers[i].LeverObject = Sprite(LeverNames[i] + "Handle", Levers[i].gameObject, "lever").gameObject;
        }
        Throttle.LeftLever = Levers[0];
        Throttle.RightLever = Levers[1];
        Throttle.MiddleLever = Levers[2];

        UISprite SpecialButton = Sprite("SpecialButton", Game.IngameControls, "special_button");
        MenuButtonHandler SpecialHandler = SpecialButton.gameObject.AddComponent<MenuButtonHandler>();
        // Target and FunctionName name the jeep manager's object and its DropJeep method for the
        // button.
        SpecialHandler.Target = Jeep.gameObject;
        SpecialHandler.FunctionName = "DropJeep";
        Flight.SpecialButtonHandler = SpecialHandler;
        ButtonStateHandler SpecialState = SpecialButton.gameObject.AddComponent<ButtonStateHandler>();
        SpecialState.StateItems.items.Add(new ActionStateChecks(true, "The plane is not under control!"));
        SpecialState.StateItems.items.Add(new ActionStateChecks(true, "The electrics are off!"));
        SpecialState.ButtonWidgets = new List<UIWidget> { SpecialButton };
        // The special button's state handler is also listed in the menu's ButtonStateHandlers.
        Menu.ButtonStateHandlers.Add(SpecialState);

        RespawnButtonManager Respawn = Make<RespawnButtonManager>("RespawnButtonManager", Root);
        Respawn.RespawnButton = Sprite("RespawnButton", IngameScreen, "respawn_button").gameObject;
        // The respawn button starts hidden; RespawnButtonManager.SetRespawnButtonActive shows it.
        Respawn.RespawnButton.SetActive(false);

        // Intro screen: the timed overlay.
        IntroTopDarken Darken = Make<IntroTopDarken>("IntroTopDarken", IntroScreen);
        for (int i = 1; i <= 4; i++)
            Darken.NoteTweens.Add(Tween(Label("IntroNote" + i, Darken.gameObject, "Note " + i).gameObject, 0.5f));
        Darken.TapToContinue = Label("TapToContinue", Darken.gameObject, "Tap to continue").gameObject;
        Darken.NormalTutorialNote = Label("NormalTutorialNote", Darken.gameObject, "Fly between airports before the time runs out").gameObject;

        // Fail screen labels.
        Make<DisplayShortFailureReason>("DisplayShortFailureReason", Root).ReasonLabel = Label("FailReasonLabel", FailScreen);
        Make<DisplayFailTips>("DisplayFailTips", Root).TipLabel = Label("FailTipLabel", FailScreen);
        FlightReview Review = Make<FlightReview>("FlightReview", FailScreen);
        Review.FlightReviewTitle = Label("FlightReviewTitle", FailScreen);
        Review.PilotRatingTitle = Label("PilotRatingTitle", FailScreen, "Pilot rating");
        Review.BlueLabelTitle = Label("BlueLabelTitle", FailScreen, "Feedback");
        Review.PilotRatingLabel = Label("PilotRatingLabel", FailScreen);
        Review.FeedbackLabel = Label("FeedbackLabel", FailScreen);

        // Option buttons: the qualities on the Options screen, the control modes on ControlSelection.
        OptionsButtonManager Options = Make<OptionsButtonManager>("OptionsButtonManager", Root);
        Options.EnabledSpriteName = "toggle_on";
        Options.DisabledSpriteName = "toggle_off";
        Options.OptionHandlerGroups = new List<OptionHandlerGroups>();
        // Two groups: three quality buttons and two control-mode buttons.
        OptionsButtonManager.ButtonAction[][] Groups =
        {
            new[] { OptionsButtonManager.ButtonAction.QualityLow, OptionsButtonManager.ButtonAction.QualityMid, OptionsButtonManager.ButtonAction.QualityHigh },
            new[] { OptionsButtonManager.ButtonAction.ControlJoystick, OptionsButtonManager.ButtonAction.ControlAccelerometer }
        };
        foreach (OptionsButtonManager.ButtonAction[] Actions in Groups)
        {
            OptionHandlerGroups Group = new OptionHandlerGroups();
            // Each group allows one active button at a time.
            Group.OnlyAllowOneActive = true;
            foreach (OptionsButtonManager.ButtonAction Action in Actions)
            {
                // The group's length picks the screen: the three-button group goes on Options, the
                // two-button group on ControlSelection. Names come from the action, for example
                // "QualityLowButton".
                OptionsButtonHandler Button = Make<OptionsButtonHandler>(Action + "Button", Actions.Length == 3 ? OptionsScreen : ControlScreen);
                Button.CurrentButtonAction = Action;
                // Every toggle starts with the off sprite.
                Button.SelfToggleSprite = Sprite(Action + "Toggle", Button.gameObject, "toggle_off");
                Button.ChildWidgets.Add(Label(Action + "Label", Button.gameObject, Action.ToString()));
                Group.OptionButtonHandlers.Add(Button);
            }
            Options.OptionHandlerGroups.Add(Group);
        }

        // Popups, hidden until used.
        MessagePopupHandler Popup = Make<MessagePopupHandler>("MessagePopupHandler", Root);
        Popup.MessageContainer = Make("MessagePopup", Root);
        Popup.MessageContainer.SetActive(false);
        Popup.MessageTitleLabel = Label("MessageTitle", Popup.MessageContainer);
        Popup.MessageBodyLabel = Label("MessageBody", Popup.MessageContainer);
        // The continue label's parent must be a UIRect, whose object the popup shows or hides.
        Popup.ContinueMessageLabel = Label("ContinueMessage", Sprite("ContinueButton", Popup.MessageContainer, "button").gameObject);
        QuestionPopupManager Question = Make<QuestionPopupManager>("QuestionPopupManager", Root);
        // The question popup is an empty container, hidden until it is shown.
        Question.MessageContainer = Make("QuestionPopup", Root);
        Question.MessageContainer.SetActive(false);

        // Turning on Root wakes everything built above in one step. Objects kept inactive stay
        // asleep: the templates, screens, hangar, map, planes and popups.
        Root.SetActive(true);
    }
}

using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CockpitTests : GameTest
{
    static FlightManager Flight
    {
        get { return FlightManager.Instance; }
    }

    static void Fly()
    {
        StartMission();
        TakeControl();
    }

    /// <summary>
    /// Checks each axis on its own, which tests a box of half-width Range rather than a distance:
    /// with Range 0.5, expected (1, 2, 3) and actual (1.4, 1.6, 3.5) pass even though they lie
    /// about 0.75 apart.
    /// </summary>
    static void Near(Vector3 Expected, Vector3 Actual, float Range)
    {
        Assert.InRange(Actual.x, Expected.x - Range, Expected.x + Range);
        Assert.InRange(Actual.y, Expected.y - Range, Expected.y + Range);
        Assert.InRange(Actual.z, Expected.z - Range, Expected.z + Range);
    }

    [Fact]
    public void Cockpit()
    {
        Fly();
        Flight.ToggleEngine();
        Assert.True(Flight.IsEngineStarted);
        Assert.True(CurrentPlane.EngineSound.isPlaying);
        Assert.Contains("Engine started", Log);
        Flight.ToggleEngine();
        Assert.False(Flight.IsEngineStarted);
        Assert.False(CurrentPlane.EngineSound.isPlaying);
        Assert.Contains("Engine stopped", Log);

        // Reverse gear is accepted on the ground, but after OnPlaneLiftOff the same request leaves
        // the gear forward.
        Flight.SetDrivingGearState(false);
        Assert.False(Flight.IsDrivingGearForward);
        Assert.Contains("Reverse gear set", Log);
        Flight.OnPlaneLiftOff();
        Flight.SetDrivingGearState(false);
        Assert.True(Flight.IsDrivingGearForward);

        Flight.SetLandingGearState(false);
        Assert.False(Flight.IsLandingGearDown);
        Assert.False(Find("Plane1Gear").activeSelf);
        Assert.Contains("Landing gear raised", Log);

        // After a call with the second argument true, a plain request to turn the electrics on
        // leaves them off.
        Flight.SetElectricState(false, true);
        Flight.SetElectricState(true);
        Assert.False(Flight.IsElectricEnabled);

        // Double speed toggles between 2 and 1. While the pause screen is open the scale stays 0,
        // and a toggle made meanwhile shows up as 2 once Escape closes the screen.
        Flight.ToggleDoubleSpeed();
        Assert.Equal(2, Time.timeScale);
        Flight.ToggleDoubleSpeed();
        Assert.Equal(1, Time.timeScale);
        Key(KeyCode.Escape);
        Assert.True(IsOpen(MenuScreenManager.ScreenNames.PauseScreen));
        Flight.ToggleDoubleSpeed();
        Assert.Equal(0, Time.timeScale);
        Wait(0.3f);
        Key(KeyCode.Escape);
        Assert.Equal(2, Time.timeScale);

        // The expected values fit a factor of four with rounding to whole units: 10 gives 40, and
        // 250.4 gives 1001.6, shown as 1002.
        Flight.Altitude = 10;
        Flight.FixedAltitude = 250.4f;
        Assert.Equal(40, Flight.GetPublicAltitude());
        Assert.Equal(1002, Flight.GetPublicFixedAltitude());

        LevelManager.Instance.QuitLevel();
        // With mission 1, the Plane2 gear stays down and active when raising is requested, and the
        // refusal is logged.
        StartMission(1);
        Flight.OnPlaneLiftOff();
        Flight.SetLandingGearState(false);
        Assert.True(Flight.IsLandingGearDown);
        Assert.True(Find("Plane2Gear").activeSelf);
        Assert.Contains("The landing gear of this plane cannot be raised!", Log);
    }

    [Fact]
    public void Joystick()
    {
        Fly();
        GameObject Stick = Find("Joystick");
        UISprite Button = Get<UISprite>("JoystickButton");
        Stick.SendMessage("OnDrag", new Vector2(60, 80));
        // Clamped to the circle, not the square: (1.2, 1.6) becomes (0.6, 0.8).
        Assert.Equal(0.6f, InputManager.Instance.GetAxis("Horizontal"), 3);
        Assert.Equal(0.8f, InputManager.Instance.GetAxis("Vertical"), 3);
        // The button stays fully opaque while dragging; after the drag ends, both axes drop to 0,
        // and two seconds later the button alpha is 0.4.
        Wait(1);
        Assert.Equal(1, Button.alpha);

        Stick.SendMessage("OnDragEnd");
        Assert.Equal(0, InputManager.Instance.GetAxis("Horizontal"));
        Assert.Equal(0, InputManager.Instance.GetAxis("Vertical"));
        Wait(2);
        Assert.Equal(0.4f, Button.alpha, 3);

        // While stalled, the vertical axis is held at 0: the drag (30, -40) scales to (0.6, -0.8),
        // which already lies on the unit circle, so only 0.6 comes through.
        Joystick_NGUI.Instance.isStalled = true;
        Stick.SendMessage("OnDrag", new Vector2(30, -40));
        Assert.Equal(0.6f, InputManager.Instance.GetAxis("Horizontal"), 3);
        Assert.Equal(0, InputManager.Instance.GetAxis("Vertical"));
        Assert.Equal(1, Button.alpha);
    }

    [Fact]
    public void Throttle()
    {
        Fly();
        Lever_2DNGUI Left = Get<Lever_2DNGUI>("ThrottleLeft");
        // The sideways part of the drag is dropped: (10, 30) gives a movement of (0, 30) and moves
        // the handle 30 along local z.
        Find("ThrottleLeft").SendMessage("OnDrag", new Vector2(10, 30));
        Assert.Equal(new Vector2(0, 30), Left.PercentMovement);
        Assert.Equal(new Vector3(0, 0, 30), Find("ThrottleLeftHandle").transform.localPosition);

        ThrottleStateHandler.Instance.SetThrottle(12, ThrottleStateHandler.ThrottleType.Right);
        Assert.Equal(new Vector3(0, 0, 12), Find("ThrottleRightHandle").transform.localPosition);
        Assert.Equal(new Vector3(0, 0, 30), Find("ThrottleLeftHandle").transform.localPosition);
    }

    [Fact]
    public void JeepDrop()
    {
        Fly();
        Find("SpecialButton").SendMessage("OnPress", true);
        GameObject Jeep = JeepDropManager.Instance.ActiveJeepObject;
        GameObject Parachute = Jeep.GetComponent<JeepDropHandler>().SelfParachute;
        Assert.True(Jeep.activeInHierarchy);
        Assert.Equal(Find("JeepSpawnPos").transform.position, Jeep.transform.position);
        Assert.Same(Jeep.transform, Parachute.transform.parent);
        Assert.True(Parachute.activeInHierarchy);

        // Touching Ground ends the drop, hides the parachute and logs both the landing and the
        // next drop being ready.
        Jeep.SendMessage("OnCollisionEnter", new Collision { gameObject = Find("Ground") });
        Assert.False(JeepDropManager.Instance.IsJeepDropping);
        Assert.Contains("Military cargo landed successfully!", Log);
        Assert.Contains("Next cargo drop ready!", Log);
        Assert.False(Parachute.activeSelf);
    }

    [Fact]
    public void FlightReviewScore()
    {
        BetterList<string> Feedback = new BetterList<string>();
        Feedback.Add("Smooth landing");
        Feedback.Add("Low on time");
        FlightReview Review = Get<FlightReview>("FlightReview");
        // The value 0.873 shows as 87% and is saved under PilotRating_0; each feedback line gets a
        // "- " prefix inside one [000000] colour tag.
        Review.UpdateValues(Feedback, 0.873f);
        Assert.Equal("87%", Review.PilotRatingLabel.text);
        Assert.Equal("[000000]- Smooth landing\n- Low on time\n[-]", Review.FeedbackLabel.text);
        Assert.Equal(87, PlayerPrefs.GetInt("PilotRating_0", -1));

        // A lower rating updates the label but leaves the saved 87 in place.
        Review.UpdateValues(Feedback, 0.5f);
        Assert.Equal("50%", Review.PilotRatingLabel.text);
        Assert.Equal(87, PlayerPrefs.GetInt("PilotRating_0", -1));
    }

    [Fact]
    public void PartBreak()
    {
        // A break force of 9999 on Plane2Wing detaches it without adding any child. A force of
        // 10000 on Plane1Wing detaches it, logs it, records it as broken and gives it a FireEffect
        // clone.
        StartMission(1);
        GameObject Wing = Find("Plane2Wing");
        Wing.SendMessage("OnJointBreak", 9999f);
        Assert.Null(Wing.transform.parent);
        Assert.Equal(0, Wing.transform.childCount);

        LevelManager.Instance.QuitLevel();
        StartMission(0);
        Wing = Find("Plane1Wing");
        Wing.SendMessage("OnJointBreak", 10000f);
        Assert.Null(Wing.transform.parent);
        Assert.Contains("Plane1Wing detached!", Log);
        Assert.Contains(Wing, CurrentPlane.SelfPlanePartHandler.BrokenParts);
        Assert.Equal("FireEffect(Clone)", Wing.transform.GetChild(0).name);
    }

    [Fact]
    public void LoadingScene()
    {
        EngineHost.Reset();
        SceneSetup.Register();
        SceneManager.LoadScene("scene_loading");
        Transform Plane = Find("LoadingPlane").transform;
        float Amount = Plane.GetComponent<LoadingPlaneWobble>().WobbleAmount;
        Vector3 Position = Plane.localPosition;
        Vector3 Angles = Plane.localEulerAngles;
        int Count = 0;
        // Plane converts to false once its object is destroyed, so this runs frame by frame until
        // the loading scene goes away. On each frame the wobble must stay within WobbleAmount of
        // the start pose on every axis, for more than five frames.
        for (; Plane; Count++)
        {
            Near(Position, Plane.localPosition, Amount);
            Near(Angles, Plane.localEulerAngles, Amount);
            Frames(1);
        }
        Assert.True(Count > 5);

        Frames(30);
        StartMission();
        GameObject Contact = Find("Waypoint1");
        LogCollision Logs = Get<LogCollision>("LogCollision");
        FieldInfo Activated = typeof(LogCollision).GetField("HasActivated", BindingFlags.NonPublic | BindingFlags.Instance);
        // Sets the waypoint's layer, sends OnTriggerEnter to LogCollision and reads its private
        // HasActivated field by reflection.
        Func<string, bool> Touch = Layer =>
        {
            Contact.layer = LayerMask.NameToLayer(Layer);
            Logs.gameObject.SendMessage("OnTriggerEnter", Contact.GetComponent<Collider>());
            return (bool)Activated.GetValue(Logs);
        };
        // Activation needs both the ground and the Motorcycle layer: airborne with Motorcycle and
        // grounded with Default both leave it false.
        Flight.OnPlaneLiftOff();
        Assert.False(Touch("Motorcycle"));
        Flight.OnPlaneGrounded();
        Assert.False(Touch("Default"));
        Assert.True(Touch("Motorcycle"));
    }

    [Fact]
    public void AngleRules()
    {
        // For plane 0 the values fit a wrap into (-180, 180] and a 60 degree roll limit: 540 wraps
        // to 180, 30 is half the limit, a roll against the given direction gives 0, and 90 caps at
        // 1.
        PlaneManager.Instance.CurrentPlane = 0;
        Assert.Equal(-10, Flight.GetFixedDegrees(350));
        Assert.Equal(-10, Flight.GetFixedDegrees(-370));
        Assert.Equal(180, Flight.GetFixedDegrees(540));
        Assert.True(Flight.IsValidYaw(179));
        Assert.False(Flight.IsValidYaw(-180));
        Assert.True(Flight.IsValidRoll(59, 1));
        Assert.False(Flight.IsValidRoll(61, 1));
        Assert.False(Flight.IsValidRoll(-61, -1));
        Assert.Equal(0.5f, Flight.GetRollPercent(30, 1), 3);
        Assert.Equal(0.5f, Flight.GetRollPercent(-30, -1), 3);
        Assert.Equal(0, Flight.GetRollPercent(30, -1));
        Assert.Equal(1, Flight.GetRollPercent(90, 1));
        PlaneManager.Instance.CurrentPlane = 1;
        Assert.False(Flight.IsValidRoll(50, 1));
    }

    [Fact]
    public void StateItemsSize()
    {
        ActionStateItems Items = Get<ButtonStateHandler>("SpecialButton").StateItems;
        // Three flags print "Invalid inItem count!" to Output, yet the first two still apply; a
        // single flag throws ArgumentOutOfRangeException instead.
        Items.UpdateItems(new List<bool> { false, true, false });
        Assert.False(Items.items[0].State);
        Assert.True(Items.items[1].State);
        Assert.Contains("Invalid inItem count!", Output.ToString());
        Assert.Throws<ArgumentOutOfRangeException>(() => Items.UpdateItems(new List<bool> { true }));
    }

    [Fact]
    public void InputAxes()
    {
        // Frames(1) lets the engine value reach Input. The results fit InputManager adding its own
        // value to the engine's and clamping to [-1, 1]: 0.8 + 0.5 gives 1, 0.8 - 0.5 gives 0.3,
        // -0.8 - 0.5 gives -1, and 0 - 2 gives -1.
        EngineHost.SetAxis("Horizontal", 0.8f);
        Frames(1);
        InputManager.Instance.SetAxis("Horizontal", 0.5f);
        Assert.Equal(1, InputManager.Instance.GetAxis("Horizontal"));
        Assert.Equal(1, InputManager.Instance.GetAxisRaw("Horizontal"));
        InputManager.Instance.SetAxis("Horizontal", -0.5f);
        Assert.Equal(0.3f, InputManager.Instance.GetAxis("Horizontal"), 3);
        Assert.Equal(0.3f, InputManager.Instance.GetAxisRaw("Horizontal"), 3);
        EngineHost.SetAxis("Horizontal", -0.8f);
        Frames(1);
        Assert.Equal(-1, InputManager.Instance.GetAxis("Horizontal"));
        InputManager.Instance.SetAxis("Vertical", -2);
        Assert.Equal(-1, InputManager.Instance.GetAxisRaw("Vertical"));
    }
}

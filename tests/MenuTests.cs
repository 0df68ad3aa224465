/*
 * Drives the menu of the game that GameTest boots: screen changes, the back key, quality and
 * control options, message popups, the intro overlay, the checks on the in-game special button,
 * and the screen queue. Every test starts with Intro open. It acts through the public singletons
 * or by sending messages to objects found by name, then steps frames with Frames or Wait so that
 * queued screen changes and transitions are handled before it asserts. Several asserts search the
 * captured console Output, so they need the game to have logged during the frames that were
 * stepped.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Screen = MenuScreenManager.ScreenNames;

public class MenuTests : GameTest
{
    static MenuScreenManager Menu
    {
        get { return MenuScreenManager.Instance; }
    }

    /// <summary>
    /// Searches every object in EngineHost.Objects, active or not, so a false result means no
    /// object of that name is tracked at all, not just that it is hidden.
    /// </summary>
    static bool Exists(string Name)
    {
        return EngineHost.Objects.Any(Obj => Obj.name == Name);
    }

    [Fact]
    public void Boot()
    {
        // The constructor has already run the loading scene through to the menu, so Boot resets
        // and loads scene_loading again to watch the progress label from its first frame.
        EngineHost.Reset();
        SceneSetup.Register();
        SceneManager.LoadScene("scene_loading");
        // Kept past the scene change: the last text is set in the frame that replaces the scene.
        UILabel Progress = Get<UILabel>("ProgressPercent");
        List<int> Percents = new List<int>();
        // The loop stops once the loading scene's label object is gone or after 30 frames,
        // whichever comes first.
        for (int i = 0; i < 30 && Exists("ProgressPercent"); i++)
        {
            Frames(1);
            // Only the digits of the text are kept, so a label reading "Loading.. (42%)" is
            // recorded as 42.
            Percents.Add(int.Parse(new string(Progress.text.Where(char.IsDigit).ToArray())));
        }

        // The last progress text set before the scene is replaced shows 99%, not 100%.
        Assert.Equal("Loading.. (99%)", Progress.text);
        // Progress must never go backwards: the list has to equal its own sorted order, though
        // repeated values are allowed.
        Assert.Equal(Percents.OrderBy(Percent => Percent), Percents);
        Assert.False(Exists("LoadingScript") || Exists("LoadingPlane") || Exists("LoadingRoot"));
        Assert.True(Exists("MenuRoot") && Exists("MenuScreenManager"));
        // The menu objects exist at this point, but one more frame is needed before Intro counts
        // as open.
        Frames(1);
        Assert.True(IsOpen(Screen.Intro));
        AudioSource Music = SoundManager.Instance.SoundSources[(int)SoundManager.SoundList.MenuMusic];
        Assert.True(Music.isPlaying && Music.loop);
    }

    [Fact]
    public void Screens()
    {
        // Opening with true does not switch at once: Intro stays open and the request is only
        // logged as queued until frames run.
        Menu.OpenScreen(Screen.PlaneSelect, true);
        Assert.True(IsOpen(Screen.Intro));
        Assert.False(IsOpen(Screen.PlaneSelect));
        Assert.Contains("Screen PlaneSelect has been queued", Output.ToString());

        Wait(0.3f);
        Assert.False(IsOpen(Screen.Intro));
        Assert.True(IsOpen(Screen.PlaneSelect));
        Assert.True(Find("PlaneSelectHangar").activeSelf);

        // Opening Options without the flag while PlaneSelect is open is expected to be refused and
        // logged, not delayed.
        Menu.OpenScreen(Screen.Options);
        Wait(0.5f);
        Assert.False(IsOpen(Screen.Options));
        Assert.Contains("Cannot open Options", Output.ToString());
    }

    [Fact]
    public void BackKey()
    {
        // On the menu the back key opens Backscreen and pauses with timeScale 0, and a second
        // press after the transition returns to Intro with time restored.
        Key(KeyCode.Escape);
        Assert.True(IsOpen(Screen.Backscreen));
        Assert.True(GameManager.Instance.IsPaused);
        Assert.Equal(0.0f, Time.timeScale);
        Wait(0.3f);
        Key(KeyCode.Escape);
        Wait(0.3f);
        Assert.False(IsOpen(Screen.Backscreen));
        Assert.True(IsOpen(Screen.Intro));
        Assert.Equal(1.0f, Time.timeScale);

        Menu.OpenScreen(Screen.PlaneSelect, true);
        Wait(0.6f);
        // From PlaneSelect the back key goes back to Intro instead of opening Backscreen.
        Key(KeyCode.Escape);
        Wait(0.6f);
        Assert.True(IsOpen(Screen.Intro));
        Assert.False(IsOpen(Screen.PlaneSelect));

        StartMission();
        TakeControl();
        // In a running level the same key opens PauseScreen, and pressing it again resumes the
        // game.
        Key(KeyCode.Escape);
        Assert.True(IsOpen(Screen.PauseScreen));
        Assert.Equal(0.0f, Time.timeScale);
        Wait(0.3f);
        Key(KeyCode.Escape);
        Wait(0.3f);
        Assert.False(IsOpen(Screen.PauseScreen));
        Assert.False(GameManager.Instance.IsPaused);
        Assert.Equal(1.0f, Time.timeScale);
    }

    static bool[] QualityStates()
    {
        // Returns IsEnabled in low, mid, high order, so an array such as {true, false, false}
        // means low quality is on.
        return new[] { "QualityLowButton", "QualityMidButton", "QualityHighButton" }.Select(Name => Get<OptionsButtonHandler>(Name).IsEnabled).ToArray();
    }

    [Fact]
    public void Options()
    {
        // Low is the saved quality at the first start: on, applied, and the off buttons dimmed.
        Camera MainCamera = Get<Camera>("MainCamera");
        Assert.Equal(10000.0f, MainCamera.farClipPlane);
        // Only low starts on, and both its label and the joystick label are dimmed to alpha 0.3
        // before anything has been chosen.
        Assert.Equal(new[] { true, false, false }, QualityStates());
        Assert.Equal(0.3f, Get<UILabel>("QualityMidLabel").alpha);
        Assert.Equal(0.3f, Get<UILabel>("ControlJoystickLabel").alpha);
        Menu.OpenScreen(Screen.Options);
        Wait(0.3f);
        // Pressing the quality that is on is refused.
        Find("QualityLowButton").SendMessage("OnPress", true);
        Assert.Equal(new[] { true, false, false }, QualityStates());

        // The order mid, low, high makes every press change the quality. Pass 0 selects mid,
        // giving 17500 and {false, true, false}, which is what {i == 1, i == 0, i == 2} yields for
        // i = 0.
        string[] Buttons = { "QualityMidButton", "QualityLowButton", "QualityHighButton" };
        float[] Ranges = { 17500.0f, 10000.0f, 50000.0f };
        for (int i = 0; i < 3; i++)
        {
            Find(Buttons[i]).SendMessage("OnPress", true);
            Assert.Equal(Ranges[i], MainCamera.farClipPlane);
            Assert.Equal(new[] { i == 1, i == 0, i == 2 }, QualityStates());
        }

        // The next start of the program reads the saved quality back.
        SceneManager.LoadScene("scene_menu");
        // High was the last quality pressed, so reloading the menu scene should restore high
        // together with its 50000 far clip.
        Wait(1.0f);
        Assert.Equal(new[] { false, false, true }, QualityStates());
        Assert.Equal(50000.0f, Get<Camera>("MainCamera").farClipPlane);
        Assert.Equal(0.3f, Get<UILabel>("QualityLowLabel").alpha);
        Assert.Equal(1.0f, Get<UILabel>("QualityHighLabel").alpha);

        // Pressing the joystick on ControlSelection closes that screen and makes Joystick the
        // active control mode.
        StartMission();
        Assert.True(IsOpen(Screen.ControlSelection));
        Find("ControlJoystickButton").SendMessage("OnPress", true);
        Wait(0.3f);
        Assert.False(IsOpen(Screen.ControlSelection));
        Assert.Equal(GameManager.ControlModes.Joystick, GameManager.Instance.ActiveControlMode);
    }

    [Fact]
    public void MessagePopup()
    {
        StartMission();
        Find("ControlJoystickButton").SendMessage("OnPress", true);
        Wait(0.5f);
        // Choosing a control shows the tutorial popup and pauses the game.
        Assert.True(Find("MessagePopup").activeSelf);
        Assert.True(GameManager.Instance.IsPaused);
        Assert.Equal("tutorial", Get<UILabel>("MessageTitle").text);
        Assert.Equal("start the engine, then push the throttle up.", Get<UILabel>("MessageBody").text);
        Assert.Equal("tap to continue", Get<UILabel>("ContinueMessage").text);

        // Each back-key press moves the tutorial on; after two more presses the popup must be
        // closed with time running again.
        Key(KeyCode.Escape);
        Assert.Equal("pull the joystick down to lift off once you have speed.", Get<UILabel>("MessageBody").text);
        Key(KeyCode.Escape);
        Key(KeyCode.Escape);
        Assert.False(Find("MessagePopup").activeSelf);
        Assert.False(GameManager.Instance.IsPaused);
        Assert.Equal(1.0f, Time.timeScale);

        // Popups shown over a pausing one, pausing or not, leave the game running once closed.
        MessagePopupHandler.Instance.SetValues("Note", "First", "", true);
        MessagePopupHandler.Instance.SetValues("Note", "Second", "", false);
        MessagePopupHandler.Instance.SetValues("Note", "Third", "", true);
        Key(KeyCode.Escape);
        Assert.False(Find("MessagePopup").activeSelf);
        Assert.False(GameManager.Instance.IsPaused);
    }

    [Fact]
    public void IntroOverlay()
    {
        // Only entries 1 to 3 of the list are checked; entry 0 is not.
        List<UITweener> Notes = IntroTopDarken.Instance.NoteTweens;
        Wait(1.0f);
        Assert.True(Find("TapToContinue").activeSelf);
        Assert.False(Notes[1].enabled);

        // The click hides TapToContinue and plays the notes one at a time: each note is enabled
        // while the next is not, and each one finishes within 0.55 s, reaching a tweenFactor of 1.
        Find("IntroTopDarken").SendMessage("OnClick");
        Assert.False(Find("TapToContinue").activeSelf);
        for (int i = 1; i < 4; i++)
        {
            Assert.True(Notes[i].enabled);
            Assert.True(i == 3 || !Notes[i + 1].enabled);
            Wait(0.55f);
            Assert.Equal(1.0f, Notes[i].tweenFactor);
        }
        // After the third note the overlay hides itself and reports itself inactive.
        Assert.False(Find("IntroTopDarken").activeSelf);
        Assert.False(IntroTopDarken.Instance.IsActive);
    }

    [Fact]
    public void ButtonStates()
    {
        StartMission();
        TakeControl();
        UISprite Special = Get<UISprite>("SpecialButton");
        Assert.Equal(1.0f, Special.alpha);

        // The checks are brought up to date by the press itself, and a failing one refuses it.
        FlightManager.Instance.SetElectricState(false);
        // With the electrics off the press dims the button to 0.3, logs the reason and starts no
        // jeep drop.
        Find("SpecialButton").SendMessage("OnPress", true);
        Assert.Equal(0.3f, Special.alpha);
        Assert.Contains("The electrics are off!", Log);
        Assert.False(JeepDropManager.Instance.IsJeepDropping);

        // Losing control refuses the press with its own message, even though the electrics are
        // still off.
        FlightManager.Instance.IsControllable = false;
        Find("SpecialButton").SendMessage("OnPress", true);
        Assert.Contains("The plane is not under control!", Log);
        Assert.False(JeepDropManager.Instance.IsJeepDropping);

        // Once both conditions hold again the same press brightens the button and starts the drop.
        FlightManager.Instance.IsControllable = true;
        FlightManager.Instance.SetElectricState(true);
        Find("SpecialButton").SendMessage("OnPress", true);
        Assert.Equal(1.0f, Special.alpha);
        Assert.True(JeepDropManager.Instance.IsJeepDropping);
    }

    [Fact]
    public void ScreenQueue()
    {
        Menu.OpenScreen(Screen.Options);
        Wait(0.3f);
        // Closing Options and then calling a queued CloseAllScreens leaves Intro open at first.
        // Options closes first, with one screen logged as waiting, and Intro closes a step later.
        Menu.CloseScreen(Screen.Options);
        Menu.CloseAllScreens(true);
        Assert.Contains("CloseAllScreens queued!", Output.ToString());
        Assert.True(IsOpen(Screen.Intro));
        Wait(0.3f);
        Assert.False(IsOpen(Screen.Options));
        Assert.Contains("There are 1 screens waiting to be opened!", Output.ToString());
        Wait(0.3f);
        Assert.False(IsOpen(Screen.Intro));

        Menu.OpenScreen(Screen.Intro, true);
        Wait(0.3f);
        // Output is cleared so that the check below sees only the log lines from the two identical
        // requests that follow.
        Output.GetStringBuilder().Clear();
        Menu.OpenScreen(Screen.PlaneSelect, true);
        Menu.OpenScreen(Screen.PlaneSelect, true);
        Wait(0.3f);
        Assert.True(IsOpen(Screen.PlaneSelect));
        Assert.Contains("There are 1 screens waiting to be opened!", Output.ToString());

        // A close-all open of the screen under an overlay opens that screen again.
        Menu.OpenScreen(Screen.Options);
        Wait(0.3f);
        Menu.OpenScreen(Screen.PlaneSelect, true);
        Wait(0.6f);
        Assert.True(IsOpen(Screen.PlaneSelect));
        Assert.False(IsOpen(Screen.Options));
    }
}

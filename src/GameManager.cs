/*
 * Keeps game-wide state: the chosen control mode, pause with the timescale to restore, and time
 * since the last interstitial. Start begins the menu music and opens the intro screen;
 * TogglePause, UpdateControlsIngame and the setters switch time, the top bar, the render plane and
 * the ingame controls.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;

    public enum ControlModes
    {
        None,
        Joystick,
        Accelerometer
    }

    public enum QualityLevels
    {
        Low,
        Mid,
        High
    }

    public ControlModes ActiveControlMode { get; set; }
    public bool IsPaused { get; private set; }
    /// <summary>
    /// Starts at 1, the normal speed, until a pause stores the actual one.
    /// </summary>
    public float TimeScalePrePause { get; set; } = 1.0f;
    public bool InterstitialWanted { get; set; }
    /// <summary>
    /// Counted with unscaled time, so it keeps growing while the game is paused.
    /// </summary>
    public float TimeSinceLastInterstitial { get; set; }

    public GameObject TopBar;
    public GameObject PrimaryRenderPlane;
    public GameObject IngameControls;
    public GameObject Joystick;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        SoundManager.Instance.PlaySound(SoundManager.SoundList.MenuMusic, 1.0f, 1.0f, true);
        MenuScreenManager.Instance.OpenScreen(MenuScreenManager.ScreenNames.Intro, true);
    }

    void Update()
    {
        TimeSinceLastInterstitial += Time.unscaledDeltaTime;
    }

    public void TogglePause(bool Pause)
    {
        // Pausing twice would store the paused timescale of 0 as the one to restore.
        if (Pause == IsPaused)
            return;

        if (Pause)
        {
            // Saved before zeroing, so the speed in effect at the pause is the one that returns.
            TimeScalePrePause = Time.timeScale;
            Time.timeScale = 0.0f;
        }
        else
        {
            // A timescale of 2 saved at the pause comes back as 2.
            Time.timeScale = TimeScalePrePause;
            // Double speed toggled during the pause takes effect now that time runs again.
            FlightManager.Instance.UpdateTimescaleDoubleSpeed();
        }

        IsPaused = Pause;
    }

    public void SetTopBarState(bool Active)
    {
        TopBar.SetActive(Active);
    }

    public void SetPrimaryRenderPlane(bool Active)
    {
        PrimaryRenderPlane.SetActive(Active);
    }

    public void UpdateControlsIngame()
    {
        bool IsIngame = LevelManager.Instance.ActiveLevelState == LevelManager.PlayerLevelStates.Ingame;
        // The controls show only while ingame; any other state hides them.
        IngameControls.SetActive(IsIngame);

        // The joystick sits inside IngameControls, so it only receives the message while ingame.
        if (IsIngame)
            Joystick.SendMessage("ToggleJoystickControl", ActiveControlMode == ControlModes.Joystick);
    }

    public void OnEnterIntroScreen()
    {
        IntroTopDarken.Instance.ResetIntro();
    }
}

/*
 * Keeps option buttons in groups consistent and applies what a button turned on stands for: a
 * quality level, saved and passed to FlightManager, or a control mode set on GameManager. Start
 * selects the saved quality without saving it again and dims buttons that start off; SetButton
 * then handles each change, refusing to turn off a button in a one-active group.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptionsButtonManager : MonoBehaviour
{
    public static OptionsButtonManager Instance;

    // The three quality actions keep the order of GameManager.QualityLevels.
    public enum ButtonAction
    {
        QualityLow,
        QualityMid,
        QualityHigh,
        ControlJoystick,
        ControlAccelerometer
    }

    public string EnabledSpriteName;
    public string DisabledSpriteName;

    public List<OptionHandlerGroups> OptionHandlerGroups = new List<OptionHandlerGroups>();

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        GameManager.QualityLevels SavedQuality = SaveDataManager.Instance.PlayerSettings.QualityLevel;
        // A quality maps to its button by offset: saved Mid (1) gives QualityLow + 1, which is
        // QualityMid.
        SetButton((ButtonAction)((int)ButtonAction.QualityLow + (int)SavedQuality), true, true);

        // Buttons that start off are dimmed as ToggleState dims them.
        foreach (OptionHandlerGroups Group in OptionHandlerGroups)
        {
            foreach (OptionsButtonHandler Handler in Group.OptionButtonHandlers)
                Handler.SetChildState(Handler.IsEnabled);
        }
    }

    public bool SetButton(ButtonAction Action, bool State, bool IsInit)
    {
        // While no control mode is chosen (as after a failed level), a control button still on
        // from before picks its mode again.
        if (Action >= ButtonAction.ControlJoystick && GameManager.Instance.ActiveControlMode == GameManager.ControlModes.None)
            State = true;

        // Checked before anything changes: a one-active group always keeps one button on.
        if (!State)
        {
            foreach (OptionHandlerGroups Group in OptionHandlerGroups)
            {
                // Any one-active group holding the action refuses, even if another group with it
                // would allow the change.
                if (Group.OnlyAllowOneActive && GroupHasAction(Group, Action))
                    return false;
            }
        }

        bool ButtonChanged = false;
        foreach (OptionHandlerGroups Group in OptionHandlerGroups)
        {
            if (!GroupHasAction(Group, Action))
                continue;

            foreach (OptionsButtonHandler Handler in Group.OptionButtonHandlers)
            {
                // The button for the action takes State; others keep theirs in a free group and go
                // off in a one-active one. With Low, Mid, High in a one-active group and Mid on,
                // SetButton(QualityHigh, true) turns High on and Mid off.
                bool NewState = Handler.CurrentButtonAction == Action ? State : Handler.IsEnabled && !Group.OnlyAllowOneActive;

                // Only handlers whose state differs are toggled, so ButtonChanged means some
                // button changed.
                if (Handler.IsEnabled != NewState)
                {
                    Handler.ToggleState(NewState);
                    ButtonChanged = true;
                }
            }
        }

        // Turning a button off applies nothing.
        if (State)
            ApplyAction(Action, IsInit);

        // A button turned on acts, even one that was on already.
        return ButtonChanged || State;
    }

    /// <summary>
    /// True if any handler in the group is for this action.
    /// </summary>
    private bool GroupHasAction(OptionHandlerGroups Group, ButtonAction Action)
    {
        foreach (OptionsButtonHandler Handler in Group.OptionButtonHandlers)
        {
            if (Handler.CurrentButtonAction == Action)
                return true;
        }
        return false;
    }

    private void ApplyAction(ButtonAction Action, bool IsInit)
    {
        switch (Action)
        {
            case ButtonAction.QualityLow:
            case ButtonAction.QualityMid:
            case ButtonAction.QualityHigh:
                {
                    // The reverse of Start's mapping: QualityHigh (2) stores High.
                    SaveDataManager.Instance.PlayerSettings.QualityLevel = (GameManager.QualityLevels)((int)Action - (int)ButtonAction.QualityLow);
                    // At init the saved quality is applied, not saved again.
                    if (!IsInit)
                        SaveDataManager.Instance.SaveSingle(SaveDataManager.SaveDataTypes.SavedData_Settings);
                    FlightManager.Instance.QualitySettingsChanged();
                    break;
                }

            case ButtonAction.ControlJoystick:
            case ButtonAction.ControlAccelerometer:
                {
                    GameManager.Instance.ActiveControlMode = Action == ButtonAction.ControlJoystick ? GameManager.ControlModes.Joystick : GameManager.ControlModes.Accelerometer;
                    // Refreshes the ingame controls so the joystick follows the new mode.
                    GameManager.Instance.UpdateControlsIngame();

                    // Choosing a mode while the control selection screen is open closes it and
                    // resumes the tutorials.
                    if (MenuScreenManager.Instance.IsScreenOpen(MenuScreenManager.ScreenNames.ControlSelection))
                    {
                        MenuScreenManager.Instance.CloseScreen(MenuScreenManager.ScreenNames.ControlSelection);
                        TutorialManager.Instance.SetTutorialsPaused(false);
                    }
                    break;
                }
        }
    }
}

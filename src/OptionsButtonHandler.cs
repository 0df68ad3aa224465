/*
 * Toggle button for one option: a press asks OptionsButtonManager to set the opposite state, and
 * the visible change happens in ToggleState, which swaps the sprite and dims the child widgets
 * while disabled.
 */
using UnityEngine;
using System.Collections.Generic;

public class OptionsButtonHandler : MonoBehaviour
{
    public OptionsButtonManager.ButtonAction CurrentButtonAction;
    /// <summary>
    /// Starts false and changes only through ToggleState.
    /// </summary>
    public bool IsEnabled { get; private set; }

    public UISprite SelfToggleSprite;

    public List<UIWidget> ChildWidgets = new List<UIWidget>();

    void OnPress(bool IsDown)
    {
        // Acts on press down and ignores the release.
        if (!IsDown)
            return;

        bool ButtonPressed = OptionsButtonManager.Instance.SetButton(CurrentButtonAction, !IsEnabled, false);

        // The click sound and haptic feedback play only when SetButton returns true.
        if (ButtonPressed)
        {
            SoundManager.Instance.PlaySound(SoundManager.SoundList.MenuButtonClick);
            JarLoader.DoHapticFeedback(3); // 3 = Menu button click apparently
        }
    }

    public void ToggleState()
    {
        IsEnabled = !IsEnabled;

        SelfToggleSprite.spriteName = IsEnabled ? OptionsButtonManager.Instance.EnabledSpriteName : OptionsButtonManager.Instance.DisabledSpriteName;

        if (ChildWidgets.Count > 0)
            SetChildState(IsEnabled);
     }

    public void ToggleState(bool ForceState)
    {
        if (IsEnabled != ForceState) // Call only if the states don't match
            ToggleState();
    }

    public void SetChildState(bool Enabled)
    {
        foreach(UIWidget widget in ChildWidgets)
            widget.alpha = Enabled ? 1.0f : 0.3f;
    }
}

[System.Serializable]
public class OptionHandlerGroups
{
    public bool OnlyAllowOneActive;
    public List<OptionsButtonHandler> OptionButtonHandlers = new List<OptionsButtonHandler>();
}

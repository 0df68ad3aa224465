using UnityEngine;
using System.Collections.Generic;

public class ButtonStateHandler : MonoBehaviour
{
    public ActionStateItems StateItems = new ActionStateItems();
    public List<UIWidget> ButtonWidgets = new List<UIWidget>();

    /// <summary>
    /// Brings the checks up to date and dims the button when one fails; true when all pass.
    /// </summary>
    public bool UpdateButton()
    {
        // Same order as the checks the scene fills in.
        StateItems.UpdateItems(new List<bool> { FlightManager.Instance.IsControllable, FlightManager.Instance.IsElectricEnabled });

        bool AllPassed = true;
        foreach (ActionStateChecks Check in StateItems.items)
        {
            if (!Check.State)
                AllPassed = false;
        }

        foreach (UIWidget Widget in ButtonWidgets)
            Widget.alpha = AllPassed ? 1.0f : 0.3f;

        return AllPassed;
    }

    public void OnPress(bool IsDown)
    {
        if (!IsDown || UpdateButton())
            return;

        foreach (ActionStateChecks Check in StateItems.items)
        {
            if (!Check.State)
            {
                MessageLogManager.Instance.AddMessage(Check.LogMessage, MessageLogManager.MessageType.Warning);
                return;
            }
        }
    }
}

using UnityEngine;
using System.Collections.Generic;

public class ButtonStateHandler : MonoBehaviour
{
    public ActionStateItems StateItems = new ActionStateItems();
    public List<UIWidget> ButtonWidgets = new List<UIWidget>();

    public void UpdateButton()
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
    }

    public void OnPress(bool IsDown)
    {
        if (!IsDown)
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

using UnityEngine;

public class MenuButtonHandler : MonoBehaviour
{
    public bool SendAgainOnRelease;
    public GameObject Target;
    public string FunctionName;

    public void OnPress(bool IsDown)
    {
        // A failing state check keeps the button from acting; its ButtonStateHandler logs why.
        ButtonStateHandler StateHandler = GetComponent<ButtonStateHandler>();
        if ((IsDown || SendAgainOnRelease) && (StateHandler == null || StateHandler.UpdateButton()))
            Target.SendMessage(FunctionName);
    }
}

using UnityEngine;

public class MenuButtonHandler : MonoBehaviour
{
    public bool SendAgainOnRelease;
    public GameObject Target;
    public string FunctionName;

    public void OnPress(bool IsDown)
    {
        if (IsDown || SendAgainOnRelease)
            Target.SendMessage(FunctionName);
    }
}

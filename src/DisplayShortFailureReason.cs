/*
 * Writes a short failure reason into ReasonLabel, reached through the Instance that Awake sets.
 */
using UnityEngine;

public class DisplayShortFailureReason : MonoBehaviour
{
    public static DisplayShortFailureReason Instance;

    public UILabel ReasonLabel;

    void Awake()
    {
        Instance = this;
    }

    public void SetShortFailReason(LevelManager.FailureReason FailReason)
    {
        switch (FailReason)
        {
            case LevelManager.FailureReason.Crashed:
                ReasonLabel.text = "Plane crashed";
                break;

            case LevelManager.FailureReason.TimeUp:
                ReasonLabel.text = "Out of time";
                break;

            case LevelManager.FailureReason.OutOfBounds:
                ReasonLabel.text = "Left the map";
                break;

            // Reasons without a case of their own show a generic line.
            default:
                ReasonLabel.text = "Mission failed";
                break;
        }
    }
}

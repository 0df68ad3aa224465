/*
 * Shows a tip on TipLabel matching why the level failed, through the single Instance that Awake
 * sets.
 */
using UnityEngine;

public class DisplayFailTips : MonoBehaviour
{
    public static DisplayFailTips Instance;

    public UILabel TipLabel;

    void Awake()
    {
        Instance = this;
    }

    public void SetFailTipsReason(LevelManager.FailureReason FailReason)
    {
        switch (FailReason)
        {
            case LevelManager.FailureReason.Crashed:
                TipLabel.text = "Slow down and lower your landing gear before touching down.";
                break;

            case LevelManager.FailureReason.TimeUp:
                TipLabel.text = "Fly straight to the next airport to save time.";
                break;

            case LevelManager.FailureReason.OutOfBounds:
                TipLabel.text = "Watch the minimap and turn back before you reach the edge.";
                break;

            // Any other reason gets a general tip, so the label is set for every reason.
            default:
                TipLabel.text = "Take your time and keep the plane steady.";
                break;
        }
    }
}

using UnityEngine;
using System.Collections.Generic;

public class ScreenTweenHandler : MonoBehaviour
{
    public List<UITweener> Tweens = new List<UITweener>();

    public int TotalActiveTweens { get; private set; }

    private EventDelegate FinishedDelegate;
    private GameObject ClosingScreen;

    public void TweenIn()
    {
        PlayTweens(true);
    }

    public void TweenOut(GameObject ScreenObject)
    {
        ClosingScreen = ScreenObject;

        if (Tweens.Count <= 0)
        {
            FinishClose();
            return;
        }

        PlayTweens(false);
    }

    private void PlayTweens(bool Forward)
    {
        if (FinishedDelegate == null)
            FinishedDelegate = new EventDelegate(OnTweenFinished);

        // The whole count is set before any tween starts, so a tween that finishes at once
        // cannot bring it to 0 while others are still to be played.
        TotalActiveTweens = Tweens.Count;

        foreach (UITweener Tween in Tweens)
        {
            // Removed first so the delegate is never added twice to the same tween.
            Tween.RemoveOnFinished(FinishedDelegate);
            Tween.AddOnFinished(FinishedDelegate);

            if (Forward)
                Tween.PlayForward();
            else
                Tween.PlayReverse();
        }
    }

    private void OnTweenFinished()
    {
        if (TotalActiveTweens <= 0)
            return;

        TotalActiveTweens--;

        if (TotalActiveTweens <= 0 && ClosingScreen != null)
            FinishClose();
    }

    private void FinishClose()
    {
        // Cleared before the call, which may replay a queued open that tweens this screen again.
        GameObject ScreenObject = ClosingScreen;
        ClosingScreen = null;
        TotalActiveTweens = 0;

        MenuScreenManager.Instance.TweenCloseScreenFinish(ScreenObject);
    }
}

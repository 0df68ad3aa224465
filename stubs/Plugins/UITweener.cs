// Stand-in for the NGUI UI plugin: UITweener (a tween factor run on unscaled time)
// and EventDelegate (the callbacks run when a tween finishes).
using System.Collections.Generic;
using UnityEngine;

public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback mCallback;

    public EventDelegate(Callback callback)
    {
        mCallback = callback;
    }

    public void Execute()
    {
        mCallback?.Invoke();
    }
}

public class UITweener : MonoBehaviour
{
    // Seconds for a full run from 0 to 1.
    public float duration = 1f;

    // Progress of the tween, from 0 (start) to 1 (end).
    public float tweenFactor;

    private bool mForward = true;
    private readonly List<EventDelegate> mOnFinished = new List<EventDelegate>();

    public void PlayForward()
    {
        mForward = true;
        enabled = true;
    }

    public void PlayReverse()
    {
        mForward = false;
        enabled = true;
    }

    // Back to the start of the current direction: 0 forward, 1 reverse.
    public void ResetToBeginning()
    {
        tweenFactor = mForward ? 0f : 1f;
    }

    public void AddOnFinished(EventDelegate del)
    {
        if (del != null && !mOnFinished.Contains(del))
        {
            mOnFinished.Add(del);
        }
    }

    public void RemoveOnFinished(EventDelegate del)
    {
        mOnFinished.Remove(del);
    }

    // Unscaled time, so menus tween while the game is paused.
    protected void Update()
    {
        float step = duration > 0f ? Time.unscaledDeltaTime / duration : 1f;
        tweenFactor += mForward ? step : -step;

        bool finished = mForward ? tweenFactor >= 1f : tweenFactor <= 0f;
        if (!finished)
        {
            return;
        }

        tweenFactor = mForward ? 1f : 0f;
        enabled = false;

        // A copy: a delegate may remove itself or add others.
        foreach (EventDelegate del in new List<EventDelegate>(mOnFinished))
        {
            del.Execute();
        }
    }
}

/*
 * Counts the remaining level time down every frame while the timer runs and the level is in game,
 * showing it on a label as minutes and seconds. SetTimerRunning starts and stops the countdown,
 * and AddTime extends it.
 */
using UnityEngine;

public class TimerManager : MonoBehaviour
{
    public static TimerManager Instance;

    public UILabel TimerLabel;

    public float TimeRemaining { get; set; }

    private bool IsTimerRunning;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (!IsTimerRunning || LevelManager.Instance.ActiveLevelState != LevelManager.PlayerLevelStates.Ingame)
        {
            return;
        }

        TimeRemaining -= Time.deltaTime;

        // Clamped to zero and stopped before OutOfTime, so the label reads 0:00 and OutOfTime
        // fires once, until SetTimerRunning restarts the timer.
        if (TimeRemaining <= 0.0f)
        {
            TimeRemaining = 0.0f;
            IsTimerRunning = false;
            UpdateTimerLabel();
            LevelManager.Instance.OutOfTime();
            return;
        }

        UpdateTimerLabel();
    }

    public void SetTimerRunning(bool State)
    {
        IsTimerRunning = State;
    }

    public void AddTime(float Seconds, bool ShowMessage)
    {
        // The label is not redrawn here; the next running Update shows the new time.
        TimeRemaining += Seconds;

        if (ShowMessage)
        {
            MessageLogManager.Instance.AddMessage("+" + Mathf.RoundToInt(Seconds) + " seconds!", MessageLogManager.MessageType.Success);
        }
    }

    private void UpdateTimerLabel()
    {
        // Shown as m:ss, e.g. 65 seconds as "1:05".
        int TotalSeconds = Mathf.RoundToInt(TimeRemaining);
        TimerLabel.text = (TotalSeconds / 60) + ":" + (TotalSeconds % 60).ToString("00");
    }
}

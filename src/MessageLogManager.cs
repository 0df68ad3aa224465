/*
 * Shows recent messages in one label, each in its type's colour, for MessageLifetime seconds of
 * real time. AddMessage adds a line or refreshes an identical one, and Update counts lifetimes
 * down and drops expired lines; the label text is rebuilt only when a line is added, replaced or
 * removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageLogManager : MonoBehaviour
{
    public static MessageLogManager Instance;

    public enum MessageType
    {
        Normal,
        Success,
        Warning,
        Critical
    }

    public UILabel LogLabel;
    public float MessageLifetime = 5.0f;

    private class LogEntry
    {
        public string Text;
        public MessageType Type;
        public float TimeLeft;
    }

    /// <summary>
    /// Oldest first; the label lists them in this order.
    /// </summary>
    private List<LogEntry> Messages = new List<LogEntry>();

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (Messages.Count <= 0)
            return;

        // Unscaled, so messages still expire while the game is paused.
        int CountBefore = Messages.Count;
        // Walks backwards so RemoveAt does not skip the entry after a removed one.
        for (int i = Messages.Count - 1; i >= 0; i--)
        {
            Messages[i].TimeLeft -= Time.unscaledDeltaTime;
            if (Messages[i].TimeLeft <= 0)
                Messages.RemoveAt(i);
        }

        if (Messages.Count != CountBefore)
            UpdateLabel();
    }

    public void AddMessage(string Message, MessageType Type, bool ReplaceLast = false)
    {
        // Messages posted every frame (like the out of bounds warning) only keep their line alive.
        foreach (LogEntry Entry in Messages)
        {
            if (Entry.Text == Message)
            {
                // A repeat only resets the timer: its type and place stay, and it is neither
                // logged nor redrawn.
                Entry.TimeLeft = MessageLifetime;
                return;
            }
        }

        LogEntry NewEntry = new LogEntry();
        NewEntry.Text = Message;
        NewEntry.Type = Type;
        NewEntry.TimeLeft = MessageLifetime;

        // ReplaceLast overwrites the newest line; on an empty list the message is simply added.
        if (ReplaceLast && Messages.Count > 0)
            Messages[Messages.Count - 1] = NewEntry;
        else
            Messages.Add(NewEntry);

        Debug.Log(Message);
        UpdateLabel();
    }

    private void UpdateLabel()
    {
        List<string> Lines = new List<string>();
        // Each line is wrapped in its colour tag and [-], which ends that colour so the next line
        // starts fresh.
        foreach (LogEntry Entry in Messages)
            Lines.Add(GetColourTag(Entry.Type) + Entry.Text + "[-]");

        LogLabel.text = string.Join("\n", Lines.ToArray());
    }

    private string GetColourTag(MessageType Type)
    {
        switch (Type)
        {
            case MessageType.Success:
                return "[00FF00]";
            case MessageType.Warning:
                return "[FFFF00]";
            case MessageType.Critical:
                return "[FF0000]";
            default:
                return "[FFFFFF]";
        }
    }
}

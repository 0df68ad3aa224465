// Stand-in for the Google Analytics plugin: writes each screen and event to the log.
using UnityEngine;

public class GoogleAnalytics : MonoBehaviour
{
    public static GoogleAnalytics Instance;

    void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    // No service to connect to.
    public void Init()
    {
    }

    public void LogScreen(string screen)
    {
        Debug.Log("Analytics screen: " + screen);
    }

    public void LogEvent(string category, string action)
    {
        Debug.Log("Analytics event: " + category + ", " + action);
    }

    public void LogEvent(string category, string action, string label)
    {
        Debug.Log("Analytics event: " + category + ", " + action + ", " + label);
    }

    public void LogEvent(string category, string action, string label, long value)
    {
        Debug.Log("Analytics event: " + category + ", " + action + ", " + label + ", " + value);
    }
}

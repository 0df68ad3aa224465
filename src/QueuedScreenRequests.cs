/*
 * Pairs a MenuScreenManager screen name with a flag for closing all screens, both set once by the
 * constructor.
 */
using UnityEngine;

public class QueuedScreenRequests
{
    public MenuScreenManager.ScreenNames ScreenName;
    public bool CloseAllScreens;

    public QueuedScreenRequests(MenuScreenManager.ScreenNames ScreenName, bool CloseAllScreens)
    {
        this.ScreenName = ScreenName;
        this.CloseAllScreens = CloseAllScreens;
    }
}

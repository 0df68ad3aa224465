/*
 * Keeps menu screens shown or hidden by index, plays their tweens in and out, and holds back open
 * requests while closes are still tweening out. ScreenObjects and ScreenTweens are parallel lists
 * indexed by the ScreenNames value. ActiveScreens lists the shown screens in the order they were
 * opened, so its last entry is the top screen. A close that starts a tween-out raises
 * TotalScreensWaitingClose and leaves the screen in ActiveScreens; TweenCloseScreenFinish lowers
 * the count, removes the screen and, once the count reaches zero, replays the queued requests in
 * order. Screen changes also drive pause state, banners and level state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class MenuScreenManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; other classes and this class's own back-button handling reach the manager
    /// through it.
    /// </summary>
    public static MenuScreenManager Instance;

    /// <summary>
    /// Number of tween-outs started by CloseScreen or CloseAllScreens that have not yet had their
    /// TweenCloseScreenFinish call; while it is above zero, OpenScreen queues requests instead of
    /// opening them.
    /// </summary>
    private int TotalScreensWaitingClose = 0;
    public GameObject PlaneSelectHangar;
    public GameObject MainMap;

    /// <summary>
    /// Must follow the order of ScreenNames, because screens are looked up by casting the enum to
    /// an index and GetScreenName casts the index back.
    /// </summary>
    public List<GameObject> ScreenObjects = new List<GameObject>();
    /// <summary>
    /// Parallel to ScreenObjects; a null entry, or an index past the end in the close paths, means
    /// the screen shows and hides with no tween.
    /// </summary>
    public List<ScreenTweenHandler> ScreenTweens = new List<ScreenTweenHandler>();

    /// <summary>
    /// Shown screens, oldest first; a screen that is tweening out stays here until
    /// TweenCloseScreenFinish removes it.
    /// </summary>
    private List<GameObject> ActiveScreens = new List<GameObject>();
    /// <summary>
    /// An entry with ScreenName Unknown and the close-all flag set stands for a deferred
    /// CloseAllScreens.
    /// </summary>
    private List<QueuedScreenRequests> QueuedOpenScreenRequests = new List<QueuedScreenRequests>();

    /// <summary>
    /// DebugLog drops any message whose LogType value is above this.
    /// </summary>
    public LogType MinLogLevel = LogType.Log;

    public List<GameObject> IngameOnlyObjects = new List<GameObject>();

    /// <summary>
    /// Pause state saved when the Backscreen opens over Intro; it is passed back to TogglePause
    /// when the back button dismisses the Backscreen.
    /// </summary>
    public bool StoredPauseState { get; set; }

    public List<ButtonStateHandler> ButtonStateHandlers = new List<ButtonStateHandler>();

    void Awake()
    {
        Instance = this;
    }

    public void UpdateButtonStateHandlers()
    {
        foreach (ButtonStateHandler Handler in ButtonStateHandlers)
            Handler.UpdateButton(); // Checks whether the link to the buttons is active/should be active
    }

    private void DebugLog(string Message, LogType MessageLogType = LogType.Log)
    {
        // Example: with MinLogLevel set to Warning, a Log message has the larger value and is
        // dropped, while Warning and Error messages are printed.
        if (MessageLogType > MinLogLevel) // Enum is orderd from LogType.Error => LogType.Log
            return;

        switch (MessageLogType)
        {
            case LogType.Log:
                {
                    Debug.Log(Message, gameObject);
                    break;
                }
            case LogType.Warning:
                {
                    Debug.LogWarning(Message, gameObject);
                    break;
                }
            case LogType.Error:
            case LogType.Assert:
            case LogType.Exception:
                {
                    Debug.LogError(Message, gameObject);
                    break;
                }
        }
    }

    public bool IsScreenOpen(MenuScreenManager.ScreenNames RequestedScreen)
    {
        // Membership is by object reference, so a screen that is still tweening out counts as
        // open.
        return ActiveScreens.Contains(ScreenObjects[(int)RequestedScreen]);
    }

    public MenuScreenManager.ScreenNames GetScreenName(GameObject InputScreenObject)
    {
        for (int i = 0; i < ScreenObjects.Count; i++)
        {
            if (InputScreenObject == ScreenObjects[i])
                return (MenuScreenManager.ScreenNames)i;
        }
        return MenuScreenManager.ScreenNames.Unknown;
    }

    /// <summary>
    /// Returns the object's position in ActiveScreens, not its screen index; TweenCloseScreenFinish
    /// uses this position to remove the entry.
    /// </summary>
    public int GetActiveScreenID(GameObject InputScreenObject)
    {
        for (int i = 0; i < ActiveScreens.Count; i++)
        {
            if (InputScreenObject == ActiveScreens[i])
                return i;
        }
        return -1;
    }

    public int GetScreenID(GameObject InputScreenObject)
    {
        for (int i = 0; i < ScreenObjects.Count; i++)
        {
            if (InputScreenObject == ScreenObjects[i])
                return i;
        }
        return -1;
    }

    /// <summary>
    /// Hides every screen at once without tweens, and leaves TotalScreensWaitingClose and the
    /// queued requests as they are.
    /// </summary>
    public void ForceCloseAllScreens()
    {
        foreach(GameObject Screen in ScreenObjects)
            Screen.SetActive(false);

        ActiveScreens.Clear();
    }

    /// <summary>
    /// The values double as indices into ScreenObjects and ScreenTweens; Unknown stays last and
    /// names no screen.
    /// </summary>
    public enum ScreenNames
    {
        Intro,
        PlaneSelect,
        Options,
        Backscreen,
        Loading,
        Fail,
        PauseScreen,
        ControlSelection,
        Ingame,

        Unknown
    }

    public void CloseAllScreens(bool QueueRequest = false)
    {
        // Only callers that pass QueueRequest are deferred; OpenScreen calls this without it, so a
        // replayed close-all runs at once.
        if (QueueRequest && TotalScreensWaitingClose > 0)
        {
            DebugLog("CloseAllScreens queued!");
            // Replayed later as OpenScreen(Unknown, true), which runs CloseAllScreens and then
            // returns because the name is Unknown.
            QueuedOpenScreenRequests.Add(new QueuedScreenRequests(ScreenNames.Unknown, true));
            return;
        }

        if (ActiveScreens.Count <= 0)
            return;

        DebugLog("Closing " + ActiveScreens.Count + " screens");

        for (int i = 0; i < ActiveScreens.Count; i++) // Close active screens and run the tween out if not busy
        {
            int ScreenID = GetScreenID(ActiveScreens[i]);

            if (ScreenTweens.Count > ScreenID && ScreenTweens[ScreenID] != null)
            {
                // A screen whose tween is already busy stays in the list and is not counted, so no
                // finish call is expected for it from here.
                if (ScreenTweens[ScreenID].TotalActiveTweens <= 0)
                {
                    ScreenTweens[ScreenID].TweenOut(ActiveScreens[i]);

                    // Matched by the decrement in TweenCloseScreenFinish; the screen stays in
                    // ActiveScreens until then.
                    TotalScreensWaitingClose++;

                    DebugLog(ScreenTweens[ScreenID].name + " added to tween out waits..");
                }
                else
                    DebugLog(ScreenTweens[ScreenID].name + " is already tweening!");
            }
            else
            {
                DebugLog(ActiveScreens[i].name + " screen removed!");

                ActiveScreens[i].SetActive(false);
                ActiveScreens.RemoveAt(i);
                // Steps back because RemoveAt has shifted the next screen into slot i.
                i--;
            }
        }
    }

    public void OpenScreen(MenuScreenManager.ScreenNames RequestedScreen, bool ForceCloseAll = false)
    {
        // If any tween is still playing, the request is refused outright: it is logged, not
        // queued, and so it is lost.
        for (int i = 0; i < ScreenTweens.Count; i++)
        {
            if (ScreenTweens[i] != null && ScreenTweens[i].TotalActiveTweens > 0)
            {
                DebugLog("Cannot open " + RequestedScreen + " because there are " + ScreenTweens[i].TotalActiveTweens + " tweens still playing!");
                return;
            }
        }

        DebugLog("OpenScreen " + RequestedScreen + " and ForceCloseAll: " + ForceCloseAll, LogType.Log);

        // This close-all never queues, so screens with idle tweens start tweening out and raise
        // TotalScreensWaitingClose, which sends the requested screen to the queue below with its
        // close-all flag kept.
        if (ForceCloseAll)
            CloseAllScreens();
            
		// OpenScreen(Unknown, true) is therefore a close-all with nothing to open, which is how
		// queued CloseAllScreens requests are replayed.
		if (RequestedScreen == ScreenNames.Unknown)
			return;

		// After a close-all the screen is at most tweening out, so it is queued below, not refused.
		if (!ForceCloseAll && IsScreenOpen(RequestedScreen))
        {
            DebugLog("Requested to open " + RequestedScreen.ToString() + " however this screen is already open!");
            return;
        }

        if (TotalScreensWaitingClose > 0) // Some screens are processing, queue this
        {
            // Only the name is compared, so a second request for a screen already queued is
            // dropped even if its close-all flag differs.
            foreach (QueuedScreenRequests request in QueuedOpenScreenRequests) // Don't have duplicate requests..
            {
                if (request.ScreenName == RequestedScreen)
                {
                    DebugLog("Requested to open " + RequestedScreen.ToString() + " however this screen is already queued to open!");
                    return;
                }
            }

            DebugLog("Screen " + RequestedScreen + " has been queued because " + TotalScreensWaitingClose + " tweens are still playing out!");
            // Keeping ForceCloseAll means the replay runs the close-all again, along with the
            // hangar, enter and banner steps below.
            QueuedOpenScreenRequests.Add(new QueuedScreenRequests(RequestedScreen, ForceCloseAll));
            return;
        }
        else
            DebugLog("Screen opening");

        // Reached only with no tween playing and no close pending; the screen is appended, so it
        // becomes the top screen for PreviousScreen.
        ScreenObjects[(int)RequestedScreen].SetActive(true); 
        ActiveScreens.Add(ScreenObjects[(int)RequestedScreen]);

        // This indexes ScreenTweens without a length check, so the list needs an entry, possibly
        // null, for every screen that is opened.
        if(ScreenTweens[(int)RequestedScreen] != null)
            ScreenTweens[(int)RequestedScreen].TweenIn();

        // Track it now so that if the following code throws an exception,
        // we still know it's been opened
        GoogleAnalytics.Instance.LogScreen(RequestedScreen.ToString());
	    // Hangar, enter callbacks and main-banner hiding run only for close-all opens; opens over
	    // other screens only adjust ads.
	    if (ForceCloseAll) {
			// New screens opened
            switch (RequestedScreen)
            {
				case ScreenNames.PlaneSelect:
					// The hangar is shown only with PlaneSelect; every other close-all open hides
					// it.
					PlaneSelectHangar.SetActive(true);
					break;

				default:
					
					PlaneSelectHangar.SetActive(false); // Destroy Hangar if it's active
					break;
            }

            switch (RequestedScreen)
            {
				case ScreenNames.PlaneSelect:
					PlaneManager.Instance.OnEnterPlaneSelection();
					break;

                case ScreenNames.Intro:
                    GameManager.Instance.OnEnterIntroScreen();
                    break;
            }

            switch (RequestedScreen)
            {
                case ScreenNames.Intro:
                case ScreenNames.Fail: // These are method-specific, IAS isn't instant display by nature
                    break;

                default: // Hide main banners (not secondary like pause and backscreen)
                    AdMob_Manager.Instance.HideBanner(false);
                    break;
            }
		}
		else
		{
            switch (RequestedScreen) // Force hide ads on these screens if it's a secondary screen
            {
                case ScreenNames.Options:
                case ScreenNames.ControlSelection:
                    // Paired with ShowBanner in CloseScreen for these same two screens.
                    AdMob_Manager.Instance.HideBanner(true);
                    break;
            }
		}
    }

    public void CloseScreen(MenuScreenManager.ScreenNames RequestedScreen)
    {
        // Returns with a warning for any screen that is not in ActiveScreens, including one
        // already removed by a finished tween-out.
        if (!IsScreenOpen(RequestedScreen))
        {
            DebugLog("Requested to close " + RequestedScreen.ToString() + " however this screen was not open!", LogType.Warning);
            return;
        }

        for (int i = 0; i < ActiveScreens.Count; i++) // Close active screens and run the tween out if not busy
        {
            // Only one entry is expected to match, so removing it without stepping i back skips
            // nothing that matters.
            if (ActiveScreens[i] == ScreenObjects[(int)RequestedScreen])
            {
                int ScreenID = GetScreenID(ActiveScreens[i]);
                if (ScreenTweens.Count > ScreenID && ScreenTweens[ScreenID] != null)
                {
                    if (ScreenTweens[ScreenID].TotalActiveTweens <= 0)
                    {
                        ScreenTweens[ScreenID].TweenOut(ActiveScreens[i]);

                        TotalScreensWaitingClose++;

                        DebugLog(ScreenTweens[ScreenID].name + " added to tween out waits..");
                    }
                    else
                        DebugLog(ScreenTweens[ScreenID].name + " is already tweening!");
                }
                else
                {
                    ActiveScreens[i].SetActive(false);
                    ActiveScreens.RemoveAt(i);
                }
            }
        }

        // For Options and ControlSelection the banner comes back as soon as the close starts, not
        // when the tween-out ends.
        switch (RequestedScreen)
        {
            case ScreenNames.Options:
            case ScreenNames.ControlSelection:
                AdMob_Manager.Instance.ShowBanner();
                break;
        }
    }

    /// <summary>
    /// Each call undoes one increment of TotalScreensWaitingClose, even when the screen is no
    /// longer listed.
    /// </summary>
    public void TweenCloseScreenFinish(GameObject ScreenObject)
    {
        int Index = GetActiveScreenID(ScreenObject);

        // The name is read before removal, because GetScreenName needs the entry that is still in
        // ActiveScreens.
        switch (Index < 0 ? ScreenNames.Unknown : GetScreenName(ActiveScreens[Index]))
        {
            case ScreenNames.Intro:
            case ScreenNames.PauseScreen:
                IAS_Manager.Instance.ResetMainBanners();
                break;
        }

        if (Index < 0)
            DebugLog("Attempted to close a screen which was not open!", LogType.Error);
        else
        {
            ActiveScreens[Index].SetActive(false);
            ActiveScreens.RemoveAt(Index);
        }

        TotalScreensWaitingClose--;
        // Queued requests are replayed only once no close is pending.
        if (TotalScreensWaitingClose <= 0 && QueuedOpenScreenRequests.Count > 0)
        {
            DebugLog("There are " + QueuedOpenScreenRequests.Count + " screens waiting to be opened!");
            // i holds the count at entry, so exactly that many requests are taken from the front,
            // in order; with three queued, three calls run, and any request OpenScreen queues
            // again during them goes to the back and waits for the next finish.
            for(int i = QueuedOpenScreenRequests.Count, j = 0; j < i; j++)
            {
                QueuedScreenRequests QueuedScreen = QueuedOpenScreenRequests[0];

                QueuedOpenScreenRequests.RemoveAt(0);
                OpenScreen(QueuedScreen.ScreenName, QueuedScreen.CloseAllScreens);
            }
        }
    }


	#region Hardware Backbutton

    /// <summary>
    /// Scans from the top screen down and answers for the first screen it recognises; Fail and any
    /// unlisted screen are passed over.
    /// </summary>
    public bool HasPreviousScreen()
    {
        for (int i = ActiveScreens.Count - 1; i >= 0; i--)
        {
            switch (GetScreenName(ActiveScreens[i]))
            {
                case ScreenNames.PlaneSelect:
                case ScreenNames.Options:
                case ScreenNames.ControlSelection:
                    return true;

                case ScreenNames.Intro:
                case ScreenNames.Backscreen:
                case ScreenNames.Loading:
                case ScreenNames.PauseScreen:
                case ScreenNames.Ingame:
                    return false;
            }
        }

        return false;
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape)) // This doesn't work on iOS
            PreviousScreen();
    }

    public void PreviousScreen()
    {
        // Back presses are ignored while any close or tween is in progress, so a press never
        // starts a second transition mid-tween.
        if (TotalScreensWaitingClose > 0)
            return;

        for (int i = 0; i < ScreenTweens.Count; i++)
        {
            if (ScreenTweens[i] != null && ScreenTweens[i].TotalActiveTweens > 0)
                return;
        }

        // Check message container first..
        if (MessagePopupHandler.Instance.MessageContainer.activeSelf)
        {
            MessagePopupHandler.Instance.Close();
            return;
        }

        // An open question popup takes the back press as a No answer.
        if (QuestionPopupManager.Instance.MessageContainer.activeSelf)
        {
            QuestionPopupManager.Instance.OnNoClick();
            return;
        }

        // Walks ActiveScreens from the top down; the first screen with an action decides, while
        // Loading, Fail, Ingame and ControlSelection let the scan continue to the screen below.
        for (int i = ActiveScreens.Count - 1; i >= 0; i--)
        {
            switch (GetScreenName(ActiveScreens[i]))
            {
                #region Main menu to exit confirmation
                case ScreenNames.Intro:
                    {
                        LevelManager.Instance.SetLevelState(LevelManager.PlayerLevelStates.Menu);

                        // OpenScreen can refuse or queue the Backscreen, so the pause and banner
                        // steps run only if it really opened.
                        OpenScreen(ScreenNames.Backscreen);

                        if (IsScreenOpen(ScreenNames.Backscreen)) // Blocked by tweens?
                        {
                            StoredPauseState = GameManager.Instance.IsPaused; // Incase it's manually paused..
                            GameManager.Instance.TogglePause(true);

                            AdMob_Manager.Instance.HideBanner(true);
                        }
                        return;
                    }
                #endregion

                #region No action
                // The Backscreen is added above Intro in ActiveScreens, so the next back press
                // reaches this case first and dismisses it, restoring the pause state saved when
                // it opened.
                case ScreenNames.Backscreen:
                    {
                        GoogleAnalytics.Instance.LogEvent("Manual Tap Events", "Backscreen No (Hardware back button)");

                        CloseScreen(ScreenNames.Backscreen);
                        GameManager.Instance.TogglePause(StoredPauseState);

                        IAS_Manager.Instance.ResetBackscreenBanners();

                        AdMob_Manager.Instance.ShowBanner();

                        return;
                    }
                #endregion

                #region From Plane Selection to main menu
                case ScreenNames.PlaneSelect:
                    {
                        LevelManager.Instance.SetLevelState(LevelManager.PlayerLevelStates.Menu);

                        // A close-all open, so PlaneSelect and anything else shown tween out
                        // before Intro opens, and the hangar is hidden.
                        OpenScreen(ScreenNames.Intro, true);
                        return;
                    }
                #endregion

                #region From options to main menu
                case ScreenNames.Options:
                    {
                        CloseScreen(ScreenNames.Options);
                        return;
                    }
                #endregion

                #region Control selection passes on to the screen below
                case ScreenNames.ControlSelection:
                    {
                        break;
                    }
                #endregion

                #region From pause to ingame
                case ScreenNames.PauseScreen:
                    {
                        CloseScreen(ScreenNames.PauseScreen);

                        GameManager.Instance.TogglePause(false);
                        AccelerometerManager.Instance.SetCalibrationAngle();
                        return;
                    }
                #endregion
            }
        }

        // No screens open, on planet?
        if (LevelManager.Instance.ActiveLevelState == LevelManager.PlayerLevelStates.Ingame)
        {
            // Reached only when no screen in the scan handled the press; during play this pauses
            // the game and shows PauseScreen.
            MenuScreenManager.Instance.OpenScreen(MenuScreenManager.ScreenNames.PauseScreen);
            GameManager.Instance.TogglePause(true);
            return;
        }
    }

    #endregion
}

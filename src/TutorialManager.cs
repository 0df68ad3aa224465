/*
 * While the level is in game, shows the tutorial texts in list order in the shared message popup,
 * one at a time. The next text appears only once no popup is open, the game is not paused and
 * tutorials are not held back. ResetTutorials starts again from the first text.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialManager : MonoBehaviour
{
    public static TutorialManager Instance;

    public List<string> TutorialTexts = new List<string>();
    public string TutorialTitle = "Tutorial";
    public string ContinueText = "Tap to continue";

    private int NextTutorial = 0;
    private bool TutorialsPaused = false;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (LevelManager.Instance.ActiveLevelState != LevelManager.PlayerLevelStates.Ingame)
            return;

        // The popup pauses the game, so the next text waits until the last one is dismissed.
        if (TutorialsPaused || GameManager.Instance.IsPaused || MessagePopupHandler.Instance.MessageContainer.activeSelf)
            return;

        // After the last text nothing more is shown until ResetTutorials; an empty list shows
        // nothing.
        if (NextTutorial >= TutorialTexts.Count)
            return;

        MessagePopupHandler.Instance.SetValues(TutorialTitle, TutorialTexts[NextTutorial], ContinueText, true);
        NextTutorial++;
    }

    public void ResetTutorials()
    {
        NextTutorial = 0;
    }

    public void SetTutorialsPaused(bool Paused)
    {
        TutorialsPaused = Paused;
    }
}

/*
 * Shows one message popup with a title, a body and an optional continue label, and can pause the
 * game until Close hides it and restores the earlier pause state.
 */
using UnityEngine;

public class MessagePopupHandler : MonoBehaviour
{
    public static MessagePopupHandler Instance;

    public UILabel MessageTitleLabel;
    public UILabel MessageBodyLabel;
    public UILabel ContinueMessageLabel;

    public GameObject MessageContainer;

    /// <summary>
    /// Written only by a pausing popup shown while no earlier pausing popup is still open.
    /// </summary>
    private bool PauseStateBeforeMessage;

    /// <summary>
    /// Close restores the saved pause state only when this is set, then clears it; e.g. an unpaused
    /// game with a pausing popup and a plain popup over it unpauses on Close.
    /// </summary>
    private bool DidLastPopPause;

    void Awake()
    {
        Instance = this;
    }

    public void SetValues(string Title, string Message, string ContinueMessage, bool PauseUntilDismiss = false)
    {
        MessageContainer.SetActive(true);

        MessageTitleLabel.text = Title.ToLower();
        MessageBodyLabel.text = Message.ToLower();

        if (!string.IsNullOrEmpty(ContinueMessage))
        {
            ContinueMessageLabel.text = ContinueMessage.ToLower();
            // The continue label's parent is hidden when ContinueMessage is null or empty.
            ContinueMessageLabel.parent.cachedGameObject.SetActive(true);
        }
        else
            ContinueMessageLabel.parent.cachedGameObject.SetActive(false);

        // A popup shown over a pausing one that is still open keeps that pause and the state saved
        // before it, so Close still restores it.
        bool WasPausing = DidLastPopPause;
        DidLastPopPause = PauseUntilDismiss || WasPausing;
        if (PauseUntilDismiss)
        {
            if (!WasPausing)
                PauseStateBeforeMessage = GameManager.Instance.IsPaused;
            GameManager.Instance.TogglePause(true);
        }
    }
    
    public void Close()
    {
        MessageContainer.SetActive(false);

        if (DidLastPopPause)
            GameManager.Instance.TogglePause(PauseStateBeforeMessage);
        DidLastPopPause = false;
    }
}

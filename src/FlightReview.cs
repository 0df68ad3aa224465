/*
 * Fills the flight review panel. It turns a 0-to-1 score into a rounded percentage, lists each
 * feedback line after a dash, and keeps the best percentage in PlayerPrefs.
 */
using UnityEngine;

public class FlightReview : MonoBehaviour
{
    public static FlightReview Instance;
    
    public UILabel FlightReviewTitle = null;
    public UILabel PilotRatingTitle = null;
    public UILabel BlueLabelTitle = null;
    public UILabel PilotRatingLabel = null;
    public UILabel FeedbackLabel = null;
    
    void OnEnable()
    {
        Instance = this;
    }
    
    public void UpdateValues(BetterList<string> Feedback, float Score = 0)
    {
        int DisplayedScore = Mathf.RoundToInt(Score*100.0f);
        if (PilotRatingLabel != null) PilotRatingLabel.text = DisplayedScore + "%";
        FlightReviewTitle.text = "Pilot Flight Review (Level " + 0 + ")";
        
        string FeedString = string.Empty;
        foreach(string CurFeedback in Feedback)
        {
            FeedString = FeedString + "- " + CurFeedback + "\n";
        }
        FeedbackLabel.text = "[000000]" + FeedString + "[-]";
        
        if(PilotRatingLabel != null)
        {
            // A missing key reads as -1, so any first score, even 0%, is saved. After that, only a
            // higher score replaces the stored one.
            int OldScore = PlayerPrefs.GetInt("PilotRating_" + 0, -1);
            if (DisplayedScore > OldScore)//If you did better then ever before
            {
                PlayerPrefs.SetInt("PilotRating_" + 0,DisplayedScore);
            }
        }
    }
}

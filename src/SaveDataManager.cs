/*
 * Loads player analytics and the quality setting from PlayerPrefs in Awake, and writes one group
 * back on request. Other code changes PlayerAnalytics or PlayerSettings in memory, then calls
 * SaveSingle with the matching group. SaveSingle writes only that group's keys and then calls
 * PlayerPrefs.Save. A key that was never saved leaves the field's current value in place, so a
 * first run starts from the class defaults: zeros and the enum's first value.
 */
using UnityEngine;

public class SaveDataManager : MonoBehaviour
{
    public static SaveDataManager Instance;

    public enum SaveDataTypes
    {
        SavedData_Analytics,
        SavedData_Settings
    }

    /// <summary>
    /// Every field here is stored under a PlayerPrefs key with the same name.
    /// </summary>
    [System.Serializable]
    public class PlayerAnalyticsData
    {
        public int TotalPlays;
        public float TotalPlayTime;
        /// <summary>
        /// Read by PlaneManager.OnEnterPlaneSelection to reselect the last plane.
        /// </summary>
        public int LastUsedPlaneID;
        public int TotalCrashes;
        public int TotalRingsCollected;
    }

    [System.Serializable]
    public class PlayerSettingsData
    {
        public GameManager.QualityLevels QualityLevel;
    }

    public PlayerAnalyticsData PlayerAnalytics = new PlayerAnalyticsData();
    public PlayerSettingsData PlayerSettings = new PlayerSettingsData();

    void Awake()
    {
        Instance = this;

        // Missing keys keep the values already in PlayerAnalytics.
        PlayerAnalytics.TotalPlays = PlayerPrefs.GetInt("TotalPlays", PlayerAnalytics.TotalPlays);
        PlayerAnalytics.TotalPlayTime = PlayerPrefs.GetFloat("TotalPlayTime", PlayerAnalytics.TotalPlayTime);
        PlayerAnalytics.LastUsedPlaneID = PlayerPrefs.GetInt("LastUsedPlaneID", PlayerAnalytics.LastUsedPlaneID);
        PlayerAnalytics.TotalCrashes = PlayerPrefs.GetInt("TotalCrashes", PlayerAnalytics.TotalCrashes);
        PlayerAnalytics.TotalRingsCollected = PlayerPrefs.GetInt("TotalRingsCollected", PlayerAnalytics.TotalRingsCollected);
        // Stored as the enum's int value and cast back; an int with no matching member still casts
        // without error.
        PlayerSettings.QualityLevel = (GameManager.QualityLevels)PlayerPrefs.GetInt("QualityLevel", (int)PlayerSettings.QualityLevel);
    }

    public void SaveSingle(SaveDataTypes DataType)
    {
        // A value outside both cases matches neither, and only Save runs.
        switch (DataType)
        {
            case SaveDataTypes.SavedData_Analytics:
                PlayerPrefs.SetInt("TotalPlays", PlayerAnalytics.TotalPlays);
                PlayerPrefs.SetFloat("TotalPlayTime", PlayerAnalytics.TotalPlayTime);
                PlayerPrefs.SetInt("LastUsedPlaneID", PlayerAnalytics.LastUsedPlaneID);
                PlayerPrefs.SetInt("TotalCrashes", PlayerAnalytics.TotalCrashes);
                PlayerPrefs.SetInt("TotalRingsCollected", PlayerAnalytics.TotalRingsCollected);
                break;

            case SaveDataTypes.SavedData_Settings:
                PlayerPrefs.SetInt("QualityLevel", (int)PlayerSettings.QualityLevel);
                break;
        }

        // Flushes the pending PlayerPrefs writes to disk after either group is set.
        PlayerPrefs.Save();
    }
}

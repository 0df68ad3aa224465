/*
 * Chooses the skybox from the first level's DepartureTime. Start and ReSetTime record that time,
 * and SetTimeAsWanted applies the material at the enum's int index.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkyboxManager : MonoBehaviour
{
    public static SkyboxManager Instance;

    // One per LevelManager.TimeOfDay, in enum order.
    public List<Material> Skyboxes = new List<Material>();

    private LevelManager.TimeOfDay WantedTime;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        ReSetTime();
    }

    public void ReSetTime()
    {
        WantedTime = LevelManager.Instance.Levels[0].DepartureTime;
    }

    public void SetTimeAsWanted()
    {
        RenderSettings.skybox = Skyboxes[(int)WantedTime];
    }
}

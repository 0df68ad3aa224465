/*
 * Starts or stops the spray particle effect, and stores a water level and an out-of-water logged
 * flag; Awake sets Instance.
 */
using UnityEngine;

public class WaterSprayerManager : MonoBehaviour
{
    public static WaterSprayerManager Instance;

    public ParticleSystem SprayEffect;

    public float WaterLevel { get; set; }
    public bool HasLoggedOutOfWater { get; set; }

    void Awake()
    {
        Instance = this;
    }

    public void SetWaterSpray(bool State)
    {
        if (State)
        {
            SprayEffect.Play();
        }
        else
        {
            SprayEffect.Stop();
        }
    }
}

/*
 * Serializable plane tuning values, exposed on FlightManager as PlaneSettings: ground crash force,
 * altitude limits, alert cooldown and auto-reset speeds.
 */
using UnityEngine;

[System.Serializable]
public class GlobalPlaneConfig
{
    [Header("Simple settings")]
    public float GroundHitForceForGroundCrash = 10000f;
    
    public float MinLimitAltitude = 2000f;
    public float MaxLimitAltitude = 10000f;
    
    [Header("Cooldown before showing a new alert after a previous one")]
    public float AlertCooldownTime = 5f;
    public float PitchAutoResetSpeed = 1f;
    public float RollAutoResetSpeed = 1f;
}

/*
 * Controls a runway's lights as one group: SetColor tints each light's renderer material, and
 * SetRunwayMode stores the mode and restarts every light's flashing.
 */
using UnityEngine;
using System.Collections.Generic;

public class RunwayLightFlash : MonoBehaviour
{
    public enum RunwayModes
    {
        Normal,
        Reverse
    }

    public RunwayModes RunwayMode { get; private set; }

    public List<LightHandler> Lights = new List<LightHandler>();
    public float FlashInterval = 0.5f;

    public void SetColor(Color LightColor)
    {
        foreach (LightHandler CurLight in Lights)
        {
            CurLight.GetComponent<Renderer>().material.color = LightColor;
        }
    }

    public void SetRunwayMode(RunwayModes Mode)
    {
        RunwayMode = Mode;

        foreach (LightHandler CurLight in Lights)
        {
            // Every light gets the same FlashInterval, whichever mode is passed.
            CurLight.SetFlashing(FlashInterval);
        }
    }
}

/*
 * Blinks or fixes the visibility of the renderer on the same object. SetFlashing makes Update
 * toggle it every FlashInterval seconds, and SetLight stops the blinking and forces a fixed on or
 * off state.
 */
using UnityEngine;

public class LightHandler : MonoBehaviour
{
    Material LightMaterial;

    bool FlashIsActive = false;
    float FlashSpeed = 1.0f;
    float FlashCounter = 0.0f;

    Renderer SelfRenderer = null;

    void Awake()
    {
        SelfRenderer = GetComponent<Renderer>();

        if(!SelfRenderer)
        {
            Debug.LogWarning("Failed to find renderer for LightHandler!", gameObject);
        }
    }

    void Update()
    {
        if(!FlashIsActive)
        {
            return;
        }

        FlashCounter = FlashCounter + Time.deltaTime;

        if(FlashCounter >= FlashSpeed)
        {
            SelfRenderer.enabled = !SelfRenderer.enabled;
            // The counter restarts at zero instead of subtracting the interval, so any overshoot
            // is dropped: with a 0.5 interval and 0.03 s frames, each toggle lands at 0.51 s.
            FlashCounter = 0.0f;
        }
    }

    public void SetFlashing(float FlashInterval)
    {
        FlashIsActive = true;
        FlashSpeed = FlashInterval;
    }

    public void SetLight(bool State)
    {
        FlashIsActive = false;
        FlashCounter = 0.0f;

        if(SelfRenderer != null)
        {
            // The renderer is enabled when State is true and hidden when it is false.
            SelfRenderer.enabled = State;
        }
    }
}

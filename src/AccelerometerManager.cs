/*
 * Feeds device tilt into the Horizontal and Vertical input axes each frame while ingame in
 * accelerometer mode, measured from the neutral tilt that SetCalibrationAngle records.
 */
using UnityEngine;

public class AccelerometerManager : MonoBehaviour
{
    public static AccelerometerManager Instance;

    private Vector3 NeutralTilt;

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (LevelManager.Instance.ActiveLevelState == LevelManager.PlayerLevelStates.Ingame && GameManager.Instance.ActiveControlMode == GameManager.ControlModes.Accelerometer)
        {
            // Before any calibration the neutral tilt is zero; each axis is clamped, so a tilt of
            // 1.4 reads as 1.
            Vector3 Tilt = Input.acceleration - NeutralTilt;
            InputManager.Instance.SetAxis("Horizontal", Mathf.Clamp(Tilt.x, -1.0f, 1.0f));
            InputManager.Instance.SetAxis("Vertical", Mathf.Clamp(Tilt.y, -1.0f, 1.0f));
        }
    }

    public void SetCalibrationAngle()
    {
        NeutralTilt = Input.acceleration;
    }
}

/*
 * Keeps the camera at a fixed offset from the current plane each frame while ingame; ResetCamera
 * also snaps it on demand.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public static CameraFollow Instance;

    public Camera SelfCamera;
    public Vector3 FollowOffset = new Vector3(0.0f, 5.0f, -20.0f);

    void Awake()
    {
        Instance = this;
    }

    void LateUpdate()
    {
        // LateUpdate, so the plane has already moved this frame.
        if (LevelManager.Instance.ActiveLevelState == LevelManager.PlayerLevelStates.Ingame && PlaneManager.Instance.CurrentPlane >= 0)
            ResetCamera();
    }

    public void SetFarClipRange(float Range)
    {
        SelfCamera.farClipPlane = Range;
    }

    public void ResetCamera()
    {
        // Only position follows the plane; rotation is left as it is, and CurrentPlane must be a
        // valid index into FlightHandlerList.
        transform.position = FlightManager.Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane].transform.position + FollowOffset;
    }
}

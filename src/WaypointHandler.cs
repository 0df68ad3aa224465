/*
 * Keeps a waypoint's state and gives its renderer the matching material, taken from the flight
 * manager. It also reports every trigger entry to the current level's data handler.
 */
using UnityEngine;

public class WaypointHandler : MonoBehaviour
{
    public enum WaypointStates
    {
        Inactive,
        Active,
        Collected
    }

    public WaypointStates WaypointState { get; private set; }

    public void SetState(WaypointStates State)
    {
        WaypointState = State;

        // The inactive material is the starting choice, so any state other than Active or
        // Collected shows as inactive.
        Material StateMaterial = FlightManager.Instance.InactiveWaypointMaterial;
        switch (State)
        {
            case WaypointStates.Active:
                StateMaterial = FlightManager.Instance.ActiveWaypointMaterial;
                break;

            case WaypointStates.Collected:
                StateMaterial = FlightManager.Instance.CollectedWaypointMaterial;
                break;
        }

        GetComponent<Renderer>().material = StateMaterial;
    }

    /// <summary>
    /// Every entering collider is reported, whatever it is and whatever the waypoint's state.
    /// </summary>
    void OnTriggerEnter(Collider Obj)
    {
        LevelManager.Instance.CurLevelDataHandler.WaypointHit(this);
    }
}

/*
 * Tracks which entry of FlightManager.Instance.FlightHandlerList is the plane in use, and keeps
 * only that handler's object active. Start records each handler's position and rotation by index,
 * and ResetPlanePositions puts them back and stops their rigidbodies. CurrentPlane is -1 until a
 * plane is chosen. OnEnterPlaneSelection reselects the saved LastUsedPlaneID without a click
 * sound.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlaneManager : MonoBehaviour
{
    public static PlaneManager Instance;

    public int CurrentPlane { get; set; }

    public List<PlaneData> Planes = new List<PlaneData>();

    /// <summary>
    /// Filled in Start at the same indexes as FlightHandlerList, so entry i always belongs to
    /// handler i.
    /// </summary>
    private List<Vector3> StartPositions = new List<Vector3>();
    private List<Quaternion> StartRotations = new List<Quaternion>();

    void Awake()
    {
        Instance = this;
        // -1 means no plane is chosen; IsCurrentPlane tests for it before indexing the handler
        // list.
        CurrentPlane = -1;
    }

    void Start()
    {
        foreach (FlightHandler CurHandler in FlightManager.Instance.FlightHandlerList)
        {
            StartPositions.Add(CurHandler.transform.position);
            StartRotations.Add(CurHandler.transform.rotation);
        }
    }

    public void SelectPlane(int PlaneID, bool PlaySFX)
    {
        CurrentPlane = PlaneID;

        List<FlightHandler> Handlers = FlightManager.Instance.FlightHandlerList;
        for (int i = 0; i < Handlers.Count; i++)
        {
            // Only index PlaneID stays on. For example, PlaneID 1 with two handlers hides handler
            // 0 and shows handler 1, and PlaneID -1 hides both.
            Handlers[i].gameObject.SetActive(i == PlaneID);
        }

        if (PlaySFX)
        {
            SoundManager.Instance.PlaySound(SoundManager.SoundList.MenuButtonClick);
        }
    }

    /// <summary>
    /// True for the collider of the plane being flown, as the physics names it to a trigger.
    /// </summary>
    public bool IsCurrentPlane(Collider Other)
    {
        // The >= 0 test runs first, so the value -1 never reaches the list index.
        return CurrentPlane >= 0 && Other.gameObject == FlightManager.Instance.FlightHandlerList[CurrentPlane].gameObject;
    }

    public void HideAllPlaneSelectPlanes()
    {
        foreach (FlightHandler CurHandler in FlightManager.Instance.FlightHandlerList)
        {
            CurHandler.gameObject.SetActive(false);
        }
    }

    public void OnEnterPlaneSelection()
    {
        // Passes false so that restoring the saved choice plays no click sound.
        SelectPlane(SaveDataManager.Instance.PlayerAnalytics.LastUsedPlaneID, false);
    }

    public void ResetPlanePositions()
    {
        List<FlightHandler> Handlers = FlightManager.Instance.FlightHandlerList;
        // Only planes recorded at Start can be put back.
        for (int i = 0; i < Handlers.Count && i < StartPositions.Count; i++)
        {
            Handlers[i].transform.position = StartPositions[i];
            Handlers[i].transform.rotation = StartRotations[i];
            // Zeroed so the plane does not keep the motion it had before it was moved back.
            Handlers[i].SelfRigidbody.velocity = Vector3.zero;
            Handlers[i].SelfRigidbody.angularVelocity = Vector3.zero;
        }
    }
}

/// <summary>
/// Per-plane data that SceneSetup adds in the same order as FlightManager's handlers, so both share
/// an index.
/// </summary>
[System.Serializable]
public class PlaneData
{
    public PlaneConfig PlaneSettings = new PlaneConfig();
    public bool HasLandingGear = true;
    public bool IsSeaPlane;
}

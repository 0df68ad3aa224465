/*
 * Flags the flight manager while the current plane is inside this trigger, and only while this
 * component is enabled.
 */
using UnityEngine;

public class LandingZoneHandler : MonoBehaviour {

	public bool IsActive {get; private set;}
	
	public void SetActiveState(bool IsActive) {
		this.IsActive = IsActive;
	}

	// The RunwayPos is shown only while its runway is the destination.
	void OnEnable() {
		SetActiveState(true);
	}

	void OnDisable() {
		SetActiveState(false);
	}

	void OnTriggerEnter(Collider Other) {
		// Colliders that IsCurrentPlane rejects are ignored.
		if(IsActive && PlaneManager.Instance.IsCurrentPlane(Other)) {
			FlightManager.Instance.IsInLandingZone = true;
		}
	}

	void OnTriggerExit(Collider Other) {
		if(IsActive && PlaneManager.Instance.IsCurrentPlane(Other)) {
			FlightManager.Instance.IsInLandingZone = false;
		}
	}
	
}

using UnityEngine;

public class LandingZoneHandler : MonoBehaviour {

	/// <summary>
	/// IsActive can only be changed from inside this class and starts as false.
	/// </summary>
	public bool IsActive {get; private set;}
	
	public void SetActiveState(bool IsActive) {
		this.IsActive = IsActive;
	}
	
}

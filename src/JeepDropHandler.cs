using UnityEngine;

public class JeepDropHandler : MonoBehaviour {

	public GameObject SelfParachute;
	
	void Awake() {
		if(!SelfParachute.activeSelf) {
			SelfParachute.SetActive(true);
		}
	}
	
	/// <summary>
	/// The first collision of a drop counts as its landing and hides the parachute.
	/// </summary>
	public void OnCollisionEnter(Collision Obj) {
		if(!JeepDropManager.Instance.IsJeepDropping) {
			return;
		}
		JeepDropManager.Instance.OnJeepLanded(transform.position);
		SelfParachute.SetActive(false);
	}
	
}

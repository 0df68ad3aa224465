using UnityEngine;

public class JeepDropHandler : MonoBehaviour {

	public GameObject SelfParachute;
	
	void Awake() {
		if(!SelfParachute.activeSelf) {
			SelfParachute.SetActive(true);
		}
	}
	
	/// <summary>
	/// Any collision counts as a landing and hides the parachute.
	/// </summary>
	public void OnCollisionEnter(Collision Obj) {
		JeepDropManager.Instance.OnJeepLanded(transform.position);
		SelfParachute.SetActive(false);
	}
	
}

/*
 * Keeps one cargo jeep at a time. SpawnJeep creates it hidden, DropJeep puts it at the spawn point
 * with its parachute and shows it, and the jeep's own handler reports its first landing through
 * OnJeepLanded. IsJeepDropping blocks a second drop and ignores repeat landings. CleanupJeep
 * destroys the jeep.
 */
using UnityEngine;

public class JeepDropManager : MonoBehaviour {

	public static JeepDropManager Instance;
	
	public GameObject JeepObject;
	public Transform JeepSpawnPos;

	void Awake() {
		Instance = this;
	}
	
	private Vector3 StoredWantedDropZone;
	
	public bool IsJeepDropping {get; set;}
	public float TimeSinceJeepDropped {get; set;}
	
	public GameObject ActiveJeepObject {get; set;}
	
	public int TotalCargo {get; set;}
	public float CargoWeight {get; set;}
	
	public void SpawnJeep() {
		IsJeepDropping = false;
		ActiveJeepObject = (GameObject) Instantiate(JeepObject, Vector3.zero, Quaternion.identity);
		ActiveJeepObject.SetActive(false);
		
		// Each spawn rolls a new weight between 4000 and 6000.
		CargoWeight = Random.Range(4000f, 6000f);
	}
	
	public void CleanupJeep() {
		Destroy(ActiveJeepObject);
		ActiveJeepObject = null;
		IsJeepDropping = false;
	}
	
	public void DropJeep() {
		// Does nothing before SpawnJeep, after CleanupJeep, or while a drop is under way.
		if(!ActiveJeepObject || IsJeepDropping) {
			return;
		}
		
		IsJeepDropping = true;
		
		ActiveJeepObject.GetComponent<JeepDropHandler>().SelfParachute.SetActive(true);
		
		Rigidbody RB = ActiveJeepObject.GetComponent<Rigidbody>();
		// Speeds are cleared before the jump back to the spawn point, so a jeep dropped again
		// doesn't keep its old motion.
		RB.velocity = Vector3.zero;
		RB.angularVelocity = Vector3.zero;
		ActiveJeepObject.transform.position = JeepSpawnPos.position;
		ActiveJeepObject.SetActive(true);
	}
	
	public void OnJeepLanded(Vector3 LandedPosition) {
		IsJeepDropping = false;
		
		MessageLogManager.Instance.AddMessage("Military cargo landed successfully!", MessageLogManager.MessageType.Success);
		MessageLogManager.Instance.AddMessage("Next cargo drop ready!", MessageLogManager.MessageType.Normal);
		
		FlightManager.Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane].SpecialLocked = false;
		FlightManager.Instance.FlightHandlerList[PlaneManager.Instance.CurrentPlane].SpecialEnabled = false;
		MenuScreenManager.Instance.UpdateButtonStateHandlers();
	}
	
}

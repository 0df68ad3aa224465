/*
 * Runs a level's route. It picks a random spawn point, switches on the matching airport, and walks
 * the Waypoints list in order with one active waypoint at a time. Each hit on the active waypoint
 * collects it, activates the next one and recolours the minimap markers. Collecting the last one
 * reveals the goal and adds a landing-zone marker. Starting position and rotation come from the
 * selected spawn point, which is chosen on first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelDataHandler : MonoBehaviour {
	
	public List<Transform> SpawnPoints = new List<Transform>();
	private Transform SelectedSpawnPoint;
	
	public List<WaypointHandler> Waypoints = new List<WaypointHandler>();
	
	public List<CollectableHandler> Collectables = new List<CollectableHandler>();
	
	public bool IsLevelTimed = false;
	public float TotalLevelTime = 120.0F;
	
	public List<Transform> GoalPositions = new List<Transform>();
	
	private int TotalWaypointsCollected = 0;
	
	private bool HasInit = false;
	
	#region Level Functions
	
	public void LevelInit() {
		// Set before SelectSpawnPoint, which would otherwise call back into LevelInit.
		HasInit = true;
		SelectSpawnPoint();
	
		if(Waypoints.Count > 0) {
			for(int i = 0; i < Waypoints.Count; i++) {
				WaypointHandler CurWaypoint = Waypoints[i];
				// Only the first waypoint starts active; the rest wait their turn.
				CurWaypoint.SetState((i == 0) ? WaypointHandler.WaypointStates.Active : WaypointHandler.WaypointStates.Inactive);
			}
		}
	}
	
	/// <summary>
	/// SpawnPoints must not be empty. The chosen index also picks the matching airport of level 0,
	/// so both lists must line up. Before the first LevelInit this hands over to it, and LevelInit
	/// makes the one selection.
	/// </summary>
	public void SelectSpawnPoint() {
		if(!HasInit) {
			LevelInit();
			return;
		}
		
		int newSpawnID = Random.Range(0, SpawnPoints.Count);
		SelectedSpawnPoint = SpawnPoints[newSpawnID];
		// The spawn index is stored both as the last destination and as the selected spawn
		// airport.
		LevelManager.Instance.LastDestinationAirportID = newSpawnID;
		
		
		LevelManager.Instance.SelectedSpawnAirportID = newSpawnID;
		LevelManager.Instance.Levels[0].SpawnAirports[newSpawnID].Obj.SetActive(true);
		LevelManager.Instance.PrimaryProFlaresBatch.ForceRefresh(true);
		LevelManager.Instance.MinimapProFlaresBatch.ForceRefresh(true);
	}
	
	public Vector3 GetStartingPosition() {
		if(!SelectedSpawnPoint) {
			SelectSpawnPoint();
		}
		RaycastHit Hit = new RaycastHit();
		// Casts down up to 1000 units onto the ground layer, ignoring triggers; e.g. a spawn at y
		// 500 over ground at y 20 starts at y 23. With no hit, the raw spawn position is used.
		if(Physics.Raycast(SelectedSpawnPoint.position,Vector3.down,out Hit,1000,(int)FlightManager.Instance.GroundLayerMask,QueryTriggerInteraction.Ignore)) {
			return new Vector3(Hit.point.x,Hit.point.y + 3f,Hit.point.z);
		}
		return SelectedSpawnPoint.position;
	}
	
	public Quaternion GetStartingRotation() {
		if(!SelectedSpawnPoint) {
			SelectSpawnPoint();
		}
		return SelectedSpawnPoint.rotation;
	}
	
	public int GetWaypointID(WaypointHandler WaypointData) {
		for(int i = 0; i < Waypoints.Count; i ++) {
			if(WaypointData == Waypoints[i]) {
				return i;
			}
		}
		
		// Returns -1 when the waypoint isn't listed; WaypointHit expects a listed one.
		return -1;
	}
	
	public bool HasCollectedAllWaypoints() {
		// True at once for a level with no waypoints.
		return (TotalWaypointsCollected >= Waypoints.Count);
	}
	
	public void WaypointHit(WaypointHandler WaypointData) {
		int WaypointID = GetWaypointID(WaypointData);
		
		
		// Only the active waypoint counts; inactive or collected ones are passed through.
		if(Waypoints[WaypointID].WaypointState == WaypointHandler.WaypointStates.Active) {
			TotalWaypointsCollected ++;
		    // The pitch runs from 1 toward 1.5 as hits accumulate; e.g. 2 of 4 gives 1.25.
		    SoundManager.Instance.PlaySound(SoundManager.SoundList.WaypointCollected, Mathf.InverseLerp(0.0F, Waypoints.Count, TotalWaypointsCollected) * 0.5F + 1.0F);
			Waypoints[WaypointID].SetState(WaypointHandler.WaypointStates.Collected);
			
			if(Waypoints.Count > (WaypointID + 1)) {
				// Non-final hit: the collected marker turns pale green and is no longer always
				// visible, while the next one turns red and stays visible.
				Waypoints[(WaypointID +1)].SetState(WaypointHandler.WaypointStates.Active);
				MinimapManager.Instance.SetMarkerColor(MinimapManager.MarkerType.Waypoint,WaypointID,new Color(0.5f,1f,0.5f,0.7f));
				MinimapManager.Instance.SetMarkerAlwaysVisible(MinimapManager.MarkerType.Waypoint,WaypointID,false);
				MinimapManager.Instance.SetMarkerColor(MinimapManager.MarkerType.Waypoint,WaypointID + 1,new Color(1f,0.5f,0.5f,0.9f));
				MinimapManager.Instance.SetMarkerAlwaysVisible(MinimapManager.MarkerType.Waypoint,WaypointID + 1,true);
			}
			else {
				// Final hit: the current level's first goal position is revealed through its
				// parent, and a landing-zone marker is placed on it.
				LevelManager.Instance.CurLevelDataHandler.GoalPositions[0].parent.gameObject.SetActive(true);
				MinimapManager.Instance.SetMarkerColor(MinimapManager.MarkerType.Waypoint,WaypointID,new Color(0.5f,1f,0.5f,0.7f));
				MinimapManager.Instance.SetMarkerAlwaysVisible(MinimapManager.MarkerType.Waypoint,WaypointID,false);
				MinimapManager.Instance.CreateMarker(MinimapManager.MarkerType.LandingZone,LevelManager.Instance.CurLevelDataHandler.GoalPositions[0].transform.position,new Vector3(1.75f,1.75f,1.75f),new Color(1f,1f,1f,0.9f),true,false,true,MinimapManager.MarkerStates.Hidden,MinimapManager.MarkerSprites.LandingZone,MinimapManager.MarkerSprites.DefaultOffScreen);
			}
		}
	}
	
	#endregion
}

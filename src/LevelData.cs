/*
 * Inspector-editable level settings: rewards, star requirement, spawn and destination airports,
 * time of day, weather, fuel and briefing text. AirportData pairs an airport object with its
 * runway light mode and colour.
 */
using System.Collections.Generic;

using UnityEngine;

[System.Serializable]
public class LevelData {

	public string LevelName;
	
	public string Icon;
	
    public int BaseReward;
    public int RewardPerStar;
	
	public int FreeFlightReqStars;
	
	/// <summary>
	/// Level 0's list is indexed by the chosen spawn point number.
	/// </summary>
	public List<AirportData> SpawnAirports = new List<AirportData>();
	
	public string Destination;
	public List<AirportData> DestinationAirport = new List<AirportData>();
	public LevelManager.TimeOfDay DepartureTime;
	public LevelManager.WeatherStates Weather;

	public float FuelValue;
	
	[TextArea(1,15)] public string BriefMessage;
	[TextArea(1,15)] public string BriefMessageNoPassengerOverride;
	
}

[System.Serializable]
public class AirportData {
	public GameObject Obj;
	public RunwayLightFlash.RunwayModes RunwayMode = RunwayLightFlash.RunwayModes.Normal;
	public Color RunwayLightColor = new Color(1f, 0.556f, 0f);
	
}

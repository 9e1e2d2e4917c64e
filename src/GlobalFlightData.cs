/*
 * Holds shared flight state as a scene singleton, set as Instance in Awake: the flight plan and
 * aircraft profiles, distance, fuel and cost index. UpdateFPSheetUI writes the route to its text
 * element as one line per waypoint, with the display name and constraint string joined by a tab.
 */
using System.Linq;
using Code.AMFMC_Code.Flight_Plan;
using TMPro;
using UnityEngine;

public class GlobalFlightData : MonoBehaviour
{
	public static GlobalFlightData Instance;
	
	public FlightplanProfile _flightplanProfile = new FlightplanProfile();
	public AircraftProfile _aircraftProfile = new AircraftProfile(AircraftProfile.AircraftType.A320);
	
	public float _flightStraightLineDistance = 0.0f;
	public float _FOB = 10.0f;
	
	public int _COST_INDEX = 65;
	
	[SerializeField] private TextMeshProUGUI FPSheetUIText;
	
	public FlightplanProfile GetFlightplanProfile()
	{
		return _flightplanProfile;
	}
	
	private void Awake()
	{
		Instance = this;
	}

	public void UpdateFPSheetUI()
	{
		FPSheetUIText.text = GetFlightPlanSheetString();
	}

	public string GetFlightPlanSheetString()
	{
		var waypoints = GetFlightplanProfile().GetRoute().GetCompleteRouteWaypoints();
		return string.Join("\n", waypoints.Select(wp => $"{wp.GetWaypointDisplayName()}\t{wp.GetConstraintString()}"));
	}
}

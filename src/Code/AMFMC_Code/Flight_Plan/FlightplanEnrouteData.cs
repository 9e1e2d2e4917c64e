namespace Code.AMFMC_Code.Flight_Plan
{
    /// <summary>
    /// The enroute section; new waypoints are added after those it holds.
    /// </summary>
    public class FlightplanEnrouteData : FlightplanWaypointData
    {
        public FlightplanEnrouteData() : base(FlightplanSection.Enroute)
        {
        }

        public void SetEnrouteWaypoints(FlightplanWaypoint[] waypoints)
        {
            _waypoints.AddRange(waypoints);
        }
    }
}

namespace Code.AMFMC_Code.Flight_Plan
{
    /// <summary>
    /// An airport chosen as origin or destination, with its route waypoint made from its record.
    /// </summary>
    public class FlightplanAirport : IWaypointConvertable
    {
        private FMCDataJS _airportJS;
        private FlightplanWaypoint _waypoint;

        public FlightplanAirport(FMCDataJS airportJS)
        {
            _airportJS = airportJS;
        }

        public FMCDataJS GetAirportJS() => _airportJS;

        public FMCDataJS GetSource() => GetAirportJS();

        public FlightplanWaypoint GetWaypoint() => _waypoint;

        public void UpdateWaypointFromData()
        {
            _waypoint = new FlightplanWaypoint(_airportJS.GetIdent(), WaypointType.Airport);
        }
    }
}

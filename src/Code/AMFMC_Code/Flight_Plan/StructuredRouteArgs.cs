/*
 * Carries the parts of a route in the same order as FlightplanRoute's sections: origin airport,
 * SID, enroute, STAR and approach waypoints, then destination airport. The constructor stores each
 * argument as given and the getters return it unchanged, so an array passed in is the same array
 * read out.
 */
namespace Code.AMFMC_Code.Flight_Plan
{
    /// <summary>
    /// The parts a route is built from: its airports and each procedure's waypoints.
    /// </summary>
    public class StructuredRouteArgs
    {
        /// <summary>
        /// The airports are stored as FlightplanAirport, which carries its own waypoint, while each
        /// procedure is a plain waypoint array.
        /// </summary>
        private FlightplanAirport _origin;
        private FlightplanWaypoint[] _departureWaypoints;
        private FlightplanWaypoint[] _enrouteWaypoints;
        private FlightplanWaypoint[] _arrivalWaypoints;
        private FlightplanWaypoint[] _approachWaypoints;
        private FlightplanAirport _destination;

        /// <summary>
        /// No argument is checked, so a null passes through to the getters.
        /// </summary>
        public StructuredRouteArgs(FlightplanAirport origin, FlightplanWaypoint[] departureWaypoints, FlightplanWaypoint[] enrouteWaypoints, FlightplanWaypoint[] arrivalWaypoints, FlightplanWaypoint[] approachWaypoints, FlightplanAirport destination)
        {
            _origin = origin;
            _departureWaypoints = departureWaypoints;
            _enrouteWaypoints = enrouteWaypoints;
            _arrivalWaypoints = arrivalWaypoints;
            _approachWaypoints = approachWaypoints;
            _destination = destination;
        }

        public FlightplanAirport GetOrigin() => _origin;

        public FlightplanWaypoint[] GetDepartureWaypoints() => _departureWaypoints;

        public FlightplanWaypoint[] GetEnrouteWaypoints() => _enrouteWaypoints;

        public FlightplanWaypoint[] GetArrivalWaypoints() => _arrivalWaypoints;

        public FlightplanWaypoint[] GetApproachWaypoints() => _approachWaypoints;

        public FlightplanAirport GetDestination() => _destination;
    }
}

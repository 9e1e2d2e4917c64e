/*
 * Holds the route as six sections in fixed order: origin, SID, enroute, STAR, approach and
 * destination. GetSections gives that order, and the complete route is each section's waypoints
 * joined in it. Erasing is routed to the first section that holds the waypoint. Inserting looks
 * only in the SID, enroute and STAR sections.
 */
using System.Linq;

namespace Code.AMFMC_Code.Flight_Plan
{
    /// <summary>
    /// The route from origin through SID, enroute, STAR and approach to destination.
    /// </summary>
    public class FlightplanRoute
    {
        /// <summary>
        /// The airport sections hold one waypoint at most, while the four procedure sections hold
        /// lists.
        /// </summary>
        private FlightplanAirportData _originData = new FlightplanAirportData(FlightplanSection.Origin);
        private FlightplanWaypointData _departureProcedureData = new FlightplanWaypointData(FlightplanSection.SID);
        private FlightplanEnrouteData _enrouteData = new FlightplanEnrouteData();
        private FlightplanWaypointData _arrivalProcedureData = new FlightplanWaypointData(FlightplanSection.STAR);
        private FlightplanWaypointData _approachProcedureData = new FlightplanWaypointData(FlightplanSection.Approach);
        private FlightplanAirportData _destinationData = new FlightplanAirportData(FlightplanSection.Destination);

        public FlightplanAirportData GetOriginData() => _originData;

        public FlightplanWaypointData GetDepartureProcedureData() => _departureProcedureData;

        public FlightplanEnrouteData GetEnrouteData() => _enrouteData;

        public FlightplanWaypointData GetArrivalProcedureData() => _arrivalProcedureData;

        public FlightplanWaypointData GetApproachProcedureData() => _approachProcedureData;

        public FlightplanAirportData GetDestinationData() => _destinationData;

        private IFlightplanData[] GetSections()
        {
            return new IFlightplanData[] { _originData, _departureProcedureData, _enrouteData, _arrivalProcedureData, _approachProcedureData, _destinationData };
        }

        public FlightplanWaypoint[] GetCompleteRouteWaypoints()
        {
            // After a FROM/TO entry, the origin waypoint, the enroute discontinuity and the
            // destination waypoint give a three-element route. The empty SID, STAR and approach
            // sections add nothing.
            return GetSections().SelectMany(section => section.GetAllWaypoints()).ToArray();
        }

        /// <summary>
        /// Origin and destination are set, so the route's first and last waypoints exist.
        /// </summary>
        public bool ValidRouteStructure() => _originData.IsInitialized() && _destinationData.IsInitialized();

        public void EraseWaypoint(FlightplanWaypoint wp)
        {
            // When no section holds wp, FirstOrDefault gives null and nothing is erased.
            GetSections().FirstOrDefault(section => section.HasWaypoint(wp))?.EraseWaypoint(wp);
        }

        public void InsertWaypoint(FlightplanWaypoint wp, FlightplanWaypoint before)
        {
            // When before is an airport waypoint, or lies in the approach section, no section
            // matches and nothing is inserted. Otherwise wp goes just before before within that
            // section.
            new[] { _departureProcedureData, _enrouteData, _arrivalProcedureData }.FirstOrDefault(section => section.HasWaypoint(before))?.InsertWaypoint(wp, before);
        }
    }
}

/*
 * Holds the origin or destination section, which has at most one airport. Choosing an airport
 * builds its waypoint straight away. The section then reports a one-element waypoint list, or an
 * empty one before any airport is chosen. Erasing that waypoint clears the whole section, and
 * IsInitialized turns false again.
 */
using System;

namespace Code.AMFMC_Code.Flight_Plan
{
    /// <summary>
    /// The origin or destination section: one airport, whose waypoint is the section's only one.
    /// </summary>
    public class FlightplanAirportData : IFlightplanData
    {
        private FlightplanSection _section;
        private FlightplanAirport _selectedAirport;

        public FlightplanAirportData(FlightplanSection section)
        {
            _section = section;
        }

        public void SetSelectedAirport(FMCDataJS airportJS)
        {
            _selectedAirport = new FlightplanAirport(airportJS);
            // Each selection makes a new waypoint object, so references to the earlier waypoint no
            // longer pass HasWaypoint.
            _selectedAirport.UpdateWaypointFromData();
        }

        public FlightplanAirport GetSelectedAirport() => _selectedAirport;

        public bool IsInitialized() => _selectedAirport != null;

        public FlightplanWaypoint[] GetAllWaypoints()
        {
            // The result is one element once an airport is chosen and empty before.
            // FlightplanRoute relies on this to place the airport at the route's start or end.
            return IsInitialized() ? new[] { _selectedAirport.GetWaypoint() } : Array.Empty<FlightplanWaypoint>();
        }

        public void ClearAllData()
        {
            _selectedAirport = null;
        }

        public void EraseWaypoint(FlightplanWaypoint wp)
        {
            if (HasWaypoint(wp))
            {
                ClearAllData();
            }
        }

        /// <summary>
        /// The comparison is by reference, since FlightplanWaypoint defines no equality of its own.
        /// </summary>
        public bool HasWaypoint(FlightplanWaypoint wp) => IsInitialized() && _selectedAirport.GetWaypoint() == wp;

        public FlightplanSection GetFlightplanSection() => _section;
    }
}

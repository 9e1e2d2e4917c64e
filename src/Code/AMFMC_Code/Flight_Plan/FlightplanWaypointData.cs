using System.Collections.Generic;

namespace Code.AMFMC_Code.Flight_Plan
{
    /// <summary>
    /// A section that is a list of waypoints, such as the SID or the STAR.
    /// </summary>
    public class FlightplanWaypointData : IFlightplanData
    {
        private FlightplanSection _section;
        protected List<FlightplanWaypoint> _waypoints = new List<FlightplanWaypoint>();

        public FlightplanWaypointData(FlightplanSection section)
        {
            _section = section;
        }

        public void SetWaypoints(FlightplanWaypoint[] waypoints)
        {
            _waypoints = new List<FlightplanWaypoint>(waypoints);
        }

        /// <summary>
        /// Puts wp just before the waypoint before, which this section holds.
        /// </summary>
        public void InsertWaypoint(FlightplanWaypoint wp, FlightplanWaypoint before)
        {
            _waypoints.Insert(_waypoints.IndexOf(before), wp);
        }

        public FlightplanWaypoint[] GetAllWaypoints() => _waypoints.ToArray();

        public void ClearAllData()
        {
            _waypoints.Clear();
        }

        public void EraseWaypoint(FlightplanWaypoint wp)
        {
            _waypoints.Remove(wp);
        }

        public bool HasWaypoint(FlightplanWaypoint wp) => _waypoints.Contains(wp);

        public FlightplanSection GetFlightplanSection() => _section;
    }
}

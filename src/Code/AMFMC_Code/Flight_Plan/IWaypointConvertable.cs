using UnityEngine;

namespace Code.AMFMC_Code.Flight_Plan
{
    /// <summary>
    /// Something that can supply a flight-plan waypoint along with the FMCDataJS source it comes
    /// from.
    /// </summary>
    public interface IWaypointConvertable
    {
        FlightplanWaypoint GetWaypoint();

        /// <summary>
        /// Update the Local Waypoint To Match The Data Of The Source
        /// </summary>
        void UpdateWaypointFromData();

        /// <summary>
        /// The Source of the IWaypointConvertable
        /// </summary>
        FMCDataJS GetSource();

    }
}

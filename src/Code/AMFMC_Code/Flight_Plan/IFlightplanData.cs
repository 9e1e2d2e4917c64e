/*
 * Contract for a flight plan data store: list waypoints, test for one, erase one, clear
 * everything, and report which section it holds.
 */
using System.Diagnostics.CodeAnalysis;
using UnityEngine;

namespace Code.AMFMC_Code.Flight_Plan
{
    public interface IFlightplanData
    {
        FlightplanWaypoint[] GetAllWaypoints();

        void ClearAllData();

        void EraseWaypoint(FlightplanWaypoint wp);
        
        bool HasWaypoint(FlightplanWaypoint wp);

        FlightplanSection GetFlightplanSection();
    }

}

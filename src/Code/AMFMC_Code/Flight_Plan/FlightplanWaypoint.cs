using System.Linq;
using System.Text.RegularExpressions;
using Code.AMFMC_Code.FMC.FMC_Code.Core.Generic__FMC_;
using UnityEngine;

namespace Code.AMFMC_Code.Flight_Plan
{
    /// <summary>
    /// A waypoint of the route, or a discontinuity, with its speed and altitude constraints and the
    /// screen reader it was last drawn on.
    /// </summary>
    public class FlightplanWaypoint
    {
        private string _realName;
        private WaypointType _waypointType;
        private int _speedConstraint = 0;
        private int _altitudeConstraint = 0;
        private FMCScreenUIElement _linkedReader;

        public FlightplanWaypoint(string name, WaypointType type)
        {
            _realName = name;
            _waypointType = type;
        }

        public static string GetDiscontinuityString() => "F-PLN DISCONTINUITY";

        public string GetWaypointRealName() => _realName;

        public WaypointType GetWaypointType() => _waypointType;

        public bool IsDiscontinuity() => _waypointType == WaypointType.discontinuity;

        public string GetWaypointDisplayName()
        {
            return IsDiscontinuity() ? $"---{_realName}---" : _realName;
        }

        public string GetWaypointTitle() => $" {_waypointType.ToString().ToUpper()}";

        public void SetConstraints(int speed, int altitude)
        {
            _speedConstraint = speed;
            _altitudeConstraint = altitude;
        }

        public string GetConstraintString()
        {
            return _speedConstraint == 0 ? "---/-----" : $"{_speedConstraint}/{_altitudeConstraint}";
        }

        /// <summary>
        /// The reader's earlier waypoint loses it, so a line resolves to the waypoint drawn there last.
        /// </summary>
        public void SetFMCReader(FMCScreenUIElement reader)
        {
            var previous = reader.GetLinkedWaypoint();
            if (previous != null && previous._linkedReader == reader)
            {
                previous._linkedReader = null;
            }

            _linkedReader = reader;
            reader.SetLinkedWaypoint(this);
        }

        public FMCScreenUIElement GetLinkedReader() => _linkedReader;

        public static bool CheckValidRegex(string name) => Regex.IsMatch(name, FMCRegex.GetWaypointRegex());

        /// <summary>
        /// From the ident's shape: four letters an airport, five a fix, two or three a VOR.
        /// </summary>
        public static WaypointType GetFirstWaypointTypeForString(string name)
        {
            if (!name.All(char.IsLetter)) return WaypointType.User;

            switch (name.Length)
            {
                case 2:
                case 3:
                    return WaypointType.Vor;
                case 4:
                    return WaypointType.Airport;
                case 5:
                    return WaypointType.Fix;
                default:
                    return WaypointType.User;
            }
        }
    }
}

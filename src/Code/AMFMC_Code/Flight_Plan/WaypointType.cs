/*
 * Kinds of flight plan waypoint. The integer values are set explicitly, so a stored or converted
 * number keeps its meaning; 0, Undefined, is the default of an unset field.
 */
namespace Code.AMFMC_Code.Flight_Plan
{
    public enum WaypointType
    {
        Undefined        = 0,
        Custom           = 1,
        Fix              = 2,
        Vor              = 3,
        Vordme           = 4,
        Vortac           = 5,
        Ndb              = 6,
        Airport          = 7,
        Runway           = 8,
        Intersection     = 9,
        Rnav             = 10,
        User             = 11,
        discontinuity    = 12,
        TOC              = 13,
        TOD              = 14,
        RWY_HDG          = 15
    }
}

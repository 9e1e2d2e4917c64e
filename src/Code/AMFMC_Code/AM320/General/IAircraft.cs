/*
 * Gives access to an aircraft's strobe light system and its camera view controller.
 */
using Code.AMFMC_Code.AM320.General;

namespace Code.AMFMC_Code.AM320.General
{
    public interface IAircraft
    {
        StrobeLightSystem GetStrobeLightSystem();

        AircraftViews GetAircraftCameraViews();
    }
}

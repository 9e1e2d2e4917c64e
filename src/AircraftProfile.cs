/// <summary>
/// The aircraft the flight is planned for.
/// </summary>
public class AircraftProfile
{
    public enum AircraftType { A320 }

    private AircraftType _aircraftType;

    public AircraftProfile(AircraftType aircraftType)
    {
        _aircraftType = aircraftType;
    }
}

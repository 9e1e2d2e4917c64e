/// <summary>
/// Flight plan sections, numbered implicitly from 0, so Undefined is the default.
/// </summary>
public enum FlightplanSection
{
    Undefined,
    Origin,
    Destination,
    SID,
    Enroute,
    STAR,
    Approach,
    Alternate1,
    Alternate2,
    Alternate3
}

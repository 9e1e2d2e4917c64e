/// <summary>
/// Whole-string patterns for FMC entries.
/// </summary>
public static class FMCRegex
{
    public static string GetWaypointRegex() => "^[A-Z0-9]{2,8}$";

    public static string GetFromToRegex() => "^[A-Z]{4}/[A-Z]{4}$";
}

/// <summary>
/// The result of an FMC data or NAVAID query.
/// </summary>
public class FMCQueryResult
{
}

/// <summary>
/// Tells what the FMC screen's data channels are for.
/// </summary>
public static class FMCPageElement
{
    public static bool IsFlightPlanRouteElement(FmclrButton.FmcFunc channel)
    {
        return channel >= FmclrButton.FmcFunc.FP1 && channel <= FmclrButton.FmcFunc.FP6;
    }
}

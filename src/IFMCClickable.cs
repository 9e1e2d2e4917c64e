/// <summary>
/// Lets an FMC element be activated through a single click call.
/// </summary>
public interface IFMCClickable
{
    void PerformClick();
}

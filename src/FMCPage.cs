/// <summary>
/// A page of the FMC, of one category and with a title.
/// </summary>
public class FMCPage
{
    public enum FMCPageCategory { INIT, F_PLN, DATA }

    private FMCPageCategory _category;
    private string _title;

    public FMCPage(FMCPageCategory category, string title)
    {
        _category = category;
        _title = title;
    }

    public FMCPageCategory GetFMCPageCategory() => _category;

    public string GetTitle() => _title;
}

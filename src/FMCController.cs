using UnityEngine;

/// <summary>
/// Scene singleton that holds the page the FMC shows; it starts on INIT.
/// </summary>
public class FMCController : MonoBehaviour
{
    public static FMCController Instance;

    private FMCPage _currentPage = new FMCPage(FMCPage.FMCPageCategory.INIT, "INIT");

    private void Awake()
    {
        Instance = this;
    }

    public FMCPage GetCurrentPage() => _currentPage;

    public void SetCurrentPage(FMCPage page)
    {
        _currentPage = page;
    }
}

using System;
using UnityEngine;

/// <summary>
/// Loads FMC pages: the page changes first, then each reader is cleared where its lock author lets
/// it go, then the listeners draw the new page.
/// </summary>
public static class FMCPageManager
{
    public static event Action<FMCPage> OnFMCPageLoaded;

    public static void LoadPage(FMCPage page)
    {
        FMCController.Instance.SetCurrentPage(page);
        FMCScreenRenderer.SetPageNumber(1);

        foreach (var reader in FMCScreenRenderer.Instance.GetButtonUIReaders())
        {
            if (reader != null && reader.TryUnlockReader())
            {
                reader.SetMainText("");
                reader.SetEmptySubText();
                reader.SetColorMain("white");
            }
        }

        Debug.Log($"Loaded FMC page {page.GetTitle()}.");
        OnFMCPageLoaded?.Invoke(page);
    }

    public static void LoadWaypointSelectionPage(string waypointName, string typeText)
    {
        LoadPage(new FMCPage(FMCPage.FMCPageCategory.DATA, waypointName));
        FMCScreenRenderer.Instance.GetButtonUIReader(FmclrButton.FmcFunc.FP1).SetSubText(typeText);
    }
}

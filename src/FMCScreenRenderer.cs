/*
 * Keeps the FMC screen state shared through the static Instance, which Awake sets. This covers the
 * reader array filled from the scene, the scratchpad text and the page number. Readers are looked
 * up by data channel. Errors go to the log and also replace the scratchpad text. The static
 * page-number and regex helpers read Instance, so they work only after Awake.
 */
using System.Linq;
using System.Text.RegularExpressions;
using Code.AMFMC_Code.FMC.FMC_Code.Core.Generic__FMC_;
using UnityEngine;

/// <summary>
/// Scene singleton for the FMC screen: its line readers, the scratchpad where messages show, and
/// the page number within the current page category.
/// </summary>
public class FMCScreenRenderer : MonoBehaviour
{
    public static FMCScreenRenderer Instance;

    [SerializeField] private FMCScreenUIElement[] _buttonUIReaders;

    private string _keypadText = "";
    private int _pageNumber = 1;

    private void Awake()
    {
        Instance = this;
    }

    public FMCScreenUIElement[] GetButtonUIReaders() => _buttonUIReaders;

    public FMCScreenUIElement GetButtonUIReader(FmclrButton.FmcFunc channel)
    {
        // Returns the first reader with that channel, or null when none has it. Null array slots
        // are skipped.
        return _buttonUIReaders.FirstOrDefault(reader => reader != null && reader.GetDataChannel() == channel);
    }

    public string GetKeypadText() => _keypadText;

    public void SetKeypad(string text)
    {
        _keypadText = text;
    }

    public static bool GetKeypadHasContentMatchingRegex(string pattern)
    {
        // Regex.IsMatch matches anywhere in the text unless the pattern is anchored. The patterns
        // in FMCRegex are anchored with ^ and $.
        return Regex.IsMatch(Instance.GetKeypadText(), pattern);
    }

    public void ThrowFMCError(string message)
    {
        Debug.LogError($"FMC error: {message}");
        // The message replaces whatever the pilot typed.
        SetKeypad(message);
    }

    public static int GetPageNumber() => Instance._pageNumber;

    public static void SetPageNumber(int pageNumber)
    {
        Instance._pageNumber = pageNumber;
    }
}

using System.Text.RegularExpressions;

/// <summary>
/// Text helpers for FMC entries and screen lines.
/// </summary>
public static class FMCStringUtility
{
    public static string CleanString(string text) => Regex.Replace(text, @"\s", "");
}

/*
 * Runs a command loop over standard input until it ends, then sends OnDestroy through the scene.
 * Each line is echoed, split into a command word and the rest as its argument, and handed to Run.
 * A recognised command is followed by a printout of the page title, the seven reader lines and the
 * scratchpad. A command that is unknown, or whose guarded argument fails to parse, prints an error
 * line and no screen.
 */
using System;
using TMPro;
using UnityEngine;

/// <summary>
/// Starts the cockpit and plays the pilot: one command a line on standard input, each followed by
/// what the FMC screen shows.
/// </summary>
public static class Program
{
    public static void Main()
    {
        var scene = new CockpitScene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // The line splits at the first space only: "type ABCD/WXYZ" gives the command "type"
            // and the argument "ABCD/WXYZ". Any further spaces stay inside the argument.
            var words = line.Trim().Split(' ', 2);
            var argument = words.Length > 1 ? words[1] : "";
            Console.WriteLine($"> {line}");
            if (!Run(scene, words[0], argument))
            {
                Console.WriteLine($"Unknown command: {line}");
                continue;
            }
            PrintScreen(scene);
        }
        scene.Destroy();
    }

    private static bool Run(CockpitScene scene, string command, string argument)
    {
        switch (command)
        {
            // The argument serves as both the category and the title, so "page F_PLN" loads a page
            // titled F_PLN. Enum.TryParse is case-sensitive here, so "page init" falls through to
            // Unknown.
            case "page" when Enum.TryParse(argument, out FMCPage.FMCPageCategory category):
                FMCPageManager.LoadPage(new FMCPage(category, argument));
                return true;
            case "type":
                FMCScreenRenderer.Instance.SetKeypad(argument);
                return true;
            // Keys holds only L1 to L6, R1 and R2, so "lsk R3" parses but is reported as unknown.
            case "lsk" when Enum.TryParse(argument, out FmclrButton.FmclrSide side) && scene.Keys.ContainsKey(side):
                scene.Keys[side].PerformClick();
                return true;
            case "clr":
                FMCDeletionSystem.Instance.PerformClick();
                return true;
            case "key" when Enum.TryParse(argument, out KeyCode key):
                scene.Frame(key);
                PrintCamera(scene);
                return true;
            // A negative or zero count runs no frames but still prints the camera and the screen.
            case "frames" when int.TryParse(argument, out int count):
                for (int i = 0; i < count; i++)
                {
                    scene.Frame();
                }
                PrintCamera(scene);
                return true;
            case "sheet":
                GlobalFlightData.Instance.UpdateFPSheetUI();
                Console.WriteLine(scene.Sheet.text);
                return true;
            default:
                return false;
        }
    }

    private static void PrintCamera(CockpitScene scene)
    {
        Console.WriteLine($"camera at {scene.ViewCamera.transform.position}, looking {scene.ViewCamera.transform.forward}");
    }

    private static void PrintScreen(CockpitScene scene)
    {
        Console.WriteLine($"[{FMCController.Instance.GetCurrentPage().GetTitle()}]");
        foreach (var reader in scene.Readers)
        {
            // The colour is left-aligned in 9 characters and the main text in 28, so the sub texts
            // line up in one column.
            Console.WriteLine($"  {reader.ButtonLRSide} {reader.GetColorMain(),-9} {reader.GetMainText(),-28} | {reader.GetSubText()}");
        }
        Console.WriteLine($"  scratchpad: {FMCScreenRenderer.Instance.GetKeypadText()}");
    }
}

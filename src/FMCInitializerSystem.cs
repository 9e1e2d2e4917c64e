/*
 * Handles the INIT page's two keys through events subscribed in Start and removed in OnDestroy. A
 * click on R1 with scratchpad text reaches OnFMCLRInputListener through FMCInputManager. That
 * handler checks the FROM/TO entry, resets the route to origin, a discontinuity and destination,
 * shows the entry on the FROM/TO line and empties the scratchpad. A click on R2 goes straight to
 * OnFMCLRClickedListener. It raises OnFmcInitRequestFlightDataFinished only once both airports are
 * set. Both handlers do nothing on other pages.
 */
using System;
using System.Text.RegularExpressions;
using Code.AMFMC_Code.Flight_Plan;
using Code.AMFMC_Code.FMC.FMC_Code.Core.Input__FMC_.Data__FMC_;
using UnityEngine;

/// <summary>
/// The INIT page: FROM/TO on R1 sets the route's airports with a discontinuity between them, and
/// INIT REQUEST on R2 asks for the route to be built from them.
/// </summary>
public class FMCInitializerSystem : MonoBehaviour
{
    public static event Action OnFmcInitRequestFlightDataFinished;

    private void Start()
    {
        FMCInputManager.OnFMCLRInput += OnFMCLRInputListener;
        FmclrButton.OnFMCLRClicked += OnFMCLRClickedListener;
    }

    private void OnDestroy()
    {
        FMCInputManager.OnFMCLRInput -= OnFMCLRInputListener;
        FmclrButton.OnFMCLRClicked -= OnFMCLRClickedListener;
    }

    private static bool OnInitPage()
    {
        return FMCController.Instance.GetCurrentPage().GetFMCPageCategory() == FMCPage.FMCPageCategory.INIT;
    }

    private void OnFMCLRInputListener(string input, FmclrButton.FmclrSide LRID, FMCInputManager.InputFlow flow)
    {
        if (!OnInitPage() || LRID != FmclrButton.FmclrSide.R1) return;

        // Whitespace is removed first, so " ABCD / WXYZ" becomes "ABCD/WXYZ". The pattern then
        // needs four uppercase letters on each side, so "abcd/wxyz" gives FORMAT ERROR.
        var entry = FMCStringUtility.CleanString(input);
        if (!Regex.IsMatch(entry, FMCRegex.GetFromToRegex()))
        {
            FMCScreenRenderer.Instance.ThrowFMCError("FORMAT ERROR");
            return;
        }

        var airports = entry.Split('/');
        var route = GlobalFlightData.Instance.GetFlightplanProfile().GetRoute();
        route.GetOriginData().SetSelectedAirport(new FMCDataJS(airports[0]));
        route.GetDestinationData().SetSelectedAirport(new FMCDataJS(airports[1]));
        // The procedure sections are cleared before the discontinuity is added.
        // SetEnrouteWaypoints appends, so a second FROM/TO would otherwise leave two
        // discontinuities.
        route.GetDepartureProcedureData().ClearAllData();
        route.GetEnrouteData().ClearAllData();
        route.GetArrivalProcedureData().ClearAllData();
        route.GetApproachProcedureData().ClearAllData();
        route.GetEnrouteData().SetEnrouteWaypoints(new[] { new FlightplanWaypoint(FlightplanWaypoint.GetDiscontinuityString(), WaypointType.discontinuity) });
        Debug.Log($"FROM/TO set: {airports[0]} to {airports[1]}.");

        // The write can be refused when the FROM/TO reader is locked, but the route is already
        // changed and the scratchpad is still emptied.
        FMCDataWriter.WriteData(FmclrButton.FmcFunc.FROM_TO, new FMCProcessedInformation(entry));
        FMCScreenRenderer.Instance.SetKeypad("");
    }

    private void OnFMCLRClickedListener(FmclrButton clickedLr)
    {
        if (!OnInitPage() || clickedLr.GetFmclrid() != FmclrButton.FmclrSide.R2) return;

        // The route is valid only when both origin and destination are set, which happens only
        // after an accepted FROM/TO entry.
        if (!GlobalFlightData.Instance.GetFlightplanProfile().GetRoute().ValidRouteStructure())
        {
            FMCScreenRenderer.Instance.ThrowFMCError("NOT ALLOWED");
            return;
        }

        Debug.Log("INIT REQUEST finished.");
        OnFmcInitRequestFlightDataFinished?.Invoke();
    }
}

/*
 * Drives the cockpit the way its own inputs do, with keypad text plus line keys, keys pressed in a
 * frame and the CLR button, then checks the route, the drawn lines, the scratchpad and the camera
 * that result. xUnit builds a new class instance for every test, so each test gets its own scene
 * from the field initializer, and Dispose destroys it afterwards. Enter, Click and Page are the
 * building blocks, and SampleRouteOnFPln chains them into the usual start. Results are read back
 * through GlobalFlightData's route, the scene's readers and the scratchpad.
 */
using System;
using System.Linq;
using Code.AMFMC_Code.Flight_Plan;
using Code.AMFMC_Code.FMC.FMC_Code.Core.Input__FMC_.Data__FMC_;
using UnityEngine;
using Xunit;
using Category = FMCPage.FMCPageCategory;
using Side = FmclrButton.FmclrSide;

// The scripts use static events and singletons, as in Unity, so one scene runs at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job of the cockpit driven as its commands drive it, then the rules and error paths they
/// rest on. Every test has a scene of its own, torn down after it.
/// </summary>
public class CockpitTests : IDisposable
{
    /// <summary>
    /// The name a discontinuity entry carries in the route; the flight plan page draws it between
    /// three dashes on each side.
    /// </summary>
    private const string Discontinuity = "F-PLN DISCONTINUITY";

    private readonly CockpitScene _scene = new CockpitScene();

    public void Dispose()
    {
        _scene.Destroy();
    }

    /// <summary>
    /// Loads a page directly through the page manager, using the category name as the title, so
    /// F_PLN opens with the title "F_PLN".
    /// </summary>
    private static void Page(Category category)
    {
        FMCPageManager.LoadPage(new FMCPage(category, category.ToString()));
    }

    /// <summary>
    /// The text has to be in the scratchpad before the key is clicked, because the key acts on
    /// whatever the scratchpad holds at that moment; tests then expect it to be emptied on success
    /// or replaced by an error message.
    /// </summary>
    private void Enter(string text, Side side)
    {
        FMCScreenRenderer.Instance.SetKeypad(text);
        Click(side);
    }

    private void Click(Side side)
    {
        _scene.Keys[side].PerformClick();
    }

    /// <summary>
    /// R1 takes the FROM/TO pair, then R2 requests the sample route, which is refused when no
    /// FROM/TO is set. F-PLN is opened last so its rows draw the finished route.
    /// </summary>
    private void SampleRouteOnFPln()
    {
        Enter("LFPG/EGLL", Side.R1);
        Click(Side.R2);
        Page(Category.F_PLN);
    }

    /// <summary>
    /// Reads the live route on every call, so any change made since the last call shows up.
    /// </summary>
    private static FlightplanRoute Route() => GlobalFlightData.Instance.GetFlightplanProfile().GetRoute();

    private static string[] RouteNames() => Route().GetCompleteRouteWaypoints().Select(wp => wp.GetWaypointRealName()).ToArray();

    /// <summary>
    /// Readers 0 to 5 are the six rows of the page, with reader i beside key L(i+1); on INIT,
    /// reader 6 shows the FROM/TO pair.
    /// </summary>
    private string Line(int index) => _scene.Readers[index].GetSubText();

    private static string Scratchpad() => FMCScreenRenderer.Instance.GetKeypadText();

    private static string PageTitle() => FMCController.Instance.GetCurrentPage().GetTitle();

    /// <summary>
    /// 400 frames give the camera time to converge. Position is compared on x and z only, within
    /// 0.05, while all three parts of forward are compared.
    /// </summary>
    private void AssertCameraSettlesAt(Transform anchor)
    {
        for (int i = 0; i < 400; i++)
        {
            _scene.Frame();
        }
        Transform cam = _scene.ViewCamera.transform;
        Assert.Equal(anchor.position.x, cam.position.x, 0.05f);
        Assert.Equal(anchor.position.z, cam.position.z, 0.05f);
        Assert.Equal(anchor.forward.x, cam.forward.x, 0.05f);
        Assert.Equal(anchor.forward.y, cam.forward.y, 0.05f);
        Assert.Equal(anchor.forward.z, cam.forward.z, 0.05f);
    }

    [Fact]
    public void CameraMovesToTheActiveViewAndKeysStepWrapAndMirrorIt()
    {
        Transform first = _scene.Anchors[0];
        // The gap is measured before any frame, so a single frame must already move the camera
        // toward view 0.
        float gap = MathF.Abs(first.position.z - _scene.ViewCamera.transform.position.z);
        _scene.Frame();
        Assert.True(MathF.Abs(first.position.z - _scene.ViewCamera.transform.position.z) < gap);

        // M steps to the next view and N to the previous one. From view 1, two N presses wrap
        // through 0 to 9, and M from 9 returns to 0, so the ring has ten anchors.
        _scene.Frame(KeyCode.M);
        Assert.Same(_scene.Anchors[1], _scene.Views.GetActiveViewTransform());
        AssertCameraSettlesAt(_scene.Anchors[1]);
        _scene.Frame(KeyCode.N);
        _scene.Frame(KeyCode.N);
        AssertCameraSettlesAt(_scene.Anchors[9]);
        _scene.Frame(KeyCode.M);
        AssertCameraSettlesAt(first);

        // B mirrors the active anchor by flipping the sign of its x and its yaw: -1 and -20 after
        // one press, back to 1 and 20 after the next. Its tilt, forward.y, stays unchanged.
        float tilt = first.forward.y;
        _scene.Frame(KeyCode.B);
        Assert.Equal(-1f, first.position.x, 0.001f);
        Assert.Equal(-20f, first.localEulerAngles.y, 0.01f);
        Assert.Equal(tilt, first.forward.y, 0.001f);
        _scene.Frame(KeyCode.B);
        Assert.Equal(1f, first.position.x, 0.001f);
        Assert.Equal(20f, first.localEulerAngles.y, 0.01f);
    }

    [Fact]
    public void FromToSetsTheAirportsWithADiscontinuityBetween()
    {
        Enter("LFPG/EGLL", Side.R1);

        // A FROM/TO alone gives three entries: origin, discontinuity and destination.
        Assert.Equal(new[] { "LFPG", Discontinuity, "EGLL" }, RouteNames());
        Assert.Equal("LFPG/EGLL", Line(6));
        Assert.Equal("", Scratchpad());
    }

    [Fact]
    public void InitRequestBuildsTheSampleRouteWithRoundedEnrouteConstraints()
    {
        Enter("LFPG/EGLL", Side.R1);
        Click(Side.R2);

        Assert.Equal(new[] { "LFPG", "SID1", "SID2", "SID3", "ENROUTE1", "ENROUTE2", "ENROUTE3", "STAR1", "STAR2", "STAR3", "APP1", "APP2", "APP3", "IAF", "EGLL" }, RouteNames());
        // Enroute constraints are only checked against their ranges and steps (speed 220 to 250 in
        // fives, altitude 5000 to 15000 in fifties), never against exact values; every other entry
        // keeps the empty "---/-----".
        foreach (var wp in Route().GetCompleteRouteWaypoints())
        {
            if (!wp.GetWaypointRealName().StartsWith("ENROUTE"))
            {
                Assert.Equal("---/-----", wp.GetConstraintString());
                continue;
            }
            int[] constraint = wp.GetConstraintString().Split('/').Select(int.Parse).ToArray();
            Assert.InRange(constraint[0], 220, 250);
            Assert.Equal(0, constraint[0] % 5);
            Assert.InRange(constraint[1], 5000, 15000);
            Assert.Equal(0, constraint[1] % 50);
        }

        // A new FROM/TO replaces the whole sample route with a fresh three-entry route.
        Enter("LFPG/EDDF", Side.R1);
        Assert.Equal(new[] { "LFPG", Discontinuity, "EDDF" }, RouteNames());
    }

    [Fact]
    public void FlightPlanPageShowsTheRouteUnderItsColumnTitlesWithTheDestinationFooter()
    {
        SampleRouteOnFPln();

        var top = _scene.Readers[0];
        // Row 1 carries the column titles in its main text, and each route row shows the waypoint
        // type (" USER") above the name.
        Assert.Equal("\t    UTC\t       SPD/ALT", top.GetMainText());
        Assert.Equal("lightblue", top.GetColorMain());
        Assert.StartsWith("LFPG\t", top.GetSubText());
        Assert.Equal(new[] { "SID1", "SID2", "SID3", "ENROUTE1" }, Enumerable.Range(1, 4).Select(i => Line(i).Split('\t')[0]));
        Assert.Equal(" USER", _scene.Readers[1].GetMainText());
        Assert.Equal("green", _scene.Readers[1].GetColorMain());
        Assert.EndsWith(Route().GetCompleteRouteWaypoints()[4].GetConstraintString(), Line(4));
        // Reader 5 is the destination footer rather than a route row, showing a fixed time of
        // 1234z with zero distance and fuel.
        Assert.Equal(" DEST\tTIME\tDIST\tEFOB", _scene.Readers[5].GetMainText());
        Assert.Equal("EGLL\t1234z\t00.0\t00.0", Line(5));
    }

    [Fact]
    public void ArrowsScrollWithinTheRouteAndAKeyOffThePageResetsToTheTop()
    {
        SampleRouteOnFPln();

        // The route has 15 entries and the page shows five route rows above the footer, so the
        // offset stops at 9 even after ten presses: STAR3 (index 9) sits on top and IAF (index 13)
        // on row 5. Ten presses up stop at offset 0.
        for (int i = 0; i < 10; i++)
        {
            _scene.Frame(KeyCode.DownArrow);
        }
        Assert.StartsWith("STAR3\t", Line(0));
        Assert.StartsWith("IAF\t", Line(4));
        for (int i = 0; i < 10; i++)
        {
            _scene.Frame(KeyCode.UpArrow);
        }
        Assert.StartsWith("LFPG\t", Line(0));

        // After scrolling, the test leaves F-PLN and presses a key there; the page is then
        // expected to reopen at the top.
        _scene.Frame(KeyCode.DownArrow);
        Page(Category.INIT);
        _scene.Frame(KeyCode.M);
        Page(Category.F_PLN);
        Assert.StartsWith("LFPG\t", Line(0));
    }

    [Fact]
    public void LineKeyOnAWaypointOpensItsDataPageAndL6TheDestination()
    {
        SampleRouteOnFPln();
        // One step down puts SID1 beside L1 and SID2 beside L2, while L6 stays the destination
        // footer.
        _scene.Frame(KeyCode.DownArrow);

        Click(Side.L1);
        Assert.Equal("SID1", PageTitle());
        Page(Category.F_PLN);
        Click(Side.L2);
        Assert.Equal(Category.DATA, FMCController.Instance.GetCurrentPage().GetFMCPageCategory());
        Assert.Equal("SID2", PageTitle());
        Assert.Equal("<User DATA>", Line(0));

        Page(Category.F_PLN);
        Click(Side.L6);
        Assert.Equal("EGLL", PageTitle());
        Assert.Equal("<Airport DATA>", Line(0));
    }

    [Fact]
    public void NameEnteredOnADiscontinuityGoesAboveItAndClrDeletesIt()
    {
        Enter("LFPG/EGLL", Side.R1);
        Page(Category.F_PLN);

        // The discontinuity sits on row 2. A name typed there goes in above it, typed as a Fix
        // because it has five letters, and the discontinuity moves down to row 3.
        Enter("ABCDE", Side.L2);
        Assert.Equal(new[] { "LFPG", "ABCDE", Discontinuity, "EGLL" }, RouteNames());
        Assert.Equal(WaypointType.Fix, Route().GetCompleteRouteWaypoints()[1].GetWaypointType());
        Assert.Equal("", Scratchpad());
        Assert.Equal("---" + Discontinuity + "---", Line(2));

        // A second CLR press disarms the first, so L3 deletes nothing; one press arms deletion,
        // and L3 then removes the discontinuity and disarms it.
        FMCDeletionSystem.Instance.PerformClick();
        FMCDeletionSystem.Instance.PerformClick();
        Click(Side.L3);
        Assert.Equal(4, RouteNames().Length);
        FMCDeletionSystem.Instance.PerformClick();
        Click(Side.L3);
        Assert.Equal(new[] { "LFPG", "ABCDE", "EGLL" }, RouteNames());
        Assert.False(FMCDeletionSystem.GetAwaitingDeletion());
        Assert.StartsWith("EGLL\t", Line(2));
    }

    [Fact]
    public void DrawnLinesAreLockedToTheRoutingSystemUntilThePageIsLeft()
    {
        SampleRouteOnFPln();
        var top = _scene.Readers[0];
        Assert.Same(_scene.Routing, top.GetReaderLockAuthor());
        Assert.False(top.TryUnlockReader());

        bool written = false;
        // The listener is removed straight after the write because OnFMCDataWritten is static and
        // would otherwise outlive the test's scene.
        Action<FmclrButton.FmcFunc, FMCProcessedInformation> listener = (channel, info) => written = true;
        FMCDataWriter.OnFMCDataWritten += listener;
        // While the rows are locked, a write to FP1 is expected to reach no listener and leave the
        // drawn text unchanged.
        FMCDataWriter.WriteData(FmclrButton.FmcFunc.FP1, new FMCProcessedInformation("KJFK"));
        FMCDataWriter.OnFMCDataWritten -= listener;
        Assert.False(written);
        Assert.StartsWith("LFPG\t", top.GetSubText());

        // Leaving F-PLN is expected to both unlock and blank every reader.
        Page(Category.INIT);
        Assert.All(_scene.Readers, reader => Assert.False(reader.ReaderLocked()));
        Assert.All(_scene.Readers, reader => Assert.Equal("", reader.GetSubText()));
    }

    [Fact]
    public void RoutingSystemFindsWaypointsByNameAndDiscontinuitiesByLine()
    {
        Enter("LFPG/EGLL", Side.R1);
        var routing = _scene.Routing;
        // Before F-PLN is drawn, a discontinuity can't be found by its line. Afterwards L2 matches
        // the row it sits on and L3 does not, name lookup ignores case, and for a named waypoint
        // the line plays no part.
        Assert.Null(routing.TryGetFmcUIWaypoint(Discontinuity, Side.L2));

        Page(Category.F_PLN);
        var discontinuity = Route().GetCompleteRouteWaypoints()[1];
        Assert.Same(discontinuity, routing.TryGetFmcUIWaypoint(Discontinuity, Side.L2));
        Assert.Null(routing.TryGetFmcUIWaypoint(Discontinuity, Side.L3));
        Assert.Equal("EGLL", routing.TryGetFmcUIWaypoint("egll", Side.L1).GetWaypointRealName());
        Assert.Same(discontinuity, routing.GetFmcUIWaypointV2(Discontinuity.ToLower()));
        Assert.Equal(new[] { discontinuity }, routing.GetFlightplanDiscontinuities());
    }

    [Fact]
    public void FlightPlanSheetListsTheRoute()
    {
        Enter("LFPG/EGLL", Side.R1);
        Click(Side.R2);

        // The sheet is refreshed explicitly here. Each of its lines holds a name and a constraint
        // separated by a tab.
        GlobalFlightData.Instance.UpdateFPSheetUI();

        var lines = _scene.Sheet.text.Split('\n');
        Assert.Equal(RouteNames(), lines.Select(line => line.Split('\t')[0]));
        Assert.Equal("LFPG\t---/-----", lines[0]);
        Assert.Equal("ENROUTE1\t" + Route().GetCompleteRouteWaypoints()[4].GetConstraintString(), lines[4]);
    }

    [Fact]
    public void InitPageRefusesAMalformedFromToAndARequestWithoutOne()
    {
        // A dash instead of a slash is refused with FORMAT ERROR; R2 without a FROM/TO is refused
        // with NOT ALLOWED, and the route stays empty in both cases.
        Enter("LFPG-EGLL", Side.R1);
        Assert.Equal("FORMAT ERROR", Scratchpad());
        Assert.Empty(RouteNames());

        Click(Side.R2);
        Assert.Equal("NOT ALLOWED", Scratchpad());
        Assert.Empty(RouteNames());
    }

    [Fact]
    public void FlightPlanPageReportsAMissingRouteWaypointAndFooterDeletion()
    {
        // With no route, all six rows show dashes and the scratchpad reports it.
        Page(Category.F_PLN);
        Assert.All(_scene.Readers.Take(6), reader => Assert.Equal("-----", reader.GetSubText()));
        Assert.Equal("NO F-PLN FOUND.", Scratchpad());

        Page(Category.INIT);
        Enter("LFPG/EGLL", Side.R1);
        Page(Category.F_PLN);
        // The route has three entries, so row 4 is empty and its key finds no waypoint.
        Click(Side.L4);
        Assert.Equal("ERR: NO WP FOUND.", Scratchpad());

        // The footer cannot be deleted: the armed CLR is aborted, and all three entries remain.
        FMCDeletionSystem.Instance.PerformClick();
        Click(Side.L6);
        Assert.Equal("FOOTER DEL. ABORT", Scratchpad());
        Assert.Equal(3, RouteNames().Length);
        Assert.Null(_scene.Routing.TryGetFmcUIWaypoint("NOT A NAME!", Side.L1));
    }

    [Fact]
    public void ReaderTakenByTheRoutingSystemIsKeptOnFlightPlanPageOneOnly()
    {
        Page(Category.F_PLN);
        var reader = _scene.Readers[6];
        // A reader the routing system locks by hand can't be released by request while F-PLN stays
        // open; it is freed only when the page changes.
        _scene.Routing.LockReader(reader);

        Assert.False(_scene.Routing.RequestUnlockReader(reader));
        Assert.True(reader.ReaderLocked());

        Page(Category.INIT);
        Assert.False(reader.ReaderLocked());
    }

    [Fact]
    public void WaypointNamesFollowTheIdentRules()
    {
        // Spaces, tabs and newlines are all stripped, including those inside the text.
        Assert.Equal("ABC", FMCStringUtility.CleanString(" A B\tC\n"));
        // ENROUTE1 passes, while ENROUTE12 (one character longer) and lower case fail.
        Assert.True(FlightplanWaypoint.CheckValidRegex("ENROUTE1"));
        Assert.False(FlightplanWaypoint.CheckValidRegex("ENROUTE12"));
        Assert.False(FlightplanWaypoint.CheckValidRegex("abc"));
        // Types follow the shape of the name: four letters give Airport, five give Fix, three give
        // Vor, and letters with a digit give User.
        Assert.Equal(WaypointType.Airport, FlightplanWaypoint.GetFirstWaypointTypeForString("LFPG"));
        Assert.Equal(WaypointType.Fix, FlightplanWaypoint.GetFirstWaypointTypeForString("ABCDE"));
        Assert.Equal(WaypointType.Vor, FlightplanWaypoint.GetFirstWaypointTypeForString("PGS"));
        Assert.Equal(WaypointType.User, FlightplanWaypoint.GetFirstWaypointTypeForString("SID1"));

        var wp = new FlightplanWaypoint("SID1", WaypointType.User);
        Assert.Equal("---/-----", wp.GetConstraintString());
        wp.SetConstraints(235, 12300);
        Assert.Equal("235/12300", wp.GetConstraintString());
    }
}

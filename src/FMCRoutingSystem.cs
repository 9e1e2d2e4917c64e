/*
 * Drives the first flight-plan page of the FMC. It maps the route's waypoints onto the screen's
 * line readers, scrolls that window with the arrow keys, and answers line-key clicks by inserting
 * into or deleting a discontinuity or by opening a waypoint data page. One instance registers
 * itself in Awake and subscribes to page-load, data-written, initialization and line-key events in
 * Start. Several handlers end in UpdateWaypoints, which rebuilds the page only while page 1 of
 * F-PLN is shown. The shared state is scroller, the route index drawn on the first waypoint line.
 * Each drawn waypoint is linked to its reader, and clicks are turned back into waypoints through
 * those links.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Code.AMFMC_Code.Flight_Plan;
using Code.AMFMC_Code.FMC.FMC_Code.Core.Generic__FMC_;
using Code.AMFMC_Code.FMC.FMC_Code.Core.Input__FMC_.Data__FMC_;
using UnityEngine;
using UnityEngine.Serialization;

    /// <summary>
    /// Acts as lock author for every reader it draws on. The static members reach the live object
    /// through instance, so they need Awake to have run first.
    /// </summary>
    public class FMCRoutingSystem : MonoBehaviour, IFmcReaderLockAuthor
    {
        /// <summary>
        /// Set in Awake. The static ScrollWaypoints and ResetScroller dereference it, so calling
        /// them before Awake fails.
        /// </summary>
        public static FMCRoutingSystem instance;

        /// <summary>
        /// Readers this object locked in LockReader. A reader leaves the list only through
        /// RequestUnlockReader while the page is not shown.
        /// </summary>
        private List<FMCScreenUIElement> _slaveReaders = new List<FMCScreenUIElement>();
        private int lockGameTime = 0;

        private void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// Page 1 of the F-PLN category only. Later F-PLN pages fail this, so scrolling, redraws
        /// and click handling stop there.
        /// </summary>
        public static bool OnAppropriatePage()
        {
            bool onF_PLNPage = FMCController.Instance.GetCurrentPage().GetFMCPageCategory() ==
                                        FMCPage.FMCPageCategory.F_PLN;
            bool onFirstF_PLNPage = FMCScreenRenderer.GetPageNumber() == 1;
            return onF_PLNPage && onFirstF_PLNPage;
        }

        public static bool AppropriateInputFlow()
        {
            return FMCInputManager.GetInputFlow() == FMCInputManager.InputFlow.WAYPOINT;
        }
        
        /// <summary>
        /// Gate for line-key clicks. It needs the page and the WAYPOINT input flow, which
        /// FMCPageLoadListener sets whenever this page loads.
        /// </summary>
        public static bool AppropriateContext()
        {
            return OnAppropriatePage() && AppropriateInputFlow();
        }
        
        /// <summary>
        /// FP1 reader, where SetHeaderText writes its column titles.
        /// </summary>
        private FMCScreenUIElement TopReader()
        {
            return FMCScreenRenderer.Instance.GetButtonUIReader(FmclrButton.FmcFunc.FP1);
        }
        
        /// <summary>
        /// FP6 reader, read by Update to decide whether the last waypoint is already shown before
        /// scrolling down.
        /// </summary>
        private FMCScreenUIElement BottomReader()
        {
            return FMCScreenRenderer.Instance.GetButtonUIReader(FmclrButton.FmcFunc.FP6);
        }

        /// <summary>
        /// Erases the entry from the live route. The click handler clears the deletion flag and
        /// redraws afterwards.
        /// </summary>
        public void DeleteDiscontinuity(FlightplanWaypoint wp)
        {
            FlightplanRoute route = GlobalFlightData.Instance.GetFlightplanProfile().GetRoute();
            route.EraseWaypoint(wp);
        }

        /// <summary>
        /// Resolves typed text to a route entry. A named waypoint is found by its real name,
        /// case-insensitively, and the first match in route order wins. The discontinuity text
        /// names only a kind, not which one, so the line-key side id picks the discontinuity whose
        /// linked reader sits on that side. Text that matches neither logs an error and returns
        /// null. Text that matches both takes the discontinuity branch.
        /// </summary>
        public FlightplanWaypoint TryGetFmcUIWaypoint(string waypointName, FmclrButton.FmclrSide id)
        {
            // Uppercase input waypoint name, just to be sure.
            waypointName = waypointName.ToUpper();
            
            // Try to regex match the input.
            var waypointRegexMatch = Regex.Match(waypointName, FMCRegex.GetWaypointRegex()).Success;
            // Compared to the uppercased marker because waypointName was uppercased above.
            var discontinuityRegexMatch = FlightplanWaypoint.GetDiscontinuityString().ToUpper() == waypointName;

            // If we don't find a match against any waypoint or discontinuity then log error and return null.
            // Else if we find a match against a waypoint, check all of the route waypoints for a waypoint display name
            // that is equal to the currently input waypoint name. If so, return that waypoint.
            if (waypointRegexMatch && !discontinuityRegexMatch)
            {
                var wps = GlobalFlightData.Instance.GetFlightplanProfile().GetRoute().GetCompleteRouteWaypoints();

                foreach (var wp in wps)
                {
                    if (wp.GetWaypointRealName().ToUpper() == waypointName)
                    {
                        return wp;
                    }
                }
            }
            else if (discontinuityRegexMatch)
            {
                // Only discontinuities drawn in the last redraw carry a reader, so one that has
                // scrolled off can't be picked.
                var discontinuityWaypoints = GetFlightplanDiscontinuities();

                foreach (var discont in discontinuityWaypoints)
                {
                    // A discontinuity never shown on screen has no reader, so it is skipped.
                    if (discont.GetLinkedReader() == null)
                    {
                        continue;
                    }
                    if (discont.GetLinkedReader().ButtonLRSide == id)
                    {
                        return discont;
                    }
                }
            }
            else
            {
                Debug.LogError($"Invalid waypoint Entry for: {waypointName} : invalid WP name.");
                return null;
            }

            return null;
        }
        
        /// <summary>
        /// Same lookup as TryGetFmcUIWaypoint, except the discontinuity branch matches on real name
        /// and ignores the line key. With several discontinuities, only the first whose name
        /// matches can be returned.
        /// </summary>
        public FlightplanWaypoint GetFmcUIWaypointV2(string waypointName)
        {
            // Uppercase input waypoint name, just to be sure.
            waypointName = waypointName.ToUpper();
            
            // Try to regex match the input.
            var waypointRegexMatch = Regex.Match(waypointName, FMCRegex.GetWaypointRegex()).Success;
            var discontinuityRegexMatch = FlightplanWaypoint.GetDiscontinuityString().ToUpper() == waypointName;

            // If we don't find a match against any waypoint or discontinuity then log error and return null.
            // Else if we find a match against a waypoint, check all of the route waypoints for a waypoint display name
            // that is equal to the currently input waypoint name. If so, return that waypoint.
            if (waypointRegexMatch && !discontinuityRegexMatch)
            {
                var wps = GlobalFlightData.Instance.GetFlightplanProfile().GetRoute().GetCompleteRouteWaypoints();

                foreach (var wp in wps)
                {
                    if (wp.GetWaypointRealName().ToUpper() == waypointName)
                    {
                        return wp;
                    }
                }
            }
            else if (discontinuityRegexMatch)
            {
                var discontinuityWaypoints = GetFlightplanDiscontinuities();

                foreach (var discont in discontinuityWaypoints)
                {
                    if (discont.GetWaypointRealName().ToUpper() == waypointName)
                    {
                        return discont;
                    }
                }
            }
            else
            {
                Debug.LogError($"Invalid waypoint Entry for: {waypointName} : invalid WP name.");
                return null;
            }

            return null;
        }

        /// <summary>
        /// Returns the first route waypoint whose linked reader sits on the given line-key side.
        /// Waypoints never drawn have no reader and are skipped. A redrawn reader is linked to its
        /// new waypoint only, so a waypoint that scrolled off is not returned.
        /// </summary>
        public static FlightplanWaypoint TryGetFlightplanWaypointFromLrid(FmclrButton.FmclrSide id)
        {
            var route = GlobalFlightData.Instance.GetFlightplanProfile().GetRoute();
            var routeWaypoints = route.GetCompleteRouteWaypoints();
            // Scanned in route order. Since readers are relinked on each redraw, the result
            // reflects the current scroll position.
            foreach (var wp in routeWaypoints)
            {
                if (wp.GetLinkedReader() == null)
                {
                    continue;
                }
                if (wp.GetLinkedReader().ButtonLRSide == id)
                {
                    Debug.Log($"Retrieved waypoint from ({id}): {wp.GetWaypointRealName()}");
                    return wp;
                }
            }
            Debug.Log($"Retrieved NULL waypoint from ({id})");
            return null;
        }

        /// <summary>
        /// Builds a fresh array in route order on each call. It is empty when the route has no
        /// discontinuity.
        /// </summary>
        public FlightplanWaypoint[] GetFlightplanDiscontinuities()
        {
            var wps = GlobalFlightData.Instance.GetFlightplanProfile().GetRoute().GetCompleteRouteWaypoints();
            
            List<FlightplanWaypoint> discontinuities = new List<FlightplanWaypoint>();

            foreach (var wp in wps)
            {
                if (wp.IsDiscontinuity())
                {
                    discontinuities.Add(wp);
                }
            }

            Debug.Log($"Retrieved {discontinuities.Count} discontinuities.");
            return discontinuities.ToArray();
        }

        /// <summary>
        /// ScrollWaypoints(0) forces scroller to 0 and redraws. Off the page it only logs an error
        /// and changes nothing.
        /// </summary>
        public static void ResetScroller()
        {
            ScrollWaypoints(0);
        }

        public bool GetFixedFooter()
        {
            return fixedFooter;
        }

        public bool GetFixedHeader()
        {
            return fixedHeader;
        }

        /// <summary>
        /// Six lines form the visible window, so scrolling needs at least seven waypoints and an
        /// initialized origin. For example, nine waypoints are scrollable and six are not.
        /// </summary>
        private bool Scrollable()
        {
            // We can scroll if waypoint count is above 6.
            var route = GlobalFlightData.Instance.GetFlightplanProfile().GetRoute();

            var originIsInitialized = route.GetOriginData().IsInitialized();
            
            if(!originIsInitialized) return false;
            
            return route.GetCompleteRouteWaypoints().Length > 6;
        }
        
        /// <summary>
        /// Highest first-line index that still fills the window. For example, nine waypoints give
        /// 3, so the last window shows indices 3 to 8. An unscrollable route gives 0, which pins
        /// scroller to the top.
        /// </summary>
        public int GetMaxScrollIndex()
        {
            var route = GlobalFlightData.Instance.GetFlightplanProfile().GetRoute();
            return Scrollable() ? route.GetCompleteRouteWaypoints().Length - 6 : 0;
        }
        
        public int GetMinScrollIndex()
        {
            return 0;
        }

        /// <summary>
        /// Subscribe here is paired with Unsubscribe in OnDestroy.
        /// </summary>
        private void Start()
        {
            Subscribe();
        }
        
        /// <summary>
        /// Builds a route from fixed user waypoints: three departure, three enroute, three arrival
        /// and four approach. It keeps the route's current origin and destination airports and
        /// passes them on to ConstructRoute, which writes them back.
        /// </summary>
        private void CreateFakeRoute()
        {
            // First get the complete route.
            var route = GlobalFlightData.Instance.GetFlightplanProfile().GetRoute();

            // Create fake waypoints.
            FlightplanWaypoint[] departureWaypoints = new[]
            {
                new FlightplanWaypoint("SID1", WaypointType.User), 
                new FlightplanWaypoint("SID2", WaypointType.User), 
                new FlightplanWaypoint("SID3", WaypointType.User), 
            };

            FlightplanWaypoint[] enrouteWaypoints = new[]
            {
                new FlightplanWaypoint("ENROUTE1", WaypointType.User), 
                new FlightplanWaypoint("ENROUTE2", WaypointType.User), 
                new FlightplanWaypoint("ENROUTE3", WaypointType.User), 
            };

            FlightplanWaypoint[] arrivalWaypoints = new[]
            {
                new FlightplanWaypoint("STAR1", WaypointType.User), 
                new FlightplanWaypoint("STAR2", WaypointType.User), 
                new FlightplanWaypoint("STAR3", WaypointType.User), 
            };

            FlightplanWaypoint[] approachWaypoints = new[]
            {
                new FlightplanWaypoint("APP1", WaypointType.User), 
                new FlightplanWaypoint("APP2", WaypointType.User), 
                new FlightplanWaypoint("APP3", WaypointType.User), 
                new FlightplanWaypoint("IAF", WaypointType.User), 
            };

            var args = new StructuredRouteArgs(route.GetOriginData().GetSelectedAirport(), departureWaypoints, enrouteWaypoints, arrivalWaypoints, approachWaypoints, route.GetDestinationData().GetSelectedAirport());
            
            ConstructRoute(args);
        }

        /// <summary>
        /// Clears the enroute segment first so the new waypoints replace the old ones rather than
        /// add to them. It then sets airports and the four segments in route order.
        /// </summary>
        private void ConstructRoute(StructuredRouteArgs args)
        {
            // Get flightplan route.
            var route = GlobalFlightData.Instance._flightplanProfile.GetRoute();
            route.GetEnrouteData().ClearAllData();

            // Only enroute waypoints receive constraints. Departure, arrival and approach entries
            // keep whatever they were created with.
            CreateFakeConstraintsForWaypoints(args.GetEnrouteWaypoints());

            // First of all, input origin from args into the routes.
            route.GetOriginData().SetSelectedAirport(args.GetOrigin().GetAirportJS());
            route.GetDestinationData().SetSelectedAirport(args.GetDestination().GetAirportJS());

            route.GetDepartureProcedureData().SetWaypoints(args.GetDepartureWaypoints());
            route.GetEnrouteData().SetEnrouteWaypoints(args.GetEnrouteWaypoints());
            route.GetArrivalProcedureData().SetWaypoints(args.GetArrivalWaypoints());
            route.GetApproachProcedureData().SetWaypoints(args.GetApproachWaypoints());
        }

        /// <summary>
        /// Gives each waypoint a random speed of 220 to 250 and an altitude of 5000 to 15000, since
        /// Unity's integer Range excludes its upper bound. A null or empty array logs an error and
        /// sets nothing.
        /// </summary>
        private void CreateFakeConstraintsForWaypoints(params FlightplanWaypoint[] points)
        {
            if (points == null || points.Length == 0)
            {
                Debug.LogError("Provided no Flightplan waypoints to set constraints to.");
                return;
            }

            foreach (var wp in points)
            {
                var randSpeed = UnityEngine.Random.Range(220, 251);
                var randAlt = UnityEngine.Random.Range(5000, 15001);

                // Integer division rounds down to a step. For example, speed 237 becomes 5*47=235
                // and altitude 12345 becomes 50*246=12300.
                randSpeed = 5 * (randSpeed / 5);
                randAlt = 50 * (randAlt / 50);

                wp.SetConstraints(randSpeed, randAlt);
            }
            
            Debug.Log($"Generated constraints for {points.Length} waypoints.");
        }

        /// <summary>
        /// Handler for the end of the initialization flight-data request, so the route is rebuilt
        /// each time that event fires.
        /// </summary>
        private void CreateFpRoute()
        {
            CreateFakeRoute();
        }

        private void OnDestroy()
        {
            Unsubscribe();
        }

        /// <summary>
        /// Runs only on frames with a key press. On the page with a scrollable route, Down moves
        /// one line unless the footer already shows the last waypoint, and Up moves back one.
        /// Otherwise scroller returns to 0. The redraw then takes effect only if still on the page,
        /// since UpdateWaypoints returns early elsewhere.
        /// </summary>
        private void Update()
        {
            if (Input.anyKeyDown)
            {
                if (Scrollable() && OnAppropriatePage())
                {
      
                    if (Input.GetKeyDown(KeyCode.DownArrow))
                    {
                        var route = GlobalFlightData.Instance.GetFlightplanProfile().GetRoute();
                        var bottomReaderSubtext = FMCStringUtility.CleanString(BottomReader().GetSubText().ToUpper());
                        // Scrollable has already required more than six waypoints, so reading the
                        // last index is in range.
                        var lastRouteWaypoint = FMCStringUtility.CleanString(route.GetCompleteRouteWaypoints()[route.GetCompleteRouteWaypoints().Length-1].GetWaypointRealName());
                        
                        if (bottomReaderSubtext != lastRouteWaypoint)
                        {
                            ScrollWaypoints(1);
                        }
                    }
                    else if (Input.GetKeyDown(KeyCode.UpArrow))
                    {
                        ScrollWaypoints(-1);
                    }
                }
                else
                {
                    if (scroller != 0)
                    {
                        scroller = 0;
                        UpdateWaypoints();
                    }
                }
                
            }
        }

        /// <summary>
        /// Static entry point working on instance. A positive step at the maximum, or a negative
        /// step at the minimum, returns without a redraw. Zero resets to 0. The clamp then covers
        /// steps larger than one and routes that have shrunk. For example, with maximum 3, scroller
        /// 2 and +5 gives 7, which is clamped to 3.
        /// </summary>
        public static void ScrollWaypoints(int increments)
        {
            if (!OnAppropriatePage())
            {
                Debug.LogError("Attempting to scroll waypoints outside of appropriate page.");
                return;
            }

            if (increments > 0)
            {
                if (instance.scroller == instance.GetMaxScrollIndex()) return;
            }
            else if (increments < 0)
            {
                if (instance.scroller == instance.GetMinScrollIndex()) return;
            }
            else if (increments == 0)
            {
                instance.scroller = 0;
            }
            
            instance.scroller += increments;

            instance.scroller = Mathf.Clamp(instance.scroller, instance.GetMinScrollIndex(), instance.GetMaxScrollIndex());

            instance.UpdateWaypoints();
        }

        // Core mothods are seperated into Subscribe/Unsubscribe - meant to be overrriden if necessary.

        protected virtual void Subscribe()
        {
            FMCPageManager.OnFMCPageLoaded += FMCPageLoadListener;
            FMCDataWriter.OnFMCDataWritten += OnFMCDataWritten;
            FMCInitializerSystem.OnFmcInitRequestFlightDataFinished += CreateFpRoute;
            FmclrButton.OnFMCLRClicked += OnFMCLRClickedListener;
            FMCInputManager.OnFMCLRInput += OnFMCLRInputListener;
        }

        protected virtual void Unsubscribe()
        {
            // Must mirror Subscribe. These events belong to other classes' static members, so a
            // missed removal would keep invoking handlers on this destroyed component.
            FMCPageManager.OnFMCPageLoaded -= FMCPageLoadListener;
            FMCDataWriter.OnFMCDataWritten -= OnFMCDataWritten;
            FMCInitializerSystem.OnFmcInitRequestFlightDataFinished -= CreateFpRoute;
            FmclrButton.OnFMCLRClicked -= OnFMCLRClickedListener;
            FMCInputManager.OnFMCLRInput -= OnFMCLRInputListener;
        }

        /// <summary>
        /// True only while fixedHeader is set, which its initial value leaves false.
        /// </summary>
        protected virtual bool CheckIsHeader(FmclrButton clickedLr)
        {
            return (GetFixedHeader() && clickedLr.GetFmclrid() == FmclrButton.FmclrSide.L1);
        }

        /// <summary>
        /// With fixedFooter set, L6 holds the destination, which the deletion path refuses to
        /// erase.
        /// </summary>
        protected virtual bool CheckIsFooter(FmclrButton clickedLr)
        {
            return (GetFixedFooter() && clickedLr.GetFmclrid() == FmclrButton.FmclrSide.L6);
        }

        /// <summary>
        /// Handles a line-key click in waypoint context. While deletion is pending, header and
        /// footer lines are refused with an on-screen error. A discontinuity line takes a typed
        /// waypoint inserted above it, or is erased if deletion is pending. A waypoint line opens
        /// its data page. A line with no linked waypoint shows an error.
        /// </summary>
        protected virtual void OnFMCLRClickedListener(FmclrButton clickedLr)
        {
            if (!AppropriateContext()) return;

            if (FMCDeletionSystem.GetAwaitingDeletion())
            {
                if (CheckIsHeader(clickedLr))
                {
                    Debug.LogError("Attempting to delete a fixed header waypoint on L1. Aborting.");
                    // Make FMC error appear on screen.
                    FMCScreenRenderer.Instance.ThrowFMCError("HEADER DEL. ABORT");
                    return;
                }
                else if (CheckIsFooter(clickedLr))
                {
                    Debug.LogError("Attempting to delete a fixed footer waypoint on L6. Aborting.");
                    // Make FMC error appear on screen.
                    FMCScreenRenderer.Instance.ThrowFMCError("FOOTER DEL. ABORT");
                    return;
                }
            }
            
            // Uses the reader links made by the last redraw, so a blank line resolves to null.
            FlightplanWaypoint wp = TryGetFlightplanWaypointFromLrid(clickedLr.fMclrSide);
            var waypointNotNull = (wp != null);
            var isDiscontinuity = waypointNotNull && wp.IsDiscontinuity();

            var keypadText = FMCScreenRenderer.Instance.GetKeypadText();

            if (waypointNotNull)
            {
                if (isDiscontinuity)
                {
                    // Keypad text that looks like a waypoint takes precedence over a pending
                    // deletion on the same click.
                    if (FMCScreenRenderer.GetKeypadHasContentMatchingRegex(FMCRegex.GetWaypointRegex()))
                    {
                        // A failed check only logs. Insertion still goes ahead with the typed
                        // name.
                        if (!FlightplanWaypoint.CheckValidRegex(keypadText))
                        {
                            Debug.LogError("Incorrect waypoint name (" + keypadText + ")");
                        }
                        
                        var wpName = keypadText.ToUpper();
                        // The type is the first one reported for that name.
                        var wpType = FlightplanWaypoint.GetFirstWaypointTypeForString(wpName);
                        FlightplanWaypoint target = new FlightplanWaypoint(wpName, wpType);

                        Debug.Log($"Created new waypoint: NAME [{wpName}] / TYPE [{wpType}].");

                        Debug.Log($"Ready to insert new waypoint: {wpName}");

                        // It goes just before the discontinuity, which stays below it.
                        GlobalFlightData.Instance.GetFlightplanProfile().GetRoute().InsertWaypoint(target, wp);
                        // Clearing the keypad stops the same text from being inserted again on the
                        // next click.
                        FMCScreenRenderer.Instance.SetKeypad("");
                        UpdateWaypoints();
                    }
                    else if (FMCDeletionSystem.GetAwaitingDeletion())
                    {
                        // This part implies keypad has no content and we are awaiting deletion.
                        DeleteDiscontinuity(wp);
                        // The flag is cleared after one deletion, so the next click on a
                        // discontinuity does not erase it as well.
                        FMCDeletionSystem.SetAwaitingDeletion(false);
                        UpdateWaypoints();
                    }
                    else
                    {
                        Debug.LogError("Cant erase waypoint: System is NOT awaiting deletion.");
                    }
                
                    Debug.Log("Clicked a discontinuity waypoint.");
                }
                else
                {
                    var waypointToShow = wp.GetWaypointRealName();
                    // The label wraps the enum name, so a User waypoint reads "<User DATA>".
                    var waypointTypeToShow = $"<{wp.GetWaypointType()} DATA>";

                    Debug.Log($"Waypoint data to be shown: {waypointToShow} // {waypointTypeToShow}");

                    FMCPageManager.LoadWaypointSelectionPage(waypointToShow, waypointTypeToShow);
                    
                    Debug.Log($"Opening waypoint data FMC page for waypoint {wp.GetWaypointRealName()}.");
                }
            }
            else
            {
                Debug.LogError("No waypoint found from clicked LR.");
                FMCScreenRenderer.Instance.ThrowFMCError("ERR: NO WP FOUND.");
                return;
            }

            Debug.Log($"FMC Routing system listened to FMCLR click ({clickedLr.GetReader().GetSubText()}).");
        }

        /// <summary>
        /// Only logs. Route changes arrive through clicks and OnFMCDataWritten instead.
        /// </summary>
        protected virtual void OnFMCLRInputListener(string input, FmclrButton.FmclrSide LRID, FMCInputManager.InputFlow flow)
        {
            Debug.Log("Routing system listened to FMCLR input.");
        }

        /// <summary>
        /// Any data write redraws, whatever channel it came through.
        /// </summary>
        protected virtual void OnFMCDataWritten(FmclrButton.FmcFunc channel, FMCProcessedInformation info)
        {
            UpdateWaypoints();
        }

        /// <summary>
        /// Off the page it does nothing. Otherwise a valid route structure is drawn and an invalid
        /// one blanks the lines and shows an error.
        /// </summary>
        protected virtual void UpdateWaypoints()
        {
            if (!OnAppropriatePage()) return;
            
            if (GlobalFlightData.Instance.GetFlightplanProfile().GetRoute().ValidRouteStructure())
            {
                // Now let the code go on if we do have a valid route available.
                CreateOrUpdateRoutePage();
            }
            else
            {
                // If we do not have a valid route, clear the page and print out a message screen.
                CreateEmptyRoutePage();
            }
        }

        /// <summary>
        /// Blanks every route reader, with a space for the main text and dashes for the subtext. It
        /// links no waypoints, so clicks on these lines find nothing.
        /// </summary>
        private void CreateEmptyRoutePage()
        {
            var waypointReadersToBeBuilt = GetAppropriateWaypointReaders();
            foreach (var tx in waypointReadersToBeBuilt)
            {
                tx.SetMainText(" ");
                tx.SetSubText("-----");
            }

            FMCScreenRenderer.Instance.ThrowFMCError($"NO F-PLN FOUND.");
            Debug.Log("Cleared F-PLN waypoints page. No route found.");
        }

        /// <summary>
        /// Draws a window of the route starting at scroller. Reader i shows waypoint i+scroller and
        /// is linked to it and locked. For example, scroller 2 puts waypoint 2 on the first line. A
        /// second pass blanks readers that no waypoint links to. Then the fixed header and footer
        /// overwrite FP1 and FP6 and relink the first and last waypoints, so a click there resolves
        /// to them.
        /// </summary>
        private void CreateOrUpdateRoutePage()
        {
            var route = GlobalFlightData.Instance.GetFlightplanProfile().GetRoute();
            
            SetHeaderText();
            
            FlightplanWaypoint[] wpList = GlobalFlightData.Instance._flightplanProfile.GetRoute().GetCompleteRouteWaypoints();

            var waypointReadersToBeBuilt = GetAppropriateWaypointReaders();
            for (int i = 0; i <= waypointReadersToBeBuilt.Length - 1; i++)
            {
                // Lines beyond the end of the route are skipped here and blanked by the pass below.
                var routeIndex = i + scroller;
                
                if(routeIndex > wpList.Length - 1) continue;
                
                FlightplanWaypoint wp = wpList[routeIndex];
                
                wp.SetFMCReader(waypointReadersToBeBuilt[i]);
                // Redraws call this every time. Readers already locked by this object are left
                // alone, so the list holds no duplicates.
                LockReader(wp.GetLinkedReader());
                
                if (wp.IsDiscontinuity())
                {
                    wp.GetLinkedReader().SetSubText(wp.GetWaypointDisplayName());
                }
                else
                {
                    // Set time.
                    var randTime = UnityEngine.Random.Range(30, 60);
                    
                    // Set subtext by merging lines of data.
                    string fullTxt = String.Concat(
                        new[]
                        {
                           $"{wp.GetWaypointRealName()}",
                           String.Format("\t   00{0}z \t      ", randTime),
                           wp.GetConstraintString()
                        });
                
                    // Only the route's first waypoint, at the top of the page, is light blue.
                    // Every other line is green.
                    if(scroller == 0 && i == 0)
                    {
                        wp.GetLinkedReader().SetColorMain("lightblue");
                    }
                    else
                    {
                        wp.GetLinkedReader().SetColorMain("green");
                    }
                
                
                    if (scroller != 0 || i != 0)
                        wp.GetLinkedReader().SetMainText(wp.GetWaypointTitle());
                
                    // The subtext joins the real name, a time column and the constraint string.
                    // The time is random from 30 to 59 on each redraw, so 45 prints as 0045z.
                    wp.GetLinkedReader().SetSubText(fullTxt);
                }
            }

            // Checks every route waypoint for each reader, so a reader stays filled if any
            // waypoint is still linked to it.
            foreach (var txt in waypointReadersToBeBuilt)
            {
                bool isWaypoint = false;
                
                foreach (var wp in wpList)
                {
                    if (wp.GetLinkedReader() == txt)
                    {
                        isWaypoint = true;
                    }
                }

                if (!isWaypoint)
                {
                    txt.SetEmptySubText();
                }
            }

            if (fixedHeader)
            {
                FMCScreenUIElement txFMCheader = FMCScreenRenderer.Instance.GetButtonUIReader(FmclrButton.FmcFunc.FP1);
                // Route index 0 is always the header, whatever the scroll position.
                var wpheader = route.GetCompleteRouteWaypoints()[0];
                
                txFMCheader.SetColorMain("lightblue");
                txFMCheader.SetSubText($"{wpheader.GetWaypointRealName()}\t1234z\t00.0\t00.0");
                wpheader.SetFMCReader(txFMCheader);
            }

            if (fixedFooter)
            {
                FMCScreenUIElement txFMClast = FMCScreenRenderer.Instance.GetButtonUIReader(FmclrButton.FmcFunc.FP6);
                // The last route entry is pinned to FP6 on every redraw, so the destination stays
                // visible while scrolling.
                var wpfooter = route.GetCompleteRouteWaypoints()[route.GetCompleteRouteWaypoints().Length - 1];
                
                txFMClast.SetMainText($" DEST\tTIME\tDIST\tEFOB");
                txFMClast.SetColorMain("lightblue");
                txFMClast.SetSubText($"{wpfooter.GetWaypointRealName()}\t1234z\t00.0\t00.0");
                wpfooter.SetFMCReader(txFMClast);
            }

            Debug.Log("Successfully built flight plan route page.");
        }

        /// <summary>
        /// Column titles appear only at scroll 0. Once scrolled, the FP1 main text is blanked.
        /// </summary>
        protected void SetHeaderText()
        {
            TopReader().SetMainText(scroller == 0 ? "\t    UTC\t       SPD/ALT" : " ");
        }

        /// <summary>
        /// On the page it switches input to WAYPOINT and brings scroller back inside the current
        /// bounds, since the route may have shrunk. UpdateWaypoints runs on every page load but
        /// returns early off the page.
        /// </summary>
        protected virtual void FMCPageLoadListener(FMCPage page)
        {
            if (OnAppropriatePage())
            {
                FMCInputManager.SetInputFlow(FMCInputManager.InputFlow.WAYPOINT);

                if (scroller != 0)
                {
                    // Check if we have scrolled off the route. FLightplan can get shorter if user manually deletes
                    // a waypoint from it.
                    if (scroller > GetMaxScrollIndex())
                    {
                        scroller = GetMaxScrollIndex();
                    }
                    else if (scroller < GetMinScrollIndex())
                    {
                        scroller = GetMinScrollIndex();
                    }
                }
            }

            UpdateWaypoints();
        }

        /// <summary>
        /// A free reader is recorded and locked with this object as author. A reader locked by
        /// another author is only asked to unlock, and even on success it is not taken here; a
        /// later redraw's call takes it. A reader already held by this object is left unchanged.
        /// </summary>
        public void LockReader(FMCScreenUIElement reader)
        {
            if (reader.ReaderLocked())
            {
                if (reader.GetReaderLockAuthor() != this)
                {
                    if (!reader.TryUnlockReader())
                    {
                        Debug.LogError("Trying to unlock reader failed. Aborting adding as slave reader.");
                    }
                }
            }
            else
            {
                _slaveReaders.Add(reader);
                reader.LockReader(this);
                
                Debug.Log($"Added slave reader successfully.");
            }
        }
        
        /// <summary>
        /// Returns a copy, so callers can't change the held list.
        /// </summary>
        public FMCScreenUIElement[] GetLockedReaders()
        {
            return _slaveReaders.ToArray();
        }
        
        // This returns only available FMCScreenUIElements according to the current FMCRoutingSystem-specific allowed bounds.
        protected FMCScreenUIElement[] GetAppropriateWaypointReaders()
        {
            var allReaders = FMCScreenRenderer.Instance.GetButtonUIReaders().ToList();
            var appropriateWaypointReadersList = new List<FMCScreenUIElement>();
            
            // We exclude header and footer reader are these are the reserved zones given to the FMCPage where
            // we are normally printing our waypoints sheet.
            for (int i = 0; i <= allReaders.Count - 1; i++)
            {
                if (allReaders[i] != null)
                {
                    // Only readers whose data channel is a flight-plan route element qualify. Null
                    // readers are skipped.
                    if (FMCPageElement.IsFlightPlanRouteElement(allReaders[i].GetDataChannel()))
                    {
                        appropriateWaypointReadersList.Add(allReaders[i]);
                    }
                }
            }
            
            appropriateWaypointReadersList.TrimExcess();

            return appropriateWaypointReadersList.ToArray();
        }

        /// <summary>
        /// Here appropriatePage holds the negation of OnAppropriatePage, so it is true off the
        /// page. A held reader is released and dropped from the list only off the page. On the page
        /// the request is refused with a warning. A reader not held is accepted without any action.
        /// </summary>
        public bool RequestUnlockReader(FMCScreenUIElement reader)
        {
            bool appropriatePage = !OnAppropriatePage();
            var result = appropriatePage || !_slaveReaders.Contains(reader);
            
            if (_slaveReaders.Contains(reader))
            {
                if (appropriatePage)
                {
                    // Unlock this reader.
                    reader.UnlockAsAuthor(this);
                    Debug.LogWarning(GetUnlockMessage(reader));
                    
                    // Remove it from slave readers list.
                    _slaveReaders.Remove(reader);
                }
                else
                {
                    Debug.LogWarning(GetLockMessage(reader));
                }
            }

            if (result)
            {
                Debug.Log($"{this} Accepted unlocking reader.");
            }
            else
            {
                Debug.Log($"{this} Rejected unlocking reader.");
            }
            
            return result;
        }

        /// <summary>
        /// Other authors are never allowed to change subtext on these readers.
        /// </summary>
        public bool RequestModifyReaderSubtext(FMCScreenUIElement reader, string value)
        {
            return false;
        }

        public string GetUnlockMessage(FMCScreenUIElement reader)
        {
            return $"Unlocked reader {reader.ButtonLRSide} by {this}";
        }

        public string GetLockMessage(FMCScreenUIElement reader)
        {
            return $"Denied to unlock {reader} by {this} - conditions not met.";
        }

        public int GetLockGameTime()
        {
            return lockGameTime;
        }

        /// <summary>
        /// Route index shown on the first waypoint line, kept between 0 and GetMaxScrollIndex. It
        /// is reset to 0 when leaving the page or when the route stops being scrollable.
        /// </summary>
        private int scroller = 0;
        /// <summary>
        /// When set, FP6 always shows the last route waypoint and L6 refuses deletion.
        /// </summary>
        private bool fixedFooter = true;
        /// <summary>
        /// When set, FP1 shows the first waypoint and L1 refuses deletion.
        /// </summary>
        private bool fixedHeader = false;
    }

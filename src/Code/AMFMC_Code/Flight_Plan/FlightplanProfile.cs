namespace Code.AMFMC_Code.Flight_Plan
{
    /// <summary>
    /// The flight plan: its route.
    /// </summary>
    public class FlightplanProfile
    {
        private FlightplanRoute _route = new FlightplanRoute();

        public FlightplanRoute GetRoute() => _route;
    }
}

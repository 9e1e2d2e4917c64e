namespace Code.AMFMC_Code.Flight_Plan
{
    /// <summary>
    /// An airport's navigation record.
    /// </summary>
    public class FMCDataJS
    {
        private string _ident;

        public FMCDataJS(string ident)
        {
            _ident = ident;
        }

        public string GetIdent() => _ident;
    }
}

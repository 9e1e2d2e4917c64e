namespace Code.AMFMC_Code.FMC.FMC_Code.Core.Input__FMC_.Data__FMC_
{
    /// <summary>
    /// The processed text of an FMC entry.
    /// </summary>
    public class FMCProcessedInformation
    {
        private string _text;

        public FMCProcessedInformation(string text)
        {
            _text = text;
        }

        public string GetText() => _text;
    }
}

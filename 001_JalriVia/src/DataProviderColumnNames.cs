namespace JalriVia
{
    /// <summary>
    /// For use by the bind methods of the data providers.
    /// </summary>
    public class DataProviderColumnNames
    {
        /// <summary>
        /// These are plain public string fields with no initializers, so each starts out null.
        /// </summary>
        public string Label;
        public string FillColor;
        public string FillColorAlternative;
        public string LineColor;
        public string LineWidth;
        public string Value;
        public string Value2;
        public string Top;
        public string Bottom;
        public string SeriesName;
    }
}

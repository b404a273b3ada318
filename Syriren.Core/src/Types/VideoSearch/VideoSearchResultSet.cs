namespace Syriren.Core.Types.VideoSearch
{
    /// <summary>
    /// Paging of search results (XEP-0059 result set management).
    /// </summary>
    public class VideoSearchResultSet
    {
        public string After { get; set; }
        public string Before { get; set; }
        public int? Count { get; set; }
        public string First { get; set; }
        public int? FirstIndex { get; set; }
        public int? Index { get; set; }
        public string Last { get; set; }
        public int? Max { get; set; }

        /// <summary>True when any paging value is set.</summary>
        public bool Enabled
        {
            get
            {
                return After != null || Before != null || Count != null || First != null || FirstIndex != null
                    || Index != null || Last != null || Max != null;
            }
        }
    }
}

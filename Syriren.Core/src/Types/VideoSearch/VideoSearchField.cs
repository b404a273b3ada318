using System.Collections.Generic;

namespace Syriren.Core.Types.VideoSearch
{
    /// <summary>
    /// A field of a video search: its name, type, label and how results may be sorted by it.
    /// </summary>
    public class VideoSearchField
    {
        private readonly List<KeyValuePair<string, string>> _options = new List<KeyValuePair<string, string>>();
        private readonly VideoSearchFieldSort _sort = new VideoSearchFieldSort();

        public string Name { get; set; }
        public string Label { get; set; }
        public string Description { get; set; }
        public FieldType Type { get; set; }
        public bool Required { get; set; }

        /// <summary>Label and value of each allowed value.</summary>
        public List<KeyValuePair<string, string>> Options
        {
            get { return _options; }
        }

        public VideoSearchFieldSort Sort
        {
            get { return _sort; }
        }
    }

    public class VideoSearchFieldSort
    {
        public bool Allowed { get; set; }
        public int? Order { get; set; }
        public FieldSortDirection? Direction { get; set; }
        public FieldSortDirection? DefaultDirection { get; set; }
    }
}

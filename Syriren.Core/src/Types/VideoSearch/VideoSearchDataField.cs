using System.Collections.Generic;

namespace Syriren.Core.Types.VideoSearch
{
    /// <summary>
    /// A search field with values (criteria values, or the values a result field was searched with).
    /// </summary>
    public class VideoSearchDataField : VideoSearchField
    {
        private readonly List<string> _values = new List<string>();

        public List<string> Values
        {
            get { return _values; }
        }
    }
}

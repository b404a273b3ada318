using System;
using System.Collections.Generic;

namespace Syriren.Core.Types
{
    /// <summary>
    /// A resolution a camera offers (display name and value) with the bit rates allowed at it.
    /// </summary>
    [Serializable]
    public class AllowedResolution
    {
        private List<KeyValuePair<string, string>> _allowedBitRates = new List<KeyValuePair<string, string>>();

        public AllowedResolution(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public string Value { get; set; }

        public List<KeyValuePair<string, string>> AllowedBitRates
        {
            get { return _allowedBitRates; }
        }
    }
}

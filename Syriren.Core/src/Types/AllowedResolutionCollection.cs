/*
 * List of allowed resolutions; AddNew builds one from a name and value, appends it, and returns
 * it.
 */
using System;
using System.Collections.Generic;

namespace Syriren.Core.Types
{
    [Serializable]
    public class AllowedResolutionCollection : List<AllowedResolution>
    {
        public AllowedResolution AddNew(string name, string value)
        {
            AllowedResolution resolution = new AllowedResolution(name, value);
            Add(resolution);
            return resolution;
        }
    }
}

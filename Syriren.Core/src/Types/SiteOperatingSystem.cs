using System;

namespace Syriren.Core.Types
{
    /// <summary>
    /// Operating system of a site, as reported when the site registers.
    /// </summary>
    [Serializable]
    public class SiteOperatingSystem
    {
        public SiteOperatingSystem()
        {
        }

        public SiteOperatingSystem(Version version, string platform, string versionString)
        {
            Version = version;
            Platform = platform;
            VersionString = versionString;
        }

        public Version Version { get; set; }
        public string Platform { get; set; }
        public string VersionString { get; set; }
    }
}

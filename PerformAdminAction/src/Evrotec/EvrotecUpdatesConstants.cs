/*
 * Compile-time constants: brace-wrapped GUID product codes, one per version range named in each
 * field, and the base address of the auto-update server.
 */
namespace SyriRen.Evrotec
{
    public class EvrotecUpdatesConstants
    {
        public const string ProductCode13_14 = "{022BA6BB-6A23-467E-A462-6D9623F025E8}";
        
        public const string ProductCode15_16 = "{3E1B265C-47FF-4EFE-8E5B-E2D16DAE9FD5}";
        
        public const string ProductCode20_21 = "{CC8C3C64-B9D2-4D38-BDEC-F69FD33E4572}";
        
        public const string ProductCode25 = "{49143692-9C1E-4D35-8A82-9BE0378846CB}";
        /// <summary>
        /// Holds the same GUID as ProductCode25.
        /// </summary>
        public const string ProductCode = "{49143692-9C1E-4D35-8A82-9BE0378846CB}";

        public const string AutoUpdateServerUrl = "http://autoupdates.example/";
    }
}

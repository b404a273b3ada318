// Stand-in for USAgent, the auto-update agent's COM object (DWUpdateServiceLib). No update service runs
// on this machine: the agent reports the service disabled for every product and keeps no settings.
namespace DWUpdateServiceLib
{
    public class USAgent
    {
        public bool IsServiceEnabled(string ProductCode)
        {
            return false;
        }

        public void SetValue(string ProductCode, string Name, string Value)
        {
        }

        public void Register(string ProductCode, string ProductVersion, LanguageCode LanguageID, string Server, object Reserved, bool bSilent)
        {
        }
    }
}

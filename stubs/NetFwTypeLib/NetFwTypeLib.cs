// Stand-in for the NetFwTypeLib COM interop assembly (Windows Firewall, hnetcfg.dll / FirewallAPI.dll):
// the interfaces and enum members that PerformAdminAction and the main program's firewall test use.
// Their objects come only from Type.GetTypeFromProgID("HNetCfg.*"), which exists only on Windows; the
// callers check IsWindowsFirewallSupported first.
using System.Collections;

namespace NetFwTypeLib
{
    public enum NET_FW_SERVICE_TYPE_ { NET_FW_SERVICE_UPNP = 1 }

    public enum NET_FW_ACTION_ { NET_FW_ACTION_ALLOW = 1 }

    public interface INetFwMgr
    {
        INetFwPolicy LocalPolicy { get; }
    }

    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile { get; }
    }

    public interface INetFwProfile
    {
        bool FirewallEnabled { get; set; }
        bool ExceptionsNotAllowed { get; set; }
        INetFwAuthorizedApplications AuthorizedApplications { get; }
        INetFwServices Services { get; }
    }

    public interface INetFwAuthorizedApplications : IEnumerable
    {
        void Add(INetFwAuthorizedApplication app);
        void Remove(string imageFileName);
    }

    public interface INetFwAuthorizedApplication
    {
        string Name { get; set; }
        string ProcessImageFileName { get; set; }
        string RemoteAddresses { get; set; }
        bool Enabled { get; set; }
    }

    public interface INetFwServices : IEnumerable
    {
        INetFwService Item(NET_FW_SERVICE_TYPE_ svcType);
    }

    public interface INetFwService
    {
        NET_FW_SERVICE_TYPE_ Type { get; }
        bool Enabled { get; set; }
    }

    public interface INetFwPolicy2
    {
        INetFwRules Rules { get; }
        void EnableRuleGroup(int profileTypesBitmask, string group, bool enable);
    }

    public interface INetFwRules
    {
        void Add(INetFwRule rule);
        void Remove(string name);
        INetFwRule Item(string name);
    }

    public interface INetFwRule
    {
        string Name { get; set; }
        string Description { get; set; }
        string ApplicationName { get; set; }
        int Protocol { get; set; }
        int Profiles { get; set; }
        bool Enabled { get; set; }
        NET_FW_ACTION_ Action { get; set; }
    }
}

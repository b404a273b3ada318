/*
 * Defines the numeric codes for administrative actions. Each numbered name is 0 to 9, and the
 * later names are aliases that reuse those numbers.
 */
namespace SyriRen.PerformAdminAction
{
    public enum AdminActions
    {
        None,                       // 0

        GrantFolderPermission,      // 1

        SetAdapterProperties,       // 2

        WindowsFirewall_Authorize,  // 3
        WindowsFirewall_Remove,     // 4

        EnableUSB,                  // 5

        SetActiveLanguage,          // 6

        AddRunAtLogin,              // 7
        CheckRunAtLogin,            // 8
        DeleteRunAtLogin,           // 9

        // the names the main program sends
        TakeOwnership = GrantFolderPermission,
        /// <summary>
        /// Aliases share their target's number, so a switch cannot have one case for an alias and
        /// another for its target: CreateFolderAccess and GrantFolderPermission are both 1.
        /// </summary>
        CreateFolderAccess = GrantFolderPermission,
        IpAddressSetup = SetAdapterProperties,
        SetAdapterIpSettings = SetAdapterProperties,
        FirewallUnblock = WindowsFirewall_Authorize,
        SetEnableUsbState = EnableUSB,
        ActivateLanguage = SetActiveLanguage,
        CreateStartAtLogin = AddRunAtLogin,
        GetStartAtLogin = CheckRunAtLogin,
        DeleteStartAtLogin = DeleteRunAtLogin,
    }
}

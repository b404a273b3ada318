/*
 * Performs machine-wide changes that need administrator rights: Windows Firewall entries, an
 * Everyone access entry on a folder, static IP settings, turning a USB network adapter on or off,
 * the stored active language and the update agent's language, and the HKLM Run entry. Main splits
 * its single argument on '$' into action names, each followed by a fixed number of arguments. It
 * sends each action to a static helper and ORs every helper's ExitCodes result into the process
 * exit code. Helpers turn failures into ExitCodes values and log them through Debugger.Log instead
 * of throwing. For authorization, the firewall helpers run GetWindowsFwMgr, then
 * GetFirewallObjects, then AllowExceptionsInWindowsFirewall before a rule is added.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using System.Globalization;
using System.Management;
using System.Diagnostics;
using NetFwTypeLib;

namespace SyriRen.PerformAdminAction
{    
/// <summary>
/// Holds only static members: Main plus one helper per action, so no instance is ever created and
/// the helpers share only the constants below.
/// </summary>
class PerformAdminAction
{
    /// <summary>
    /// Native entry point used only by EnableUSB before Vista. Only its boolean result and
    /// s32IndexToEnable decide whether ManageNetApapter runs; the MAC, enabled, cable and count
    /// outputs are read but not used. strMac is marshaled from a BSTR.
    /// </summary>
    [DllImport("CamMaintenance.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern bool GetWiUsbInfo([MarshalAs(UnmanagedType.BStr)] out string strMac,
                                            out bool    bAdapterEnabled,
                                            out bool    bCableConnected,
                                            out int     s32NumEnabledAdapters,
                                            out int     s32IndexToEnable);
    /// <summary>
    /// Receives the index reported by GetWiUsbInfo and the requested on/off state; EnableUSB maps
    /// its boolean result straight to Success or EnableUSB_Failed.
    /// </summary>
    [DllImport("CamMaintenance.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern bool ManageNetApapter(int          s32IndexToEnable,
                                                bool        bEnable);
    /// <summary>
    /// EnableUSB calls this after GetWiUsbInfo on both of its normal paths, whether or not an
    /// adapter index was found.
    /// </summary>
    [DllImport("CamMaintenance.dll", SetLastError = false, CharSet = CharSet.Ansi, ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
    public static extern void ReleaseDeviceInfo();                                     

    /// <summary>
    /// HKLM subkey that SetActiveLanguageRegistryValue opens, or creates when missing, to store the
    /// chosen language.
    /// </summary>
    const string _registryKeyPathActiveLanguage = @"SOFTWARE\SyriRen\Command Center";
    /// <summary>
    /// Holds CultureInfo.LCID as a DWORD, so a culture given by name, such as "de-DE", is stored in
    /// numeric form.
    /// </summary>
    const string _registryValueNameActiveLanguage = "Active Language";
    /// <summary>
    /// Setting name passed to the update agent's SetValue; its value is the LanguageCode number
    /// written as decimal text.
    /// </summary>
    const string _autoUpdateLanguageIDName = "LanguageID";
    
    // Windows always has this key; Mono's registry starts without it, so its actions open it with CreateSubKey
    const string _registryKeyPathRunAtLogin = @"Software\Microsoft\Windows\CurrentVersion\Run";
    /// <summary>
    /// Entry name that AddRunAtLogin writes, DeleteRunAtLogin removes and CheckRunAtLogin tests
    /// for.
    /// </summary>
    const string _registryValueNameRunAtLogin = "SyriRen Command Center";

    /// <summary>This method adds the SyriRen Command Center executable file to the list
    /// of authorized applications in the Windows Firewall.
    /// The steps look very similar to the sample code
    /// here: http://msdn.microsoft.com/en-us/library/aa365412(VS.85).aspx
    /// </summary>
    static ExitCodes WindowsFirewall_Authorize(string strProcessName, string strImageFileName)
    {        
        // Unsupported systems, including every platform other than Win32NT, get Success without
        // any firewall change, so the result doesn't show whether anything was done.
        if (IsWindowsFirewallSupported == false)
        {
            return ExitCodes.Success;
        }

        INetFwMgr netFwMgr;
        INetFwPolicy netFwPolicy;
        INetFwProfile currentProfile;        
        // The legacy manager objects are fetched on every version, Vista and later included, so a
        // stopped firewall service returns WindowsFirewall_ServiceNotRunning before any rule is
        // created.
        ExitCodes firewallReturnCode = GetFirewallObjects(out netFwMgr, out netFwPolicy, out currentProfile);           

        if (firewallReturnCode != ExitCodes.Success)
        {
            return firewallReturnCode;
        }

        // This helper returns an error for a null profile, so past this check currentProfile is
        // non-null on both branches below.
        firewallReturnCode = AllowExceptionsInWindowsFirewall(currentProfile);
        if (firewallReturnCode != ExitCodes.Success)
        {
            return firewallReturnCode;
        }
        try
        {   
            // Vista and later use the rule-based INetFwPolicy2 interface; earlier systems add an
            // entry to the current profile's authorized application list.
            if (IsVistaOrLater)
            {
                // CreateObject("HNetCfg.FwRule") for Vista and later                
                Type        objFwTypeRule = Type.GetTypeFromProgID("HNetCfg.FwRule");
                INetFwRule  incomingRule = (INetFwRule)Activator.CreateInstance(objFwTypeRule);                
                incomingRule.Description = "Authorize Command Center";
                incomingRule.Name = strProcessName;
                incomingRule.ApplicationName = strImageFileName;
                incomingRule.Protocol = 256;  // all protocols
                incomingRule.Enabled = true;
                // All bits set, so the rule covers every firewall profile instead of only the
                // current one.
                incomingRule.Profiles = int.MaxValue;
                incomingRule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                Type        objPolicy = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
                INetFwPolicy2 fw2 = (INetFwPolicy2)Activator.CreateInstance(objPolicy);
                // The rule is named after strProcessName, and WindowsFirewall_Remove deletes rules
                // by that same name, so both actions must receive the same process name.
                fw2.Rules.Add(incomingRule);
                // Turns on, for every profile, the built-in rule group named by this resource
                // string; the call doesn't depend on the rule added just above.
                fw2.EnableRuleGroup(int.MaxValue, "@FirewallAPI.dll,-32752", true);
            }
            else
            {
                // CreateObject("HNetCfg.FwAuthorizedApplication") for pre-Vista                
                Type objFwTypeAuthorizedApp = Type.GetTypeFromProgID("HNetCfg.FwAuthorizedApplication", false);
                // With throwOnError set to false, GetTypeFromProgID returns null for an
                // unregistered ProgID, and CreateInstance then throws, which the catch below turns
                // into Exception_WindowsFirewall_Authorize.
                INetFwAuthorizedApplication authorizedApp = (INetFwAuthorizedApplication)Activator.CreateInstance(objFwTypeAuthorizedApp);
                authorizedApp.Enabled = true;
                // "*" lets the authorized program accept traffic from any remote address.
                authorizedApp.RemoteAddresses = "*";
                authorizedApp.Name = strProcessName;
                authorizedApp.ProcessImageFileName = strImageFileName;
                
                // Add Syriren Command Center to authorized applications
                if (currentProfile != null)
                {
                    // The entry goes only into the profile that is current at this moment.
                    currentProfile.AuthorizedApplications.Add(authorizedApp);
                }
                else
                {
                    return ExitCodes.Error_WindowsFirewall_Authorize;
                }
            }
                
            // Runs after either branch: the UPnP service entry of the legacy current profile is
            // turned on as well, and Success comes only from inside this block.
            INetFwService fwUPnPSvc;
            if (currentProfile != null)
            {                
                fwUPnPSvc = currentProfile.Services.Item(NET_FW_SERVICE_TYPE_.NET_FW_SERVICE_UPNP);
                // A profile without a UPnP entry is skipped, not treated as a failure.
                if (fwUPnPSvc != null) fwUPnPSvc.Enabled = true;              

                return ExitCodes.Success;
            }
        }
        catch (Exception)
        {
            return ExitCodes.Exception_WindowsFirewall_Authorize;            
        }
        return ExitCodes.Error_WindowsFirewall_Authorize;
    }
    /// <summary>GetFirewallObjects returns ExitCode as well as the 3 firewall manager and configuration objects;
    ///     Policy, Profile and ExceptionControl.  Policy is the root object
    ///     Profile is the current profile used by the policy .
    ///     ExceptionControl are the means to controlling exceptions and the process autorization list
    /// </summary>
    static ExitCodes GetFirewallObjects(out INetFwMgr fwMgr, out INetFwPolicy MyPolicy, out INetFwProfile CurrentProfile)
    {
        // All three outputs start as null, so any object not yet reached when an error code is
        // returned stays null for the caller.
        fwMgr = null;
        MyPolicy = null;
        CurrentProfile = null;

        try
        {
            //If service is not up and running, an exception occurs at this point.            
            ExitCodes GetWindowsFwMgrRtnCode = GetWindowsFwMgr(out fwMgr);
            // ServiceNotRunning and the exception codes from GetWindowsFwMgr are passed through
            // unchanged.
            if (GetWindowsFwMgrRtnCode != ExitCodes.Success)
            {
                return GetWindowsFwMgrRtnCode;
            }
            if (fwMgr == null)
            {
                return ExitCodes.Error_WindowsFirewall_Authorize;
            }

            // Success needs only a non-null LocalPolicy; CurrentProfile may still come back null,
            // and the callers check it themselves.
            MyPolicy = fwMgr.LocalPolicy;
            if (MyPolicy != null)
            {
                CurrentProfile = MyPolicy.CurrentProfile;
                return ExitCodes.Success;
            }
        }
        catch (System.Runtime.InteropServices.COMException comException)
        {
            // Same HRESULT test as in GetWindowsFwMgr, here applied to failures while reading
            // LocalPolicy or CurrentProfile.
            if (comException.ErrorCode == -2147023143)
            {
                //Firewall is not running
                return ExitCodes.WindowsFirewall_ServiceNotRunning;
            }
            return ExitCodes.Exception_WindowsFirewall_Authorize;
        }
        catch (Exception)
        {
            return ExitCodes.Exception_WindowsFirewall_Authorize;        
        }
        // Reached when LocalPolicy is null.
        return ExitCodes.Error_WindowsFirewall_Authorize;
    }

    /// <summary>This method removes the SyriRen Command Center executable file from the authorized applications
    /// in the Windows Firewall.
    /// </summary>
    static ExitCodes WindowsFirewall_Remove(string strProcessName, string strImageFileName)
    {
        try
        {         
            // As in WindowsFirewall_Authorize, unsupported systems report Success without a
            // change.
            if (IsWindowsFirewallSupported == false)
            {
                return ExitCodes.Success;
            }

            // On Vista and later only the named rules are removed; strImageFileName and the legacy
            // profile play no part on this branch.
            if (IsVistaOrLater)
            {
                // CreateObject("HNetCfg.FwPolicy2") for Vista and later
                Type NetFwPolicy2 = Type.GetTypeFromProgID("HNetCfg.FwPolicy2");
                INetFwPolicy2 fwPolicy2 = (INetFwPolicy2)Activator.CreateInstance(NetFwPolicy2);

                // First, remove any rule named after the executable (likely left by a previous version)
                bool bFound = true;
                // Rules.Item throws once no rule of that name is left, which clears bFound and
                // ends the loop. Each pass removes one rule, so same-named duplicates are all
                // deleted. Example: with two matching rules, passes one and two remove them and
                // the third pass's Item call throws.
                while (bFound)
                {
                    try
                    {
                        fwPolicy2.Rules.Item(strProcessName);
                        fwPolicy2.Rules.Remove(strProcessName);
                    }
                    catch (Exception)
                    {
                        bFound = false;
                    }
                }

                // Returns Success even when no matching rule existed.
                return ExitCodes.Success;
            }
            else
            {
                // CreateObject("HNetCfg.FwMgr") for pre-Vista
                INetFwMgr netFwMgr;
                INetFwPolicy netFwPolicy;
                INetFwProfile currentProfile;
                // The shared helpers report failures with the Authorize-named codes, so a removal
                // can also return Exception_WindowsFirewall_Authorize or
                // Error_WindowsFirewall_Authorize.
                ExitCodes firewallReturnCode = GetFirewallObjects(out netFwMgr, out netFwPolicy, out currentProfile);                
                if (firewallReturnCode != ExitCodes.Success)
                {
                    return firewallReturnCode;
                }

                if (currentProfile != null)
                {
                    // The legacy list is keyed by the image file path, so strProcessName isn't
                    // used on this branch.
                    currentProfile.AuthorizedApplications.Remove(strImageFileName);
                    return ExitCodes.Success;
                }
            }
        }
        catch (Exception)
        {
            return ExitCodes.Exception_WindowsFirewall_Remove;            
        }
        return ExitCodes.Error_WindowsFirewall_Remove;
    }
    /// <summary>
    /// Creates the legacy firewall manager COM object. Returns Success only when creation doesn't
    /// throw, and leaves fwMgr null on every failure.
    /// </summary>
    static ExitCodes GetWindowsFwMgr(out INetFwMgr fwMgr)
    {        
        fwMgr = null;       
        try
        {
            Type objFwMgr = Type.GetTypeFromProgID("HNetCfg.FwMgr", false);
            // An unregistered ProgID gives a null type here, and CreateInstance then throws
            // ArgumentNullException, which the general catch maps to
            // Exception_WindowsFirewall_Authorize.
            fwMgr = (INetFwMgr)Activator.CreateInstance(objFwMgr);
        }
        catch (System.Runtime.InteropServices.COMException comException)
        {
            // Only this HRESULT is reported separately; any other COM error maps to the general
            // exception code.
            if (comException.ErrorCode == -2147023143)
            {
                // The Windows Firewall or Windows Firewall Helper service is not started on this computer.
                return ExitCodes.WindowsFirewall_ServiceNotRunning;
            }
            return ExitCodes.Exception_WindowsFirewall_Authorize;
        }
        catch (Exception)
        {
            return ExitCodes.Exception_WindowsFirewall_Authorize;            
        }
        return ExitCodes.Success;
    }    
    static bool IsVistaOrLater
    {
        get
        {
            // Example: version 6.1 on Win32NT gives true, while 5.1 gives false, and any other
            // platform gives false.
            return (Environment.OSVersion.Platform == PlatformID.Win32NT) && (Environment.OSVersion.Version.Major >= 6);
        }
    }    
    static bool IsWindowsFirewallSupported
    {
        get
        {
            bool bReturn = false;
            Version       osVersion = Environment.OSVersion.Version;            
            
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Two ranges are accepted: from 5.1.2600.131072 up to, but not including, 5.2, and
                // anything from 5.2.3790.65536 upward. Version compares Major, Minor, Build and
                // Revision in that order. So 5.1.2600.0 fails the first test and is below the
                // second bound, giving false, while 10.0 passes the second test.
                if ((osVersion >= new Version(5, 1, 2600, 131072)) && (osVersion < new Version(5, 2)))
                {
                    bReturn = true;
                }
                else if (osVersion >= new Version(5, 2, 3790, 65536))
                {
                    bReturn = true;
                }
            }
            return bReturn;
        }
    }

    /// <summary>This method configures the Windows Firewall to allow the use of exceptions.
    /// This step SHOULD NOT be necessary in reality because the Windows Firewall should allow
    /// the use of exeptions by default, unless corporated policies have been put in place.
    /// In other word, this program may be locked down, such that no exceptions can be authorized!
    /// </summary>
    static ExitCodes AllowExceptionsInWindowsFirewall(INetFwProfile CurrentProfile)
    {
        try
        {
            if (CurrentProfile != null)
            {
                // The flag is cleared on every authorization, including on Vista and later, before
                // the rule is added.
                CurrentProfile.ExceptionsNotAllowed = false;
                return ExitCodes.Success;
            }
            else
            {
                return ExitCodes.Error_WindowsFirewall_AllowExcep;
            }
        }
        catch (Exception)
        {
            // Reports the Authorize exception code because WindowsFirewall_Authorize is the only
            // caller.
            return ExitCodes.Exception_WindowsFirewall_Authorize;
        }
    }
    
    /// <summary>
    /// This program allows to perform changes to all that requires Admin rights
    /// </summary>
    static void Main(string[] args)
    {
        // An exception that escapes the loop replaces the ORed result with the fixed code
        // 0x10000000 below. Examples are a missing args[0] or an action followed by too few items
        // (IndexOutOfRangeException).
        try
        {
            // assuming the actions list argument is the first argument
            string actionsString = args[0];

            // parse the actions list             
            string []actionsList = actionsString.Split('$');

            // Every action result is ORed into this start value. Example:
            // "GrantFolderPermission$C:\Data$DeleteRunAtLogin" splits into three items. Index 0
            // picks the folder action with its argument at 1, and i moves to 2. DeleteRunAtLogin
            // takes no argument, i moves to 3 and the loop ends.
            ExitCodes overallRetValue = ExitCodes.Success;

            // iterate through actions
            for (int i = 0 ; i < actionsList.Length ; )
            {
                // None stays selected when parsing fails, and since no case handles it the switch
                // falls through to default.
                AdminActions currentActionID = AdminActions.None;
                try
                {
                    // Enum.Parse is case-sensitive here and also accepts a numeric string in place
                    // of a name.
                    currentActionID = (AdminActions)Enum.Parse(typeof(AdminActions), actionsList[i]);
                }
                catch (Exception E)
                {
                    Debugger.Log(1, "", 
                        String.Format(CultureInfo.InvariantCulture,
                            "Unexpected action in PerformAdminAction: {0}\r\n", E));
                    // This is a plain assignment, so results of earlier actions are dropped. The
                    // default branch below then ORs in Error_UnexpectedActionCode as well, so a
                    // bad name yields both codes combined.
                    overallRetValue = ExitCodes.Error_ActionParsingError;
                    i = actionsList.Length;
                }

                // for each action, determine required number or arguments, get these arguments from the stack
                switch (currentActionID)
                {
                    // Each case consumes its fixed number of items after the action name. The step
                    // must equal one plus that number, or the next item would be read as an action
                    // name.
                    case AdminActions.GrantFolderPermission:
                        overallRetValue |= SetFolderPermissionForEveryoneGroup (actionsList[i + 1]);
                        i += 2;
                        break;
                    case AdminActions.SetAdapterProperties:
                        // Items in order: configuration index, DHCP-first flag, then the two
                        // addresses that SetAdapterProperties calls strIP169 and strIP172.
                        overallRetValue |= SetAdapterProperties(actionsList[i + 1], actionsList[i + 2], actionsList[i + 3], actionsList[i + 4]);
                        i += 5;
                        break;
                    case AdminActions.WindowsFirewall_Authorize:
                        overallRetValue |= WindowsFirewall_Authorize(actionsList[i+1],actionsList[i+2]);
                        i += 3;
                    break;
                    case AdminActions.WindowsFirewall_Remove:
                        overallRetValue |= WindowsFirewall_Remove(actionsList[i + 1],actionsList[i + 2]);
                        i += 3;
                        break;
                    case AdminActions.EnableUSB:
						overallRetValue |= EnableUSB(actionsList[i + 1]);
						i += 2;
						break;
                    case AdminActions.SetActiveLanguage:
                        overallRetValue |= SetActiveLanguage(actionsList[i + 1], actionsList[i + 2]);
                        i += 3;
                        break;
                    case AdminActions.AddRunAtLogin:
                        overallRetValue |= AddRunAtLogin(actionsList[i + 1]);
                        i += 2;
                        break;
                    case AdminActions.DeleteRunAtLogin:
                        overallRetValue |= DeleteRunAtLogin();
                        i += 1;
                        break;
                    case AdminActions.CheckRunAtLogin:
                        overallRetValue |= CheckRunAtLogin();
                        i += 1;
                        break;
                    // Also reached for None after a parse failure; continue then leaves the loop
                    // because i equals the item count.
                    default:
                        overallRetValue |= ExitCodes.Error_UnexpectedActionCode;
                        i = actionsList.Length;
                        continue;
                }
            }

            // Return exit code
            System.Environment.ExitCode = (int)overallRetValue;
        }
        catch (Exception E)
        {
            Debugger.Log(1, "",
                String.Format(CultureInfo.InvariantCulture,
                    "Unexpected exception in PerformAdminAction: {0}\r\n", E));
            // Replaces any value already in Environment.ExitCode, including the 2 that EnableUSB
            // and SetAdapterProperties store at their start.
            System.Environment.ExitCode = 0x10000000;
        }
    }
    /// <summary>
    /// Entry for the SetActiveLanguage action. Text that parses as an Int32 is taken as an LCID,
    /// and any other text as a culture name such as "de-DE". If CultureInfo rejects the value, the
    /// error is logged and Error_InvalidArgument is returned without touching the registry or the
    /// update agent.
    /// </summary>
    static ExitCodes SetActiveLanguage(string cultureNameOrLCID,
                                       string applicationVersion)
    {
        ExitCodes ret = ExitCodes.Error_InvalidArgument;
        CultureInfo activeLanguage = null;

        try
        {
            int lcid = -1;
            if (Int32.TryParse(cultureNameOrLCID, out lcid))
            {
                activeLanguage = new CultureInfo(lcid);
            }
            else
            {
                activeLanguage = new System.Globalization.CultureInfo(cultureNameOrLCID);
            }
        }
        catch (Exception E)
        {
            System.Diagnostics.Debugger.Log(1, "",
                String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Invalid language passed to {0} - {1}: {2}\r\n",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    cultureNameOrLCID,
                    E));
        }

        if (activeLanguage != null)
        {
            ret = SetActiveLanguage(activeLanguage, applicationVersion);
        }

        return ret;
    }

    /// <summary>
    /// The update agent is changed only after the registry write succeeds, so a registry failure
    /// leaves both unchanged and returns the registry code.
    /// </summary>
    private static ExitCodes SetActiveLanguage(CultureInfo activeLanguage, 
                                               string      applicationVersion)
    {
        ExitCodes ret = SetActiveLanguageRegistryValue(activeLanguage);

        if (ret == ExitCodes.Success)
        {
            ret = SetActiveLanguageForAutoUpdates(activeLanguage, applicationVersion);
        }

        return ret;
    }

    /// <summary>
    /// Writes the LCID under HKLM, creating the key if needed. A null key, SecurityException or
    /// UnauthorizedAccessException gives Error_AccessDenied; any other exception gives
    /// Error_UnspecifiedError. Every exception is logged.
    /// </summary>
    static ExitCodes SetActiveLanguageRegistryValue(CultureInfo activeLanguage)
    {
        ExitCodes ret = ExitCodes.Error_UnspecifiedError;
        try
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(
                                                            _registryKeyPathActiveLanguage,
                                                            RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                if (key != null)
                {
                    key.SetValue(_registryValueNameActiveLanguage,
                                 activeLanguage.LCID,
                                 RegistryValueKind.DWord);
                    ret = ExitCodes.Success;
                }
                else
                {
                    ret = ExitCodes.Error_AccessDenied;
                }
            }
        }
        catch (System.Security.SecurityException securityException)
        {
            ret = ExitCodes.Error_AccessDenied;

            System.Diagnostics.Debugger.Log(1, "",
                String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Failed to set the active language registry key in {0}: {1}\r\n",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    securityException));
        }
        catch (UnauthorizedAccessException unauthorizedAccessException)
        {
            ret = ExitCodes.Error_AccessDenied;

            System.Diagnostics.Debugger.Log(1, "",
                String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Failed to set the active language registry key in {0}: {1}\r\n",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    unauthorizedAccessException));
        }
        catch (Exception e)
        {
            ret = ExitCodes.Error_UnspecifiedError;

            System.Diagnostics.Debugger.Log(1, "",
                String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Failed to set the active language registry key in {0}: {1}\r\n",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    e));
        }

        return ret;
    }

    /// <summary>
    /// Maps the culture to a LanguageCode, English by default, and stores it for the agent's
    /// product entry. If a COM error with the 0x8004 high word occurs, it registers the product
    /// instead. The result is Success once SetValue or Register completes, or when the agent
    /// reports the service disabled; in every other case it is
    /// Error_SetActiveLanguageForAutoUpdates.
    /// </summary>
    static ExitCodes SetActiveLanguageForAutoUpdates(CultureInfo activeLanguage,
                                                     string applicationVersion)
    {
        ExitCodes ret = ExitCodes.Error_SetActiveLanguageForAutoUpdates;
        DWUpdateServiceLib.LanguageCode autoUpdateLanguage = DWUpdateServiceLib.LanguageCode.English;

        // Explicit LCID lists pick Chinese Simplified, Chinese Traditional, English or Spanish;
        // every other LCID goes to the enum lookup in the default branch.
        switch (activeLanguage.LCID)
        {
            case 4:
            case 2052:
                autoUpdateLanguage = DWUpdateServiceLib.LanguageCode.ChineseSimplified;
                break;

            case 1028:
            case 3076:
            case 4100:
            case 5124:
            case 31748:
                autoUpdateLanguage = DWUpdateServiceLib.LanguageCode.ChineseTraditional;
                break;

            case 2057:
                autoUpdateLanguage = DWUpdateServiceLib.LanguageCode.English;
                break;

            case 3082:
            case 2058:
            case 10:
                autoUpdateLanguage = DWUpdateServiceLib.LanguageCode.Spanish;
                break;

            default:

                // Direct match when LanguageCode has a member whose value equals the LCID.
                if (Enum.IsDefined(typeof(DWUpdateServiceLib.LanguageCode), activeLanguage.LCID))
                {
                    autoUpdateLanguage = (DWUpdateServiceLib.LanguageCode)activeLanguage.LCID;
                }
                else if (activeLanguage.IsNeutralCulture)
                {
                    // A neutral culture with no direct match is tried again as the specific
                    // culture that CreateSpecificCulture picks for its name; if that has no member
                    // either, English stays.
                    try
                    {
                        CultureInfo specificActiveLanguage = CultureInfo.CreateSpecificCulture(activeLanguage.Name);
                        if (Enum.IsDefined(typeof(DWUpdateServiceLib.LanguageCode), specificActiveLanguage.LCID))
                        {
                            autoUpdateLanguage = (DWUpdateServiceLib.LanguageCode)specificActiveLanguage.LCID;
                        }
                        else
                        {
                            System.Diagnostics.Debugger.Log(1, "",
                                String.Format(
                                    System.Globalization.CultureInfo.InvariantCulture,
                                    "{0}: Tried the specific language {1} for {2}, but FLEXnet Connect doesn't recognize it. Using English.\r\n",
                                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                                    specificActiveLanguage.Name,
                                    activeLanguage.Name));
                        }
                    }
                    catch (Exception E)
                    {
                        System.Diagnostics.Debugger.Log(1, "",
                            String.Format(
                                System.Globalization.CultureInfo.InvariantCulture,
                                "Unable to create a specific language for {0} in {1}: {2}\r\n",
                                activeLanguage.Name,
                                System.Reflection.MethodBase.GetCurrentMethod().Name,
                                E));
                    }
                }
                else
                {
                    // Specific cultures without a matching member keep the English default.
                    System.Diagnostics.Debugger.Log(1, "",
                                String.Format(
                                    System.Globalization.CultureInfo.InvariantCulture,
                                    "{0}: Couldn't find a FLEXnet Connect language for {1}. Using English.\r\n",
                                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                                    activeLanguage.Name));
                }
                break;
        }

        try
        {
            DWUpdateServiceLib.USAgent Agent = new DWUpdateServiceLib.USAgent();
            // When IsServiceEnabled is false, only a log line is written, yet ret still becomes
            // Success below.
            if (Agent.IsServiceEnabled("{00000000-0000-0000-0000-000000000000}"))
            {
                // The enum number is sent as decimal text formatted with the invariant culture, so
                // no locale-specific digits or symbols appear.
                Agent.SetValue("{00000000-0000-0000-0000-000000000000}",
                               _autoUpdateLanguageIDName,
                               ((int)autoUpdateLanguage).ToString(CultureInfo.InvariantCulture));
            }
            else
            {
                Debugger.Log(1, "",
                    String.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "FLEXnet Connect does not have the product code {0} registered\r\n",
                        "{00000000-0000-0000-0000-000000000000}"));
            }
            ret = ExitCodes.Success;
        }
        catch (COMException comException)
        {
            System.Diagnostics.Debugger.Log(1, "",
                String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "A FLEXnet Connect call failed in {0}: {1}\r\n",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    comException));

            //Check if it failed because we haven't registered this section yet
            if (((comException.ErrorCode & 0xFFFF0000L) == 0x80040000L))       
            {
                // mask is the low 16 bits of the HRESULT. The high-word test above widens the int
                // ErrorCode to long, and the 0xFFFF0000 mask cuts off the sign-extended upper
                // bits, so a negative HRESULT still compares equal. Example: 0x80042AF8 passes and
                // gives 0x2AF8, which is 11000 and falls in the logged range.
                uint mask = (uint)(comException.ErrorCode - unchecked((int)0x80040000));
                if((mask >= 11000) && (mask <= 13999))
                {
                    System.Diagnostics.Debugger.Log(1, "",
                        String.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "Error code in {0}: {1}\r\n",
                        System.Reflection.MethodBase.GetCurrentMethod().Name,
                        mask));
                }
                
                // Registration is tried for every error with that high word, not only for masks in
                // the logged range. It uses the given application version and the mapped language,
                // and on success ret becomes Success.
                try
                {
                    DWUpdateServiceLib.USAgent Agent = new DWUpdateServiceLib.USAgent();
                    Agent.Register("{00000000-0000-0000-0000-000000000000}",
                                   applicationVersion,
                                   autoUpdateLanguage,
                                   "http://autoupdates.example/",
                                   null,
                                   true);
                    ret = ExitCodes.Success;
                }
                catch (Exception e)
                {
                    System.Diagnostics.Debugger.Log(1, "",
                        String.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "Error trying to register auto-update for product code {0} and version {1}:\r\n{2}\r\n",
                            "{00000000-0000-0000-0000-000000000000}",
                            applicationVersion , e));
                }
            }
        }
        catch (Exception E)
        {
            System.Diagnostics.Debugger.Log(1, "",
                String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "A FLEXnet Connect call failed in {0}: {1}\r\n",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    E));
        }
        // ret is still Error_SetActiveLanguageForAutoUpdates after a COM error with another high
        // word, a failed registration, or any other exception.
        return ret;
    }

/// <summary>
/// Turns the USB network adapter on or off. Vista and later use WMI, and earlier systems use the
/// native calls. The argument must be text that Convert.ToBoolean accepts, "true" or "false" in any
/// letter case; anything else throws and returns EnableUSB_UnexpectedError.
/// </summary>
static ExitCodes EnableUSB(string strEnableUSB)
	{
        // initially set to internal error
        Environment.ExitCode = 2;

		try
		{
			bool fwMgmtFlag = Convert.ToBoolean(strEnableUSB);

            // Use WMI processing if on Vista or later
            if ((Environment.OSVersion.Platform == PlatformID.Win32NT) && (Environment.OSVersion.Version.Major >= 6))
            {
                // The loop returns at the first adapter whose PNPDeviceID matches, so at most one
                // adapter is switched per call.
                ManagementClass oMClass = new ManagementClass("Win32_NetworkAdapter");

                ManagementObjectCollection colMObj = oMClass.GetInstances();

                // Iterate through all network devices
                foreach (ManagementObject objAdapter in colMObj)
                {
                    string adapterID = (string)objAdapter.GetPropertyValue("PNPDeviceID");
                    // Adapters without a PNPDeviceID return null and are skipped; the prefix test
                    // ignores letter case.
                    if ((adapterID != null) && (adapterID.StartsWith("USB\\VID_09E1&PID_5121", StringComparison.OrdinalIgnoreCase)))
                    {
                        ManagementBaseObject returnObj = null;
                        if (fwMgmtFlag)
                        {
                            returnObj = objAdapter.InvokeMethod("Enable", null, null);
                        }
                        else
                        {
                            returnObj = objAdapter.InvokeMethod("Disable", null, null);
                        }

                        // Only a returnValue of 0 maps to Success; any other value gives
                        // EnableUSB_Failed.
                        UInt32 returnCode = (UInt32)returnObj["returnValue"];
                        if (returnCode == 0)
                        {
                            return ExitCodes.Success;
                        }
                        else
                        {
                            return ExitCodes.EnableUSB_Failed;
                        }
                    }
                }
                // Reached when no adapter matches the prefix.
                return ExitCodes.EnableUSB_AdapterNotFound;
            } 
            else   // Earlier than Vista 
            {
                string    strMac;
                bool    bAdapterEnabled;
                bool    bCableConnected;
                int     s32NumEnabledAdapters;
                int     s32IndexToEnable;
                
                // A false result or a negative index both mean no adapter to switch;
                // ReleaseDeviceInfo runs before returning on either path.
                if (GetWiUsbInfo(out strMac, out bAdapterEnabled, out bCableConnected, out s32NumEnabledAdapters, out s32IndexToEnable) 
                    && s32IndexToEnable >= 0)
                {
                    bool ret = ManageNetApapter(s32IndexToEnable, fwMgmtFlag);
                    ReleaseDeviceInfo();

                    if (ret)
                    {
                        return ExitCodes.Success;
                    }
                    else
                    {
                        return ExitCodes.EnableUSB_Failed;
                    }
                }
                else
                {
                    ReleaseDeviceInfo();
                    return ExitCodes.EnableUSB_AdapterNotFound;
                }
            }
		}
		catch (Exception e)
		{
            System.Diagnostics.Trace.WriteLine(e);
            return ExitCodes.EnableUSB_UnexpectedError;
		}
	}

    static ExitCodes SetAdapterProperties(string strIndex, 
                                          string strEnableDHCPFirst,
                                          string strIP169,
                                          string strIP172)
    {
        // initially set to internal error
        Environment.ExitCode = 2;

        try
        {
            UInt32 indexOfAdapter = Convert.ToUInt32(strIndex);
            bool enableDHCPFirst = Convert.ToBoolean(strEnableDHCPFirst);

            ManagementClass objMClass = new ManagementClass("Win32_NetworkAdapterConfiguration");
            ManagementObjectCollection colMObj = objMClass.GetInstances();

            // Enumerate all network configuration objects
            foreach (ManagementObject objMObj in colMObj) 
            {
                // is this the configuration for which we are looking for?
                UInt32 currentIndex = (UInt32)objMObj.GetPropertyValue("Index");
                // The method returns from inside the loop at the first configuration whose Index
                // matches.
                if (currentIndex == indexOfAdapter)
                {
                    ManagementBaseObject configObject = null;
                    ManagementBaseObject returnObject = null;

                    // Enable DHCP immediately : EnableDHCP - Method without params
                    if (enableDHCPFirst)
                    {
                        configObject = objMObj.GetMethodParameters("EnableDHCP");
                        returnObject = objMObj.InvokeMethod("EnableDHCP", configObject, null);

                        try
                        {
                            UInt32 returnCode1 = (UInt32)returnObject["returnValue"];
                        }
                        catch 
                        {
                            return ExitCodes.EnableStatic_FailedEnablingDHCP;
                        }
                    }

                    configObject = objMObj.GetMethodParameters("EnableStatic");
				    // Set the static IP addresses and subnet masks for the adapter
					if (strIP169 != null && strIP172 != null)
					{
						// With both addresses, strIP172 comes first and strIP169 second, each
						// paired by position with its own mask. Items from Main's Split are never
						// null, so the single-address branch runs only when one argument is null.
						configObject["IPAddress"] = new String[] {strIP172, strIP169};
						configObject["SubnetMask"] = new String[] {"255.255.0.0", "255.255.0.0"};
					}
					else
					{
						configObject["IPAddress"] = new String[] {strIP172};
						configObject["SubnetMask"] = new String[] {"255.255.0.0"};
					}
                    returnObject = objMObj.InvokeMethod("EnableStatic", configObject, null);

                    try
                    {
                        // The cast throws if returnValue is missing or isn't a UInt32, and the
                        // catch below reports that as EnableStatic_Failed.
                        UInt32 returnCode2 = (UInt32)returnObject["returnValue"];

						// Possible return codes are 0 and 1.
						// Code 0: Successful completion, no reboot required.
						// Code 1: Successful completion, reboot required.
						if (returnCode2 == 0 || returnCode2 == 1)
						{
							return ExitCodes.Success;
						}
						else   // other return codes indicate failure
						{
							return ExitCodes.EnableStatic_Failed;
						}
                    }
                    catch 
                    {
                        return ExitCodes.EnableStatic_Failed;
                    }
                }
            }
            // Reached when no configuration has the requested Index.
            return ExitCodes.EnableStatic_AdapterNotFound;
        }
        catch (Exception)
        {
            return ExitCodes.EnableStatic_UnexpectedError;
        }
    }

    /// <summary>
    /// Gives Everyone access to an existing folder. On Unix it adds permission bits; elsewhere it
    /// adds an Allow FullControl ACL entry. A path that doesn't exist returns
    /// Error_UnspecifiedError.
    /// </summary>
    static ExitCodes SetFolderPermissionForEveryoneGroup (string path)
    {
        // Only proceed if the directory exists
        if (Directory.Exists (path))
        {
            DirectoryInfo dInfo = new DirectoryInfo (path);
            if (dInfo != null)
            {
                // no ACLs on Unix (Mono): add read, write and search for everyone to the folder's mode
                if (Environment.OSVersion.Platform == PlatformID.Unix)
                {
                    try
                    {
                        // The OR keeps the existing mode bits and adds the AllPermissions bits;
                        // setting the property writes the new mode back to the directory.
                        new Mono.Unix.UnixDirectoryInfo(path).FileAccessPermissions |= Mono.Unix.FileAccessPermissions.AllPermissions;
                        return ExitCodes.Success;
                    }
                    catch (Exception)
                    {
                        return ExitCodes.Error_SetAccessControl;
                    }
                }

                // get security ACLs, then add FullControl for Everyone
                DirectorySecurity dSecurity = dInfo.GetAccessControl ();
                if (dSecurity != null)
                {
                    FileSystemAccessRule fsRule = null;
                    try
                    {
                        // WorldSid is the Everyone group; the domain argument may be null for
                        // well-known SIDs that don't belong to a domain.
                        SecurityIdentifier si = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                        if (si != null)
                        {
                            // ContainerInherit plus ObjectInherit with no propagation flags make
                            // the entry apply to the folder itself, its subfolders and its files.
                            fsRule = new FileSystemAccessRule (si,
                                                               FileSystemRights.FullControl, 
                                                               InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, 
                                                               PropagationFlags.None, 
                                                               AccessControlType.Allow);
                        }
                    }
                    catch (Exception)
                    {
                        return ExitCodes.Error_CreatingFileSystemAccessRule;
                    }
                    
                    try
                    {
                        // AddAccessRule only changes the in-memory ACL read above; nothing changes
                        // on disk until SetAccessControl writes it back.
                        dSecurity.AddAccessRule (fsRule);
                        dInfo.SetAccessControl (dSecurity);
                        return ExitCodes.Success;
                    }
                    catch (Exception)
                    {
                        return ExitCodes.Error_SetAccessControl;
                    }
                }
            }
        }
        return ExitCodes.Error_UnspecifiedError;
    }

    /// <summary>
    /// Removes the Run entry under HKLM. Exceptions map to codes as in
    /// SetActiveLanguageRegistryValue.
    /// </summary>
    static ExitCodes DeleteRunAtLogin()
    {
        ExitCodes ret = ExitCodes.Error_UnspecifiedError;
        try
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey( 
                                                            _registryKeyPathRunAtLogin,
                                                            RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                if (key != null)
                {
                    // The false argument makes a missing value no error, so deleting an absent
                    // entry still returns Success.
                    key.DeleteValue(_registryValueNameRunAtLogin, false);
                    ret = ExitCodes.Success;
                }
                else
                {
                    ret = ExitCodes.Error_AccessDenied;
                }
            }
        }
        catch (System.Security.SecurityException securityException)
        {
            ret = ExitCodes.Error_AccessDenied;

            System.Diagnostics.Debugger.Log(1, "",
                String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Failed to delete registry key in {0}: {1}\r\n",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    securityException));
        }
        catch (UnauthorizedAccessException unauthorizedAccessException)
        {
            ret = ExitCodes.Error_AccessDenied;

            System.Diagnostics.Debugger.Log(1, "",
                String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Failed to delete registry key in {0}: {1}\r\n",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    unauthorizedAccessException));
        }
        catch (Exception e)
        {
            ret = ExitCodes.Error_UnspecifiedError;

            System.Diagnostics.Debugger.Log(1, "",
                String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Failed to delete registry key in {0}: {1}\r\n",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    e));
        }

        return ret;
    }

    /// <summary>
    /// Reports the Run entry as RunAtLoginTrue or RunAtLoginFalse instead of Success, and Main ORs
    /// that code in like any other result. Only the entry's presence is checked, not its content.
    /// </summary>
    static ExitCodes CheckRunAtLogin()
    {
        ExitCodes ret = ExitCodes.Error_UnspecifiedError;

        try
        {
            // Opened through CreateSubKey, so even this check creates the key when it is missing.
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(_registryKeyPathRunAtLogin))
            {
                if (key != null)
                {
                    ret = (key.GetValue(_registryValueNameRunAtLogin) == null
                                            ? ExitCodes.RunAtLoginFalse
                                            : ExitCodes.RunAtLoginTrue);
                }
                else
                {
                    ret = ExitCodes.Error_AccessDenied;
                }
            }
        }
        catch (System.Security.SecurityException securityException)
        {
            ret = ExitCodes.Error_AccessDenied;

            System.Diagnostics.Debugger.Log(1, "",
                String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Failed to check registry key in {0}: {1}\r\n",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    securityException));
        }
        catch (UnauthorizedAccessException unauthorizedAccessException)
        {
            ret = ExitCodes.Error_AccessDenied;

            System.Diagnostics.Debugger.Log(1, "",
                String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Failed to check registry key in {0}: {1}\r\n",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    unauthorizedAccessException));
        }
        catch (Exception e)
        {
            ret = ExitCodes.Error_UnspecifiedError;

            System.Diagnostics.Debugger.Log(1, "",
                String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Failed to check registry key in {0}: {1}\r\n",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    e));
        }

        return ret;
    }

    /// <summary>
    /// Writes the Run entry as the quoted path followed by /logon. Example: C:\Apps\My App\cc.exe
    /// is stored as "C:\Apps\My App\cc.exe" /logon, and the quotes keep the space from splitting
    /// the command. An existing entry of the same name is overwritten.
    /// </summary>
    static ExitCodes AddRunAtLogin(string commandCenterPath)
    {
        ExitCodes ret = ExitCodes.Error_UnspecifiedError;
        try
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(
                                                            _registryKeyPathRunAtLogin,
                                                            RegistryKeyPermissionCheck.ReadWriteSubTree))
            {
                if (key != null)
                {
                    key.SetValue(_registryValueNameRunAtLogin,
                                 String.Format(
                                    CultureInfo.InvariantCulture,
                                    "\"{0}\" /logon",
                                    commandCenterPath),
                                 RegistryValueKind.String);
                    // Access failures map to Error_AccessDenied and others to
                    // Error_UnspecifiedError, the same mapping as the other registry helpers.
                    ret = ExitCodes.Success;
                }
                else
                {
                    ret = ExitCodes.Error_AccessDenied;
                }
            }
        }
        catch (System.Security.SecurityException securityException)
        {
            ret = ExitCodes.Error_AccessDenied;

            System.Diagnostics.Debugger.Log(1, "",
                String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Failed to set registry key in {0}: {1}\r\n",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    securityException));
        }
        catch (UnauthorizedAccessException unauthorizedAccessException)
        {
            ret = ExitCodes.Error_AccessDenied;

            System.Diagnostics.Debugger.Log(1, "",
                String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Failed to set registry key in {0}: {1}\r\n",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    unauthorizedAccessException));
        }
        catch (Exception e)
        {
            ret = ExitCodes.Error_UnspecifiedError;
       
            System.Diagnostics.Debugger.Log(1, "",
                String.Format(
                    System.Globalization.CultureInfo.InvariantCulture,
                    "Failed to set registry key in {0}: {1}\r\n",
                    System.Reflection.MethodBase.GetCurrentMethod().Name,
                    e));
        }

        return ret;
    }       
}
}

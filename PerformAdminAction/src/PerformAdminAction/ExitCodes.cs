/*
 * Exit codes as an int enum whose hex digits are fields, some holding a masked counter and some
 * single bits, followed by alias names for existing values and three extra codes.
 */
namespace SyriRen.PerformAdminAction
{
    public enum ExitCodes
    {
        Success = 0,

        /// <summary>
        /// Read the general code with value &amp; GeneralErrorMask, which gives 1 to 7; for
        /// example, 0x00000305 yields 5, Error_AccessDenied.
        /// </summary>
        GeneralErrorMask = 0x0000000F,

        CanceledByUser = 0x00000001,
        Error_UnspecifiedError = 0x00000002,
        Error_UnexpectedActionCode = 0x00000003,
        Error_ActionParsingError = 0x00000004,
        Error_AccessDenied = 0x00000005,
        Error_InvalidArgument = 0x00000006,
        Error_SetActiveLanguageForAutoUpdates = 0x00000007,



        FileAccessErrorMask = 0x000000F0,

        Error_CreatingFileSystemAccessRule = 0x00000010,
        Error_SetAccessControl = 0x00000020,



        /// <summary>
        /// These four are counts in the third hex digit, not bits, so compare after masking: 0x300
        /// &amp; 0x100 is nonzero even though 0x300 is AdapterNotFound.
        /// </summary>
        EnableStaticErrorMask = 0x00000F00,

        EnableStatic_FailedEnablingDHCP = 0x00000100,
        EnableStatic_Failed = 0x00000200,
        EnableStatic_AdapterNotFound = 0x00000300,
        EnableStatic_UnexpectedError = 0x00000400,



        /// <summary>
        /// Each firewall code is a single bit, and this group has no mask.
        /// </summary>
        Error_WindowsFirewall_Authorize = 0x00001000,
        Error_WindowsFirewall_AllowExcep = 0x00002000,
        Exception_WindowsFirewall_Authorize = 0x00004000,
        WindowsFirewall_ServiceNotRunning = 0x00008000,
        Error_WindowsFirewall_Remove = 0x00010000,
        Exception_WindowsFirewall_Remove = 0x00020000,



        /// <summary>
        /// USB codes count 1 to 3 in the sixth hex digit; decode them the same way as the
        /// static-adapter field.
        /// </summary>
        EnableUSBErrorMask = 0x00F00000,

        EnableUSB_Failed = 0x00100000,
        EnableUSB_AdapterNotFound = 0x00200000,
        EnableUSB_UnexpectedError = 0x00300000,



        RunAtLogin_Enabled = 0x01000000,
        RunAtLogin_Disabled = 0x02000000,



        Exception_UnhandledException = 0x10000000,



        // the names the main program reads; Failure is its own answer when the program could not be
        // run or elevation was refused, which its switches take for the user's cancel
        Ok = Success,
        /// <summary>
        /// Each alias shares its number with an earlier member, so one switch cannot have a case
        /// label for both names, and ToString may print either name.
        /// </summary>
        Failure = CanceledByUser,
        UserCanceled = CanceledByUser,
        NotAdmin = CanceledByUser,
        NotGrantedAdminPrivileges = CanceledByUser,
        RegParseCommand_ErrorInMain = CanceledByUser,
        UnableToExecute = Error_InvalidArgument,
        EnforceStaticAdapter_FailedToEnableDhcp = EnableStatic_FailedEnablingDHCP,
        EnforceStaticAdapter_FailedToEnableStatic = EnableStatic_Failed,
        EnforceStaticAdapter_FailedToFindAdapter = EnableStatic_AdapterNotFound,
        RunAtLoginTrue = RunAtLogin_Enabled,
        RunAtLoginFalse = RunAtLogin_Disabled,
        UnhandledException = Exception_UnhandledException,
        /// <summary>
        /// These three values lie outside every mask above.
        /// </summary>
        FailedToRunPAM = 0x20000000,
        ShellExecuteExFailure = 0x40000000,
        LanguageChanged = 0x04000000,
    }
}

/*
 * The Command Center's remote-viewing state, held in four distinct values: Disconnected 0,
 * AttemptingConnection 1, Connected 2 and Disconnecting 3. Every other member is an alias of one
 * of these, so comparisons and switches act on the value: LoggedIn == Connected is true. Which
 * name Enum.ToString returns for a shared value is not specified. Only the four base members carry
 * a Description, while each alias repeats its target's ShortDescription resource key, so all names
 * that share a value show the same short text.
 */
using Syriren.Core.Attributes;

namespace SyriRen.Evrotec.XMPP
{
    /// <summary>
    /// Describes the various states that the CC can be in with respect to remote viewing.
    /// </summary>
    public enum LoginStatus
    {
        [ShortDescription("LoginStatus_Disconnected_ShortDescription", "Disconnected")]
        [Description("LoginStatus_Disconnected_Description", "Command Center is currently disconnected from remote viewing.")]
        Disconnected = 0,

        [ShortDescription("LoginStatus_AttemptingConnection_ShortDescription", "Attempting Connection")]
        [Description("LoginStatus_AttemptingConnection_Description", "Command Center is attempting to enable remote viewing.")]
        AttemptingConnection = 1,

        [ShortDescription("LoginStatus_Connected_ShortDescription", "Connected")]
        [Description("LoginStatus_Connected_Description", "Command Center is connected and available for remote viewing.")]
        Connected = 2,

        [ShortDescription("LoginStatus_Disconnecting_ShortDescription", "Disconnecting")]
        [Description("LoginStatus_Disconnecting_Description", "Command Center is disconnecting from remote viewing.")]
        Disconnecting = 3,

        /// <summary>
        /// NotLoggedIn is value 0, the same as Disconnected.
        /// </summary>
        [ShortDescription("LoginStatus_Disconnected_ShortDescription", "Disconnected")]
        NotLoggedIn = Disconnected,

        /// <summary>
        /// LoggedOut maps to Disconnecting (3), not to Disconnected.
        /// </summary>
        [ShortDescription("LoginStatus_Disconnecting_ShortDescription", "Disconnecting")]
        LoggedOut = Disconnecting,

        /// <summary>
        /// This and the next four aliases all equal AttemptingConnection (1), so a switch can list
        /// only one of them.
        /// </summary>
        [ShortDescription("LoginStatus_AttemptingConnection_ShortDescription", "Attempting Connection")]
        LoginInProgress = AttemptingConnection,

        [ShortDescription("LoginStatus_AttemptingConnection_ShortDescription", "Attempting Connection")]
        Connecting = AttemptingConnection,

        [ShortDescription("LoginStatus_AttemptingConnection_ShortDescription", "Attempting Connection")]
        Connected_PreLogin = AttemptingConnection,

        [ShortDescription("LoginStatus_AttemptingConnection_ShortDescription", "Attempting Connection")]
        PROCESSING = AttemptingConnection,

        [ShortDescription("LoginStatus_AttemptingConnection_ShortDescription", "Attempting Connection")]
        ACCOUNT_ONLY = AttemptingConnection,

        /// <summary>
        /// LoggedIn, Connected_LoggedIn and LOGIN all equal Connected (2).
        /// </summary>
        [ShortDescription("LoginStatus_Connected_ShortDescription", "Connected")]
        LoggedIn = Connected,

        [ShortDescription("LoginStatus_Connected_ShortDescription", "Connected")]
        Connected_LoggedIn = Connected,

        [ShortDescription("LoginStatus_Connected_ShortDescription", "Connected")]
        LOGIN = Connected
    }
}

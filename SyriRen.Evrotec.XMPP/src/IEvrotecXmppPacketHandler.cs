using Coversant.SoapBox.Core;


namespace SyriRen.Evrotec.XMPP
{
    /// <summary>
    /// Provides a standard interface that all Evrotec must implement to listen
    /// for Xmpp packets.
    /// </summary>
    public interface IEvrotecXmppPacketHandler
    {
        #region Public Methods

        /// <summary>
        /// Registers all packet types that the Werk wants to listen for.
        /// </summary>
        /// <param name="session">The connection to use to register the packet handlers.</param>
        void InitializePacketHandlers(Session session);

        /// <summary>
        /// Unregisters all packet types that the Werk listens for.
        /// </summary>
        /// <param name="session">The connection to unregister the packet handlers from.</param>
        void UninitializePacketHandlers(Session session);

        #endregion
    }
}

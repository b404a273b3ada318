/*
 * Receives network notifications as a COM sink and passes them to managed delegates, one delegate
 * per helper, set by whatever subscribes it. The QOC variants pass the SENS_QOCINFO structure by
 * reference straight through to the handler. The NoQOCInfo variants carry only the names and the
 * connection type. m_dwCookie holds the Advise cookie needed to disconnect the helper. A notice
 * whose delegate is unset does nothing.
 */
using System.Runtime.InteropServices;
namespace SensEvents
{
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class ISensNetwork_SinkHelper : ISensNetwork
	{
		public ISensNetwork_ConnectionMadeEventHandler m_ConnectionMadeDelegate;

		public ISensNetwork_ConnectionMadeNoQOCInfoEventHandler m_ConnectionMadeNoQOCInfoDelegate;

		public ISensNetwork_ConnectionLostEventHandler m_ConnectionLostDelegate;

		public ISensNetwork_DestinationReachableEventHandler m_DestinationReachableDelegate;

		public ISensNetwork_DestinationReachableNoQOCInfoEventHandler m_DestinationReachableNoQOCInfoDelegate;

		public int m_dwCookie;

		/// <summary>
		/// The structure is passed on by reference rather than copied, so the handler works on the
		/// same variable this method received.
		/// </summary>
		public void ConnectionMade(string connection, uint connectionType, ref SENS_QOCINFO qocInfo)
		{
			if (m_ConnectionMadeDelegate != null)
			{
				m_ConnectionMadeDelegate(connection, connectionType, ref qocInfo);
			}
		}

		public void ConnectionMadeNoQOCInfo(string connection, uint connectionType)
		{
			if (m_ConnectionMadeNoQOCInfoDelegate != null)
			{
				m_ConnectionMadeNoQOCInfoDelegate(connection, connectionType);
			}
		}

		public void ConnectionLost(string connection, uint connectionType)
		{
			if (m_ConnectionLostDelegate != null)
			{
				m_ConnectionLostDelegate(connection, connectionType);
			}
		}

		/// <summary>
		/// Destination comes first, then the connection name and type, in the same order the
		/// delegate expects.
		/// </summary>
		public void DestinationReachable(string destination, string connection, uint connectionType, ref SENS_QOCINFO qocInfo)
		{
			if (m_DestinationReachableDelegate != null)
			{
				m_DestinationReachableDelegate(destination, connection, connectionType, ref qocInfo);
			}
		}

		public void DestinationReachableNoQOCInfo(string destination, string connection, uint connectionType)
		{
			if (m_DestinationReachableNoQOCInfoDelegate != null)
			{
				m_DestinationReachableNoQOCInfoDelegate(destination, connection, connectionType);
			}
		}

		/// <summary>
		/// Starts with no delegates and a zero cookie; whatever creates the helper must set one
		/// delegate and the real cookie after Advise.
		/// </summary>
		internal ISensNetwork_SinkHelper()
		{
			m_dwCookie = 0;
			m_ConnectionMadeDelegate = null;
			m_ConnectionMadeNoQOCInfoDelegate = null;
			m_ConnectionLostDelegate = null;
			m_DestinationReachableDelegate = null;
			m_DestinationReachableNoQOCInfoDelegate = null;
		}
	}
}

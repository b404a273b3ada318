/*
 * The rest of the event provider: Finalize, which Dispose calls. Under the provider's lock it unadvises
 * every helper still connected and releases the connection point.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
#pragma warning disable CS0465 // tlbimp-style Finalize, called by Dispose
namespace SensEvents
{
	internal sealed partial class ISensLogon_EventProvider
	{
		public void Finalize()
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint != null)
				{
					foreach (ISensLogon_SinkHelper helper in m_aEventSinkHelpers)
					{
						m_ConnectionPoint.Unadvise(helper.m_dwCookie);
					}
					Marshal.ReleaseComObject(m_ConnectionPoint);
					m_ConnectionPoint = null;
					m_aEventSinkHelpers = null;
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				Monitor.Exit(this);
			}
		}
	}
}

/*
 * Manages subscriptions to power notifications through a COM connection point. It uses the same
 * scheme as the logon provider, with a different interface identifier: connect lazily, keep one
 * helper per handler and release the connection on the last removal. Every add and remove runs
 * under a lock on the provider instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
namespace SensEvents
{
	internal sealed partial class ISensOnNow_EventProvider : ISensOnNow_Event, IDisposable
	{
		private IConnectionPointContainer m_ConnectionPointContainer;

		private ArrayList m_aEventSinkHelpers;

		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Finds the connection point for the fixed identifier below and starts an empty helper
		/// list; called only while m_ConnectionPoint is null.
		/// </summary>
		private void Init()
		{
			IConnectionPoint ppCP = null;
			Guid guid = new Guid(new byte[16]
			{
				178,
				186,
				151,
				213,
				159,
				91,
				209,
				17,
				141,
				210,
				0,
				170,
				0,
				74,
				189,
				94
			});
			m_ConnectionPointContainer.FindConnectionPoint(ref guid, out ppCP);
			m_ConnectionPoint = (IConnectionPoint)ppCP;
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Connects on first use, then advises a new helper before recording it, so a failed Advise
		/// leaves the list unchanged; adding a handler twice gives two helpers.
		/// </summary>
		public void add_OnACPower(ISensOnNow_OnACPowerEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ISensOnNow_SinkHelper iSensOnNow_SinkHelper = new ISensOnNow_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iSensOnNow_SinkHelper, out pdwCookie);
				iSensOnNow_SinkHelper.m_dwCookie = pdwCookie;
				iSensOnNow_SinkHelper.m_OnACPowerDelegate = handler;
				m_aEventSinkHelpers.Add(iSensOnNow_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first helper whose AC-power delegate equals the handler; unmatched handlers
		/// and calls after full removal do nothing.
		/// </summary>
		public void remove_OnACPower(ISensOnNow_OnACPowerEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					// Captured before RemoveAt, so 1 means this is the last helper; for example,
					// two AC-power subscriptions need two removals before the connection point is
					// released.
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISensOnNow_SinkHelper iSensOnNow_SinkHelper = (ISensOnNow_SinkHelper)m_aEventSinkHelpers[i];
						if (iSensOnNow_SinkHelper.m_OnACPowerDelegate != null && iSensOnNow_SinkHelper.m_OnACPowerDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(iSensOnNow_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								// Nulls the connection point and list together, so the next add_
								// call runs Init again.
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Same steps as add_OnACPower, storing the handler in the battery-power field.
		/// </summary>
		public void add_OnBatteryPower(ISensOnNow_OnBatteryPowerEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ISensOnNow_SinkHelper iSensOnNow_SinkHelper = new ISensOnNow_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iSensOnNow_SinkHelper, out pdwCookie);
				iSensOnNow_SinkHelper.m_dwCookie = pdwCookie;
				iSensOnNow_SinkHelper.m_OnBatteryPowerDelegate = handler;
				m_aEventSinkHelpers.Add(iSensOnNow_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Matches only helpers whose battery-power field is set and stops at the first match.
		/// </summary>
		public void remove_OnBatteryPower(ISensOnNow_OnBatteryPowerEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISensOnNow_SinkHelper iSensOnNow_SinkHelper = (ISensOnNow_SinkHelper)m_aEventSinkHelpers[i];
						if (iSensOnNow_SinkHelper.m_OnBatteryPowerDelegate != null && iSensOnNow_SinkHelper.m_OnBatteryPowerDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(iSensOnNow_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Same steps as add_OnACPower, storing the handler in the battery-low field.
		/// </summary>
		public void add_BatteryLow(ISensOnNow_BatteryLowEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ISensOnNow_SinkHelper iSensOnNow_SinkHelper = new ISensOnNow_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iSensOnNow_SinkHelper, out pdwCookie);
				iSensOnNow_SinkHelper.m_dwCookie = pdwCookie;
				iSensOnNow_SinkHelper.m_BatteryLowDelegate = handler;
				m_aEventSinkHelpers.Add(iSensOnNow_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Matches only helpers whose battery-low field is set; removing the last helper of any
		/// kind releases the connection point.
		/// </summary>
		public void remove_BatteryLow(ISensOnNow_BatteryLowEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISensOnNow_SinkHelper iSensOnNow_SinkHelper = (ISensOnNow_SinkHelper)m_aEventSinkHelpers[i];
						if (iSensOnNow_SinkHelper.m_BatteryLowDelegate != null && iSensOnNow_SinkHelper.m_BatteryLowDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(iSensOnNow_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(m_ConnectionPoint);
								m_ConnectionPoint = null;
								m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Stores the source as a connection-point container; the cast throws if it is not one, and
		/// no advisory is made here.
		/// </summary>
		public ISensOnNow_EventProvider(object eventSource)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)eventSource;
		}

		/// <summary>
		/// Runs finalization logic now and suppresses the finalizer so it is not repeated at
		/// collection.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
}

/*
 * Turns subscriptions to logon notifications into COM connection-point advisories. On first use,
 * each add_ method connects through Init. It then creates a fresh sink helper, advises it to the
 * connection point and records it in m_aEventSinkHelpers. Each remove_ method unadvises the first
 * helper whose matching delegate equals the handler. When that helper was the last one, it
 * releases the connection point so the next add_ starts over. Every add and remove locks on the
 * provider instance, so the list, the connection point and the lazy setup change only under that
 * lock.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
namespace SensEvents
{
	internal sealed partial class ISensLogon_EventProvider : ISensLogon_Event, IDisposable
	{
		/// <summary>
		/// Source object from the constructor, kept so Init can look up the connection point again
		/// after the last subscriber leaves and it has been released.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;

		/// <summary>
		/// One helper per subscription, in the order added; null before Init and again after the
		/// last removal, which is why remove_ methods check it first.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Null means not connected; add_ methods use that as the signal to call Init.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Looks up the connection point for the fixed interface identifier built below and starts
		/// an empty helper list; it replaces both fields, so it runs only while no helper is
		/// advised, which the null check in the add_ methods ensures.
		/// </summary>
		private void Init()
		{
			IConnectionPoint ppCP = null;
			Guid guid = new Guid(new byte[16]
			{
				179,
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
		/// Advise runs before the helper is added to the list, so if Advise throws, nothing is
		/// recorded and finally still releases the lock. Adding the same handler twice creates two
		/// helpers and two advisories, and each remove_Logon call drops one.
		/// </summary>
		public void add_Logon(ISensLogon_LogonEventHandler handler)
		{
			// The same lock on this instance guards every add_ and remove_ method of the provider.
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ISensLogon_SinkHelper iSensLogon_SinkHelper = new ISensLogon_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iSensLogon_SinkHelper, out pdwCookie);
				// The cookie must be stored on the helper because remove_ methods pass it to
				// Unadvise; without it the helper could not be disconnected.
				iSensLogon_SinkHelper.m_dwCookie = pdwCookie;
				iSensLogon_SinkHelper.m_LogonDelegate = handler;
				m_aEventSinkHelpers.Add(iSensLogon_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Matching uses delegate Equals, so the handler must equal the one added (same method and
		/// target); an unknown handler, or a call after everything was removed, does nothing.
		/// </summary>
		public void remove_Logon(ISensLogon_LogonEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					// count is read before removal, so a value of 1 means the helper being removed
					// is the last. Example: with two subscriptions count is 2 and removing one
					// keeps the connection; removing the other later sees count 1 and releases it.
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISensLogon_SinkHelper iSensLogon_SinkHelper = (ISensLogon_SinkHelper)m_aEventSinkHelpers[i];
						if (iSensLogon_SinkHelper.m_LogonDelegate != null && iSensLogon_SinkHelper.m_LogonDelegate.Equals(handler))
						{
							// The loop breaks right after RemoveAt, so shifted indexes are never
							// visited and only the first match is removed.
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(iSensLogon_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								// Releasing and nulling both fields returns the provider to its
								// starting state; the next add_ call runs Init again against the
								// stored container.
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
		/// Same steps as add_Logon, but the handler goes into the helper's logoff field.
		/// </summary>
		public void add_Logoff(ISensLogon_LogoffEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ISensLogon_SinkHelper iSensLogon_SinkHelper = new ISensLogon_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iSensLogon_SinkHelper, out pdwCookie);
				iSensLogon_SinkHelper.m_dwCookie = pdwCookie;
				iSensLogon_SinkHelper.m_LogoffDelegate = handler;
				m_aEventSinkHelpers.Add(iSensLogon_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Same as remove_Logon but matches on the logoff field; helpers from other add_ methods
		/// have this field null and are skipped.
		/// </summary>
		public void remove_Logoff(ISensLogon_LogoffEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISensLogon_SinkHelper iSensLogon_SinkHelper = (ISensLogon_SinkHelper)m_aEventSinkHelpers[i];
						if (iSensLogon_SinkHelper.m_LogoffDelegate != null && iSensLogon_SinkHelper.m_LogoffDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(iSensLogon_SinkHelper.m_dwCookie);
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
		/// Same steps as add_Logon, storing the handler in the start-shell field.
		/// </summary>
		public void add_StartShell(ISensLogon_StartShellEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ISensLogon_SinkHelper iSensLogon_SinkHelper = new ISensLogon_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iSensLogon_SinkHelper, out pdwCookie);
				iSensLogon_SinkHelper.m_dwCookie = pdwCookie;
				iSensLogon_SinkHelper.m_StartShellDelegate = handler;
				m_aEventSinkHelpers.Add(iSensLogon_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Matches only helpers whose start-shell field is set; the last removal releases the
		/// connection point.
		/// </summary>
		public void remove_StartShell(ISensLogon_StartShellEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISensLogon_SinkHelper iSensLogon_SinkHelper = (ISensLogon_SinkHelper)m_aEventSinkHelpers[i];
						if (iSensLogon_SinkHelper.m_StartShellDelegate != null && iSensLogon_SinkHelper.m_StartShellDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(iSensLogon_SinkHelper.m_dwCookie);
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
		/// Same steps as add_Logon, storing the handler in the display-lock field.
		/// </summary>
		public void add_DisplayLock(ISensLogon_DisplayLockEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ISensLogon_SinkHelper iSensLogon_SinkHelper = new ISensLogon_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iSensLogon_SinkHelper, out pdwCookie);
				iSensLogon_SinkHelper.m_dwCookie = pdwCookie;
				iSensLogon_SinkHelper.m_DisplayLockDelegate = handler;
				m_aEventSinkHelpers.Add(iSensLogon_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Matches only helpers whose display-lock field is set; the last removal releases the
		/// connection point.
		/// </summary>
		public void remove_DisplayLock(ISensLogon_DisplayLockEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISensLogon_SinkHelper iSensLogon_SinkHelper = (ISensLogon_SinkHelper)m_aEventSinkHelpers[i];
						if (iSensLogon_SinkHelper.m_DisplayLockDelegate != null && iSensLogon_SinkHelper.m_DisplayLockDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(iSensLogon_SinkHelper.m_dwCookie);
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
		/// Same steps as add_Logon, storing the handler in the display-unlock field.
		/// </summary>
		public void add_DisplayUnlock(ISensLogon_DisplayUnlockEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ISensLogon_SinkHelper iSensLogon_SinkHelper = new ISensLogon_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iSensLogon_SinkHelper, out pdwCookie);
				iSensLogon_SinkHelper.m_dwCookie = pdwCookie;
				iSensLogon_SinkHelper.m_DisplayUnlockDelegate = handler;
				m_aEventSinkHelpers.Add(iSensLogon_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Matches only helpers whose display-unlock field is set; the last removal releases the
		/// connection point.
		/// </summary>
		public void remove_DisplayUnlock(ISensLogon_DisplayUnlockEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISensLogon_SinkHelper iSensLogon_SinkHelper = (ISensLogon_SinkHelper)m_aEventSinkHelpers[i];
						if (iSensLogon_SinkHelper.m_DisplayUnlockDelegate != null && iSensLogon_SinkHelper.m_DisplayUnlockDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(iSensLogon_SinkHelper.m_dwCookie);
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
		/// Same steps as add_Logon, storing the handler in the start-screen-saver field.
		/// </summary>
		public void add_StartScreenSaver(ISensLogon_StartScreenSaverEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ISensLogon_SinkHelper iSensLogon_SinkHelper = new ISensLogon_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iSensLogon_SinkHelper, out pdwCookie);
				iSensLogon_SinkHelper.m_dwCookie = pdwCookie;
				iSensLogon_SinkHelper.m_StartScreenSaverDelegate = handler;
				m_aEventSinkHelpers.Add(iSensLogon_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Matches only helpers whose start-screen-saver field is set; the last removal releases
		/// the connection point.
		/// </summary>
		public void remove_StartScreenSaver(ISensLogon_StartScreenSaverEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISensLogon_SinkHelper iSensLogon_SinkHelper = (ISensLogon_SinkHelper)m_aEventSinkHelpers[i];
						if (iSensLogon_SinkHelper.m_StartScreenSaverDelegate != null && iSensLogon_SinkHelper.m_StartScreenSaverDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(iSensLogon_SinkHelper.m_dwCookie);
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
		/// Same steps as add_Logon, storing the handler in the stop-screen-saver field.
		/// </summary>
		public void add_StopScreenSaver(ISensLogon_StopScreenSaverEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
				{
					Init();
				}
				ISensLogon_SinkHelper iSensLogon_SinkHelper = new ISensLogon_SinkHelper();
				int pdwCookie = 0;
				m_ConnectionPoint.Advise(iSensLogon_SinkHelper, out pdwCookie);
				iSensLogon_SinkHelper.m_dwCookie = pdwCookie;
				iSensLogon_SinkHelper.m_StopScreenSaverDelegate = handler;
				m_aEventSinkHelpers.Add(iSensLogon_SinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Matches only helpers whose stop-screen-saver field is set; the last removal releases the
		/// connection point.
		/// </summary>
		public void remove_StopScreenSaver(ISensLogon_StopScreenSaverEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int count = m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISensLogon_SinkHelper iSensLogon_SinkHelper = (ISensLogon_SinkHelper)m_aEventSinkHelpers[i];
						if (iSensLogon_SinkHelper.m_StopScreenSaverDelegate != null && iSensLogon_SinkHelper.m_StopScreenSaverDelegate.Equals(handler))
						{
							m_aEventSinkHelpers.RemoveAt(i);
							m_ConnectionPoint.Unadvise(iSensLogon_SinkHelper.m_dwCookie);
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
		/// Only stores the source cast to IConnectionPointContainer; the cast throws
		/// InvalidCastException if the object lacks that interface, and nothing connects until the
		/// first add_ call.
		/// </summary>
		public ISensLogon_EventProvider(object eventSource)
		{
			m_ConnectionPointContainer = (IConnectionPointContainer)eventSource;
		}

		/// <summary>
		/// Runs the provider's finalization logic directly, then suppresses the finalizer so that
		/// logic does not run a second time when the object is collected.
		/// </summary>
		public void Dispose()
		{
			Finalize();
			GC.SuppressFinalize(this);
		}
	}
}

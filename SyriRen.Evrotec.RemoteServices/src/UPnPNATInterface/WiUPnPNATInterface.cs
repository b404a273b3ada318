/*
 * Wraps a native UPnP NAT library through P/Invoke and turns its router notifications into updates
 * of the shared CUPnP_NAT state. Init registers managed delegates with the native side and then
 * starts it. When the native side reports an added router, a worker thread reads the selected
 * router, stores its details and external IP, and picks a port-mapping method. Once remote viewing
 * is connected and a router has been found, later port-mapping-count and external-IP events start
 * a port check or refresh the remote view. All state is static and is shared by the native
 * callback threads and the worker threads started here; ThreadLock, when set, is held only while
 * each thread is started.
 */
namespace SyriRen.Evrotec.RemoteServices.UPnPNATInterface
{
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Globalization;

using SyriRen.Logging;

using SyriRen.Evrotec.RemoteServices.UPnP;


	/// <summary>
	/// Static-only wrapper; every member is static, so one configuration and one set of callbacks
	/// exists per process.
	/// </summary>
	public class WiUPnPNATInterface
	{
		/// <summary>
		/// Each delegate passed to native code is also held in a static field. This keeps it from
		/// being garbage collected while the native side still holds its function pointer.
		/// </summary>
		private static WiUPnPNATAddSink m_WiUPnPNATAddSink;
		private static WiUPnPNATRemoveSink m_WiUPnPNATRemoveSink;
		private static WiUPnPNATDebugInfo m_WiUPnPNATDebugInfo;
		private static WiUPnPNATConnectionTypesEvent m_WiUPnPNATConnectionTypesEvent;
		private static WiUPnPNATConnectionStatusEvent m_WiUPnPNATConnectionStatusEvent;
		private static WiUPnPNATPortMappingNumberEvent m_WiUPnPNATPortMappingNumberEvent;
		private static WiUPnPNATExternalIPAddressEvent m_WiUPnPNATExternalIPAddressEvent;

		/// <summary>
		/// These two entry points come from CamMaintenance.dll rather than WiUPnPNAT.dll. Their int
		/// results are returned to the caller unchanged.
		/// </summary>
		[DllImport("CamMaintenance.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern int OpenPortByMSUPnPNAT(int Port,[MarshalAs(UnmanagedType.LPStr)] string InternalClientIP);

		[DllImport("CamMaintenance.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern int DeletePortByMSUPnPNAT(int Port);

		/// <summary>
		/// Each Set...Event and Set...Callback function registers one managed delegate with the
		/// native library. Pass it only delegates that stay referenced, as Init does through the
		/// static fields above.
		/// </summary>
		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern void SetUPnPNATConnectionTypesEvent(WiUPnPNATConnectionTypesEvent x);

		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern void SetUPnPNATConnectionStatusEvent(WiUPnPNATConnectionStatusEvent x);

		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern void SetUPnPNATPortMappingNumberEvent(WiUPnPNATPortMappingNumberEvent x);

		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern void SetUPnPNATExternalIPAddressEvent(WiUPnPNATExternalIPAddressEvent x);

		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern void SetUPnPNATAddSinkCallback(WiUPnPNATAddSink x);

		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern void SetUPnPNATRemoveSinkCallback(WiUPnPNATRemoveSink x);

		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern void SetUPnPNATDebugInfoCallback(WiUPnPNATDebugInfo x);

		/// <summary>
		/// LPStr marshals the managed string as a null-terminated ANSI copy for the duration of the
		/// call.
		/// </summary>
		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern void SetTestInternetServer([MarshalAs(UnmanagedType.LPStr)]string serverName);

        /// <summary>
        /// Init calls WiUPnPNATInit after all callbacks are registered. Start, Stop and UnInit are
        /// left to other callers.
        /// </summary>
        [DllImport("WiUPnPNAT.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
        public static extern void WiUPnPNATInit();
        [DllImport("WiUPnPNAT.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		public static extern void WiUPnPNATUnInit();
        [DllImport("WiUPnPNAT.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		public static extern void WiUPnPNATStart();
        [DllImport("WiUPnPNAT.dll", CallingConvention = CallingConvention.Cdecl, ExactSpelling = true)]
		public static extern void WiUPnPNATStop();
		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern void WiUPnPNATNetworkChanged();
		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern void WiUPnPNATReSearchDevice();

		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern void WiUPnPNATRemoveDevice([MarshalAs(UnmanagedType.LPStr)]string UDN);
		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern void WiUPnPCPRemoveDeviceByIP([MarshalAs(UnmanagedType.LPStr)]string IP);

		/// <summary>
		/// A bool return with no MarshalAs attribute is marshaled as a 4-byte Win32 BOOL, so the
		/// native function must return a 32-bit value.
		/// </summary>
		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern bool WiUPnPNATIsRunning();
		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern void WiUPnPNATRemoveAllDevice();
		/// <summary>
		/// Returns true when a router is selected. The out strings arrive as BSTRs, which the
		/// marshaller copies into managed strings and then frees. MarkSelectedRouterProc uses only
		/// the values from a true result.
		/// </summary>
		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern bool WiUPnPNATGetSelectedRouter([MarshalAs(UnmanagedType.BStr)]out string UDN,
																[MarshalAs(UnmanagedType.BStr)]out string InterfaceToHost,
																[MarshalAs(UnmanagedType.BStr)]out string RouterInternalIP,
																[MarshalAs(UnmanagedType.BStr)]out string Manufacturer, 
																[MarshalAs(UnmanagedType.BStr)]out string ModelName, 
																[MarshalAs(UnmanagedType.BStr)]out string ModelNumber,
																[MarshalAs(UnmanagedType.BStr)]out string FirendlyName,
																out int Major,
																out int Minor);

		/// <summary>
		/// Ports are 16-bit unsigned, NewEnabled is an int flag and the lease duration is unsigned.
		/// Like the other int-returning calls, a result of 0 is taken as success where this class
		/// checks it.
		/// </summary>
		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern int WiUPnPNATAddPortMapping([MarshalAs(UnmanagedType.LPStr)]string UDN,
															  [MarshalAs(UnmanagedType.LPStr)]string NewRemoteHost,
															  ushort NewExternalPort,
															  [MarshalAs(UnmanagedType.LPStr)]string NewProtocol,
															  ushort NewInternalPort,
															  [MarshalAs(UnmanagedType.LPStr)]string NewInternalClient,
															  int NewEnabled,
															  [MarshalAs(UnmanagedType.LPStr)]string NewPortMappingDescription,
															  uint NewLeaseDuration);

		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern int WiUPnPNATGetNATRSIPStatus([MarshalAs(UnmanagedType.LPStr)]string UDN, out int NewRSIPAvailable, out int NewNATEnabled);

		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern int WiUPnPNATGetConnectionTypeInfo([MarshalAs(UnmanagedType.LPStr)]string UDN,
																		  [MarshalAs(UnmanagedType.BStr)]out string NewConnectionType,
																		  [MarshalAs(UnmanagedType.BStr)]out string NewPossibleConnectionTypes);

		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern int WiUPnPNATRequestConnection([MarshalAs(UnmanagedType.LPStr)]string UDN);

		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern int WiUPnPNATForceTermination([MarshalAs(UnmanagedType.LPStr)]string UDN);

		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern int WiUPnPNATDeletePortMapping([MarshalAs(UnmanagedType.LPStr)]string UDN,
																	 [MarshalAs(UnmanagedType.LPStr)]string NewRemoteHost,
																	 ushort NewExternalPort,
																	 [MarshalAs(UnmanagedType.LPStr)]string NewProtocol);

		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern int WiUPnPNATGetExternalIPAddress([MarshalAs(UnmanagedType.LPStr)]string UDN,
																		[MarshalAs(UnmanagedType.BStr)]out string NewExternalIPAddress);

		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern int WiUPnPNATGetStatusInfo([MarshalAs(UnmanagedType.LPStr)]string UDN,
																 [MarshalAs(UnmanagedType.BStr)]out string NewConnectionStatus,
																 [MarshalAs(UnmanagedType.BStr)]out string NewLastConnectionError,
																 out uint NewUptime);

		/// <summary>
		/// Reads one mapping by its zero-based position in the router's table. Callers enumerate by
		/// increasing the index until the call fails.
		/// </summary>
		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern int WiUPnPNATGetGenericPortMappingEntry([MarshalAs(UnmanagedType.LPStr)]string UDN,
																			 ushort NewPortMappingIndex,
																			 [MarshalAs(UnmanagedType.BStr)]out string NewRemoteHost,
																			 out ushort NewExternalPort,
																			 [MarshalAs(UnmanagedType.BStr)]out string NewProtocol,
																			 out ushort NewInternalPort,
																			 [MarshalAs(UnmanagedType.BStr)]out string NewInternalClient,
																			 out int NewEnabled,
																			 [MarshalAs(UnmanagedType.BStr)]out string NewPortMappingDescription,
																			 out uint NewLeaseDuration);

		[DllImport("WiUPnPNAT.dll", CallingConvention=CallingConvention.Cdecl, ExactSpelling=true)]
		public static extern int WiUPnPNATGetSpecificPortMappingEntry([MarshalAs(UnmanagedType.LPStr)]string UDN,
																			 [MarshalAs(UnmanagedType.LPStr)]string NewRemoteHost,
																			 ushort NewExternalPort,
																			 [MarshalAs(UnmanagedType.LPStr)]string NewProtocol,
																			 out ushort NewInternalPort,
																			 [MarshalAs(UnmanagedType.BStr)]out string NewInternalClient,
																			 out int NewEnabled,
																			 [MarshalAs(UnmanagedType.BStr)]out string NewPortMappingDescription,
																			 out uint NewLeaseDuration);

		/// <summary>
		/// Checked by the rescan loop before each search, so setting it stops further router
		/// searches.
		/// </summary>
		public static bool AppShuttingDown
		{
			set { m_AppShuttingDown = value; }
			get { return m_AppShuttingDown; }
		}

		/// <summary>
		/// When non-null, every thread started by this class is started inside lock(ThreadLock).
		/// The lock covers only the Start call, not the work the thread does.
		/// </summary>
		public static object ThreadLock
		{
			set { m_ThreadLock = value; }
			get { return m_ThreadLock; }
		}
		private static object m_ThreadLock = null;
		private static bool m_AppShuttingDown = false;

		public static CultureInfo RemoteServicesUICulture
		{
			set { m_RemoteServicesUICulture = value; }
			get { return m_RemoteServicesUICulture; }
		}
		public static CultureInfo RemoteServicesFormatCulture
		{
			set { m_RemoteServicesFormatCulture = value; }
			get { return m_RemoteServicesFormatCulture; }
		}
		/// <summary>
		/// Called first by each worker thread so it uses the configured cultures. When no UI
		/// culture is set, the thread keeps its defaults and the format culture is not applied
		/// either.
		/// </summary>
		public static void SetThreadCulture()
		{
			if(null != RemoteServicesUICulture)
			{
				Thread.CurrentThread.CurrentUICulture = RemoteServicesUICulture;
				Thread.CurrentThread.CurrentCulture = RemoteServicesFormatCulture;
			}
		}
		private static CultureInfo m_RemoteServicesUICulture = null;
		private static CultureInfo m_RemoteServicesFormatCulture = null;

		private static bool m_bEnableUPnPNAT = false;
		public static bool bEnableUPnPNAT
		{
			set { m_bEnableUPnPNAT = value; }
			get { return m_bEnableUPnPNAT; }
		}

		private static bool m_bTestingUPnPRouter = false;
		public static bool bTestingUPnPRouter
		{
			set { m_bTestingUPnPRouter = value; }
			get { return m_bTestingUPnPRouter; }
		}

		/// <summary>
		/// Gate for the native event handlers: while false, the connection-types, status,
		/// port-mapping-count and external-IP events are all ignored.
		/// </summary>
		private static bool m_bRVConnected = false;
		public static bool bRVConnected
		{
			set { m_bRVConnected = value; }
			get { return m_bRVConnected; }
		}

		/// <summary>
		/// While true, port-mapping-count events are ignored, so changes made during the port
		/// opening do not trigger a port check.
		/// </summary>
		private static bool m_bPortIsOpening = false;
		public static bool bPortIsOpening
		{
			set { m_bPortIsOpening = value; }
			get { return m_bPortIsOpening; }
		}

		private static string m_CurrentExternalIP = "0.0.0.0";
		/// <summary>
		/// WiRefreshRemoteView is invoked when the external IP changes. FindRouterInfo maps a
		/// router's manufacturer and model to a preferred library. Either may be null and is then
		/// skipped.
		/// </summary>
		public static RefreshRemoteViewCallback WiRefreshRemoteView = null;
        public static FindRouterInfoCallback FindRouterInfo = null;

		/// <summary>
		/// When null, WriteLog and the debug callback drop their messages silently.
		/// </summary>
		public static ILog WiUPnPNATLog = null;

		private static void WriteLog(LogLevel level, string message)
		{
			if(null != WiUPnPNATLog)
			{
				WiUPnPNATLog.Write(level, message);
			}
		}

		/// <summary>
		/// Opens the named event log only if no log was supplied. Any exception is swallowed, which
		/// leaves logging off. Delegates are created and registered before WiUPnPNATInit, so
		/// handlers are in place when the native side starts.
		/// </summary>
		public static void Init()
		{
			if(null == WiUPnPNATLog)
			{
				try
				{
					WiUPnPNATLog = SyriRen.Logging.Logs.OpenNamedLog("SyriRen Event Log");
				}
				catch(Exception)
				{
				}
			}


			// Calling Init again replaces the stored delegates, and the new ones are registered
			// with the native side below.
			m_WiUPnPNATAddSink = new WiUPnPNATAddSink(WiUPnPNATAddSinkCallback);
			m_WiUPnPNATRemoveSink = new WiUPnPNATRemoveSink(WiUPnPNATRemoveSinkCallback);
			m_WiUPnPNATDebugInfo = new WiUPnPNATDebugInfo(WiUPnPNATDebugInfoCallback);
			m_WiUPnPNATConnectionTypesEvent = new WiUPnPNATConnectionTypesEvent(WiUPnPNATConnectionTypesEvent);
			m_WiUPnPNATConnectionStatusEvent = new WiUPnPNATConnectionStatusEvent(WiUPnPNATConnectionStatusEvent);
			m_WiUPnPNATPortMappingNumberEvent = new WiUPnPNATPortMappingNumberEvent(WiUPnPNATPortMappingNumberEvent);
			m_WiUPnPNATExternalIPAddressEvent = new WiUPnPNATExternalIPAddressEvent(WiUPnPNATExternalIPAddressEvent);

			SetUPnPNATAddSinkCallback(m_WiUPnPNATAddSink);
			SetUPnPNATRemoveSinkCallback(m_WiUPnPNATRemoveSink);
			SetUPnPNATDebugInfoCallback(m_WiUPnPNATDebugInfo);
			SetUPnPNATConnectionTypesEvent(m_WiUPnPNATConnectionTypesEvent);
			SetUPnPNATConnectionStatusEvent(m_WiUPnPNATConnectionStatusEvent);
			SetUPnPNATPortMappingNumberEvent(m_WiUPnPNATPortMappingNumberEvent);
			SetUPnPNATExternalIPAddressEvent(m_WiUPnPNATExternalIPAddressEvent);

			WiUPnPNATInit();
		}

		/// <summary>
		/// Runs on its own thread, started for each added-router notification. It queries the
		/// selected router, records it in CUPnP_NAT, stores the external IP and sets the
		/// port-mapping method. It sets bFoundRouter last, whether the query succeeded or failed.
		/// </summary>
		private static void MarkSelectedRouterProc()
		{
			SetThreadCulture();
			// Reset at the start of each run, before the router is queried.
			CUPnP_NAT.bSetRouterMakeAndModel = false;

			WriteLog(LogLevel.Information, String.Format(CultureInfo.InvariantCulture, "Remote Viewing: MarkSelectedRouter started"));

			string UDN;
            string InterfaceToHost;
			string RouterInternalIP;
			string Manufacturer;
			string ModelName;
			string ModelNumber;
			string FirendlyName;
            int Major;
            int Minor;

			bool bRVNATRouter = WiUPnPNATGetSelectedRouter(out UDN,
															out InterfaceToHost,
															out RouterInternalIP,
															out Manufacturer,
															out ModelName,
															out ModelNumber,
															out FirendlyName,
                                                            out Major,
                                                            out Minor);

			if(bRVNATRouter)
			{
                CUPnP_NAT.SetRouterMakeAndModel(UDN, InterfaceToHost, RouterInternalIP, Manufacturer, ModelName, ModelNumber, FirendlyName, Major, Minor);

				WriteLog(LogLevel.Information, String.Format(CultureInfo.InvariantCulture,"Remote Viewing: MarkSelectedRouter, UDN: {0}, InterfaceToHost: {1}, RouterInternalIP: {2}, Manufacturer: {3}, ModelName: {4}, ModelNumber: {5}",
					UDN, InterfaceToHost, RouterInternalIP, Manufacturer, ModelName, ModelNumber));

				// The native call writes directly into the shared field, so concurrent readers may
				// see the new value before the result code is checked.
				int retv = WiUPnPNATGetExternalIPAddress(UDN, out m_CurrentExternalIP);
				if(0 == retv)
				{
					WriteLog(LogLevel.Information, String.Format(CultureInfo.InvariantCulture,"Remote Viewing: GetExternalIPAddress, {0}", m_CurrentExternalIP));
				}
				else
				{
					// On a nonzero result the out value is not trusted. The field goes back to the
					// unknown marker, so the next external-IP event with a real address counts as
					// a change.
					m_CurrentExternalIP = "0.0.0.0";
					WriteLog(LogLevel.Error, String.Format(CultureInfo.InvariantCulture,"Remote Viewing: Failed in GetExternalIPAddress, Errorcode, {0}", retv));
				}

                // Method choice: a PreferredLibrary of Intel gives OPEN_PORT_BY_INTEL, Microsoft
                // gives OPEN_PORT_BY_MICROSOFT and None gives OPEN_PORT_BY_NONE. Any other value,
                // a null RouterInfo, or a null FindRouterInfo callback falls back to
                // OPEN_PORT_BY_DEFAULT.
                if(null != FindRouterInfo)
                {
                    UPnPRouterInfo pri = FindRouterInfo(Manufacturer, ModelName);
                    if(null != pri)
                    {
						if(UPnPRouterInfo.UPnPRouterLibrary.Intel == pri.PreferredLibrary)
						{
							CUPnP_NAT.iMethodOption = PortMappingMethod.OPEN_PORT_BY_INTEL;
							WriteLog(LogLevel.Information, String.Format(CultureInfo.InvariantCulture, "Remote Viewing: RouterInfo, Manufacturer: {0}, ModelName: {1}, use Intel stack", Manufacturer, ModelName));
						}
						else if(UPnPRouterInfo.UPnPRouterLibrary.Microsoft == pri.PreferredLibrary)
						{
							CUPnP_NAT.iMethodOption = PortMappingMethod.OPEN_PORT_BY_MICROSOFT;
							WriteLog(LogLevel.Information, String.Format(CultureInfo.InvariantCulture, "Remote Viewing: RouterInfo, Manufacturer: {0}, ModelName: {1}, use Microsoft library", Manufacturer, ModelName));
						}
						else if(UPnPRouterInfo.UPnPRouterLibrary.None == pri.PreferredLibrary)
						{
							CUPnP_NAT.iMethodOption = PortMappingMethod.OPEN_PORT_BY_NONE;
							WriteLog(LogLevel.Information, String.Format(CultureInfo.InvariantCulture, "Remote Viewing: RouterInfo, Manufacturer: {0}, ModelName: {1}, use None method", Manufacturer, ModelName));
						}
                        else
                        {
							CUPnP_NAT.iMethodOption = PortMappingMethod.OPEN_PORT_BY_DEFAULT;
							WriteLog(LogLevel.Information, String.Format(CultureInfo.InvariantCulture, "Remote Viewing: RouterInfo, Manufacturer: {0}, ModelName: {1}, use Default method", Manufacturer, ModelName));
                        }
                    }
                    else
                    {
						CUPnP_NAT.iMethodOption = PortMappingMethod.OPEN_PORT_BY_DEFAULT;
						WriteLog(LogLevel.Information, String.Format(CultureInfo.InvariantCulture, "Remote Viewing: RouterInfo is null, Manufacturer: {0}, ModelName: {1}, use Default method", Manufacturer, ModelName));
                    }
                }
                else
                {
					CUPnP_NAT.iMethodOption = PortMappingMethod.OPEN_PORT_BY_DEFAULT;
					WriteLog(LogLevel.Information, String.Format(CultureInfo.InvariantCulture, "Remote Viewing: FindRouterInfo callback function is null, Manufacturer: {0}, ModelName: {1}, use Default method", Manufacturer, ModelName));
                }
			}
			else
			{
				WriteLog(LogLevel.Error, String.Format(CultureInfo.InvariantCulture,"Remote Viewing: MarkSelectedRouter failed"));
			}
			// Assigned after the IP and method are set, so handlers gated on bFoundRouter see the
			// new values once it becomes true. A failed query sets it to false.
			CUPnP_NAT.bFoundRouter = bRVNATRouter;
		}

		/// <summary>
		/// Native add-router notification. The UDN is only logged; the worker thread asks the
		/// native side for the currently selected router itself. The queries run on a new thread
		/// rather than on the thread delivering the callback.
		/// </summary>
		public static void WiUPnPNATAddSinkCallback(string UDN)
		{
			WriteLog(LogLevel.Information, String.Format(CultureInfo.InvariantCulture,"Remote Viewing: WiUPnPNATAddSink, UDN: {0}", UDN));

			Thread MarkSelectedRouterThread = new Thread(new ThreadStart(MarkSelectedRouterProc));
			if(null != ThreadLock)
			{
				lock(ThreadLock)
				{
					MarkSelectedRouterThread.Start();
				}
			}
			else
			{
				MarkSelectedRouterThread.Start();
			}
		}
		/// <summary>
		/// Device-removal notifications are accepted and ignored; the router state in CUPnP_NAT is
		/// left as it is.
		/// </summary>
		public static void WiUPnPNATRemoveSinkCallback(string UDN)
		{
		}
		/// <summary>
		/// bAbnormal chooses Error instead of Information. Messages are dropped when no log is
		/// open.
		/// </summary>
		public static void WiUPnPNATDebugInfoCallback(string DebugInfo, bool bAbnormal)
		{
			if(null != WiUPnPNATLog)
			{
				if(bAbnormal)
				{
					WiUPnPNATLog.Write(LogLevel.Error, DebugInfo);
				}
				else
				{
					WiUPnPNATLog.Write(LogLevel.Information, DebugInfo);
				}
			}
		}


		/// <summary>
		/// A null WiRefreshRemoteView makes this a no-op.
		/// </summary>
		private static void RefreshRemoteView()
		{
			if(null != WiRefreshRemoteView)
			{
				WiRefreshRemoteView();
			}
		}

		/// <summary>
		/// Neither this handler nor the connection-status handler stores or acts on its string;
		/// both return with no effect whatever the flags are.
		/// </summary>
		public static void WiUPnPNATConnectionTypesEvent(string ConnectionTypes)
		{
			if(m_bRVConnected)
			{
				if(!CUPnP_NAT.bFoundRouter)
				{
					return;
				}
			}
		}
		public static void WiUPnPNATConnectionStatusEvent(string ConnectionStatus)
		{
			if(m_bRVConnected)
			{
				if(!CUPnP_NAT.bFoundRouter)
				{
					return;
				}
			}
		}

		/// <summary>
		/// Worker for port-mapping-count changes. The connectivity test runs only when
		/// CUPnP_NAT.CheckCurrentPort reports false.
		/// </summary>
		private static void CheckCurrentPortProc()
		{
			SetThreadCulture();
			if(!CUPnP_NAT.CheckCurrentPort())
			{
				IncomingConnection.PerformConnectivityTest();
			}
		}
		/// <summary>
		/// Last port-mapping count acted on, starting at 0. Counts that arrive while an earlier
		/// gate returns are not stored.
		/// </summary>
		private static ushort m_CurrentPortMappingNumber = 0;
		/// <summary>
		/// Gates run in order: connected, router found, not opening a port, not cleaning junk
		/// mappings. Example: with 3 stored, an event of 4 logs the change, starts a check thread
		/// and stores 4, while a repeated 4 does nothing. If 5 arrives while bPortIsOpening is true
		/// it is skipped and 4 stays stored, so a later 5 still triggers a check.
		/// </summary>
		public static void WiUPnPNATPortMappingNumberEvent(ushort PortMappingNumber)
		{
			if(m_bRVConnected)
			{
				if(!CUPnP_NAT.bFoundRouter)
				{
					return;
				}

				if(bPortIsOpening) return;

				if(CUPnP_NAT.bCleaningJunkPortMapping) return;

				if(m_CurrentPortMappingNumber != PortMappingNumber)
				{
					WriteLog(LogLevel.Information, String.Format(CultureInfo.InvariantCulture, "Remote Viewing: CheckCurrentPort because of WiUPnPNATPortMappingNumberEvent, old PortMappingNumber {0}, new PortMappingNumber {1}",
						m_CurrentPortMappingNumber, PortMappingNumber));

					Thread CheckCurrentPortThread = new Thread(new ThreadStart(CheckCurrentPortProc));
					if(null != ThreadLock)
					{
						lock(ThreadLock)
						{
							CheckCurrentPortThread.Start();
						}
					}
					else
					{
						CheckCurrentPortThread.Start();
					}
					// Stored after the thread is started, so a check thread may already be running
					// when the count is updated.
					m_CurrentPortMappingNumber = PortMappingNumber;
				}
			}
		}
		public static void WiUPnPNATExternalIPAddressEvent(string ExternalIP)
		{
			if(m_bRVConnected)
			{
				if(!CUPnP_NAT.bFoundRouter)
				{
					return;
				}

				if(!String.IsNullOrEmpty(ExternalIP) && string.Compare(ExternalIP, "0.0.0.0", true, CultureInfo.InvariantCulture) != 0
					&& string.Compare(ExternalIP, m_CurrentExternalIP, true, CultureInfo.InvariantCulture) != 0)
				{
					WriteLog(LogLevel.Information, String.Format(CultureInfo.InvariantCulture, "Remote Viewing: RefreshRemoteView because of WiUPnPNATExternalIPAddressEvent change, old IP {0}, new IP {1}", m_CurrentExternalIP, ExternalIP));
					m_CurrentExternalIP = ExternalIP;
					RefreshRemoteView();
				}
			}
		}

		public static string CurrentExternalIP
		{
			get { return m_CurrentExternalIP; }
			set { m_CurrentExternalIP = value; }
		}

		/// <summary>
		/// Carries the rescan settings to the worker thread as one object. The count is an sbyte,
		/// so at most 127 searches can be requested.
		/// </summary>
		public class ReScanRouterParams
		{
			public bool m_bRemoveOld;
			public sbyte m_s8NumReScanRouters;
			public int m_s32PreWait_MSec;
			public int m_s32Interval_MSec;

			public ReScanRouterParams(bool bRemoveOld, sbyte s8NumReScanRouters, int s32PreWait_MSec, int s32Interval_MSec)
			{
				m_bRemoveOld = bRemoveOld;
				m_s8NumReScanRouters = s8NumReScanRouters;
				m_s32PreWait_MSec = s32PreWait_MSec;
				m_s32Interval_MSec = s32Interval_MSec;
			}
		}

		private static Thread ReScanRouterThread = null;
		/// <summary>
		/// Only one rescan thread is tracked. A thread still referenced here is aborted and
		/// replaced, so a new call restarts the schedule instead of queueing behind the old one.
		/// </summary>
		public static void WiReScanRouter(bool bRemoveOld, sbyte s8NumReScanRouters, int s32PreWait_MSec, int s32Interval_MSec)
		{
			ReScanRouterParams rsp = new ReScanRouterParams(bRemoveOld, s8NumReScanRouters, s32PreWait_MSec, s32Interval_MSec);
			if(null != ReScanRouterThread)
			{
				ReScanRouterThread.Abort();
				ReScanRouterThread = null;
			}
			ReScanRouterThread = new Thread(new ParameterizedThreadStart(WiReScanRouter_NewThread));
			ReScanRouterThread.Name = String.Format(CultureInfo.InvariantCulture, "WiReScanRouter_NewThread");
			if(null != ThreadLock)
			{
				lock(ThreadLock)
				{
					ReScanRouterThread.Start(rsp);
				}
			}
			else
			{
				ReScanRouterThread.Start(rsp);
			}
		}
		/// <summary>
		/// Exits at once if the native library is not running. Otherwise it can first remove all
		/// known devices and wait PreWait ms, then repeats the search. Example: a count of 3 with
		/// an interval of 1000 ms searches three times, about 1 s apart, with no sleep after the
		/// last search. A count of 0 or less performs no search.
		/// </summary>
		private static void WiReScanRouter_NewThread(Object rsp)
		{
			SetThreadCulture();
			ReScanRouterParams param = (ReScanRouterParams)rsp;
			if(!WiUPnPNATIsRunning()) return;

			if(param.m_bRemoveOld)
			{
				WiUPnPNATRemoveAllDevice();
			}
			if(param.m_s32PreWait_MSec > 0)
			{
				Thread.Sleep(param.m_s32PreWait_MSec);
			}
			// Shutdown and the native running state are checked only between searches. A stop
			// during a sleep takes effect after that sleep ends.
			while(!m_AppShuttingDown && WiUPnPNATIsRunning() && param.m_s8NumReScanRouters > 0)
			{
				WiUPnPNATReSearchDevice();
				param.m_s8NumReScanRouters--;
				if(param.m_s8NumReScanRouters > 0) Thread.Sleep(param.m_s32Interval_MSec);
			}
			// Clears the tracked thread when the loop ends, so the next WiReScanRouter call has
			// nothing to abort.
			ReScanRouterThread = null;
		}
	}
}

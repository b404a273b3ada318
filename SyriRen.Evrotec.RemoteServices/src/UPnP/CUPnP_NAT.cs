/*
 * Maps the remote viewing video port on a UPnP router through WiUPnPNATInterface and keeps the
 * router's details for reporting. OpenPortOnUPNPNAT waits until the public flag bFoundRouter is
 * set and SetRouterMakeAndModel has stored the router's identity. It then deletes stale mappings
 * carrying this program's description and tries each port of the range until one is accepted,
 * keeping it in iOpenPort. CheckCurrentPort and ClosePortOnUPNPNAT act on that stored port under
 * the same lock, and GetRouterMakeAndModel hands the stored details back to callers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Threading;

using SyriRen.Logging;
using SyriRen.Evrotec.RemoteServices.UPnPNATInterface;

namespace SyriRen.Evrotec.RemoteServices.UPnP
{
    /// <summary>
    /// Opens, checks and closes the remote viewing video port on the UPnP router selected by WiUPnPNAT.dll.
    /// </summary>
    public static class CUPnP_NAT
    {
        /// <summary>
        /// Callers pass these on as integers (ConnectionTest's _routerResult), so the order is
        /// significant: Success is 0 and ErrorNoRouterInformation is 6.
        /// </summary>
        public enum ReturnValue
        {
            Success,
            ErrorExceptionThrown,
            ErrorInProgress,
            ErrorAddingPortMapping,
            ErrorUPnPNATDisabled,
            ErrorRouterNotFound,
            ErrorNoRouterInformation
        }

        public delegate void UPnPRouterTestEventHandler(object sender);
        /// <summary>
        /// Raised with a null sender after every opening attempt that gets past the in-progress
        /// check, whatever its result.
        /// </summary>
        public static event UPnPRouterTestEventHandler UPnPRouterTestEvent;

        /// <summary>
        /// The same description marks the mappings added here and identifies leftovers in
        /// CleanJunkPortMappings. Changing it leaves mappings made under the old text uncleaned.
        /// </summary>
        private const string PortMappingDescription = "SyriRen Remote Viewing";
        private const string Protocol = "TCP";
        /// <summary>
        /// The router search polls in 100 ms steps, so it makes at most 50 sleeps before giving up.
        /// </summary>
        private const int RouterSearchTimeout_MSec = 5000;

        public static bool bFoundRouter = false;
        public static bool bSetRouterMakeAndModel = false;
        public static bool bCleaningJunkPortMapping = false;
        /// <summary>
        /// Zero means no mapping is held. ClosePortOnUPNPNAT and CheckCurrentPort treat 0 as
        /// nothing to act on.
        /// </summary>
        public static int iOpenPort = 0;
        public static PortMappingMethod iMethodOption = PortMappingMethod.OPEN_PORT_BY_DEFAULT;

        /// <summary>
        /// Serializes opening, closing and checking so that they never act on iOpenPort at the same
        /// time.
        /// </summary>
        private static readonly object m_lock = new object();
        private static string m_UDN, m_InterfaceToHost, m_RouterInternalIP, m_Manufacturer, m_ModelName, m_ModelNumber, m_FriendlyName;
        private static int m_Major, m_Minor;

        /// <summary>
        /// Stores the router's UDN and this host's address, which every later mapping, lookup and
        /// delete call uses. Setting bSetRouterMakeAndModel lets OpenPort and GetRouterMakeAndModel
        /// proceed.
        /// </summary>
        public static void SetRouterMakeAndModel(string UDN, string InterfaceToHost, string RouterInternalIP, string Manufacturer,
            string ModelName, string ModelNumber, string FriendlyName, int Major, int Minor)
        {
            m_UDN = UDN;
            m_InterfaceToHost = InterfaceToHost;
            m_RouterInternalIP = RouterInternalIP;
            m_Manufacturer = Manufacturer;
            m_ModelName = ModelName;
            m_ModelNumber = ModelNumber;
            m_FriendlyName = FriendlyName;
            m_Major = Major;
            m_Minor = Minor;
            bSetRouterMakeAndModel = true;
        }

        public static ReturnValue GetRouterMakeAndModel(out string Manufacturer, out string ModelName, out string ModelNumber,
            out string FriendlyName, out int Major, out int Minor, out IPAddress InterfaceToHost, out string RouterInternalIP)
        {
            // Outputs are reset first, so a caller gets empty strings, zeros and IPAddress.None
            // whenever information is missing.
            Manufacturer = ModelName = ModelNumber = FriendlyName = RouterInternalIP = string.Empty;
            Major = Minor = 0;
            InterfaceToHost = IPAddress.None;
            if (!bFoundRouter || !bSetRouterMakeAndModel)
                return ReturnValue.ErrorNoRouterInformation;

            Manufacturer = m_Manufacturer;
            ModelName = m_ModelName;
            ModelNumber = m_ModelNumber;
            FriendlyName = m_FriendlyName;
            Major = m_Major;
            Minor = m_Minor;
            RouterInternalIP = m_RouterInternalIP;
            // The host address is stored as a string. If it does not parse, the result is
            // IPAddress.None, but the method still returns Success.
            if (!IPAddress.TryParse(m_InterfaceToHost, out InterfaceToHost))
                InterfaceToHost = IPAddress.None;
            return ReturnValue.Success;
        }

        /// <summary>
        /// Maps the first free port of PortStart..PortEnd on the router to the same port of this host; the port is left in iOpenPort (0 on failure).
        /// </summary>
        public static ReturnValue OpenPortOnUPNPNAT(int PortStart, int PortEnd)
        {
            WiUPnPNATInterface.SetThreadCulture();
            // This first lock only tests and sets bPortIsOpening. A second caller therefore gets
            // ErrorInProgress at once instead of waiting behind the long OpenPort.
            lock (m_lock)
            {
                if (WiUPnPNATInterface.bPortIsOpening)
                    return ReturnValue.ErrorInProgress;
                WiUPnPNATInterface.bPortIsOpening = true;
            }

            ReturnValue result = ReturnValue.ErrorExceptionThrown;
            try
            {
                lock (m_lock)
                {
                    result = OpenPort(PortStart, PortEnd);
                }
            }
            catch (Exception e)
            {
                Log(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Remote Viewing: OpenPortOnUPNPNAT unexpected exception: {0}", e));
                iOpenPort = 0;
                result = ReturnValue.ErrorExceptionThrown;
            }
            finally
            {
                // Cleared even when OpenPort throws, otherwise every later attempt would report
                // ErrorInProgress.
                WiUPnPNATInterface.bPortIsOpening = false;
            }

            Log(LogLevel.Info, string.Format(CultureInfo.InvariantCulture, "Remote Viewing: OpenPortOnUPNPNAT {0}-{1}: {2}, port {3}", PortStart, PortEnd, result, iOpenPort));

            // Copied to a local so that a handler removed between the null check and the call
            // cannot cause a null call.
            UPnPRouterTestEventHandler handler = UPnPRouterTestEvent;
            if (handler != null)
                handler(null);
            return result;
        }

        private static ReturnValue OpenPort(int PortStart, int PortEnd)
        {
            // Reset first so that every early return leaves 0, meaning no port is mapped.
            iOpenPort = 0;
            if (!WiUPnPNATInterface.bEnableUPnPNAT || iMethodOption == PortMappingMethod.OPEN_PORT_BY_NONE)
                return ReturnValue.ErrorUPnPNATDisabled;

            // Starts the native search if needed, then waits up to 5000 ms or until shutdown for a
            // router to be reported.
            if (!WiUPnPNATInterface.WiUPnPNATIsRunning())
                WiUPnPNATInterface.WiUPnPNATStart();
            for (int waited = 0; !bFoundRouter && waited < RouterSearchTimeout_MSec && !WiUPnPNATInterface.AppShuttingDown; waited += 100)
                Thread.Sleep(100);
            if (!bFoundRouter)
                return ReturnValue.ErrorRouterNotFound;
            if (!bSetRouterMakeAndModel)
                return ReturnValue.ErrorNoRouterInformation;

            // Runs inside the lock before mapping, so ports left from an earlier run can be taken
            // again.
            CleanJunkPortMappings();

            // Ports are tried in order. If 20570 is refused and 20571 returns 0, iOpenPort becomes
            // 20571. Ports are passed as ushort, so the range must stay within 0 to 65535.
            for (int port = PortStart; port <= PortEnd; port++)
            {
                int retv;
                // The Microsoft method takes only the port and host. Otherwise the same number
                // serves as external and internal port on the router's UDN, with an empty remote
                // host and TCP.
                if (iMethodOption == PortMappingMethod.OPEN_PORT_BY_MICROSOFT)
                    retv = WiUPnPNATInterface.OpenPortByMSUPnPNAT(port, m_InterfaceToHost);
                else
                    retv = WiUPnPNATInterface.WiUPnPNATAddPortMapping(m_UDN, string.Empty, (ushort)port, Protocol, (ushort)port,
                        m_InterfaceToHost, 1, PortMappingDescription, 0);
                // Zero means the router accepted the mapping. Any other code is logged and the
                // next port is tried.
                if (retv == 0)
                {
                    iOpenPort = port;
                    return ReturnValue.Success;
                }
                Log(LogLevel.Warning, string.Format(CultureInfo.InvariantCulture, "Remote Viewing: router refused port mapping {0}, error code {1}", port, retv));
            }
            // Reached only when every port in the range was refused, or when the range is empty
            // (PortStart greater than PortEnd).
            return ReturnValue.ErrorAddingPortMapping;
        }

        /// <summary>
        /// Removes mappings this program left on the router for this host (e.g. after a crash).
        /// </summary>
        private static void CleanJunkPortMappings()
        {
            // The public flag shows a cleanup in progress, and the finally block clears it even if
            // a native call throws.
            bCleaningJunkPortMapping = true;
            try
            {
                List<ushort> junk = new List<ushort>();
                // Entries are read by index until the first nonzero return, which ends the walk.
                for (ushort index = 0; ; index++)
                {
                    string remoteHost, protocol, internalClient, description;
                    ushort externalPort, internalPort;
                    int enabled;
                    uint lease;
                    if (WiUPnPNATInterface.WiUPnPNATGetGenericPortMappingEntry(m_UDN, index, out remoteHost, out externalPort, out protocol,
                        out internalPort, out internalClient, out enabled, out description, out lease) != 0)
                        break;
                    // Only TCP entries with this description and this host match, so mappings
                    // belonging to other programs or hosts stay untouched.
                    if (description == PortMappingDescription && internalClient == m_InterfaceToHost && protocol == Protocol)
                        junk.Add(externalPort);
                }
                // Deletion waits until the walk over indexes is done, so the walk runs over an
                // unchanged table.
                foreach (ushort port in junk)
                    WiUPnPNATInterface.WiUPnPNATDeletePortMapping(m_UDN, string.Empty, port, Protocol);
            }
            finally
            {
                bCleaningJunkPortMapping = false;
            }
        }

        public static void ClosePortOnUPNPNAT()
        {
            lock (m_lock)
            {
                // Nothing is removed when no port is held or no router is known.
                if (iOpenPort == 0 || !bFoundRouter)
                    return;
                try
                {
                    if (iMethodOption == PortMappingMethod.OPEN_PORT_BY_MICROSOFT)
                        WiUPnPNATInterface.DeletePortByMSUPnPNAT(iOpenPort);
                    else
                        WiUPnPNATInterface.WiUPnPNATDeletePortMapping(m_UDN, string.Empty, (ushort)iOpenPort, Protocol);
                }
                catch (Exception e)
                {
                    Log(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Remote Viewing: ClosePortOnUPNPNAT unexpected exception: {0}", e));
                }
                // Reset even after a failed delete, so the class no longer considers any port
                // mapped.
                iOpenPort = 0;
            }
        }

        /// <summary>
        /// True while the mapped port (if any) still leads to this host.
        /// </summary>
        public static bool CheckCurrentPort()
        {
            lock (m_lock)
            {
                // No mapped port counts as healthy, so the periodic check does nothing when
                // nothing was opened.
                if (iOpenPort == 0)
                    return true;
                if (!bFoundRouter)
                    return false;
                try
                {
                    ushort internalPort;
                    string internalClient, description;
                    int enabled;
                    uint lease;
                    // The lookup must succeed and the entry must lead to the same internal port,
                    // to this host and be enabled; any mismatch returns false.
                    return WiUPnPNATInterface.WiUPnPNATGetSpecificPortMappingEntry(m_UDN, string.Empty, (ushort)iOpenPort, Protocol,
                        out internalPort, out internalClient, out enabled, out description, out lease) == 0
                        && internalPort == iOpenPort && internalClient == m_InterfaceToHost && enabled != 0;
                }
                catch (Exception e)
                {
                    Log(LogLevel.Error, string.Format(CultureInfo.InvariantCulture, "Remote Viewing: CheckCurrentPort unexpected exception: {0}", e));
                    return false;
                }
            }
        }

        private static void Log(LogLevel level, string message)
        {
            ILog log = WiUPnPNATInterface.WiUPnPNATLog;
            // Messages are dropped while no log is set.
            if (log != null)
                log.Write(level, message);
        }
    }
}

/*
 * Drives a camera through UPnP discovery and teardown, updates its live stats on each timer tick,
 * packs its clock and restarts graphs when control settings change. UPnPDetected_Set starts a
 * thread that claims InitInProgress under a lock, reads settings, PTZ range, clock and motion
 * zones through WiUPnPInterface, configures CDxCam and reaches DetectedAndReady, then starts video
 * or drops to DetectedButDisabled. UPnPDetected_Clear marks CancelInProgress, and its thread
 * releases the graphs, forgets the UDN, returns to NotDetected and raises
 * OnUPnPDetected_ClearComplete. Every state change passes through the UPnPState setter, which
 * stamps the time, refreshes alert state and raises the discovery event.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using SyriRen.Logging;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.Utilities;
using Rectangle = System.Drawing.Rectangle;
using Timer = System.Windows.Forms.Timer;

namespace SyriRen.Evrotec
{
    public partial class CCamera
    {

        #region VARIABLES

        #region STATS PAGE

        /// <summary>
        /// Write-only; Timer_Update_Live reads m_StatsType to choose which graph's stats to fetch.
        /// </summary>
        public CCameraNetworkInfoForm._StatsType StatsType {
            set { m_StatsType = value; }
        }

        /// <summary>
        /// Called on each tick with the tick's number within the current minute, and does nothing
        /// while m_bEnableTimerActions is false. The live work runs only for a live-enabled camera
        /// in DetectedAndReady, but the stats update below runs in any state whenever someone is
        /// subscribed.
        /// </summary>
        private void Timer_Update_Live(DateTime dtNow, byte u8TicksThisMinute)
        {
            if (!m_bEnableTimerActions)
            {
                return;
            }
            byte whichGraph = 0;
            if (bEnabled_Live && (UPnPState == _UPnPState.DetectedAndReady))
            {
                // Comparing the tick number with the camera index lets cameras with different
                // indices do their minute work on different ticks.
                if (u8TicksThisMinute == m_s8CamIndex)
                {
                    Timer_DoOncePerMinuteActions(dtNow);
                }
                //live idle timeout:
                m_s8WindowDisplayIdleSecs++;
                
                uint u32FrameCount = 0;
                //live view guages:
                if (m_bWLSF_DBPL_Active)
                {
                    // Streaming counts as stalled when the frame counter stops advancing. With
                    // counts 100,100,100,100,100 on five ticks, the stuck count goes 1,2,3,4 and
                    // the fourth repeat turns bStreamingActive off; any change resets the count to
                    // 0 and turns it back on.
                    CDxCam.GetFrameCount(m_s8CamIndex, ref u32FrameCount);
                    if (u32FrameCount != m_u32FrameCount_Prev)
                    {
                        m_u32FrameCount_Prev = u32FrameCount;
                        m_s32FrameCountStuckCount = 0;
                        bStreamingActive = true;
                    }
                    else
                    {
                        m_s32FrameCountStuckCount++;
                    }
                }
                // This check sits outside the active-graph test, so a count left above 3 keeps
                // forcing streaming off on every tick even while the graph is inactive.
                if (m_s32FrameCountStuckCount > 3)
                {
                    bStreamingActive = false;
                }
            }
            if (OnCameraStatsUpdate != null)
            {
                bool ok = false;
                //stats show property page does not work during playback (currently)
                if ((G.MainForm.DvssMode == DvssModes.Search) && (m_StatsType == CCameraNetworkInfoForm._StatsType.LiveView))
                {
                    EventHelper.FireEventAsync(OnCameraStatsUpdate, this, new CamStatsEventArgs(Resources.Camera_Stats_NotAvailableInPlaybackMode), G.EvrotecEventLog);
                }
                else
                {
                    ok = true;
                }
                if (ok)
                {
                    // Graph 2 is queried for LiveView stats and graph 1 for any other stats type.
                    whichGraph = 1;
                    switch (m_StatsType)
                    {
                        case CCameraNetworkInfoForm._StatsType.LiveView:
                            whichGraph = 2;
                            break;
                    }
                    WL_GRAPH_STATS pStats;
                    bool bRecord = false;
                    int status = CDxCam.GetGraphStats(m_s8CamIndex, whichGraph, out pStats, ref m_bGraphActive_Base, ref bRecord, ref m_bGraphActive_Record);
                    // Stats reach the page only when the call succeeded (status 0 or more) and the
                    // frame count is not UInt32.MaxValue.
                    if ((pStats.u32FrameCount != UInt32.MaxValue) && (status >= 0))
                    {
                        UpdateStatsPropertyPage_Connection(pStats);
                    }
                }
            }
        }

        /// <summary>
        /// Runs when the current minute equals the camera number, so camera 7 sets its clock at 7
        /// minutes past each hour; numbers outside 0 to 59 never match.
        /// </summary>
        private void Timer_DoOncePerMinuteActions(DateTime dtNow)
        {
            if (dtNow.Minute == m_s8CameraNumber)
            {
                SetClockInCamera();
            }
        }

        #endregion STATS PAGE
        #region UPnP

        #region UPNPSTATE
        public _UPnPState UPnPState {
            get { return m_UPnPState; }
            set {
                // An unchanged value does nothing, so the side effects run once per real
                // transition: the change time is stamped, alert scheduling and armed status are
                // recomputed, and the discovery event is raised asynchronously with null args.
                if ((m_UPnPState != value))
                {
                    m_UPnPState = value;
                    m_lastDiscoveryStateChangeTime = DateTime.Now;

                    UpdateSchedulerState_Alerts();
                    UpdateAlertsAreArmedStatus();
                    EventHelper.FireEventAsync<CameraDiscoveryStatusChangedEvent, CameraEventArgs>(OnCameraDiscoveryStatusChanged, this, null, G.EvrotecEventLog);

                    // Entering DetectedButDisabled starts this camera's heartbeat thread the first
                    // time only, then sets the wake event shared by all cameras.
                    if (m_UPnPState == _UPnPState.DetectedButDisabled)
                    {
                        if (m_Thread_KeepAlive == null)
                        {
                            m_Thread_KeepAlive = new System.Threading.Thread(CameraHeartbeatThread);
                            m_Thread_KeepAlive.Name = String.Format(CultureInfo.InvariantCulture, "Cam {0} CameraHeartbeatThread", m_s8CameraNumber);
                            lock (G.Lock_ThreadCreation)
                            {
                                m_Thread_KeepAlive.Start();
                            }
                        }
                        CameraHeartbeatModeWakeupEvent.Set();
                    }
                }
            }
        }

        public DateTime LastDiscoveryStateChangeTime {
            get { return m_lastDiscoveryStateChangeTime; }
        }

        /// <summary>
        /// Returns true if UPnP state is either _UPnPState.DetectedAndReady OR _UPnPState.DetectedButDisabled
        /// </summary>
        public bool bIsDetected_UPnP {
            // AddSinkReceived, InitInProgress and CancelInProgress all count as not detected.
            get {
                if (m_UPnPState == _UPnPState.DetectedAndReady)
                {
                    return true;
                }
                if (m_UPnPState == _UPnPState.DetectedButDisabled)
                {
                    return true;
                }
                return false;
            }
        }

        #endregion UPNPSTATE

        /// <summary>
        /// Resets the frame header version to 1, so that on firmware 1.26 or later
        /// SetFrameHeaderVersion finds a different desired value and resends it. Starts the
        /// inactivity timer when live is enabled but no stream is active yet. The worker is a
        /// foreground, above-normal-priority thread started under G.Lock_ThreadCreation.
        /// </summary>
        public void UPnPDetected_Set()
        {
            if (G.bAppTerminating)
            {
                return;
            }
            m_u8FrameHeaderVersion = 1;
			if (!m_bStreamingActive && bEnabled_Live) {
				m_Timer_CameraStreamingInactivity.Start ();
			}

            Thread t;
            t = new System.Threading.Thread(UPnPDetected_Set_NewThread);
            t.Name = String.Format(CultureInfo.InvariantCulture, "UPnPDetected_Set_NewThread", new object[] { });
            t.Priority = ThreadPriority.AboveNormal;

            lock (G.Lock_ThreadCreation)
            {
                t.Start();
            }
        }

        private readonly object m_lockUPnPDetectedSetState = new object();

        public void UPnPDetected_Set_NewThread()
        {

            //  This function is called from multiple threads.
            SyriRenCultureManager.SetThreadCulture();
            try
            {
                if (G.bAppTerminating)
                {
                    return;
                }

                // The check and the claim happen under one lock, so when several threads arrive
                // only the first moves to InitInProgress; the others return while init runs or
                // once the camera is detected.
                lock (m_lockUPnPDetectedSetState)
                {
                    if ((m_UPnPState == _UPnPState.InitInProgress) || (bIsDetected_UPnP))
                    {
                        return;
                    }

                    UPnPState = _UPnPState.InitInProgress;
                }

                //Based on m_strIPAddress discern if we're on a USB NIC. Supports user change of tilde-flag.
                m_bIsOnUsbNic = GetIsOnUsbNic();

                G.CameraMgr.SetCameraDetected(m_s8CamIndex, m_bIsOnUsbNic);

                ResetVariablesForNewConnection();
                AssignDefaultUserInfo();

                if (m_strCamCtrl == null)
                {
                    m_strCamCtrl = new strCamCtrl();
                }

                // A null UDN undoes SetCameraDetected and drops straight to NotDetected without
                // starting the clear thread.
                if (DeviceUDN == null)
                {
                    G.MsgToEventLog(String.Format(System.Globalization.CultureInfo.InvariantCulture,
                                                  "Cam {0}, null UPnP DeviceUDN reference in UPnPDetected_Set_NewThread (1), /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
                    G.CameraMgr.ClearCameraDetected(m_s8CamIndex, m_bIsOnUsbNic);
                    UPnPState = _UPnPState.NotDetected;
                    return;
                }

                // Failing to read the control structure tears the connection down through
                // UPnPDetected_Clear and requests a rescan.
                if (!GetCamCtrlStructure())
                {
                    UPnPDetected_Clear();
                    WiUPnPInterface.WiRescan(4, 1000, 4000);
                    return;
                }

                // Motion detection is forced on in the local structure, whatever the camera
                // reported.
                m_strCamCtrl.bMotDetEnabled = 1;

                // From firmware 2.56, if the retained-static-IP flag is not yet set, the DHCP
                // lease for the camera MAC is looked up. Only when the leased address equals the
                // current address is the camera asked to keep it, and the flag is set in the local
                // structure only if that call succeeds.
                if (GetFwVersion() >= new System.Version(2, 56) && ((byte)m_strCamCtrl.ipFlags & (byte) strCamCtrl.IPFlags.StaticIpRetainedOnUpdate) != (byte) strCamCtrl.IPFlags.StaticIpRetainedOnUpdate) {
                    string ipAddr;
                    if (CCamMaint.DhcpGetIpFromLeaseTable(m_strMacAddress_Camera, out ipAddr)) {
                        if (string.Compare(ipAddr, strIPAddress) == 0) {
                            bool can_change = WiUPnPInterface.WiUPnPCPSetIpAddress(DeviceUDN, ipAddr);
                            if (can_change) {
                                m_strCamCtrl.ipFlags |= strCamCtrl.IPFlags.StaticIpRetainedOnUpdate;
                            }
                        }
                    }
                }

                if (!DetermineCameraDataPort()) {
                    UPnPDetected_Clear();
                    WiUPnPInterface.WiRescan(4, 1000, 4000);
                    return;
                }

                if (m_strCamCtrl.u8Version < 2)
                {
#region camInfo1
                    // For structure versions below 2, flip, mirror and motion LED are each read
                    // with a separate UPnP call; each defaults to 0 and becomes 1 only on a
                    // successful, nonzero reply.
                    lock (m_lockUPnP_BoolProperty)
                    {
                        //  Image Flip
                        m_strCamCtrl.bImageFlip = 0;
                        int u32ImageFlip = 0;

                        if (null != DeviceUDN)
                        {
                            bool bResult_UPnP_SendAction = WiUPnPInterface.WiUPnPCPGetImageFlip(DeviceUDN, out u32ImageFlip);
                            if (bResult_UPnP_SendAction && (u32ImageFlip != 0))
                            {
                                m_strCamCtrl.bImageFlip = 1;
                            }
                        }

                        //  Image Mirror
                        m_strCamCtrl.bImageMirror = 0;
                        int u32ImageMirror = 0;
                        if (null != DeviceUDN)
                        {
                            bool bResult_UPnP_SendAction = WiUPnPInterface.WiUPnPCPGetImageMirror(DeviceUDN, out u32ImageMirror);
                            if (bResult_UPnP_SendAction && (u32ImageMirror != 0))
                            {
                                m_strCamCtrl.bImageMirror = 1;
                            }
                        }

                        //  Motion LED
                        m_strCamCtrl.bEnableMotionLED = 0;
                        int u32EnableMotionLED = 0;
                        if (null != DeviceUDN)
                        {
                            bool bResult_UPnP_SendAction =
                                WiUPnPInterface.WiUPnPCPGetMoDetLed(DeviceUDN, out u32EnableMotionLED);
                            if (bResult_UPnP_SendAction && (u32EnableMotionLED != 0))
                            {
                                m_strCamCtrl.bEnableMotionLED = 1;
                            }
                        }
                    }

#endregion
                }

                FirmwareDeviceType deviceType = DeviceType; //local copy minimizes locking overhead for device type
                if ((deviceType == FirmwareDeviceType.SyriRenStandardCamera) || 
                    (deviceType == FirmwareDeviceType.SyriRenStandardPoECamera))
                {
                    if (GetFwVersion() >= new System.Version(1, 54))
                    {
                        // Only standard cameras on firmware 1.54 or later are asked. Status LEDs
                        // default to enabled and stay enabled when the query fails.
                        lock (m_lockUPnP_BoolProperty)
                        {
                            int ledval = 1;
                            m_bEnableStatusLEDs = true;
                            if (null != DeviceUDN)
                            {
                                bool bResult_UPnP_SendAction =
                                    WiUPnPInterface.WiUPnPCPGetLedsEnable(DeviceUDN, out ledval);
                                if (bResult_UPnP_SendAction)
                                {
                                    m_bEnableStatusLEDs = ledval != 0;
                                }
                            }
                        }
                    }
                }

                if ((deviceType == FirmwareDeviceType.SyriRenDayNightCamera) || (deviceType == FirmwareDeviceType.SyriRenDayNightPoECamera))
                {
                    // Auto is assigned first, so a failed query or an undeclared value leaves Auto
                    // in place.
                    IlluminationMode = Illumination.Auto;
                    int illuminationMode;
                    if (WiUPnPInterface.WiUPnPCPGetDayNightMode(DeviceUDN, out illuminationMode))
                    {
                        //validate the value from camera
                        if (Enum.IsDefined(typeof (Illumination), illuminationMode))
                        {
                            IlluminationMode = (Illumination) illuminationMode;
                        }
                    }
                }

                // default to full resolution/size
                m_ptzPosition = new Rectangle(Point.Empty, C.Res_VGA_640_480);
                // Both zoom limits start at the same size, so SetPtzPosition accepts only that
                // size unless the range query below succeeds.
                m_ptzZoomOutMaxSize = C.Res_VGA_640_480;
                m_ptzZoomInMaxSize = C.Res_VGA_640_480;
                if (GetFwVersion() >= MinimumFirmwareForPtzControl)
                {
                    int x, y, w, h;
                    // The position event fires only when the camera's rectangle differs from the
                    // default just assigned. The range is read separately, and a failed read keeps
                    // the defaults.
                    if (WiUPnPInterface.WiUPnPCPGetPtzPosition(DeviceUDN, out x, out y, out w, out h))
                    {
                        Rectangle b = new Rectangle(x, y, w, h);
                        if (m_ptzPosition != b)
                        {
                            var old = m_ptzPosition;
                            m_ptzPosition = b;
                            EventHelper.FireEventAsync(OnCameraPtzPositionChanged, this, new PtzPositionEventArgs(old, b), G.EvrotecEventLog);
                        }
                    }

                    int outW, outH, inW, inH;
                    if (WiUPnPInterface.WiUPnPCPGetPtzZoomRange(DeviceUDN, out outW, out outH, out inW, out inH))
                    {
                        m_ptzZoomOutMaxSize = new Size(outW, outH);
                        m_ptzZoomInMaxSize = new Size(inW, inH);
                    }
                }

                // An invalid IP rejects the camera outright, without a rescan.
                if (!G.IsValidIP(m_strIPAddress))
                {
                    string gripe = String.Format(CultureInfo.InvariantCulture,
                                                 "Cam {0}, IP address of '{1}' not valid, camera rejected, /H{2}", m_s8CameraNumber, m_strIPAddress, m_s8CamIndex);
                    G.MsgToEventLog(gripe, true);
                    UPnPDetected_Clear();
                    return;
                }

                m_bFirmwareRevOK = true;

                if (DeviceUDN == null)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in UPnPDetected_Set_NewThread (2), /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
                    return;
                }
                // A clock failure is handled like a lost camera: clear, then rescan.
                if (!SetClockInCamera())
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, failure to set clock in camera, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
                    UPnPDetected_Clear();
                    WiUPnPInterface.WiRescan(4, 1000, 4000);
                    return;
                }

                // -1 leaves no zone selected. A full-screen zone is added only on the first
                // discovery by this instance; a later discovery that finds no zones keeps none.
                GetMotDetRects();
                m_s8SelectedMotDetID = -1;
                if ((m_s8NumMotDetRects == 0) && m_bFirstTimeDiscovery)
                {
                    G.EvrotecEventLog.Write(LogLevel.Error, String.Format(CultureInfo.InvariantCulture,
                                                                        "Cam {0}, camera had no motion zones upon initial discovery - adding full-screen motion zone, /H{1}", m_s8CameraNumber, m_s8CamIndex));
                    MD_SetFullScreenRect();
                }

                // The handle gets its address, port, name and MAC before the state change, so it
                // is configured by the time the discovery event is raised.
                CDxCam.SetHandleIPAddress  (m_s8CamIndex, m_strIPAddress, m_u32DataPort);
                CDxCam.SetCameraNameAndMAC(m_s8CamIndex, m_strAssignedName, m_strMacAddress_Camera);
                UPnPState = _UPnPState.DetectedAndReady;

                if (G.MainForm.DvssMode == DvssModes.LiveView)
                {
                    G.WindowMgr.PickBestWindowLayoutForNumberOfCameras();
                    G.WindowMgr.ComputeWindowAssignmentsForActiveLayout();
                }

                if (!G.bAppTerminating)
                {
                    if (G.SetupControls != null)
                    {
                        G.SetupControls.CamButton_UpdateToolTip(this);
                        G.SetupControls.Repaint();
                    }
                }

                if (!G.bFirmwareUpdateTortureTest)
                {
                    //  Check for Firmware updates
                    System.Version fwVersionInCamera = GetFwVersion();
                    // The newest update file is looked up by device type; a null entry, or
                    // firmware already at or above that version, skips queuing the camera.
                    FirmwareUpdateFile fwUpdateFile = G.FirmwareUpdateCheck.LatestFirmwareUpdateFiles[deviceType];

                    if ((fwUpdateFile != null) && (fwVersionInCamera < fwUpdateFile.firmwareVersion))
                    {
                        String fwUpdateMessage = String.Format(CultureInfo.InvariantCulture,
                                                               "Cam {0}, has firmware version {1}.  Firmware version {2} is available.",
                                                               s8CameraNumber, fwVersionInCamera,
                                                               fwUpdateFile.firmwareVersion);

                        G.MsgToEventLog(fwUpdateMessage, false);
                        G.FirmwareUpdateCheck.AddCameraForFirmwareUpdate(this);
                    }
                }
                if (null != DeviceUDN)
                {
                    // A failed call stores UPNP_ERROR and a null reply stores an empty string; the
                    // result is then upper-cased.
                    string strMAC_STA;
                    bool bResult_UPnP_SendAction = WiUPnPInterface.WiUPnPCPGetPSMacAddress(DeviceUDN, out strMAC_STA);
                    if (!bResult_UPnP_SendAction)
                    {
                        strMAC_STA = String.Format(CultureInfo.InvariantCulture, "UPNP_ERROR");
                    }
                    else if (null == strMAC_STA)
                    {
                        strMAC_STA = string.Empty;
                    }

                    m_strMacAddress_Intellon = strMAC_STA.ToUpper(CultureInfo.InvariantCulture);
                }

                // The restore flag is cleared only on success, so a failed restore is tried again
                // at the next discovery.
                if (m_bRestoreUserSettingsNextDiscovery)
                {
                    if (RestoreUserSettings())
                    {
                        m_bRestoreUserSettingsNextDiscovery = false;
                    }
                }
                
                // The stream starts if live is enabled or the first-run wizard is active.
                // Otherwise the state drops to DetectedButDisabled, which starts the heartbeat
                // thread through the setter.
                bool contacted_for_user_agreement = G.MainForm.bFirstRunWizardActive;
                if (bEnabled_Live || contacted_for_user_agreement)
                {
					StartVideoStream();
                }
                else
                {
                    UPnPState = _UPnPState.DetectedButDisabled;
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, manually disabled, communication not started, /H{1}", m_s8CameraNumber, m_s8CamIndex), false);
                }

                string strNoPL = "";
                if (!bHasPlMac)
                {
                    strNoPL = String.Format(CultureInfo.InvariantCulture, "(assuming PoE), ");
                }

                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, AddSink complete, IP {1}, MAC {2}, PL {3}, FW {4}, \"{5}\", {6}/H{7}", m_s8CameraNumber,
                                              m_strIPAddress, m_strMacAddress_Camera, m_strMacAddress_Intellon, strFirmwareVersion, strAssignedName, strNoPL, m_s8CamIndex), false);

                // register camera with firmware management
                if (GetFwVersion() >= new System.Version(1, 87))
                {
                    CCamMaint.StartFirmwareLog(m_strMacAddress_Camera, m_strIPAddress);
                }

                UpdateRecordState();
                // Cleared only when setup reaches the end, so an earlier exit leaves the
                // first-discovery zone rule in force for the next attempt.
                m_bFirstTimeDiscovery = false;
            }
            catch (Exception e)
            {
                // Any exception during setup is logged and tears the camera down through
                // UPnPDetected_Clear.
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, exception in {1}, {2}, /H{3}", m_s8CameraNumber,
                                              MethodBase.GetCurrentMethod().Name, e, m_s8CamIndex), true);
                UPnPDetected_Clear();
            }
        }

        /// <summary>
        /// Chooses the header version from firmware: below 1.26 it is 1 and nothing is sent; from
        /// 1.26 to below 2.8 it is 2 (1.50 gives 2); 2.8 and later give 3. If the desired version
        /// equals the stored one, it returns true without a call. Otherwise the field is updated
        /// before the send, so it holds the desired value even when the send fails or the UDN is
        /// null and false is returned.
        /// </summary>
        private bool SetFrameHeaderVersion()
        {
            byte desired = 1;
            Version fwVersion = GetFwVersion();

            if (fwVersion < new System.Version(1, 26))
            {
                m_u8FrameHeaderVersion = 1;
                return true;
            }

            if (fwVersion < new System.Version(2, 8))
            {
                desired = 2;
            }
            else
            {
                desired = 3;
            }

            if (desired == m_u8FrameHeaderVersion)
            {
                return true;
            }

            m_u8FrameHeaderVersion = desired;
            bool success = false;
            if (null != DeviceUDN)
            {
                success = WiUPnPInterface.WiUPnPCPSetHeaderVersion(DeviceUDN, m_u8FrameHeaderVersion);
            }
            return success;
        }

        public void StartVideoStream()
        {
            // The change handler is attached before InitGraph_Base is called. If the header
            // version cannot be set, no graph is started.
            SyriRenCultureManager.SetThreadCulture();
            if (SetFrameHeaderVersion())
            {
                WLSF_DBPL_Changed += CCamera_WLSF_DBPL_Changed;
                CDxCam.InitGraph_Base(m_s8CamIndex, m_u8FrameHeaderVersion, G.MainForm.m_RecordingQueueDepth);
            }
        }

        private bool bLiveGraphShouldBeActive {
            get {
                // True only when live is enabled, WLSF_DBPL is active, the video area is visible
                // and the main form is in LiveView.
                return (bEnabled_Live && bWLSF_DBPL_Active && G.WindowMgr.IsVideoWindowAreaVisible  && G.MainForm.DvssMode == DvssModes.LiveView);
            }
        }

        private void CCamera_WLSF_DBPL_Changed(object sender, EventArgs e)
        {
            // One-shot: the handler detaches itself first, so each StartVideoStream call gets at
            // most one reaction. The live graph restarts only when bLiveGraphShouldBeActive holds;
            // otherwise the reason is logged.
            WLSF_DBPL_Changed -= CCamera_WLSF_DBPL_Changed;
            if (m_bWLSF_DBPL_Active)
            {
                if (bLiveGraphShouldBeActive)
                {
                    ReleaseAndInit(false, true, false);             //  This call probably unnecesary
                }
                else
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, live graph not started, enabled={1}, temp disable={2}, video window area visible={3}, live view={4}",
                                                  s8CameraNumber, bEnabled_Live, m_bEnabled_Live_TempDisable, G.WindowMgr.IsVideoWindowAreaVisible, G.MainForm.DvssMode == DvssModes.LiveView), false);
                }
            }
            else
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, live graph not started because m_bWLSF_DBPL_Active was false", s8CameraNumber), false);
            }
        }

        /// <summary>
        /// Runs StartVideoStream on a background thread, which does not keep the process alive.
        /// </summary>
        public void StartVideoStream_Async()
        {
            Thread t;
            t = new System.Threading.Thread(StartVideoStream);
            t.Name = String.Format(CultureInfo.InvariantCulture, "Cam {0}, StartVideoStream", m_s8CameraNumber);
            t.IsBackground = true;
            lock (G.Lock_ThreadCreation)
            {
                t.Start();
            }
        }

        public void UPnPDetected_Clear()
        {
            // When already NotDetected, ClearComplete is raised synchronously on the caller's
            // thread so waiters are still released; otherwise the worker raises it asynchronously.
            // The state moves to CancelInProgress before the worker starts.
            if (m_UPnPState == _UPnPState.NotDetected)
            {
                if (this.OnUPnPDetected_ClearComplete != null)
                {
                    OnUPnPDetected_ClearComplete(this, EventArgs.Empty); //ensure this event is triggered
                }
                return;
            }

            UPnPState = _UPnPState.CancelInProgress;
            m_Timer_CameraStreamingInactivity.Stop();
            

            Thread t;
            t = new System.Threading.Thread(UPnPDetected_Clear_NewThread);
            t.Name = String.Format(CultureInfo.InvariantCulture, "Cam {0}, UPnPDetected_Clear_NewThread", m_s8CameraNumber);
            lock (G.Lock_ThreadCreation)
            {
                t.Start();
            }
        }

        public event EventHandler OnUPnPDetected_ClearComplete;


        private void UPnPDetected_Clear_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();
            try
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, UPnPDetected_Clear_NewThread starting, /H{1}", m_s8CameraNumber, m_s8CamIndex), false);

                // 0 matches no valid version, so the next SetFrameHeaderVersion on firmware 1.26
                // or later sends the header again.
                m_u8FrameHeaderVersion = 0;
                // The filter is aborted before the graphs are released.
                CDxCam.AbortFilter(m_s8CamIndex);

                ReleaseAndInit(true, true, true);
                // unregister camera from firmware management
                if (GetFwVersion() >= new System.Version(1, 87))
                {
                    CCamMaint.StopFirmwareLog(m_strMacAddress_Camera, m_strIPAddress);
                }
                G.CameraMgr.ClearCameraDetected(m_s8CamIndex, m_bIsOnUsbNic);
                ResetVariablesForNewConnection();
                CDxCam.Overlay_ClearAllMotionZones(m_s8CamIndex);

                this.UPnPState = _UPnPState.NotDetected;

                if (null != DeviceUDN)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, Remove Device called for {1} (caller {2})", m_s8CameraNumber, strIPAddress, "UPnPDetected_Clear_NewThread"), false);
                    // The UDN is cleared before the remove calls, so code that checks DeviceUDN
                    // sees null while removal is under way.
                    string udn = DeviceUDN;
                    DeviceUDN = null;
                    WiUPnPInterface.WiUPnPCPRemoveDevice(udn);
                    WiUPnPInterface.WiClearDeviceInUPnPPool(udn);
                }

                if (!G.bAppTerminating)
                {
                    G.WindowMgr.ComputeWindowAssignmentsForActiveLayout();
                    G.MainForm.Invalidate();
                    if (G.SetupControls != null)
                    {
                        G.SetupControls.CamButton_UpdateToolTip(this);
                    }
                }

                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, removed from UPnP, /H{1}", m_s8CameraNumber, m_s8CamIndex), false);
            }
            catch (Exception e)
            {
                G.MsgToEventLog(
                    String.Format(CultureInfo.InvariantCulture,
                                  "Cam {0}, unexpected exception in UPnPDetected_Clear_NewThread, {1}",
                                  s8CameraNumber, e.Message), true);
            }
            finally
            {
                // In the finally block, so ClearComplete is raised even after an exception.
                EventHelper.FireEventAsync(OnUPnPDetected_ClearComplete, this, EventArgs.Empty, G.EvrotecEventLog);
            }
        }

        /// <summary>
        /// Puts the camera in standby through UPnP, then clears it whether or not that call
        /// succeeded; the UPnP call's result is returned.
        /// </summary>
        public bool IssueFirmwareResetToCamera()
        {
            if (DeviceUDN == null)
            {
                G.MsgToEventLog(
                    String.Format(
                        System.Globalization.CultureInfo.InvariantCulture,
                        "Cam {0}, null UPnP DeviceUDN reference in IssueFirmwareResetToCamera, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);

                return false;
            }

            bool bResult = false;
            if (DeviceUDN != null)
            {
                bResult = WiUPnPInterface.WiUPnPCPSetCameraStandbyModeEnabled(DeviceUDN, (Int32) 1);
            }
            UPnPDetected_Clear();
            return bResult;
        }

        #endregion UPnP

        #region CLOCK

        /// <summary>
        /// Unpacks the date word (year offset from 2004 from bit 9, month from bit 5, day in the
        /// low bits) and the time word (hour from bit 22, minute from 16, second from 10,
        /// milliseconds below), using masks held elsewhere. Out-of-range fields make the DateTime
        /// constructor throw; the error is logged, dt is set to the current time and false is
        /// returned.
        /// </summary>
        private bool GetDateTimeFromCamCtrlStruct(out DateTime dt)
        {
            int nYear = (m_strCamCtrl.u16CameraDate & m_u16YearMask) >> 9;
            int nMonth = (m_strCamCtrl.u16CameraDate & m_u16MonthMask) >> 5;
            int nDay = (m_strCamCtrl.u16CameraDate & m_u16DayMask);

            int nHour = (int) (m_strCamCtrl.u32CameraTime & m_u32HourMask) >> 22;
            int nMinute = (int) (m_strCamCtrl.u32CameraTime & m_u32MinMask) >> 16;
            int nSecond = (int) (m_strCamCtrl.u32CameraTime & m_u32SecMask) >> 10;
            int nMillisecond = (int) (m_strCamCtrl.u32CameraTime & m_u32MSecMask);

            nYear += 2004;
            try
            {
                dt = new DateTime(nYear, nMonth, nDay, nHour, nMinute, nSecond, nMillisecond);
                return true;
            }
            catch (Exception e)
            {
                G.MsgToEventLog(
                    String.Format(CultureInfo.InvariantCulture, "Exception in {0}, {1}", MethodBase.GetCurrentMethod().Name, e), true);
                dt = DateTime.Now;
                return false;
            }
        }

        /// <summary>
        /// Inverse of GetDateTimeFromCamCtrlStruct. For 2010-03-15 13:45:30.250, the date is
        /// (6&lt;&lt;9)|(3&lt;&lt;5)|15 = 3183 and the time is 54525952 + 2949120 + 30720 + 250 =
        /// 57506042. Year offsets 0 to 127 fit in the 16-bit date word.
        /// </summary>
        private void SetDateTimeInCamCtrlStruct(DateTime dt)
        {
            m_strCamCtrl.u16CameraDate = 0;
            m_strCamCtrl.u16CameraDate |= (UInt16) ((dt.Year - 2004) << 9);
            m_strCamCtrl.u16CameraDate |= (UInt16) ((dt.Month) << 5);
            m_strCamCtrl.u16CameraDate |= (UInt16) ((dt.Day));

            m_strCamCtrl.u32CameraTime = 0;
            m_strCamCtrl.u32CameraTime |= (UInt32) (dt.Hour << 22);
            m_strCamCtrl.u32CameraTime |= (UInt32) (dt.Minute << 16);
            m_strCamCtrl.u32CameraTime |= (UInt32) (dt.Second << 10);
            m_strCamCtrl.u32CameraTime |= (UInt32) (dt.Millisecond);
        }

        #endregion CLOCK

        #region CONTROL

        #region CAMCTRL

        public bool SetCamCtrlStructure(strCamCtrl s, bool needToRestartGraph)
        {
            // With a restart, both waiting flags are raised and one-shot handlers attached before
            // ReleaseAndInit. The structure is then sent at once through the single-argument
            // overload, without waiting for the graphs, and that overload's result is returned.
            if (needToRestartGraph)
            {
                m_bWaiting_Base = true;
                m_bWaiting_Live = true;
                m_bRestarted = false;
                OnReleaseAndInitBaseComplete += GraphReleaseComplete_Base;
                OnReleaseAndInitLiveComplete += GraphReleaseComplete_Live;
                ReleaseAndInit(true, true, false);
            }
            bool success = SetCamCtrlStructure(s);

            return success;
        }

        /// <summary>
        /// Each completion handler detaches itself, clears its own waiting flag and calls
        /// CheckForRestart, so that check runs after each graph finishes, with the flag for the
        /// graph just finished already cleared.
        /// </summary>
        private void GraphReleaseComplete_Base(object sender, EventArgs e)
        {
            OnReleaseAndInitBaseComplete -= GraphReleaseComplete_Base;
            G.MsgToEventLog(
                String.Format(CultureInfo.InvariantCulture, "Cam {0}, GraphReleaseComplete_Base called, /H{1}", this.s8CameraNumber, s8Index), false);
            m_bWaiting_Base = false;
            CheckForRestart();
        }

        private void GraphReleaseComplete_Live(object sender, EventArgs e)
        {
            OnReleaseAndInitLiveComplete -= GraphReleaseComplete_Live;
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Cam {0}, GraphReleaseComplete_Live called, /H{1}", this.s8CameraNumber, s8Index), false);
            m_bWaiting_Live = false;
            CheckForRestart();
        }

        #endregion CAMCTRL

        #endregion CONTROL
        #endregion VARIABLES

    }

}

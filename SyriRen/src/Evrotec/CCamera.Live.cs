using System;
using System.Drawing;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Threading;
using System.Timers;
using SyriRen.Logging;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.Utilities;
using ICSharpCode.SharpZipLib.Zip;

namespace SyriRen.Evrotec
{
	public partial class CCamera
	{
		public bool bEnabled_Live { get { return (m_bEnabled_Live_User && !m_bEnabled_Live_TempDisable); }
																 set
																 {
																	 if (m_bEnabled_Live_User != value)
																	 {
																		 if (value) G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, setting bEnabled_Live = true, /H{1}", m_s8CameraNumber, m_s8CamIndex), false); else G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, setting bEnabled_Live = false, /H{1}", m_s8CameraNumber, m_s8CamIndex), false);
																		 m_bEnabled_Live_User = value;
																		 HandleChangeOfState_EnabledLive();
																	 }
																 }
		}

		private void HandleChangeOfState_EnabledLive()
		{
			ResetVariablesForNewConnection();

			if (!bEnabled_Live)
			{
				//  Camera has just been administratively turned off

				//	Set device state as necessary...
				//  Disable UI
				if (UPnPState == _UPnPState.DetectedAndReady)
				{
					UPnPState = _UPnPState.DetectedButDisabled;
				}

				// release live graph only!
				ReleaseAndInit(true, true, false);
				bStreamingActive = false;
			}
			else
			{
				//	Set device state as necessary...
				//  Enable UI
				if (UPnPState == _UPnPState.DetectedButDisabled)
				{
					UPnPState = _UPnPState.DetectedAndReady;
				}

				if (m_UPnPState == _UPnPState.DetectedAndReady && !G.SetupControls.bRemoveAndRediscoverInProgress)
				{
					//  Attach to the camera and initiate a video stream...
					ReleaseAndInit(false, true, true);
					StartVideoStream_Async();
				}
			}

			// If the camera is to remain disabled, we need a heartbeat thread to keep the UPnP connection alive, even though 
			//  we are no longer streaming.

			if (UPnPState == _UPnPState.DetectedButDisabled)
			{
				if (m_Thread_KeepAlive == null)
				{
					m_Thread_KeepAlive = new Thread(new ThreadStart(CameraHeartbeatThread));
					m_Thread_KeepAlive.Name = string.Format(CultureInfo.InvariantCulture, "Cam {0} CameraHeartbeatThread", m_s8CameraNumber);
					lock (G.Lock_ThreadCreation)
					{
						m_Thread_KeepAlive.Start();
					}
				}
			}
			if (m_Thread_KeepAlive != null)
			{
				CameraHeartbeatModeWakeupEvent.Set();
			}

			EventHelper.FireEventAsync<CameraEnabledLiveChangedEvent, CameraEventArgs>(OnCameraEnabledLiveChanged, this, null, G.EvrotecEventLog);
		}

		private void CameraHeartbeatThread()
		{
			WaitHandle[] whCamHeartbeat = new WaitHandle[] { G.EvrotecTerminatingEvent, CameraHeartbeatModeWakeupEvent };

			SyriRenCultureManager.SetThreadCulture();
			while (UPnPState == _UPnPState.DetectedButDisabled && !G.bAppTerminating)
			{
				// Ensure this thread executes periodically -- once every 10 seconds...
				WaitHandle.WaitAny(whCamHeartbeat, 10000);	//... or when it is asked to wake up and abort, when G.EvrotecTerminatingEvent is signaled
				CameraHeartbeatModeWakeupEvent.Reset();

				if (UPnPState == _UPnPState.DetectedButDisabled)
				{
					short FWMajor = 0;

					// Make a periodic request of the camera so its keep-alive timer gets reset.
					WiUPnPInterface.WiUPnPCPGetFirmwareRevMajor(DeviceUDN, out FWMajor);
				}
			}
			G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, heartbeat thread exiting, /H{1}", m_s8CameraNumber, m_s8CamIndex), false);
			m_Thread_KeepAlive = null;
		}
		
		private void ResetVariablesForNewConnection()
		{
			m_u32FrameCount_Prev						= 0;
			m_bCameraReportingMotion					= false;
			m_bCurrentRecordingIsDueToMotionEvent		= false;
		}

		public void ClearWindowDisplayIdleSecs()
		{
			m_s8WindowDisplayIdleSecs = 0;
		}

		public Int32 s32DisabledCamFailedResponseCount	{ get { return m_s32DisabledCamFailedResponseCount; }
			set
			{
				if (m_s32DisabledCamFailedResponseCount != value)
				{
					m_s32DisabledCamFailedResponseCount = value;

					if (m_s32DisabledCamFailedResponseCount == 0)
					{
						G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, resetting disabled camera keep-alive failure count, /H{1}", m_s8CameraNumber, m_s8CamIndex), false);
					}
					else if (m_s32DisabledCamFailedResponseCount < 2)
					{
						G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, disabled camera UPnP keep-alive test, failure #{1}, will try again..., /H{2}", m_s8CameraNumber, m_s32DisabledCamFailedResponseCount, m_s8CamIndex), true);
					}
					else
					{
						G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, disabled camera UPnP keep-alive test, failure #{1}, try ping... /H{2}", m_s8CameraNumber, m_s32DisabledCamFailedResponseCount, m_s8CamIndex), true);
						if (bCanPingCamera)
						{
							G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, ping succeeded. /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
						}
						else
						{
							G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, no ping response, booting camera... /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
							this.UPnPDetected_Clear();
						}
						m_s32DisabledCamFailedResponseCount = 0;
					}
				}
			}
		}
		
		//------------------------------------------ GetCamDebugInfo ------------------------------
		//
		private void GetCamDebugInfo()
		{	// Retrieve all the settables from the camera, so we can have more context
			// under certain failure conditions.
			
			bool bGetDebugSettables = false;

			int s32NumMetadataSettables = -1;
			int s32NumUserSettables = 0;
			if (bGetDebugSettables)
			{
				WiUPnPInterface.WiUPnPCPGetQueLength(DeviceUDN, out s32NumMetadataSettables);
			
				if (DeviceUDN != null && GetFwVersion() >= new Version(1, 29))
				{
					int BleedingFrames = 0;
					int BattPoorLevel = 0;
					int BattLowLevel = 5000;
					int BattChargeHys = 2;
					int BattLevelHys = 15;
					int LowHighDelta = 5;
					int AutoSelectTime = 10;
					int MinWiFiRate = 100;
					int MaxWiFiRate = 1200;
					int WiFiNegotEnable = 50;
					int EventTriggerHoldOff = 50;
					int DfltMovTestFrames = 0;
					int HiDynRangeMask = 0;
					int PasswordLock = 0;
					WiUPnPInterface.WiUPnPCPGetLoadMgmtValues(DeviceUDN, out BleedingFrames, out BattPoorLevel, out BattLowLevel,
						out BattChargeHys, out BattLevelHys, out LowHighDelta, out AutoSelectTime, out MinWiFiRate, out MaxWiFiRate, out WiFiNegotEnable,
						out EventTriggerHoldOff, out DfltMovTestFrames, out HiDynRangeMask, out s32NumUserSettables, out PasswordLock);
				}
			}
		}

		public bool bStreamingActive
		{
			get
			{
				return m_bStreamingActive;
			}
			set
			{
				if (m_bStreamingActive != value)
				{
					m_bStreamingActive = value;
					EventHelper.FireEventAsync<CameraStreamingStatusChangedEvent, CameraEventArgs>(OnCameraStreamingStatusChanged, this, null, G.EvrotecEventLog);

					if (!m_bStreamingActive && this.bEnabled_Live && !CFirmwareUpdateCheck.bUpdateInProgress)
					{
						this.m_Timer_CameraStreamingInactivity.Start();
					}
					else
					{
						this.m_Timer_CameraStreamingInactivity.Stop();
					}

					UpdateRecordState();
				}
			}
		}

		private void m_Timer_CameraStreamingInactivity_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			SyriRenCultureManager.SetThreadCulture();
			if (!m_bStreamingActive && m_UPnPState != _UPnPState.NotDetected && bEnabled_Live && !G.MainForm.bBandwidthTestActive)
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, inactivity timer elapsed, booting camera, /H{1}", m_s8CameraNumber, m_s8CamIndex), false);
				this.UPnPDetected_Clear();
				WiUPnPInterface.WiRescan(4, 1000, 4000);
			}
		}




		public bool bGraphActive_Base
		{
			get
			{
				return m_bGraphActive_Base;
			}
		}

        public event EventHandler WLSF_DBPL_Changed;
		public bool bWLSF_DBPL_Active
		{
			get
			{
				return m_bWLSF_DBPL_Active;
			}
			set
			{
				if (m_bWLSF_DBPL_Active != value)
				{
					m_bWLSF_DBPL_Active = value;
					EventHelper.FireEventAsync(WLSF_DBPL_Changed, this, EventArgs.Empty, G.EvrotecEventLog);

					if (value)
					{
						// Exercise code that sets m_bRecordingActive...
						Thread t = new Thread(UpdateRecordState);
						t.Name = string.Format(CultureInfo.InvariantCulture, "Cam {0}, UpdateRecordState", this.s8CameraNumber);
						lock (G.Lock_ThreadCreation)
						{
							t.Start();
						}
					}
				}
			}
		}

		public bool bGraphActive_Record
		{
			get
			{
				return m_bGraphActive_Record;
			}
		}

		public TextAlign OverlayTextAlign
		{
			get
			{
				return m_OverlayTextAlign;
			}
			set
			{
				if (m_OverlayTextAlign != value)
				{
					m_OverlayTextAlign = value;
					EventHelper.FireEventAsync<CameraOverlayTextAlignmentChangedEvent, CameraEventArgs>(OnCameraOverlayTextAlignmentChanged, this, null, G.EvrotecEventLog);
				}
			}
		}
		public Color OverlayTextColor
		{
			get
			{
				return m_OverlayTextColor;
			}
			set
			{ 
				m_OverlayTextColor = value;
				OverlayTextColor_0BGR = G.ConvertColorToBgr(m_OverlayTextColor);
			}
		}
        public int OverlayTextColor_0BGR
		{
			get
			{
				return m_s32OverlayTextColor_0BGR;
			}
			set
			{
				if (m_s32OverlayTextColor_0BGR != value)
				{
					m_s32OverlayTextColor_0BGR = value;
					EventHelper.FireEventAsync<CameraOverlayTextColorChangedEvent, CameraEventArgs>(OnCameraOverlayTextColorChanged, this, null, G.EvrotecEventLog);
				}
			}
		}
		public string strCamNameNotNullOrEmpty
		{
			get
			{
				if (!string.IsNullOrEmpty(m_strAssignedName))
					return m_strAssignedName;
				else 
					return strGenericName;
			}
		}

		public string strGenericName
		{
			get
			{
				if (m_s8CameraNumber >= 0)
				{	// return a default value..."Camera 0" etc.
					return string.Format(CultureInfo.CurrentCulture, Resources.LongCameraNameFromCameraNumber, m_s8CameraNumber);
				}
				return Resources.UnknownCameraName;
			}
		}

		public string strAssignedName {	get { return m_strAssignedName; }
			set
			{
				if (m_strAssignedName != value)
				{
					if (value.Length <= (UInt32)C.s8MaxLenCameraName)
					{
						m_strAssignedName = value;
					}
					else
					{	// Force the new name to fit the display...
						G.MainForm.ShowModalMessageBox(string.Format(CultureInfo.CurrentCulture, Resources.Camera_MaximumLengthIs0CharactersPleaseEnterAShorterDescription_Format, (Int32)C.s8MaxLenCameraName));
						m_strAssignedName = value.Substring(0,(Int32)C.s8MaxLenCameraName);
					}

					if (m_s8CamIndex >= 0)
					{
						CDxCam.SetCameraNameAndMAC(m_s8CamIndex, m_strAssignedName, m_strMacAddress_Camera);
					}

					EventHelper.FireEventAsync<CameraNameChangedEvent, CameraEventArgs>(OnCameraNameChanged, this, null, G.EvrotecEventLog);
				}
			}
		}
		public string strIPAddress { get { return m_strIPAddress; } set { m_strIPAddress = value; } }
		public UInt32 u32DataPort {	get { return m_u32DataPort; } private set { m_u32DataPort = value; } }
		public string DeviceUDN {	get { return m_DeviceUDN; } set { m_DeviceUDN = value; } }
		public string DeviceFriendlyName { get { return FirmwareDeviceTypeUtil.DeviceTypeFriendlyName(DeviceType); } }
		public UInt16 u16MostRecentVGABitRate {	get { return m_u16MostRecentVGABitRate; }
			set
			{
				if (m_u16MostRecentVGABitRate != value)
				{
					m_u16MostRecentVGABitRate = value;
				}
			}
		}
		public UInt16 u16MostRecentQVGABitRate {	get { return m_u16MostRecentQVGABitRate; }
			set
			{
				if (m_u16MostRecentQVGABitRate!= value)
				{
					m_u16MostRecentQVGABitRate = value;
				}
			}
		}

		public void AssignDefaultUserInfo()
		{
			SByte s8AssignedNumber = -1;

			// If this camera is without a number, acquire the next available one...
			if (!bHasValidCameraNumber)
			{
				s8AssignedNumber = G.CameraMgr.GetNextAvailableCameraNumber();
				if (s8AssignedNumber > 0)
				{
					G.CameraMgr.SetCameraNumber(this, s8AssignedNumber);
				}
			}

			//  If it has no name, provide a default using its camera number...
			if (m_strAssignedName.Length == 0)
			{
				strAssignedName = G.CameraMgr.GetDefaultCameraName(m_s8CameraNumber);
			}

		}
		public string strDevicePassword
		{
			get { return m_strDevicePassword; }
			set { m_strDevicePassword = value; }
		}

		public string strDataRate
		{
			get { return m_strDataRate; }
			set { m_strDataRate = value; }
		}

		public byte FrameHeaderVersion { get { return m_u8FrameHeaderVersion; } }

		public bool bViewWanted
		{
			get
			{
				// Three things must all be TRUE to display video
				// 1...It must be running with the settings tab in "Live View" mode.
				// 2...It must be time to update...this is how the 30-second screen-saver mode gets handled.
				// 3...It must be an enabled camera.
				if (!G.WindowMgr.IsVideoWindowAreaVisible) return false;
				if (m_s8WindowDisplayIdleSecs >= C.s8IdleDisplayKillTime) return false;
				if (m_UPnPState != _UPnPState.DetectedAndReady) return false;
				if (!bEnabled_Live) return false;
				return true;
			}
		}

		//------------------------------------------ CCamera::OnDvssModeChanged -------------------------
		//
		public void OnDvssModeChanged(DvssModes NewMode)
		{
			if (bIsDeleted)
				return;

			// The app calls this function when switching between main display (live) and playback (DVSS) modes
			ReleaseAndInit(false, true, false);

			switch (NewMode)
			{
				case DvssModes.Main:			// This is live video; after releasing the graph it will be band in RestartLiveGraph()
					break;

				case DvssModes.Playback:
					Playback_TerminateSegmentPlayback();
					return;
			}

			m_Playback_LaunchGraph_WorkerThread = null;
		}

		public bool bLiveRestartInProgress		{ get { return m_bLiveRestartInProgress; } set { m_bLiveRestartInProgress = value; } }
		public Int32 LiveRestartAttemptCount	{ get { return m_LiveRestartAttemptCount; } set { m_LiveRestartAttemptCount = value; } }

		public void RestartLiveGraph(bool bForceRestart)
		{
			GraphState LiveState;

			Monitor.Enter(m_Lock_LiveRestart);
			try
			{
				if (!bForceRestart)
				{
					if (bLiveRestartInProgress)
					{
						return;
					}
					LiveState = CDxCam.GetGraphState(this.s8Index, GraphID.Live);
					if (LiveState == GraphState.GS_Building || LiveState == GraphState.GS_Running)
					{	// Do not bother...
						return;
					}
				}

				// Once we've decided to go ahead with a request for a restart, we will never allow another one to be issued until
				//  the infrastructure has built and started the graph...if they want to abort the build, they can just call ReleaseAndInit_Live(),
				//  which will allow a new call to RestartLiveGraph to process as usual from that point forward.
				bLiveRestartInProgress = true;
			}
			finally
			{
				Monitor.Exit(m_Lock_LiveRestart);
			}

			G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, starting live graph sequence", s8CameraNumber), false);
			ReleaseAndInit(false, true, false);
		}

		public void RestartLiveGraph(object o)
		{
			if (bLiveGraphShouldBeActive)
			{
				RestartLiveGraph((bool)o);
			}
		}

		public void ReleaseAndInit(bool bBase, bool bLive, bool bWaitForComplete)
		{
			lock (m_lockLiveGraph)
			{
				//  Force our metadata system into a quiescent state...
				ResetVariablesForNewConnection();

				if (bLive)
				{
					bWaitingForReleaseAndInitComplete_Live = true;
					if (bWaitForComplete)
					{
						CDxCam.ReleaseAndInit_Live(this.m_s8CamIndex);
					}
					else
					{
						Thread t = new Thread(ReleaseAndInit_Live_NewThread);
						t.Name = string.Format(CultureInfo.InvariantCulture, "Cam {0}, ReleaseAndInit_Live_NewThread", this.m_s8CameraNumber);
						lock (G.Lock_ThreadCreation)
						{
							t.Start();
						}
					}
				}
				if (bBase)
				{
					this.bWLSF_DBPL_Active = false;// Causes playback graph to be dissolved by Infrastruture...
					bWaitingForReleaseAndInitComplete_Base = true;
					if (bWaitForComplete)
					{
						CDxCam.AbortFilter(this.m_s8CamIndex);
						CDxCam.ReleaseAndInit_Base(this.m_s8CamIndex);
					}
					else
					{
						Thread t = new Thread(ReleaseAndInit_Base_NewThread);
						t.Name = string.Format(CultureInfo.InvariantCulture, "Cam {0}, ReleaseAndInit_Base_NewThread", this.m_s8CameraNumber);
						lock(G.Lock_ThreadCreation)
						{
							t.Start();
						}
					}
				}

				if (bWaitForComplete)
				{
					Int64 EndTime = DateTime.Now.Ticks + (5L * C.s64_100NS_Per_Second);
					Boolean bStillWaiting = true;
					while (bStillWaiting && DateTime.Now.Ticks < EndTime)
					{
						bStillWaiting = false;
						if (m_bWaitingForReleaseAndInitComplete_Base) bStillWaiting = true;
						if (bWaitingForReleaseAndInitComplete_Live) bStillWaiting = true;
						if (bStillWaiting) Thread.Sleep(100);
					}

					if (m_bWaitingForReleaseAndInitComplete_Base)
					{
						G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, timeout waiting for base graph to reach GS_Init, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
					}

					if (m_bWaitingForReleaseAndInitComplete_Live)
					{
						G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, timeout waiting for live graph to reach GS_Init, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
					}
				}
			}
		}

		void ReleaseAndInit_Live_NewThread()
		{
			SyriRenCultureManager.SetThreadCulture();
			CDxCam.ReleaseAndInit_Live(this.m_s8CamIndex);
		}
		void ReleaseAndInit_Base_NewThread()
		{
			SyriRenCultureManager.SetThreadCulture();
			CDxCam.AbortFilter(this.m_s8CamIndex);
			CDxCam.ReleaseAndInit_Base(this.m_s8CamIndex);
		}

		public bool bWaitingForReleaseAndInitComplete_Base
		{
			get
			{
				return m_bWaitingForReleaseAndInitComplete_Base;
			}
			set
			{
				if (m_bWaitingForReleaseAndInitComplete_Base != value)
				{
					m_bWaitingForReleaseAndInitComplete_Base = value;

					// We don't need this to be asynch
					if (value)
					{
						bRecordingActive = false;
						bStreamingActive = false;
					}
					else
					{
						// Setting this to false may result in graph initiation downstream (such as for frame header version testing),
						//  so must be sure it is not called within a lock() statement...
						EventHelper.FireEventAsync(OnReleaseAndInitBaseComplete, this, EventArgs.Empty, G.EvrotecEventLog);
					}
				}
			}
		}
		
		public bool bWaitingForReleaseAndInitComplete_Live
		{
			get
			{
				return m_bWaitingForReleaseAndInitComplete_Live;
			}
			set
			{
				if (m_bWaitingForReleaseAndInitComplete_Live != value)
				{
					m_bWaitingForReleaseAndInitComplete_Live = value;

					// So far, this is the best way we've identified to detect when a camera has become fully disabled and removed from 
					//  discovered cameras within UPnP.
					if (!m_bWaitingForReleaseAndInitComplete_Live)
					{
						// Setting this to false may result in graph initiation downstream (such as for frame header version testing),
						//  so must be sure it is not called within a lock() statement...
						EventHelper.FireEventAsync(OnReleaseAndInitLiveComplete, this, EventArgs.Empty, G.EvrotecEventLog);

						G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, ReleaseAndInit_Live complete, /H{1}", m_s8CameraNumber, m_s8CamIndex), false);

						if (bLiveGraphShouldBeActive)
						{
							//  If these are true, release and re-init has succeeded, but they were merely a decoy...this is an impromptu restart of the live graph.
							//  This response may result in a stack overflow, because CDxCam.InitGraph_Live() always results in messages into this callback...
							this.InitGraph_Live();	// We're going to be in a state where one of these could be true, notwithstanding a recent request of RestartLiveGraph, which 
							//  would fail to restart it because we had a valid UPnP connection going at the time the request was made.
						}
						else
						{
							bLiveRestartInProgress = false;	// This is really no big deal, but we're avoiding race conditions on this variable.
						}
					}
				}
			}
		}

		public bool bWaitingForReleaseAndInitComplete_Playback
		{
			get
			{
				return m_bWaitingForReleaseAndInitComplete_Playback;
			}
			set
			{
				m_bWaitingForReleaseAndInitComplete_Playback = value;	// THERE IS NO EVENT THAT GETS TRIGGERED WHEN THIS GOES FALSE...
			}
		}

		public bool WaitForCameraShutdown()
		{
			// a camera object is in shut-down if any of the following flags has been set to TRUE, indicating either
			//  1. the intent to stop using it and release the UPnP connection
			//  2. this is may be a result of a camera being power-cycled.  In this case, there is already a new UPNP connection pending.
			Boolean bOK = true;
			Int64 EndTime = DateTime.Now.Ticks + (5L * C.s64_100NS_Per_Second);
			while (bWaitingForReleaseAndInitComplete_Base && System.DateTime.Now.Ticks < EndTime)
			{
				Thread.Sleep(100);
			}

			if (bWaitingForReleaseAndInitComplete_Base)
			{
				bOK = false;
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, timeout waiting for base graph release and init to complete, /H{1}", this.s8CameraNumber, this.s8Index), true);
			}


			while (bWaitingForReleaseAndInitComplete_Live && System.DateTime.Now.Ticks < EndTime)
			{
				Thread.Sleep(100);
			}

			if (bWaitingForReleaseAndInitComplete_Live)
			{
				bOK = false;
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, timeout waiting for live graph release and init to complete, /H{1}", this.s8CameraNumber, this.s8Index), true);
			}

			while (this.UPnPState != CCamera._UPnPState.NotDetected && System.DateTime.Now.Ticks < EndTime)
			{
				Thread.Sleep(100);
			}

			if (this.UPnPState != CCamera._UPnPState.NotDetected)
			{
				bOK = false;
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, timeout waiting for UPnP not-detected state, /H{1}", this.s8CameraNumber, this.s8Index), true);
			}

			return bOK;
		}

		public void InitGraph_Live()
		{
			// Don't attempt to launch a live graph if the application is in the process of terminating.
			//  This function can be invoked from m_Timer_InitGraph_Live_Elapsed(), which can be initiated
			//  just before Dispose() is called on each camera object
			if (G.bAppTerminating)
			{
				bLiveRestartInProgress = false;
				return;
			}

			if (G.SystemEventsHandler.IsSessionLocked || !(G.SystemEventsHandler.IsSessionConsole || G.SystemEventsHandler.IsSessionRemote) || G.SystemEventsHandler.IsScreenSaverRunning)
			{
				bLiveRestartInProgress = false;
				return;
			}

			Boolean bSetHeaderVersionSuccess = true;
			Boolean bInitLiveGraphCalled = false;

			lock (m_lockLiveGraph)
			{
				if (m_UPnPState == _UPnPState.DetectedAndReady)
				{
					m_s64LiveGraphBuild_Timeout = DateTime.Now.Ticks + (Int64)(5 * C.s64_100NS_Per_Second);// After 5 seconds, give up...

					bSetHeaderVersionSuccess = SetFrameHeaderVersion();

					if (bSetHeaderVersionSuccess)
					{
						bInitLiveGraphCalled = true;
						CDxCam.InitGraph_Live(m_s8CamIndex, m_u8FrameHeaderVersion);
					}
				}
			}

			if (!bSetHeaderVersionSuccess) // not called within a lock...
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, failed to set header version to {1}, booting out camera, /H{2}", m_s8CameraNumber, m_u8FrameHeaderVersion, m_s8CamIndex), true);
				UPnPDetected_Clear();
			}

			if (!bInitLiveGraphCalled)
			{
				bLiveRestartInProgress = false;
			}
		}

		//--------------------------------------------- UpdateOverlayInfo ------------------------------
		//
		public void UpdateOverlayInfo()
		{
			UpdateOverlayInfo(true);
		}
		public void UpdateOverlayInfo(bool redraw)
		{
			//  The filter threads call this function at 10hz, but the text in the overlay image does not have
			//  to be updated that often.  NOTE: even though this is a CCamera member function, it is graph-specific,
			//  and will either update the original image in the mainform, or in the playback form.
			if (this.MyWindow != null)
			{
				this.MyWindow.UpdateOverlayInfo(redraw);
			}
		}

		//--------------------------------------------- GetToolTipInfo ---------------------------------
		//
		public string GetToolTipInfo()	// For one specific camera
		{
			string strToolTipForThisCamera;
			// Build a text string for the tooltip for this camera
			string SearchUDNString = " (S)";

			//udpated so that Search/UDN notation is removed from form based on the state of ipFlags.DHCP
			if ((GetFwVersion() >= new Version(2, 56)) && (((byte) m_strCamCtrl.ipFlags & 0x01) == 0))
			{
				SearchUDNString = string.Empty;
			}
			strToolTipForThisCamera = string.Format(CultureInfo.InvariantCulture, "MAC {0}, IP {1}{2}, FW {3}, ", strMacAddress_Camera, strIPAddress, SearchUDNString, GetFwVersion());

			// Resolution can be used to check if Detection Zone should be displayed
			if (ImageRes == C.Res_VGA_640_480)
				strToolTipForThisCamera += "VGA, ";
			else if (ImageRes == C.Res_QVGA_320_240)
				strToolTipForThisCamera += "QVGA, ";
			else if (ImageRes == C.Res_QSIF_160_120)
				strToolTipForThisCamera += "QSIF, ";

			strToolTipForThisCamera += string.Format(CultureInfo.InvariantCulture, "{0} FPS, ", u16FrameRateX10 / 10);
			strToolTipForThisCamera += string.Format(CultureInfo.InvariantCulture, "{0} kbps, ", u16TargetBitrateKbps);
			strToolTipForThisCamera += string.Format(CultureInfo.InvariantCulture, "H{0}", m_s8CamIndex);
			return strToolTipForThisCamera;
		}

		//------------------------------------------ CCamera::GetIsOnUsbNic ------------------------
		//
		private bool GetIsOnUsbNic()
		{
			string[] IPAddrBytes = null;
			string[] UsbNicIP169 = null;
			string[] UsbNicIP172 = null;
			char[] sep = { '.' };

			if (this.strIPAddress != null)
			{
				IPAddrBytes = this.strIPAddress.Split(sep);
				if (IPAddrBytes.GetLength(0) != 4)
				{
					return false;
				}
			}
			else
			{
				return false;
			}

			if (CIntellonUtils.strUsbIP172 != null)
			{
				UsbNicIP172 = CIntellonUtils.strUsbIP172.Split(sep);
				if ((UsbNicIP172.GetLength(0) == 4) && (IPAddrBytes[0] == UsbNicIP172[0]) && (IPAddrBytes[1] == UsbNicIP172[1]))
				{
					return true;
				}
			}

			if (CIntellonUtils.strUsbIP169 != null)
			{
				UsbNicIP169 = CIntellonUtils.strUsbIP169.Split(sep);
				if ((UsbNicIP169.GetLength(0) == 4) && (IPAddrBytes[0] == UsbNicIP169[0]) && (IPAddrBytes[1] == UsbNicIP169[1]))
				{
					return true;
				}
			}

			return false;
		}
	}
}

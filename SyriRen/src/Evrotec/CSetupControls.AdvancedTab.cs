/*
 * Runs the advanced, remote-viewing and storage parts of the setup form. It refreshes status
 * labels and a two-slice storage pie chart, opens the wizard, password, startup, language,
 * firmware, diagnostics and system-info dialogs, and runs a bandwidth test on the selected camera.
 * Remove-and-rediscover starts from a confirmed click and runs on a background thread that saves
 * segment indexes, stops recording, clears the camera objects and waits up to ten seconds for
 * their completion event. CameraMgr_OnClearCameraObjectsComplete, reached from that event or from
 * the timeout, restarts UPnP, releases the discovery inhibit and rescans, while a one-second timer
 * re-enables the button.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Timers;
using System.Threading;
using System.Windows.Forms;

using Syriren.Core;
using Syriren.Core.Types;
using Syriren.Core.Types.RemoteViewing;
using SyriRen.Controls.PieChart;

using SyriRen.Controls;

using SyriRen.Interop;

using SyriRen.Logging;
using SyriRen.Evrotec.Diagnostics;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.SetupWizard;
using SyriRen.Evrotec.XMPP;

using Timer = System.Timers.Timer;

namespace SyriRen.Evrotec
	{
	public partial class CSetupControls
	 : Form
		{
		#region Remote RemoteViewing

		private void UpdateRemoteViewingStreamingStatus()
			{
			// Links are cleared first so the no-stream text is plain; each streaming case below
			// adds back a single link over its whole text.
			m_LinkLabel_RVStreamingStatus.Links.Clear();

			// A StreamType not listed here keeps the earlier text, color and tooltip but loses its
			// link.
			switch (G.RemoteViewing.StreamingStatus)
				{
				case StreamType.NoStream:
					{
					m_LinkLabel_RVStreamingStatus.Text = Resources.StreamType_NoStream_Description;
					m_LinkLabel_RVStreamingStatus.ForeColor = SystemColors.ControlText;
					m_ToolTip.SetToolTip(m_LinkLabel_RVStreamingStatus, Resources.SetupControls_CommandCenterIsNotCurrentlyStreamingVideoToAnyClients);
					break;
					}
				case StreamType.PushStream:
					{
					m_LinkLabel_RVStreamingStatus.Text = Resources.StreamType_PushStream_Description;
					// Links.Add(0, Length) makes the full description clickable and leaves the
					// link's LinkData null.
					m_LinkLabel_RVStreamingStatus.Links.Add(0, m_LinkLabel_RVStreamingStatus.Text.Length);
					m_LinkLabel_RVStreamingStatus.ForeColor = Color.DarkGreen;
					m_ToolTip.SetToolTip(m_LinkLabel_RVStreamingStatus, Resources.SetupControls_CommandCenterIsCurrentlyStreamingVideoInRelayModeClickHereForMoreInformation);
					break;
					}
				case StreamType.PullStream:
					{
					m_LinkLabel_RVStreamingStatus.Text = Resources.StreamType_PullStream_Description;
					m_LinkLabel_RVStreamingStatus.Links.Add(0, m_LinkLabel_RVStreamingStatus.Text.Length);
					m_LinkLabel_RVStreamingStatus.ForeColor = Color.DarkGreen;
					m_ToolTip.SetToolTip(m_LinkLabel_RVStreamingStatus, Resources.SetupControls_CommandCenterIsCurrentlyStreamingVideoInDirectModeClickHereForMoreInformation);
					break;
					}
				}
			}

		#endregion Remote RemoteViewing

		#region SyriRen Platinum Storage

		private void UpdateSyriRenPlatinumStatus()
			{
			// With no remote-viewing object the label keeps whatever text it had.
			if (G.RemoteViewing != null)
				{
				if (G.RemoteViewing.IsPlatinum)
					{
					SyriRenPlatinumStatusLinkLabel.Text = Resources.SetupControls_PlatinumStatus_Active;
					}
				else
					{
					SyriRenPlatinumStatusLinkLabel.Text = Resources.SetupControls_PlatinumStatus_SubscribeNow;
					}
				}
			}

		private void UpdateCurrentStorageStatusControls()
			{
			// The wait cursor lasts only for this using block.
			using (WaitCursor _ = new WaitCursor())
				{
				// There are three outcomes. Without IsPlatinum, every storage control is hidden
				// and the boxes read None. With IsPlatinum and a known m_storageSpace, the chart
				// and sizes are shown. With IsPlatinum but no m_storageSpace yet, the controls
				// stay hidden, the boxes read Unknown and the status says the server is being
				// asked. G.RemoteViewing is read here without a null check, so it must exist.
				if (!G.RemoteViewing.IsPlatinum)
					{
					VideoStorageUsageChart.Visible = false;
					SyriRenOnlineStorageLabel.Visible = false;
					StorageSpaceTotalLabel.Visible = false;
					StorageSpaceTotalTextBox.Visible = false;
					StorageSpaceUsedColorLabel.Visible = false;
					StorageSpaceUsedLabel.Visible = false;
					StorageSpaceUsedTextBox.Visible = false;
					StorageSpaceAvailableColorLabel.Visible = false;
					StorageSpaceAvailableLabel.Visible = false;
					StorageSpaceAvailableTextBox.Visible = false;
					SyriRenOnlineStorageViewVideosLinkLabel.Visible = false;
					OnlineStorageStatusLabel.Visible = false;
					StorageSpaceTotalTextBox.Text = Resources.None;
					StorageSpaceUsedTextBox.Text = Resources.None;
					StorageSpaceAvailableTextBox.Text = Resources.None;
					OnlineStorageStatusLabel.Text = String.Empty;
					}
				else if(m_storageSpace != null)
					{
					long totalBytes = m_storageSpace.TotalBytes;
					long usedBytes = m_storageSpace.UsedBytes;
					long availableBytes = m_storageSpace.AvailableBytes;

					// Only used and available become pie slices, by their item indexes; the total
					// appears in text alone.
					UpdateChartItem(StorageChartIndex.Used, usedBytes);
					UpdateChartItem(StorageChartIndex.Available, availableBytes);

					// Formatting a lone space with no arguments yields just that space, which pads
					// each size string; the Unknown texts below use the same one-space pad.
					string preString = String.Format(CultureInfo.InvariantCulture, " ");

					StorageSpaceTotalTextBox.Text = preString + Shlwapi.StrFormatByteSize(totalBytes);
					StorageSpaceUsedTextBox.Text = preString + Shlwapi.StrFormatByteSize(usedBytes);
					StorageSpaceAvailableTextBox.Text = preString + Shlwapi.StrFormatByteSize(availableBytes);
					// Integer division sets the warning threshold at a tenth of the total, rounded
					// down. For total 1000 and available 50, 50 < 100 so the warning shows; for
					// total 9 the threshold is 0 and no non-negative amount warns.
					if (availableBytes < totalBytes / 10)
						{
						OnlineStorageStatusLabel.Text = Resources.SetupControls_YouReRunningLowOnAvailableStorageSpace;
						}
					else
						{
						OnlineStorageStatusLabel.Text = String.Empty;
						}
					VideoStorageUsageChart.Visible = true;
					SyriRenOnlineStorageLabel.Visible = true;
					StorageSpaceTotalLabel.Visible = true;
					StorageSpaceTotalTextBox.Visible = true;
					StorageSpaceUsedColorLabel.Visible = true;
					StorageSpaceUsedLabel.Visible = true;
					StorageSpaceUsedTextBox.Visible = true;
					StorageSpaceAvailableColorLabel.Visible = true;
					StorageSpaceAvailableLabel.Visible = true;
					StorageSpaceAvailableTextBox.Visible = true;
					SyriRenOnlineStorageViewVideosLinkLabel.Visible = true;
					OnlineStorageStatusLabel.Visible = true;
					}
				else
					{
					VideoStorageUsageChart.Visible = false;
					SyriRenOnlineStorageLabel.Visible = false;
					StorageSpaceTotalLabel.Visible = false;
					StorageSpaceTotalTextBox.Visible = false;
					StorageSpaceUsedColorLabel.Visible = false;
					StorageSpaceUsedLabel.Visible = false;
					StorageSpaceUsedTextBox.Visible = false;
					StorageSpaceAvailableColorLabel.Visible = false;
					StorageSpaceAvailableLabel.Visible = false;
					StorageSpaceAvailableTextBox.Visible = false;
					SyriRenOnlineStorageViewVideosLinkLabel.Visible = false;
					OnlineStorageStatusLabel.Visible = false;

					StorageSpaceTotalTextBox.Text = " " + Resources.SetupControls_Unknown;
					StorageSpaceUsedTextBox.Text = " " + Resources.SetupControls_Unknown;
					StorageSpaceAvailableTextBox.Text = " " + Resources.SetupControls_Unknown;
					OnlineStorageStatusLabel.Text = Resources.SetupControls_AskingRemoteServerAboutYourAvailableStorageSpace;
					}
				}
			}

		private void UpdateChartItem(StorageChartIndex index, long size)
			{
			// The enum value, cast to int, is the position in the chart's Items, so items must
			// already exist at both indexes.
			PieChartItem item = VideoStorageUsageChart.Items[(int)index];
			// Multiplying by 1d turns the long byte count into the double weight; the tooltip
			// pairs the item's Tag with the formatted size.
			item.Weight = (size * 1d);
			item.ToolTipText = String.Format(CultureInfo.CurrentCulture, Resources.PieChartTooltip_LabelAndSize, new Object[] {item.Tag, Shlwapi.StrFormatByteSize(size)});
			}

		#endregion

		#region general

		/// <summary>
		/// Turns some spaces into newlines. A space becomes a break when the next space's position
		/// modulo NumberOfCharToWrapAt is smaller than its own, that is, when a multiple of the
		/// width lies between them. For "aaa bbb ccc" with width 5, spaces sit at 3 and 7; 7 % 5 =
		/// 2 is below 3 % 5 = 3, so index 3 becomes a newline, giving "aaa" and "bbb ccc" on two
		/// lines. The search starts at index 1, an empty input comes back unchanged, and a width of
		/// zero throws once a space is found.
		/// </summary>
		private string WrapString(string input, int NumberOfCharToWrapAt)
			{
			int lastSpace = 0;
			int stringLength = input.Length;
			string tmpString = input;
			int currentIndex = 0;
			while (currentIndex < stringLength)
				{
				currentIndex = tmpString.IndexOf(' ', currentIndex + 1);
				if (currentIndex != -1)
					{
					// Found a possible wrap around point.
					if ((currentIndex % NumberOfCharToWrapAt) < (lastSpace % NumberOfCharToWrapAt))
						{
						// Time to replace the previous word point with the replacement character.
						tmpString = tmpString.Remove(lastSpace, 1);
						// Removing one character and inserting one keeps the length, so positions
						// found later still match the input string.
						tmpString = tmpString.Insert(lastSpace, "\n");
						}
					lastSpace = currentIndex;
					}
				else
					{
					// No space remains, so the loop ends; text after the last space is never
					// tested.
					currentIndex = stringLength;
					}
				}
			return tmpString;
			}

		/// <summary>
		/// The selected-camera half has nothing to fill on this tab; the non-camera half sets the
		/// version label.
		/// </summary>
		private void InitializeValues_TabPage_Advanced()
			{
			UpdateValues_SelectedCamera_TabPage_Advanced();

			UpdateValues_NonCamera_TabPage_Advanced();
			}

		private void UpdateValues_SelectedCamera_TabPage_Advanced()
			{
			}

		private void UpdateValues_NonCamera_TabPage_Advanced()
			{
			m_Label_SoftwareVersion.Text = G.GetEvrotecVersionInfo();
			}

		/// <summary>
		/// Copies each link label's design-time link-area text into Links[0].LinkData, so
		/// m_LinkLabel_LinkClicked opens exactly the linked part. For Text "Go to abc" with
		/// LinkArea start 6, length 3, LinkData is "abc". Each label needs at least one link and a
		/// LinkArea inside its text.
		/// </summary>
		public void SetupControlsInit_Advanced()
			{
			this.m_TabPage_Advanced.BackgroundImage = MyBitmaps.Bkgd_TabPage_Main;

			// load urls into 'LinkData' field
			m_LinkLabel_WebUrl.Links[0].LinkData = m_LinkLabel_WebUrl.Text.Substring(m_LinkLabel_WebUrl.LinkArea.Start, m_LinkLabel_WebUrl.LinkArea.Length);
			m_LinkLabel_SupportUrl.Links[0].LinkData = m_LinkLabel_SupportUrl.Text.Substring(m_LinkLabel_SupportUrl.LinkArea.Start, m_LinkLabel_SupportUrl.LinkArea.Length);
			}

		private void m_Button_FindMyCameras_Click(Object sender, System.EventArgs e)
			{
			// The wizard opens modally at its FindMyCameras page, owned by G.MainForm, and is
			// disposed when it closes.
			using (CSetupWizardForm setupWizard = new CSetupWizardForm(CSetupWizardForm.WizardPagesEnum.wpFindMyCameras))
				setupWizard.ShowDialog(G.MainForm);
			}

		/// <summary>
		/// This is a shared link handler. It marks the clicked link visited and opens its LinkData
		/// in the browser only when that data is a string; links with no data are just marked
		/// visited.
		/// </summary>
		private void m_LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
			{
			LinkLabel l = (LinkLabel) sender;

			int idx = l.Links.IndexOf(e.Link);

			// get matching LinkLabel entry
			LinkLabel.Link found = l.Links[idx];

			// mark VISITED
			found.Visited = true;

			string strLaunch = e.Link.LinkData as String;
			if (strLaunch != null)
				UrlManager.LaunchUrlInWebBrowser(strLaunch);
			}

		private void m_Button_RemoveAndRediscover_Click(object sender, EventArgs e)
			{
			StringBuilder stbl = new StringBuilder();

			// The timer is built once and reused across runs. Setting SynchronizingObject to the
			// form makes Elapsed run on the form's thread, where the handler can touch Cursor and
			// the button. It is started only in CameraMgr_OnClearCameraObjectsComplete.
			if (m_Timer_RediscoverTimer == null)
				{
				m_Timer_RediscoverTimer = new Timer();
				m_Timer_RediscoverTimer.Interval = 1000;
				m_Timer_RediscoverTimer.AutoReset = true;
				m_Timer_RediscoverTimer.SynchronizingObject = this;
				}

			stbl.Length = 0;
			stbl.Append(Resources.SetupControls_RemoveAndRediscover_WarningMessage);
			stbl.Append(Environment.NewLine + Environment.NewLine);
			stbl.Append(Resources.WouldYouLikeToContinue);
			DialogResult r = MessageBox.Show(this, stbl.ToString(), Resources.SetupControls_RemoveAllCameras, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			// On Yes, the button stays disabled and the wait cursor stays up until
			// m_Timer_RediscoverTimer_Elapsed restores them.
			if (r == DialogResult.Yes)
				{
				Cursor = Cursors.WaitCursor;
				m_Button_RemoveAndRediscover.Enabled = false;
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "User executed Rediscover operation..."), false);

				G.MainForm.TextToInfoPanel(Resources.SetupControls_RemovingAllCameras, true, 5);

				// Both the field and the SelectedCamera property are cleared before the camera
				// objects go away.
				m_SelectedCamera = null;
				SelectedCamera = null;

				// This flag is set before the thread starts and cleared by the thread just before
				// it releases its lock; bRemoveAndRediscoverInProgress exposes it.
				m_bRemoveAndRediscoverInProgress = true;
				Thread newThread = new Thread(new ThreadStart(RemoveAndRediscover_NewThread));
				newThread.IsBackground = true;
				newThread.Name = "RemoveAndRediscover_NewThread";
				// The thread is started while holding G.Lock_ThreadCreation.
				lock (G.Lock_ThreadCreation)
					{
					newThread.Start();
					}
				}
			}

		private void m_Timer_RediscoverTimer_Elapsed(object sender, ElapsedEventArgs e)
			{
			// The count is tested before it drops. From 10, the handler finishes on the eleventh
			// tick at most, about eleven seconds, or sooner once the detected camera count reaches
			// the expected count. Only the handler is detached; the completion handler reattaches
			// it and calls Start again on the next run.
			if (m_s8RediscoverTimerCount-- <= 0 ||
			 G.CameraMgr.u8NumCameras_Detected >= G.CameraMgr.u8NumCamerasExpected)
				{
				m_Timer_RediscoverTimer.Elapsed -= new ElapsedEventHandler(m_Timer_RediscoverTimer_Elapsed);
				Cursor = Cursors.Default;
				m_Button_RemoveAndRediscover.Enabled = true;
				}
			}

		public bool bRemoveAndRediscoverInProgress
			{
			get { return m_bRemoveAndRediscoverInProgress; }
			}

		private void RemoveAndRediscover_NewThread()
			{
			// Sets this thread's culture before anything is formatted or logged.
			SyriRenCultureManager.SetThreadCulture();

			// only allow one of these to run at a time
			if (Monitor.TryEnter(m_Lock_RemoveAndRediscover, 5000))
				{
				// This body runs only after Monitor.TryEnter gets m_Lock_RemoveAndRediscover
				// within 5000 ms; a run that waits longer is skipped with a log entry. In the
				// torture test a 5-second pause comes first.
				if (G.bCameraDiscoveryTortureTest)
					{
					Thread.Sleep(5000);
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "TORTURE TEST, REMOVING ALL CAMERAS..."), false);
					}

				// tell CameraManager to prepare for a huge change in camera count
				G.CameraMgr.InhibitCameraDiscovery_AddRef();

				// InhibitCameraDiscovery_AddRef above is balanced by
				// InhibitCameraDiscovery_RemoveRef in the completion handler. The watchdog is off
				// while all segment indexes are saved, and back on in both the success and the
				// catch path.
				try
					{
					G.MainForm.Enable_Timer_Watchdog(false);

					// save all segment indexes (for all known cameras)
					G.VideoFileManager.SaveAllSegmentsIndexes(null);

					G.MainForm.Enable_Timer_Watchdog(true);
					}
				catch (Exception ex)
					{
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "An unexpected error occurred attempting to run RemoveAndRediscover_NewThread. {0}, {1}", ex.Message, ex.StackTrace), true);
					G.MainForm.Enable_Timer_Watchdog(true);
					}

				// New recordings stay blocked from here until the completion handler clears the
				// flag. A failure to stop all recordings is logged, and the run goes on.
				G.CameraMgr.bInhibitNewRecordings = true;

				// verify that all cameras aren't recordings
				if (!G.CameraMgr.RecordStop_AllCameras(false))
					{
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Unable to stop all cameras recording before rediscovering cameras."), true);
					}

				// The waiting flag is raised before subscribing and before ClearCameraObjects, so
				// even an immediate completion event finds it set.
				m_bWaitingForClearCameraObjects = true;
				G.CameraMgr.OnClearCameraObjectsComplete += new EventHandler(CameraMgr_OnClearCameraObjectsComplete);

				G.CameraMgr.ClearCameraObjects();

				Int64 dtNow = DateTime.Now.Ticks;
				// TicksPerSecond is 10,000,000, so the deadline is 100,000,000 ticks (10 s) ahead;
				// at 250 ms per sleep that is about 40 checks.
				Int64 dtTimeout = dtNow + (TimeSpan.TicksPerSecond * 10);

				while (DateTime.Now.Ticks < dtTimeout && m_bWaitingForClearCameraObjects)
					{
					Thread.Sleep(250);
					}

				// On timeout the handler is called directly with null arguments. Its lock and flag
				// let only one of this call and a late event go on.
				if (m_bWaitingForClearCameraObjects)
					{
					//Our onclear timeout has expired, causing us to exit on a timeout instead.
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Timeout waiting for ClearCameraObjects to complete in RemoveAndREdiscover_NewThread"), true);

					CameraMgr_OnClearCameraObjectsComplete(null, null);
					}


				// set flag
				m_bRemoveAndRediscoverInProgress = false;

				// The single-run lock is released only after the in-progress flag is cleared.
				Monitor.Exit(m_Lock_RemoveAndRediscover);
				}
			else
				{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "RemoveAndRediscover_NewThread skipped because of Try/Enter failure"), true);
				}
			}

		/// <summary>
		/// Guards the test-and-clear of m_bWaitingForClearCameraObjects between the event path and
		/// the timeout path.
		/// </summary>
		private readonly object m_Lock_ClearCameraObjects = new object();

		/// <summary>
		/// This may run on the thread that raises the event or on the rediscovery thread.
		/// Everything after the lock runs at most once per wait.
		/// </summary>
		private void CameraMgr_OnClearCameraObjectsComplete(object sender, EventArgs e)
			{
			lock (m_Lock_ClearCameraObjects)
				{
				if (!m_bWaitingForClearCameraObjects)
					{
					//We weren't waiting for it, so we timed out and are handling it there.
					return;
					}
				m_bWaitingForClearCameraObjects = false;
				}

			// Unsubscribing with a new delegate works because delegates with the same target and
			// method compare equal.
			G.CameraMgr.OnClearCameraObjectsComplete -= new EventHandler(CameraMgr_OnClearCameraObjectsComplete);

			// Ten gives the elapsed handler at most eleven ticks. The handler is attached here and
			// detached there, so each run has one subscription.
			m_s8RediscoverTimerCount = 10;
			m_Timer_RediscoverTimer.Elapsed += new ElapsedEventHandler(m_Timer_RediscoverTimer_Elapsed);
			m_Timer_RediscoverTimer.Start();

			G.WindowMgr.UpdateWindowState_AllWindows();

			G.CameraMgr.bInhibitNewRecordings = false;

			// Torture-test bookkeeping logs process stats, counts cameras missed in the last cycle
			// and restarts RediscoverTortureTestTimer.
			if (G.bCameraDiscoveryTortureTest)
				{
				CMainForm.ProcessStats processStats;
				string strProcessStats;

				G.MainForm.GetProcessStats(out processStats, true, out strProcessStats);

				string strStats;
				// The pre-increment makes the first report read #1.
				strStats = String.Format(CultureInfo.InvariantCulture, "TORTURE TEST #{0}, REDISCOVERING, {1}",
				 ++m_TortureTestCount, strProcessStats);

				G.MsgToDebugLog(strStats);

				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "TORTURE TEST, REDISCOVERING ALL CAMERAS..."), false);
				m_dtTimeOfLastTortureTestRediscoverStart = DateTime.Now;

				// increment number of cameras that weren't discovered
				foreach (CamDiscData curCam in m_CamDiscData.Values)
					{
					if (curCam != null)
						{
						// A camera not found in the finished cycle adds one to NumNotDiscovered
						// before SetForNewCycle resets it for the next cycle.
						if (!curCam.bCamIsDiscovered)
							++curCam.NumNotDiscovered;
						// set for new cycle
						curCam.SetForNewCycle();
						}
					}

				RediscoverTortureTestTimer.Stop();
				// Stop then Start restarts the timer's interval from now.
				RediscoverTortureTestTimer.Start();
				}

			// shutdown UPnP from all
			WiUPnPInterface.WiUPnPCPShutdown();
			// start UPnP back up
			WiUPnPInterface.WiUPnPCPStartUp();

			// The discovery inhibit is released only after UPnP has been shut down and started
			// again. The rescan follows once the info panel says it is scanning.
			G.CameraMgr.InhibitCameraDiscovery_RemoveRef();

			//Cameras removed, tell the infopanel we are discovering, and start a scan.
			G.MainForm.TextToInfoPanel(Resources.SetupControls_ScanningForCameras, false, 5);
			WiUPnPInterface.WiRescan(4, 4000, 4000);
			}

		private partial class CamDiscData
			{
			private double m_Time_Min, m_Time_Max, m_Time_Sum;
			private bool m_bFirstTimeThisCycle;
			private int m_NumDiscoveries, m_NumFirstTimeDiscoveries, m_NumRemovals, m_NumNotDiscovered;

			/// <summary>
			/// Counters start at zero and the first-time flag at true. m_Time_Min starts at 999,
			/// m_Time_Max at 0, and m_Time_Sum keeps its default of 0.
			/// </summary>
			public CamDiscData()
				{
				#region initialize

				m_Time_Min = 999;
				m_Time_Max = 0;
				m_NumDiscoveries = 0;

				m_NumRemovals = 0;

				m_NumFirstTimeDiscoveries = 0;
				m_bFirstTimeThisCycle = true;

				m_NumNotDiscovered = 0;

				#endregion
				}
			}

		#endregion general

		#region DEBUG

		private void m_Button_ChangePassword_Click(object sender, EventArgs e)
			{
			// A second password form is not opened while one is already up; the dialog is modal to
			// this form.
			if (!G.Password.PasswordEntryFormAlreadyUp())
				{
				using (CPasswordEntryForm dlg = new CPasswordEntryForm())
					dlg.ShowDialog(this);
				}
			}

		private void StartupOptionsButton_Click(object sender, EventArgs e)
			{
			using (SetupStartupOptionsForm dlg = new SetupStartupOptionsForm())
				{
				dlg.ShowDialog(this);
				}
			}

		private void LanguageChoiceButton_Click(object sender, EventArgs e)
			{
			using (SetupLanguageChoiceForm dlg = new SetupLanguageChoiceForm())
				{
				dlg.ShowDialog(this);
				}
			}
			
		#endregion DEBUG


		private void m_Button_CheckForUpdates_Click(object sender, EventArgs e)
			{
			EvrotecUpdates.GetSoftwareUpdates();
			}


		#region Support

		private void m_Button_InstallFirmware_Click(object sender, EventArgs e)
			{
			// Firmware updates wait until G.BkgdErrorChecker reports its one-time tests complete;
			// until then a warning is shown and nothing else runs.
			if (!G.BkgdErrorChecker.bOneTimeTestsComplete)
				{
				StringBuilder stbl = new StringBuilder();
				stbl.Append(Resources.InitializationIsNotCompleted);
				stbl.Append(Environment.NewLine);
				stbl.Append(Resources.PleaseTryLater);

				G.MainForm.ShowModalMessageBox(stbl.ToString(), Resources.SetupControls_NotReadyToUpdateFirmware, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
				}


			// Nothing happens while an update form is already active; otherwise the latest
			// firmware files are searched before cameras are compared.
			if (!CFirmwareUpdateCheck.bUpdateFormActive)
				{
				#region search for latest firmware

				G.FirmwareUpdateCheck.SearchForLatestFirmwareFiles();

				#endregion

				#region validate some states

				Int32 numCamsFound = 0;
				Int32 numCamsNeedingUpdate = 0;
				// Camera numbers run from 1 up to and including C.s8MaxSyriRenCams; only
				// UPnP-detected cameras are counted.
				for (sbyte curCam = 1; curCam <= C.s8MaxSyriRenCams; ++curCam)
					{
					CCamera camera = G.CameraMgr.CameraNumber2Camera(curCam);
					if (camera != null && camera.bIsDetected_UPnP)
						{
						++numCamsFound;
						Version curCamFwVersion = camera.GetFwVersion();
						// The latest file is looked up by device type. A null entry means no file
						// is known, so that camera is not counted as needing an update. Version
						// compares field by field, so 1.2 is below 1.10.
						FirmwareUpdateFile prevUpdateInfo = G.FirmwareUpdateCheck.LatestFirmwareUpdateFiles[camera.DeviceType];
						if (prevUpdateInfo != null && curCamFwVersion < prevUpdateInfo.firmwareVersion)
							++numCamsNeedingUpdate;
						}
					}

				if (numCamsFound <= 0)
					{
					MessageBox.Show(this, Resources.SetupControls_NoCamerasHaveYetBeenDetectedPleaseTryAgainWhenOneOrMoreCamerasAreDetected, Resources.SetupControls_NoCamerasDetected, MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
					}

				// If any camera is behind its latest file, the update form opens directly; for
				// example, 3 found and 1 behind. If all are current, the user is asked whether to
				// apply a custom update anyway.
				if (numCamsFound > 0 && numCamsNeedingUpdate > 0)
					{
					if (!CFirmwareUpdateCheck.bUpdateFormActive)
						{
						using (FirmwareUpdateForm_All dlg = new FirmwareUpdateForm_All())
							dlg.ShowDialog(G.MainForm);
						// Activate brings this form back to the front after the modal form owned
						// by G.MainForm closes.
						Activate();
						}
					}
				else if (!CFirmwareUpdateCheck.bUpdateFormActive)
					{
					StringBuilder stbl = new StringBuilder();

					if (numCamsFound == 1)
						stbl.Append(Resources.SetupControls_TheOneDetectedCameraIsUpToDate);
					else
						stbl.Append(String.Format(CultureInfo.CurrentCulture, Resources.SetupControls_All0DetectedCamerasAreUpToDate, numCamsFound));
					stbl.Append(Environment.NewLine);
					stbl.Append(Resources.SetupControls_WouldYouLikeToApplyACustomUpdateAnyway);

					// Button2 makes Cancel the default, so pressing Enter does not start an
					// update.
					DialogResult dr = MessageBox.Show(this, stbl.ToString(), Resources.SetupControls_CamerasUpToDate, MessageBoxButtons.OKCancel,	MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
					if (dr == DialogResult.OK)
						{
						using (FirmwareUpdateForm_All dlg = new FirmwareUpdateForm_All())
							dlg.ShowDialog(G.MainForm);
						Activate();
						}
					}
				#endregion
				}
			}

		/// <summary>
		/// Opens msinfo32.exe from the Microsoft Shared\MSInfo folder under Common Files. If it
		/// cannot start, the exception is written to the event log as Severe and no message is
		/// shown.
		/// </summary>
		private void m_Button_SystemInfo_Click(object sender, EventArgs e)
			{
			try
				{
				using (new WaitCursor())
					{
					Process.Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles), @"Microsoft Shared\MSInfo\msinfo32.exe"));
					}
				}
			catch (Exception ex)
				{
				G.EvrotecEventLog.Write(LogLevel.Severe, ex.ToString());
				}
			}

		private void m_Button_Diagnostics_Click(object sender, EventArgs e)
			{
			// This uses the same initialization gate as the firmware button; any exception from
			// the diagnostics form is logged.
			if (!G.BkgdErrorChecker.bOneTimeTestsComplete)
				{
				StringBuilder stbl = new StringBuilder();
				stbl.Append(Resources.InitializationIsNotCompleted);
				stbl.Append(Environment.NewLine);
				stbl.Append(Resources.PleaseTryLater);

				G.MainForm.ShowModalMessageBox(stbl.ToString(), Resources.SyriRenCommandCenter, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
				}

			try
				{
				using (DiagnosticsSummaryForm dlg = new DiagnosticsSummaryForm())
					dlg.ShowDialog(this);
				}
			catch (Exception ex)
				{
				G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
				 "Unexpected exception in CSetupControls.m_Button_Diagnostics_Click: {0}", ex), true);
				}
			}

		#endregion Support

		#region advanced

		/// <summary>
		/// This button is shown only after a Ctrl-click on a camera button, labelled for that
		/// camera.
		/// </summary>
		private void m_Button_TomsButton_Click(object sender, EventArgs e)
			{
			DoBandwidthTest();
			}

		/// <summary>
		/// Runs on the UI thread, so each status change is followed by Refresh to repaint the
		/// button before the blocking work. The order is: check the IP, pause live video on all
		/// cameras, switch the camera's BW test on over UPnP with 1, measure for 5000 ms, show the
		/// result, then switch it off with 0. Returns inside try still reach finally, so live video
		/// is re-enabled whenever it was paused.
		/// </summary>
		private void DoBandwidthTest()
			{
			if(m_SelectedCamera != null)
				{
				bool bLiveDisabled = false;
				try
					{
					// The parsed address is discarded. Parse only checks the format, and for a bad
					// string it throws FormatException, caught below.
					System.Net.IPAddress.Parse(m_SelectedCamera.strIPAddress);
					m_Button_TomsButton.Text = String.Format(CultureInfo.InvariantCulture, "Preparing to run BW test on Cam {0}, please wait...", m_SelectedCamera.s8CameraNumber);
					m_Button_TomsButton.Refresh();
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Preparing to run BW test on Cam {0}...", m_SelectedCamera.s8CameraNumber), false);

					string bwTestOutput;
					int bwTestBps = 0;
					uint bwTestMs = 5000;

					if(m_SelectedCamera.DeviceUDN != null)
						{
						G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(true);
						bLiveDisabled = true;
						if(!WiUPnPInterface.WiUPnPCPSetBWTest(m_SelectedCamera.DeviceUDN, 1))
							{
							bwTestOutput = String.Format(CultureInfo.InvariantCulture, "Cam {0}, BW test failed", m_SelectedCamera.s8CameraNumber);
						    m_Button_TomsButton.Text = bwTestOutput;
							G.MsgToEventLog(bwTestOutput + " (SetBWTest UPnP Command Failed)", true);
							return;
							}
						}
					else
						{
						bwTestOutput = String.Format(CultureInfo.InvariantCulture, "Cam {0}, BW test failed", m_SelectedCamera.s8CameraNumber);
					    m_Button_TomsButton.Text = bwTestOutput;
						G.MsgToEventLog(bwTestOutput + " (null UPnP DeviceUDN)", true);
						return;
						}

					m_Button_TomsButton.Text = String.Format(CultureInfo.InvariantCulture, "Performing BW test on Cam {0}, please wait...", m_SelectedCamera.s8CameraNumber);
					m_Button_TomsButton.Refresh();
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Performing BW test on Cam {0}...", m_SelectedCamera.s8CameraNumber), false);

					// On success, the returned value is written into the button text and the event
					// log as it is.
					if (SyriRen.Evrotec.Interop.CCamMaint.BwTestBandwidth(m_SelectedCamera.strIPAddress, (UInt32) bwTestMs, out bwTestBps))
						{
						bwTestOutput = String.Format(CultureInfo.InvariantCulture, "Cam {0}, BW Test Result = {1} kbps", m_SelectedCamera.s8CameraNumber, bwTestBps);
						m_Button_TomsButton.Text = bwTestOutput;
						G.MsgToEventLog(bwTestOutput, false);
						}
					else
						{
						bwTestOutput = String.Format(CultureInfo.InvariantCulture, "Cam {0}, BW test failed", m_SelectedCamera.s8CameraNumber);
						m_Button_TomsButton.Text = bwTestOutput;
						G.MsgToEventLog(bwTestOutput, true);
						}

					if(m_SelectedCamera.DeviceUDN != null)
						{
						// Switches the test setting back to 0 after the measurement, whatever its
						// result.
						WiUPnPInterface.WiUPnPCPSetBWTest(m_SelectedCamera.DeviceUDN, 0);
						}
					}
				catch (FormatException)
					{
					MessageBox.Show(this, String.Format(CultureInfo.CurrentCulture, Resources.SetupControls_SorryInvalidIPAddressOf0ForCamera_Format, m_SelectedCamera.strIPAddress));
					}
				catch (Exception ex)
					{
					G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Unexpected exception in DoBandwidthTest, {0}", ex), true);
					}
				finally
					{
					if (bLiveDisabled)
						G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(false);
					}
				// Repaints the button with its final text.
				m_Button_TomsButton.Refresh();
				}
			}
		#endregion advanced
		}
	}

/*
 * Keeps a live table of cameras and powerline devices, along with the host adapter's addresses,
 * the password state and statistics for one selected camera. A one-second timer drives nearly
 * everything. Each tick copies adapter details gathered by a worker thread, marks all rows stale,
 * then refreshes or creates a row for each camera number. It then updates or adds rows for each
 * powerline device reported by CCamMaint, removes rows still marked stale, and makes sure a camera
 * is selected. Camera manager events wipe the rows so the next tick rebuilds them, and closing the
 * form removes every subscription the form made.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SyriRen.Logging;
using SyriRen.Evrotec.Interop;
using System.Threading;
using System.Globalization;
using System.Security.Cryptography;
using Syriren.Core.Attributes;
namespace SyriRen.Evrotec
{
	public partial class CCameraNetworkInfoForm : Form
	{
		/// <summary>
		/// Statistics mode that the two radio buttons write to the selected camera's StatsType;
		/// Load forces Base.
		/// </summary>
		public enum _StatsType
		{
			Base,
			LiveView
		}

        private const System.SByte m_s8MaxPlDevices = 20;
        private const System.SByte m_s8NumRatesInEnsemble = 5;
		#region CONSTRUCTOR
		public CCameraNetworkInfoForm()
		{
			if( G.MainForm == null )
			{
				// Make sure mainform is already instantiated since some code will need it temporarily
				//  before this form is finished.
			}

			InitializeComponent();

            // Holds one fraction of the list width per column, in the order the designer adds
            // them. They add up to 0.99, so an 800-pixel list gives column 0 40 pixels and column
            // 2 144 pixels, 792 in all.
            m_DefaultColumnWidthPercentages = new double[] { 0.05, 0.14, 0.18, 0.1, 0.14, 0.14, 0.14, 0.10 };
			this.Icon = MyBitmaps.CommandCenterIcon;

			// The worker thread that fills these fields is started only below, so on construction
			// the boxes show the please-wait text until a timer tick finds the values.
			if( m_strUsbIpAddress != null )
			{
				m_TextBox_USB_IP_Address.Text = m_strUsbIpAddress;
			}
			else
			{
				m_TextBox_USB_IP_Address.Text = Evrotec.Properties.Resources.PleaseWait;
			}

			if( m_strUsbMacAddress != null )
			{
				m_TextBox_USB_MAC_Address.Text = m_strUsbMacAddress;
			}
			else
			{
				m_TextBox_USB_MAC_Address.Text = Evrotec.Properties.Resources.PleaseWait;				
			}

			if( m_strUsbSubnetMask != null )
			{
				m_TextBox_USB_SubnetMask.Text = m_strUsbSubnetMask;
			}
			else
			{
				m_TextBox_USB_SubnetMask.Text = Evrotec.Properties.Resources.PleaseWait;
			}

			// Reads the host adapter details off the UI thread; the results land in the three
			// string fields, which every timer tick copies into the text boxes.
			Thread GetUsbInfo_Thread = new Thread( new ThreadStart( GetUsbInfo_NewThread ) );
			GetUsbInfo_Thread.Name = "GetUsbInfo_NewThread";
			// Starting under G.Lock_ThreadCreation serializes this start with other code that
			// takes the same lock.
			lock( G.Lock_ThreadCreation )
			{
				GetUsbInfo_Thread.Start();
			}

			// Starts false, so the first tick that finds the powerline API not ready launches the
			// init thread.
			m_bWaitingForIntellonInit = false;

			m_ListView_CameraInfo.MultiSelect = false;

			m_PictureBox_Icon.Image = MyBitmaps.CameraIcon_NotDiscovered;

            // Any change to the set of cameras, their numbers, discovery or live-enabled state
            // clears the rows; each subscription here is removed again in FormClosing.
            G.CameraMgr.OnAnyCameraRemoved += new CCameraMgr.CameraRemovedEvent(CameraMgr_OnAnyCameraRemoved);
            G.CameraMgr.OnAnyCameraDiscoveryStatusChanged += new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
            G.CameraMgr.OnAnyCameraEnabledLiveChanged += new CCameraMgr.AnyCameraEnabledLiveChangedEvent(CameraMgr_OnAnyCameraEnabledLiveChanged);
            G.CameraMgr.OnAnyCameraNumberChanged += new CCameraMgr.AnyCameraNumberChangedEvent(CameraMgr_OnAnyCameraNumberChanged);
            G.CameraMgr.OnCameraObjectCreated += new CCameraMgr.CameraObjectCreatedEvent(CameraMgr_OnCameraObjectCreated);
            G.CameraMgr.OnCameraObjectDestroyed += new CCameraMgr.CameraObjectDestroyedEvent(CameraMgr_OnCameraObjectDestroyed);

			// Running the first tick right away fills the table and text boxes without waiting one
			// interval.
			m_Timer.Enabled = true;
			m_Timer_Tick( null, null );
		}

        /// <summary>
        /// Scales the list's current width by the column's fraction and truncates, e.g. 0.14 of 750
        /// pixels gives 105.
        /// </summary>
        private int DefaultColumnWidth(int colIndex)
        {
            return (int)(m_ListView_CameraInfo.Width * m_DefaultColumnWidthPercentages[colIndex]);
        }

        void CameraMgr_OnCameraObjectDestroyed(object sender, CCameraMgr.CameraMgrEventArgs e)
        {
            this.ClearDialogForFreshStart();
        }

        void CameraMgr_OnCameraObjectCreated(object sender, CCameraMgr.CameraMgrEventArgs e)
        {
            this.ClearDialogForFreshStart();
        }

        void CameraMgr_OnAnyCameraNumberChanged(object sender, CCamera.CameraEventArgs e)
        {
            this.ClearDialogForFreshStart();
        }

        void CameraMgr_OnAnyCameraEnabledLiveChanged(object sender, CCamera.CameraEventArgs e)
        {
            this.ClearDialogForFreshStart();
        }

        void CameraMgr_OnAnyCameraDiscoveryStatusChanged(object sender, CCamera.CameraEventArgs e)
        {
            this.ClearDialogForFreshStart();
        }

        void CameraMgr_OnAnyCameraRemoved(object sender, CCameraMgr.CameraRemovedEventArgs e)
        {
            this.ClearDialogForFreshStart();
        }

        /// <summary>
        /// Some change in the camera manager or its child cameras.  Clear the dialog so that
        ///  it gets filled again from scratch.
        /// </summary>
        private void ClearDialogForFreshStart()
        {
            // When a handler runs on a thread other than the UI thread, BeginInvoke queues this
            // same method on the UI thread and returns without waiting.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new MethodInvoker(ClearDialogForFreshStart));
                return;
            }

            // The wait cursor stays until the end of a timer tick that gets past the powerline
            // init check.
            this.Cursor = Cursors.WaitCursor;

            // throw away current list of cameras
            this.m_ListView_CameraInfo.Items.Clear();

            // throw away stats
            this.m_Label_StatsDisplay_Connection.Text = String.Empty;
            // The rows are gone now, so the next tick recreates every camera and powerline row.
            // m_SelectedCamera is kept, and the call below re-evaluates its statistics panel.
            this.m_GroupBox_CameraStatistics.Text = Properties.Resources.CameraNetworkInfoForm_CameraStatistics;

            // refresh the statistics section
            this.UpdateGuiForSelectedCamera();
        }

		/// <summary>
		/// The setter does nothing when the same camera is assigned, null to null included, which
		/// the timer relies on when it probes empty camera numbers. On a real change it drops the
		/// old camera's stats handler and yellow highlight; UpdateGuiForSelectedCamera then
		/// subscribes the new camera if it is ready.
		/// </summary>
		public CCamera SelectedCamera
		{
			get
			{
				return m_SelectedCamera;
			}
			set
			{
                if (m_SelectedCamera != value)
                {
                    if (m_SelectedCamera != null)
                    {
                        // Clearing the marker lets UpdateGuiForSelectedCamera subscribe again if
                        // the same camera is selected later.
                        m_CameraForWhichStatsEventSubscribed = null;
                        m_SelectedCamera.OnCameraStatsUpdate -= new CCamera.CameraStatsUpdateEvent(m_SelectedCamera_OnCameraStatsUpdate);
                        ListViewItem lvItem = this.GetListViewItemForCamNum(m_SelectedCamera.s8CameraNumber);
                        if (lvItem != null)
                        {
                            lvItem.Selected = false;
                            lvItem.BackColor = m_ListView_CameraInfo.BackColor;
                        }
                    }

                    m_SelectedCamera = value;

                    UpdateGuiForSelectedCamera();
                }
			}
		}

        /// <summary>
        /// Fills the statistics group for m_SelectedCamera: a title with its number and name, a
        /// yellow highlight on its row if that row exists, and a status text and icon chosen by
        /// state. A camera disabled for live is checked first. Only a DetectedAndReady camera is
        /// subscribed and shown as waiting, and any other state reads as not detected.
        /// </summary>
        private void UpdateGuiForSelectedCamera()
        {
            if (this.m_SelectedCamera != null)
            {
                m_GroupBox_CameraStatistics.Text = String.Format(CultureInfo.CurrentCulture,
                    Properties.Resources.CameraNetworkInfoForm_CameraStatisticsForCam01_Format,
                    m_SelectedCamera.s8CameraNumber, m_SelectedCamera.strAssignedName);
                ListViewItem ListViewItem = GetListViewItemForCamNum(m_SelectedCamera.s8CameraNumber);
                if (ListViewItem != null)
                {
                    ListViewItem.Selected = true;
                    ListViewItem.BackColor = Color.Yellow;
                }

                if (m_SelectedCamera.bEnabled_Live == false)
                {
                    // Don't display stats for cameras that have been disbled for a user stream
                    m_Label_StatsDisplay_Connection.Text = Properties.Resources.CameraNetworkInfoForm_CameraManuallyDisabled;
                    m_PictureBox_Icon.Image = MyBitmaps.CameraIcon_NotDiscovered;
                }
                else
                {
                    if (m_SelectedCamera.UPnPState == CCamera._UPnPState.DetectedAndReady)
                    {
                        // This method runs on every clear and every selection; the marker keeps
                        // one camera from getting the stats handler attached twice.
                        if (m_CameraForWhichStatsEventSubscribed != m_SelectedCamera)
                        {
                            m_CameraForWhichStatsEventSubscribed = m_SelectedCamera;
                            m_SelectedCamera.OnCameraStatsUpdate += new CCamera.CameraStatsUpdateEvent(m_SelectedCamera_OnCameraStatsUpdate);
                        }
                        m_Label_StatsDisplay_Connection.Text = Properties.Resources.CameraNetworkInfoForm_WaitingForCameraStatistics;
                        m_PictureBox_Icon.Image = MyBitmaps.CameraIcon_Discovered;
                    }
                    else
                    {
                        // UPnP device was not discovered.
                        m_Label_StatsDisplay_Connection.Text = Properties.Resources.CameraNetworkInfoForm_CameraNotDetected;
                        m_PictureBox_Icon.Image = MyBitmaps.CameraIcon_NotDiscovered;
                    }

                }
            }
            else
            {
                // No camera selected
                m_GroupBox_CameraStatistics.Text = Properties.Resources.CameraNetworkInfoForm_CameraStatistics;
                m_Label_StatsDisplay_Connection.Text = Properties.Resources.CameraNetworkInfoForm_NoCameraObject;
                m_PictureBox_Icon.Image = MyBitmaps.CameraIcon_NotDiscovered;
            }
        }

        /// <summary>
        /// Replaces the waiting text with the statistics string the camera delivers.
        /// </summary>
        private void m_SelectedCamera_OnCameraStatsUpdate(object sender, CCamera.CamStatsEventArgs e)
        {
            m_Label_StatsDisplay_Connection.Text = e.Stats;
        }

		public void SetStatsText_Connection( string strNewText )
		{
			m_Label_StatsDisplay_Connection.Text = strNewText;
		}

		#endregion

		/// <summary>
		/// Switching mode also resets the camera's time-averaged figures, so averages from the
		/// other mode do not carry over.
		/// </summary>
		private void m_RadioButton_Stats_BaseGraph_CheckedChanged(object sender, EventArgs e)
		{
			if( m_RadioButton_Stats_BaseGraph.Checked
			&&	m_SelectedCamera != null )
			{
				m_SelectedCamera.StatsType = _StatsType.Base;
				m_SelectedCamera.ResetTimeAveragedStats();
			}
		}

		private void m_RadioButton_Stats_LiveGraph_CheckedChanged(object sender, EventArgs e)
		{
			if( m_RadioButton_Stats_LiveGraph.Checked
			&&	m_SelectedCamera != null )
			{
				m_SelectedCamera.StatsType = _StatsType.LiveView;
				m_SelectedCamera.ResetTimeAveragedStats();
			}
		}

		/// <summary>
		/// Runs once per form. Each field stays null, and its box shows please-wait, until its read
		/// returns.
		/// </summary>
		private void GetUsbInfo_NewThread()
		{
			SyriRenCultureManager.SetThreadCulture();

			m_strUsbIpAddress = CIntellonUtils.strLocalAdapterIpAddress;
			m_strUsbMacAddress = CIntellonUtils.strLocalAdapterMacAddress;
			m_strUsbSubnetMask = CIntellonUtils.strLocalAdapterSubnetMask;
		}

		/// <summary>
		/// This function will be called every second by the Timer Tick event
		/// </summary>
		private void m_Timer_Tick(object sender, EventArgs e)
		{
			// These fields are written by the worker thread, so each tick shows either the value
			// or the please-wait text.
			if( m_strUsbIpAddress != null )
			{
				m_TextBox_USB_IP_Address.Text = m_strUsbIpAddress;
			}
			else
			{
				m_TextBox_USB_IP_Address.Text = Evrotec.Properties.Resources.PleaseWait;
			}

			if( m_strUsbMacAddress != null )
			{
				m_TextBox_USB_MAC_Address.Text = m_strUsbMacAddress;
			}
			else
			{
				m_TextBox_USB_MAC_Address.Text = Evrotec.Properties.Resources.PleaseWait;
			}

			if( m_strUsbSubnetMask != null )
			{
				m_TextBox_USB_SubnetMask.Text = m_strUsbSubnetMask;
			}
			else
			{
				m_TextBox_USB_SubnetMask.Text = Evrotec.Properties.Resources.PleaseWait;
			}

			if( G.Password.bPasswordIsDefault )
			{
				m_Label_PasswordStatus.Text = Evrotec.Properties.Resources.CameraNetworkInfoForm_NotUsingPrivatePassword;
			}
			else
			{
				m_Label_PasswordStatus.Text = Evrotec.Properties.Resources.CameraNetworkInfoForm_UsingPrivatePassword;
			}

			//--Mark each item as not updated
			foreach( ListViewItem LvItem in m_ListView_CameraInfo.Items )
			{
				// Mark phase: every row starts the tick unmarked. Rows that neither the camera
				// loop nor the powerline loop marks are removed at the end.
				if( LvItem != null )
				{
					ListViewItemTagData ItemData =
						(ListViewItemTagData)LvItem.Tag;
					if( ItemData != null )
					{
						ItemData.bUpdated = false;
					}
				}
			}

            //--Fill in the CameraInfo list with the current cameras from the camera manager
            CCamera Camera = null;
            // Camera numbers run from 1 to C.s8MaxSyriRenCams. Numbers with no camera are
            // skipped, and any row they had stays unmarked.
            for (System.SByte s8CamNum = 1; s8CamNum <= C.s8MaxSyriRenCams; s8CamNum++)
			{
				Camera = G.CameraMgr.CameraNumber2Camera( s8CamNum );
				if( Camera != null )
				{
                    String strIntellonMacAddress = Camera.strMacAddress_Intellon;

					ListViewItem LvItem =
						GetListViewItemForCamNum( Camera.s8CameraNumber );
					// A new row gets eight cells: the number as item text plus seven empty
					// subitems. By index these are 1 name, 2 type, 3 firmware, 4 IP, 5 camera MAC,
					// 6 powerline MAC and 7 network performance.
					if( LvItem == null )
					{
						//-Camera number not used
						LvItem = new ListViewItem();
						LvItem.Text = Camera.s8CameraNumber.ToString( CultureInfo.CurrentCulture );
						ListViewItemTagData ItemData =
							new ListViewItemTagData();
						ItemData.s8CamNum = Camera.s8CameraNumber;
						ItemData.bUpdated = false;
						LvItem.Tag = ItemData;

                        LvItem.SubItems.AddRange(new String[] { "", "", "", "", "", "", "" });

                        LvItem.SubItems[2].Text = Camera.DeviceFriendlyName;

                        Version version = Camera.GetFwVersion();
                        // Only major and minor are shown, e.g. version 2.15.3 becomes "2.15".
                        LvItem.SubItems[3].Text = String.Format(CultureInfo.InvariantCulture, "{0}.{1}", version.Major, version.Minor);
                        LvItem.SubItems[5].Text = Camera.strMacAddress_Camera;
                        // Column 6 holds the powerline MAC that GetListViewItemForPlMac later
                        // matches against reported devices; cameras without one show N/A in that
                        // column.
                        if (Camera.bHasPlMac)
                        {
                            LvItem.SubItems[6].Text = Camera.strMacAddress_Intellon;
                        }
                        else
                        {
                            LvItem.SubItems[6].Text = Properties.Resources.CameraNetworkIinfoForm_NA_NotApplicable;
                        }

						m_ListView_CameraInfo.Items.Add( LvItem );
					}

					if( LvItem != null )
					{
						ListViewItemTagData ItemData =
							(ListViewItemTagData)LvItem.Tag;
						ItemData.bUpdated = true;

						// Name and IP are rechecked every tick, while type, firmware and the MACs
						// are written only when the row is created. A row has to be recreated, for
						// instance after ClearDialogForFreshStart, to pick up changes in those
						// columns.
						if( LvItem.SubItems[1].Text != Camera.strAssignedName )
						{
							LvItem.SubItems[1].Text = Camera.strAssignedName;
						}
						if( LvItem.SubItems[4].Text != Camera.strIPAddress )
						{
							LvItem.SubItems[4].Text = Camera.strIPAddress;
						}

						// Indicate whether this camera was detected via UPNP
						if( Camera.bIsDetected_UPnP == false )
						{
							LvItem.SubItems[7].Text = Properties.Resources.CameraNetworkIinfoForm_NotDet;
						}
						else if( Camera.bHasPlMac == false )
						{
							LvItem.SubItems[7].Text = Properties.Resources.CameraNetworkIinfoForm_NA_NotApplicable;
						}
					}

					// Gray out non-discovered cameras
					if( Camera.UPnPState != CCamera._UPnPState.DetectedAndReady )
					{
						// Gray!
                        LvItem.ForeColor = Color.FromArgb(0xa0, 0xa0, 0xa0);
					}
					else
					{
						// Restore black
						LvItem.ForeColor = Color.Black;
					}
				}
			}

			// The flag allows one init thread at a time: it is set here and cleared by that thread
			// when InitIntellonApi_Wait returns. While the API is not ready, the tick returns here
			// and skips the powerline, removal and selection steps.
			if( m_bWaitingForIntellonInit == false 
			&&	CIntellonUtils.bIntellonApiReady == false )
			{
				m_bWaitingForIntellonInit = true;
				Thread Thread_GetNetworkState = 
					new Thread( new ThreadStart( InitIntellonApi_NewThread ) );
				Thread_GetNetworkState.IsBackground = true;
				Thread_GetNetworkState.Name = "InitIntellonApi_NewThread";
				lock( G.Lock_ThreadCreation )
				{
					Thread_GetNetworkState.Start();
				}

				// Give the Intellon API time to load.  Try again later
				return;
			}

			//--Fill in the Network Performance field for each Intellon Camera
			if( CCamMaint.GetNetworkStats() )
			{
				//-Retrieve every Pl device until we get to the end, adding
				// each PL detected to the list of devies in the CameraInfo list
				CCamMaint.PowerlinePerformance PlMode = CCamMaint.PowerlinePerformance.Offline;
				String strMacAddress = String.Empty;
				double dPlMaxRateOnline_Mbps;

                // Numbers the powerline-only rows "x 1", "x 2" and so on, in the order they are
                // added during this tick.
                int unPlMacCount = 1;
				// GetNextDeviceStats reports one device per call, and the MAC "X", compared after
				// uppercasing, ends the list.
				while( strMacAddress != "X" )
				{
					CCamMaint.GetNextDeviceStats(
							out strMacAddress,
							out dPlMaxRateOnline_Mbps,
							true,
							out PlMode );
					// Uppercasing applies to the reported MAC only, both for the end check and for
					// the column 6 match.
					strMacAddress = strMacAddress.ToUpper( CultureInfo.InvariantCulture );
					if( strMacAddress != "X" )
					{
						// Another PL device was added
                        String strBitRate = dPlMaxRateOnline_Mbps.ToString("f1", CultureInfo.CurrentCulture);
                        String strModeText = EnumAttributeHelper.GetDescription(PlMode, Properties.Resources.ResourceManager);

                        String strNetworkPerformance;
						// Holding Ctrl while a tick runs shows the raw bit rate instead of the
						// mode description.
						if( Control.ModifierKeys == Keys.Control )
						{
                            strNetworkPerformance = strBitRate;
						}
						else
						{
                            strNetworkPerformance = strModeText;
						}

                        // A device whose MAC is already in column 6 has its row marked as seen and
                        // its column 7 updated.
                        ListViewItem LvItem = GetListViewItemForPlMac(strMacAddress);
						if( LvItem != null )
						{
							//-This PL was found in the list of PLs
							ListViewItemTagData ItemData = (ListViewItemTagData)LvItem.Tag;
							if( ItemData != null )
							{
								ItemData.bUpdated = true;
							}
							LvItem.SubItems[7].Text = strNetworkPerformance;
						}
						else
						{
							//-This PL is not a part of any camera in the list of PLs
							//  so a PL MAC only ListViewItem needs to be created
							LvItem = m_ListView_CameraInfo.Items.Add( "x " + unPlMacCount.ToString( CultureInfo.CurrentCulture ) );
							if( LvItem != null )
							{
								unPlMacCount++;
								ListViewItemTagData ItemData =
									(ListViewItemTagData)LvItem.Tag;
								if( ItemData != null )
								{
									ItemData.bUpdated = true;
								}

								// Add the columns that would be at least one space and we don't
								//  want them to be null
                                LvItem.SubItems.Add(String.Empty);
                                LvItem.SubItems.Add(Properties.Resources.MainForm_NoCamera);
                                LvItem.SubItems.Add(String.Empty);
                                LvItem.SubItems.Add(String.Empty);
                                LvItem.SubItems.Add(String.Empty);
                                LvItem.SubItems.Add(strMacAddress);

                                LvItem.SubItems.Add(strNetworkPerformance);
							}
						}
					}
				}
			}
			
			// Remove discovery only PL only devices that are not still in the discovered PowerLine list
			for( int i = 0 ; i < m_ListView_CameraInfo.Items.Count ; i++ )
			{
				// Sweep phase: a row with tag data whose bUpdated is still false was not seen this
				// tick and is removed.
				ListViewItem LvItem = m_ListView_CameraInfo.Items[ i ];
				if( LvItem != null )
				{
					ListViewItemTagData ItemData = (ListViewItemTagData)LvItem.Tag;
					if( ItemData != null )
					{
						if( ItemData.bUpdated == false )
						{
							LvItem.Remove();
						}
					}
				}
			}

            //--Show stats for the current camera.  If none is selected, select the first one that
            //  is found.  Changing the value of the property "SelectedCamera" sets the text in the
            //  stats window to blank, so make sure only to change the property if it becomes null
            //----------------------------------------------------------------------------------------
            System.SByte s8FindCamNum = 1;
            // Probes camera numbers from 1 upward only while nothing is selected. Assigning null
            // leaves the setter idle, so the loop stops at the first existing camera: with cameras
            // 3 and 5 it selects 3.
            while (this.m_SelectedCamera == null && s8FindCamNum <= C.s8MaxSyriRenCams)
            {
                this.SelectedCamera = G.CameraMgr.CameraNumber2Camera(s8FindCamNum++);
            }
            if (this.m_SelectedCamera != null)
            {
                // Rows recreated after a clear lose their highlight, so it is reapplied on every
                // tick.
                ListViewItem LvItem = this.GetListViewItemForCamNum(m_SelectedCamera.s8CameraNumber);
                if (LvItem != null && LvItem.BackColor != Color.Yellow)
                {
                    LvItem.BackColor = Color.Yellow;
                }
            }


            // Ends the wait cursor set by ClearDialogForFreshStart.
            if (this.Cursor != Cursors.Default)
            {
                this.Cursor = Cursors.Default;
            }
        }

		/// <summary>
		/// Runs on a background thread. It shows the wait cursor, blocks in InitIntellonApi_Wait,
		/// restores the cursor, then clears the flag so a later tick can go on.
		/// </summary>
		private void InitIntellonApi_NewThread()
		{
			SyriRenCultureManager.SetThreadCulture();

			SetCursor_ThreadSafe( Cursors.WaitCursor );
			CIntellonUtils.InitIntellonApi_Wait();
			SetCursor_ThreadSafe( Cursors.Default );

			m_bWaitingForIntellonInit = false;
		}

		private delegate void Delegate_SetCursor(Cursor c);
		/// <summary>
		/// Invoke waits for the UI thread, so the wait cursor is already set before the caller goes
		/// on to the blocking init.
		/// </summary>
		private void SetCursor_ThreadSafe(Cursor cursor)
		{
			if (this.InvokeRequired)
			{
				Delegate_SetCursor d = new Delegate_SetCursor(SetCursor_ThreadSafe);
				this.Invoke(d, new object[] { cursor });
			}
			else
			{
				this.Cursor = cursor;
			}
		}

		/// <summary>
		/// Find the ListViewItem that has the given PL address in the PL column
		/// </summary>
		/// <param name="strPlMacAddr">PL MAC Address e.g. "DE:AD:BE:EF:4c:8e"</param>
		/// <returns>Returns null if it cannot be found</returns>
		private ListViewItem GetListViewItemForPlMac( String strPlMacAddr )
		{
			// Linear scan with an exact string comparison on column 6 that returns the first
			// match. Camera rows and powerline-only rows both carry eight cells, so index 6
			// exists.
			for( int i = 0 ; i < m_ListView_CameraInfo.Items.Count ; i++ )
			{
				ListViewItem LvItem = m_ListView_CameraInfo.Items[i];
				if( LvItem.SubItems[6].Text == strPlMacAddr )
				{
					// FOUND IT!
					return LvItem;
				}
			}

			return null;
		}

		/// <summary>
		/// Find the ListViewItem that has the given Camera Number in the Num column
		/// </summary>
		/// <param name="s8CamNum">Camera number</param>
		/// <returns>Returns null if it cannot be found</returns>
		private ListViewItem GetListViewItemForCamNum( System.SByte s8CamNum )
		{
            // Rows with a null tag, such as the powerline-only rows, never match.
            foreach (ListViewItem LvItem in m_ListView_CameraInfo.Items)
            {
                if (LvItem != null && LvItem.Tag != null)
                {
                    ListViewItemTagData Tag = (ListViewItemTagData)LvItem.Tag;

                    if (Tag.s8CamNum == s8CamNum)
                    {
                        // FOUND IT!
                        return LvItem;
                    }
                }
            }

			return null;
		}

		/// <summary>
		/// Close this form
		/// </summary>
		private void m_Button_Done_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Make this form the one that help is shown for
		/// </summary>
		private void CCameraNetworkInfoForm_Activated(object sender, EventArgs e)
		{
			// Registers this form as the one the main form shows help for.
			G.MainForm.FormForHelp = this;
		}

		/// <summary>
		/// Keep this form centered on its owner form
		/// </summary>
		private void CCameraNetworkInfoForm_VisibleChanged(object sender, EventArgs e)
		{
			// Runs on hide as well as on show. With the owner at X 100 and 1000 wide and this form
			// 400 wide, x = 100 + 500 - 200 = 400.
			if( Owner != null )
			{
				int x, y;
				Point ptOwnerLocation = Owner.Location;
				x = ptOwnerLocation.X + Owner.Width / 2 - this.Width / 2;
				y = Owner.Location.Y + Owner.Height / 2 - this.Height / 2;
				Location = new System.Drawing.Point( x, y );
			}

			// It appears that the selected radio button will appear differently when the form
			//  is loaded, shown, or enabled.
			m_RadioButton_Stats_BaseGraph.Select();
		}

		/// <summary>
		/// Defaults to Base Mode
		/// </summary>
		private void CCameraNetworkInfoForm_Load(object sender, EventArgs e)
		{
			// Checking Base raises its CheckedChanged handler, which sets Base on a camera the
			// constructor's first tick may already have selected.
			m_RadioButton_Stats_BaseGraph.Checked = true;

			// Stays true until FormClosing clears it.
			G.bIntellonStatsRunning = true;
			if( m_SelectedCamera != null )
			{
				m_SelectedCamera.StatsType = _StatsType.Base;
				m_SelectedCamera.ResetTimeAveragedStats();
			}

            // Widths come from the list's width at load time; the last column is one pixel
            // narrower than its fraction.
            m_ListView_CameraInfo.Columns[0].Width = DefaultColumnWidth(0);
            m_ListView_CameraInfo.Columns[1].Width = DefaultColumnWidth(1);
            m_ListView_CameraInfo.Columns[2].Width = DefaultColumnWidth(2);
            m_ListView_CameraInfo.Columns[3].Width = DefaultColumnWidth(3);
            m_ListView_CameraInfo.Columns[4].Width = DefaultColumnWidth(4);
            m_ListView_CameraInfo.Columns[5].Width = DefaultColumnWidth(5);
            m_ListView_CameraInfo.Columns[6].Width = DefaultColumnWidth(6);
            m_ListView_CameraInfo.Columns[7].Width = DefaultColumnWidth(7)-1;
		}
		
		private void CCameraNetworkInfoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
			// Undoes the stats handler and the constructor's manager subscriptions. Removing with
			// a new delegate for the same method works because delegates compare equal by target
			// and method.
			if( m_SelectedCamera != null )
			{
				m_CameraForWhichStatsEventSubscribed = null;
                m_SelectedCamera.OnCameraStatsUpdate -= new CCamera.CameraStatsUpdateEvent(m_SelectedCamera_OnCameraStatsUpdate);
			}

            G.CameraMgr.OnAnyCameraRemoved -= new CCameraMgr.CameraRemovedEvent(CameraMgr_OnAnyCameraRemoved);
            G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -= new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
            G.CameraMgr.OnAnyCameraEnabledLiveChanged -= new CCameraMgr.AnyCameraEnabledLiveChangedEvent(CameraMgr_OnAnyCameraEnabledLiveChanged);
            G.CameraMgr.OnAnyCameraNumberChanged -= new CCameraMgr.AnyCameraNumberChangedEvent(CameraMgr_OnAnyCameraNumberChanged);
            G.CameraMgr.OnCameraObjectCreated -= new CCameraMgr.CameraObjectCreatedEvent(CameraMgr_OnCameraObjectCreated);
            G.CameraMgr.OnCameraObjectDestroyed -= new CCameraMgr.CameraObjectDestroyedEvent(CameraMgr_OnCameraObjectDestroyed);

			G.bIntellonStatsRunning = false;
        }

        /// <summary>
        /// Only the click's Y coordinate matters. A click on empty space leaves the selection
        /// unchanged, and rows without tag data cannot be selected this way.
        /// </summary>
        private void m_ListView_CameraInfo_MouseDown(object sender, MouseEventArgs e)
        {
            // The number of the camera to select can be anywhere in the width of
            //  the VisibleItem's bounding rectangle, so try getting each item
            //  at the clicked position without knowing the horizontal position.
            //  Starting at 10 because there is like 5 pixels to the left of each item 
            //  that will not be counted as part of the item
            ListViewItem LvItem = m_ListView_CameraInfo.GetItemAt(10, e.Y);

            if (LvItem != null)
            {
                ListViewItemTagData Tag = (ListViewItemTagData)LvItem.Tag;
                if (Tag != null)
                {
                    this.SelectedCamera = G.CameraMgr.CameraNumber2Camera(Tag.s8CamNum);
                }
            }
        }

        /// <summary>
        /// Data stored in the ListView item's tag
        /// 1. bUpdated: True if the item was refreshed during the current timer tick.
        ///   Items that are left false are removed from the list.
        /// 2. s8CamNum: the camera number of the item
        /// </summary>
        private class ListViewItemTagData
        {
            /// <summary>
            /// Matched by GetListViewItemForCamNum, and used by the mouse handler to look the
            /// camera up again.
            /// </summary>
            public System.SByte s8CamNum;
            /// <summary>
            /// Mark flag for the timer's mark-and-sweep: cleared at the start of each tick and set
            /// when the row's camera or device is seen.
            /// </summary>
            public bool bUpdated;
        }
	}
}

/*
 * Lists every configured camera in a grid, lets the user pick a target firmware version and tick
 * which cameras to update, then runs the chosen updates on a worker thread and reports per-camera
 * progress. Rows are filled by the RowsAdded handler from the FirmwareUpdateManager's file lists,
 * so the manager must exist before any row is added. Grid edits and discovery events keep each
 * row's checkbox and status text in step until Update is pressed. The update-in-progress and
 * form-active flags on CFirmwareUpdateCheck are shared with other code and gate the handlers here.
 * Success runs firewall tests and closes the form; failure restores the editable grid for another
 * try.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Globalization;

namespace SyriRen.Evrotec
{
    public partial class FirmwareUpdateForm_All : Form
    {
        public FirmwareUpdateForm_All()
        {
            // Set before anything else and cleared only in FormClosing, so the flag covers the
            // form's whole lifetime.
            CFirmwareUpdateCheck.bUpdateFormActive = true;

            InitializeComponent();
            Icon = MyBitmaps.CommandCenterIcon;

            m_Label_Instructions.Text = Properties.Resources.FirmwareUpdateForm_All_Msg;

            // Three shared style objects: grey for undetected cameras, black for detected ones and
            // red for cameras queued for update. SetCellStyles assigns these same instances to
            // cells, so changing one recolours every row using it.
            m_CellStyle_Discovered = new DataGridViewCellStyle();
            m_CellStyle_NotDiscovered = new DataGridViewCellStyle();
            m_CellStyle_Updating = new DataGridViewCellStyle();

            // Stays null until Load, and the RowsAdded handler needs it, so no rows may be added
            // before Load runs.
            m_fum = null;

            m_CellStyle_NotDiscovered.ForeColor = Color.LightGray;
            m_CellStyle_Discovered.ForeColor = Color.Black;
            m_CellStyle_Updating.ForeColor = Color.Red;

            // These two grid handlers and the discovery handler are unhooked while an update runs
            // and hooked again if it fails.
            m_DataGridView.RowsAdded += new DataGridViewRowsAddedEventHandler(m_DataGridView_RowsAdded);
            m_DataGridView.CurrentCellDirtyStateChanged += new EventHandler(m_DataGridView_CurrentCellDirtyStateChanged);

            G.CameraMgr.OnAnyCameraDiscoveryStatusChanged += new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);

            m_Label_PleaseWaitMessage.Text = string.Empty;

            // Keeps the designer height before Load shrinks the grid to six rows; RowsAdded grows
            // the form's maximum height from this base.
            m_DataGridView_Height_Orig = m_DataGridView.Height;
        }

        private void FirmwareUpdateForm_All_Load(object sender, EventArgs e)
        {
            // The manager and its file lists must be ready before the rows go in, because each
            // added row reads its available versions from them.
            m_fum = new FirmwareUpdateManager();
            m_fum.PopulateAvailableFileLists();

            // Sizes the grid for exactly six rows plus header and a 2-pixel border allowance;
            // extra rows raise the form's maximum height in RowsAdded instead.
            m_DataGridView.Height = m_DataGridView.ColumnHeadersHeight + (m_DataGridView.RowTemplate.Height * 6) + 2;

            // Camera numbers are 1-based; numbers with no camera give null and get no row, so row
            // index and camera number can differ.
            for (sbyte s8CamNum = 1; s8CamNum <= C.s8MaxSyriRenCams; s8CamNum++)
            {
                CCamera cam = G.CameraMgr.CameraNumber2Camera(s8CamNum);
                if (null != cam)
                {
                    DataGridViewRow row = new DataGridViewRow();
                    // Tag must be set before Rows.Add, because Add raises RowsAdded synchronously
                    // and that handler casts Tag to the camera.
                    row.Tag = cam;
                    m_DataGridView.Rows.Add(row);
                }
            }

            // Runs the column-width logic once by hand so headers fit and Status fills the rest
            // before the form is first shown.
            FirmwareUpdateForm_All_ClientSizeChanged(null, null);
        }

        void CameraMgr_OnAnyCameraDiscoveryStatusChanged(object sender, CCamera.CameraEventArgs e)
        {
            // While an update runs the grid is frozen, so discovery changes are ignored rather
            // than altering checkboxes mid-update.
            if (CFirmwareUpdateCheck.bUpdateInProgress)
                return;

            // The event can come from a non-UI thread; BeginInvoke re-queues the same handler on
            // the UI thread without blocking the caller.
            if (InvokeRequired)
            {
                CCameraMgr.AnyCameraDiscoveryStatusChangedEvent d = new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
                BeginInvoke(d, new object[] { sender, e });
                return;
            }

            CCamera cam = sender as CCamera;
            // Rows are matched by camera object reference, not by number; no match is only logged.
            DataGridViewRow row = GetRowForCamera(cam);

            if (null != row)
            {
                // A discovery change resets the checkbox to the default choice, overriding any
                // manual tick for that row.
                SelectCheckboxIfNotLatest(row);
                UpdateDynamicValuesOnRow(row.Index);
            }
            else
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,"Cam {0}, error in firmware update form, camera not found in datagridview list, MAC {1}, /H{2}", cam.s8CameraNumber, cam.strMacAddress_Camera, cam.s8Index), true);
        }


        /// <summary>
        /// Ticks the row only when the camera is detected (ready or disabled) and reports itself as
        /// a firmware update candidate; any other state unticks it.
        /// </summary>
        void SelectCheckboxIfNotLatest(DataGridViewRow row)
        {
            if (null == row)
                return;

            CCamera cam = (CCamera)row.Tag;

            if (cam.UPnPState == CCamera._UPnPState.DetectedAndReady ||
                cam.UPnPState == CCamera._UPnPState.DetectedButDisabled)
                row.Cells[SelectedForUpdate.Name].Value = cam.IsCandidateForFirmwareUpdate();
            else // turn off update for cams that are not there
                row.Cells[SelectedForUpdate.Name].Value = false;

            // RefreshEdit makes a checkbox cell that is currently being edited show the new value.
            m_DataGridView.RefreshEdit();
        }

        /// <summary>
        /// Ticks a detected camera only when its current firmware string differs from the chosen
        /// one, e.g. current "2.1" and chosen "2.0" ticks it, chosen "2.1" unticks it. The
        /// comparison here is case-sensitive.
        /// </summary>
        void SelectCheckboxIfNotThisVersion(DataGridViewRow row, string version)
        {
            if (null == row)
                return;

            CCamera cam = (CCamera)row.Tag;

            if (cam.UPnPState == CCamera._UPnPState.DetectedAndReady ||
                cam.UPnPState == CCamera._UPnPState.DetectedButDisabled)
                row.Cells[SelectedForUpdate.Name].Value = !(string.Compare(cam.GetFwVersion().ToString(), version) == 0);
            else // turn off update for cams that are not there
                row.Cells[SelectedForUpdate.Name].Value = false;

            m_DataGridView.RefreshEdit();
        }

        /// <summary>
        /// Raised as soon as a checkbox or combo cell becomes dirty, before the user leaves the
        /// cell. Committing here applies the new value at once so the status text follows each
        /// click.
        /// </summary>
        void m_DataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (CFirmwareUpdateCheck.bUpdateInProgress)
                return;

            if (sender is DataGridView)
            {
                DataGridView grid = sender as DataGridView;
                // Stays -1 for any other cell type, which skips the status refresh below.
                int iRowIndex = -1;

                if (grid.CurrentCell is DataGridViewCheckBoxCell)
                {
                    DataGridViewCheckBoxCell checkBoxCell = (grid.CurrentCell as DataGridViewCheckBoxCell);
                    iRowIndex = checkBoxCell.RowIndex;

                    m_DataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
                }
                else if (grid.CurrentCell is DataGridViewComboBoxCell)
                {
                    DataGridViewComboBoxCell comboBoxCell = (grid.CurrentCell as DataGridViewComboBoxCell);
                    iRowIndex = comboBoxCell.RowIndex;
                  
                    DataGridViewRow row = grid.Rows[iRowIndex];
                    if (null != row)
                    {
                        // Must commit first so NewRev's Value holds the newly picked version
                        // before it is compared with the current one.
                        m_DataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);

                        SelectCheckboxIfNotThisVersion(row, row.Cells[NewRev.Name].Value.ToString());
                    }
                }

                if (iRowIndex >= 0)
                    UpdateDynamicValuesOnRow(iRowIndex);
            }
        }

        /// <summary>
        /// Builds one row from the camera stored in its Tag. Also called directly for every row
        /// after a failed update, with a null sender, to reset each row to its defaults.
        /// </summary>
        void m_DataGridView_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {                        
            DataGridViewRow row = m_DataGridView.Rows[e.RowIndex];
            CCamera cam = (CCamera)row.Tag;

            row.Cells[CamNum.Name].Value = cam.s8CameraNumber;

            FirmwareDeviceType type = cam.DeviceType;

            // Available files are fetched for this camera; each one's version string becomes a
            // choice in the NewRev combo.
            BindingList<FirmwareUpdateFile> avail = m_fum.GetAvailFilesList(cam);

            DataGridViewComboBoxCell newRevColumn = (DataGridViewComboBoxCell)row.Cells[NewRev.Name];
            newRevColumn.Items.Clear();
            foreach (FirmwareUpdateFile file in avail)
                newRevColumn.Items.Add(file.firmwareVersion.ToString());

            // The latest known file for the camera's device type becomes the default choice when
            // it is among this camera's available files.
            FirmwareUpdateFile latestFile = G.FirmwareUpdateCheck.LatestFirmwareUpdateFiles[type];

            if (null != latestFile)
            {
                if (avail.Contains(latestFile))
                    newRevColumn.Value = latestFile.firmwareVersion.ToString();
                else
                    newRevColumn.Value = string.Empty; // this situation should NEVER happen.
            }
            else
            {
                // With no latest file the combo is reduced to the single None entry and the whole
                // row is made read-only.
                newRevColumn.Items.Clear();
                newRevColumn.Items.Add(global::SyriRen.Evrotec.Properties.Resources.None);
                newRevColumn.Value = global::SyriRen.Evrotec.Properties.Resources.None;
                row.ReadOnly = true;
            }
            
            // The initial tick comes from the camera's candidate check alone, then the detection
            // state is applied in UpdateDynamicValuesOnRow.
            row.Cells[SelectedForUpdate.Name].Value = cam.IsCandidateForFirmwareUpdate();

            UpdateDynamicValuesOnRow(e.RowIndex);

            int iRowCount = m_DataGridView.Rows.Count;
            // Beyond six rows the form's maximum height grows by one row height per extra row;
            // e.g. base 200, row height 22 and 8 rows give 200 + 22 * 2 = 244. The maximum width
            // is kept.
            if (iRowCount > 6)
            {
                Int32 iFormMaxWidth = this.MaximumSize.Width;
                Int32 iHeight = m_DataGridView_Height_Orig + m_DataGridView.Rows[0].Height * (iRowCount - 6);
                this.MaximumSize = new Size(iFormMaxWidth, iHeight);
            }
        }

        /// <summary>
        /// Gives all seven cells of a row the same style instance; cells are addressed by column
        /// name, which must match the designer names.
        /// </summary>
        void SetCellStyles(DataGridViewRow r, DataGridViewCellStyle s)
        {
            r.Cells["CamNum"].Style = s;
            r.Cells["CamName"].Style = s;
            r.Cells["CamType"].Style = s;
            r.Cells["CurrentRev"].Style = s;
            r.Cells["NewRev"].Style = s;
            r.Cells["SelectedForUpdate"].Style = s;
            r.Cells["Status"].Style = s;
        }

        /// <summary>
        /// Refreshes name, type and current version from the camera, then derives the checkbox and
        /// status text. Called after each row change, discovery event and grid edit.
        /// </summary>
        void UpdateDynamicValuesOnRow(int row)
        {
            DataGridViewRow theRow = m_DataGridView.Rows[row];
            CCamera cam = (CCamera)theRow.Tag;

            if (null != cam)
            {
                theRow.Cells[CamName.Name].Value = cam.strAssignedName;
                theRow.Cells[CamType.Name].Value = FirmwareDeviceTypeUtil.DeviceTypeFriendlyName(cam.DeviceType);
                theRow.Cells[CurrentRev.Name].Value = cam.GetFwVersion().ToString();

                // An undetected camera is greyed, unticked and marked not detected; the early
                // return skips the status logic below.
                if (cam.UPnPState != CCamera._UPnPState.DetectedAndReady &&
                    cam.UPnPState != CCamera._UPnPState.DetectedButDisabled)
                {
                    theRow.Cells["Status"].Value = Properties.Resources.FirmwareUpdateForm_Status_CameraNotDetected;
                    theRow.Cells["SelectedForUpdate"].Value = false;
                    SetCellStyles(theRow, m_CellStyle_NotDiscovered);
                    m_DataGridView.RefreshEdit();
                    return;
                }
                 
                // A row whose only choice is None (compared case-insensitively) is kept read-only
                // even after the row was rebuilt.
                if (string.Compare((string)theRow.Cells[NewRev.Name].Value, global::SyriRen.Evrotec.Properties.Resources.None, true, CultureInfo.CurrentCulture) == 0)
                {
                    theRow.ReadOnly = true;
                }

                SetCellStyles(theRow, m_CellStyle_Discovered);

                bool bIsNotCandidate = !cam.IsCandidateForFirmwareUpdate();
                // FormattedValue is read so an unset checkbox cell still yields a bool.
                bool bSelectedForUpdate = (bool)theRow.Cells[SelectedForUpdate.Name].FormattedValue;
                // Version match ignores case, unlike the case-sensitive comparison used when
                // ticking.
                bool bVersionSame = (string.Compare(theRow.Cells[CurrentRev.Name].Value.ToString(), theRow.Cells[NewRev.Name].Value.ToString(), true, CultureInfo.CurrentCulture) == 0);
                string status = string.Empty;

                // Status order: unticked gives not selected; ticked but not a candidate gives
                // downgrade if versions differ and reload if equal; a ticked candidate gives
                // update. E.g. non-candidate at "3.0" with "2.9" chosen and ticked shows
                // downgrade.
                if (!bSelectedForUpdate)
                {
                    status = Properties.Resources.FirmwareUpdateForm_NotSelectedForUpdate;
                }
                else if (bIsNotCandidate && !bVersionSame)
                {
                    status = Properties.Resources.FirmwareUpdateForm_DowngradeSelected;
                }
                else if (bIsNotCandidate && bVersionSame == true)
                {
                    // user selected to reload same version
                    status = Properties.Resources.FirmwareUpdateForm_ReloadSelected;
                }
                else
                {
                    status = Properties.Resources.FirmwareUpdateForm_UpdatedSelected;
                }

                theRow.Cells[Status.Name].Value = status;
            }
        }

        /// <summary>
        /// Starts the update: checks that some row is ticked, freezes the UI, queues each ticked
        /// and detected camera with its chosen file, then runs the manager on a new thread.
        /// </summary>
        private void m_Button_Update_Click(object sender, EventArgs e)
        {

            // check whether the user selected anything
            bool bItemChecked = false;

            // First pass only finds whether any row is ticked; the loop stops at the first one.
            for (int iRow = 0; iRow < m_DataGridView.Rows.Count; iRow++)
            {
                DataGridViewRow row = m_DataGridView.Rows[iRow];
                if (row != null && (bool)row.Cells[SelectedForUpdate.Name].FormattedValue)
                {
                    bItemChecked = true;
                    break;
                }
            }

            // check if user did not selected any camera
            if (!bItemChecked)
            {
                string messageformissselection = Properties.Resources.FirmwareUpdateForm_MissSelection_Msg;
                MessageBox.Show(messageformissselection, Properties.Resources.FirmwareUpdateForm_MissSelection_Title, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
        
 
            Cursor = Cursors.WaitCursor;
            m_DataGridView.Cursor = Cursors.WaitCursor;

            string msg = Properties.Resources.FirmwareUpdateForm_PleaseWaitText;

            m_Label_PleaseWaitMessage.Text = msg;


            #region Unhook events etc

            // Unhooked so grid edits, added rows and discovery events cannot change rows while the
            // queue is being built or the update runs.
            m_DataGridView.RowsAdded -= new DataGridViewRowsAddedEventHandler(m_DataGridView_RowsAdded);
            m_DataGridView.CurrentCellDirtyStateChanged -= new EventHandler(m_DataGridView_CurrentCellDirtyStateChanged);
            
            G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -= new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);

            #endregion Unhook events etc

            // check rows for checkboxes, set UI
            // tell FirmwareUpdateManager who needs updating
            for (int i = 0; i < m_DataGridView.Rows.Count; i++)
            {
                DataGridViewRow row = m_DataGridView.Rows[i];
                if (row != null && (bool)row.Cells[SelectedForUpdate.Name].FormattedValue)
                {
                    CCamera cam = (CCamera)row.Tag;

                    if (null != cam)
                    {
                        // A ticked camera that is no longer detected is left out and keeps its
                        // current style.
                        if (cam.UPnPState == CCamera._UPnPState.DetectedAndReady ||
                            cam.UPnPState == CCamera._UPnPState.DetectedButDisabled)
                        {
                            FirmwareDeviceType type = cam.DeviceType;
                            string strVersion = (string)row.Cells[NewRev.Name].Value;
                            // A null file (logged inside GetFileForVersion) also leaves the camera
                            // out of the queue.
                            FirmwareUpdateFile file = GetFileForVersion(type, strVersion);

                            if (file != null)
                            {
                                m_fum.AddUpdate(cam, file);
                                // Red marks queued cameras; each turns black again when its own
                                // update completes.
                                SetCellStyles(row, m_CellStyle_Updating);
                            }
                        }
                    }
                }
            }

            m_DataGridView.Columns[SelectedForUpdate.Name].ReadOnly = true;
            m_DataGridView.Columns[NewRev.Name].ReadOnly = true;
            m_Button_Update.Enabled = false;
            m_Button_Close.Enabled = false;
            // With both buttons disabled and no control box, the form cannot be closed until
            // CleanUpForExit runs.
            ControlBox = false;

            // Handlers are attached before the thread starts so no progress or completion event is
            // missed.
            m_fum.OnProgressStatusUpdate += new FirmwareUpdateManager.ProgressStatusEvent(fum_OnProgressStatusUpdate);
            m_fum.OnOneCameraUpdateComplete += new FirmwareUpdateManager.OneCameraUpdateComplete(fum_OnOneCameraUpdateComplete);
            m_fum.OnAllCameraUpdatesComplete += new FirmwareUpdateManager.AllCameraUpdatesComplete(m_fum_OnAllCameraUpdatesComplete);

            Thread thd = new Thread(new ThreadStart(m_fum.BeginUpdates));
            thd.Name = string.Format(CultureInfo.InvariantCulture, "m_fum.BeginUpdates");

            // Thread start is serialised with other thread creation through the shared lock.
            lock (G.Lock_ThreadCreation)
                thd.Start();

            // Set right after the thread starts, not when the updates finish.
            CFirmwareUpdateCheck.bAlreadyUpdatedOnce = true;
        }

        void m_fum_OnAllCameraUpdatesComplete(object sender, FirmwareUpdateManager.AllCameraUpdatesCompleteEventArgs e)
        {
            // Only forwards the overall result; CleanUpForExit moves itself onto the UI thread.
            CleanUpForExit(e.bAllSuccess);
        }

        /// <summary>
        /// Returns the finished camera's row from the red updating style to the black discovered
        /// style.
        /// </summary>
        void fum_OnOneCameraUpdateComplete(object sender, FirmwareUpdateManager.OneCameraUpdateCompleteEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new FirmwareUpdateManager.OneCameraUpdateComplete(fum_OnOneCameraUpdateComplete), new object[] { sender, e });
                return;
            }

            CCamera cam = e.CamUpdateInfo.camera;

            if (null != cam)
            {
                DataGridViewRow row = GetRowForCamera(cam);
                SetCellStyles(row, m_CellStyle_Discovered);
            }
        }

        /// <summary>
        /// Copies each reported camera's status message into its row's Status cell, matching rows
        /// by camera reference.
        /// </summary>
        void fum_OnProgressStatusUpdate(object sender, FirmwareUpdateManager.StatusEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new FirmwareUpdateManager.ProgressStatusEvent(fum_OnProgressStatusUpdate), new object[] { sender, e });
                return;
            }
            // sanity
            List<FirmwareUpdateManager.StatusEventArgs.OneCameraStatus> status = e.GetStatus();
            if (status.Count > 0)
            {
                foreach (FirmwareUpdateManager.StatusEventArgs.OneCameraStatus one in status)
                {
                    CCamera cam = one.camera;
                    string strStatus = one.statusMsg;

                    if (null != cam)
                    {
                        DataGridViewRow row = GetRowForCamera(cam);
                        row.Cells["Status"].Value = strStatus;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the first available file for the device type whose version string exactly equals
        /// the chosen combo text; returns null, after logging, when none matches.
        /// </summary>
        FirmwareUpdateFile GetFileForVersion(FirmwareDeviceType deviceType, string strVersion)
        {
            FirmwareUpdateFile ret = null;

            BindingList<FirmwareUpdateFile> files = m_fum.GetAvailFilesList(deviceType);

            foreach (FirmwareUpdateFile file in files)
            {
                if (null != file)
                {
                    if (string.Compare(file.firmwareVersion.ToString(), strVersion) == 0)
                    {
                        ret = file;
                        break;
                    }
                }
            }

            // sanity
            if (null == ret)
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "GetFileForVersion returning null file, device type {0}, version {1}", deviceType, strVersion), true);

            return ret;
        }

        /// <summary>
        /// Lets CleanUpForExit re-queue itself on the UI thread with its bool argument.
        /// </summary>
        delegate void Delegate_Bool(bool b);
        void CleanUpForExit(bool bSuccess)
        {
            // The completion event may arrive on the worker thread, so all cleanup runs through
            // BeginInvoke on the UI thread.
            if (InvokeRequired)
            {
                Delegate_Bool d = new Delegate_Bool(CleanUpForExit);
                BeginInvoke(d, new object[] { bSuccess });
                return;
            }

            // Live view and motion detection are re-enabled on both success and failure.
            G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(false);
            G.CameraMgr.bMotionDetection_TempDisableAll = false;

            if (bSuccess)
            {
                // On success the manager's handlers are detached and the manager dropped, since
                // the form closes below.
                m_fum.OnProgressStatusUpdate -= new FirmwareUpdateManager.ProgressStatusEvent(fum_OnProgressStatusUpdate);
                m_fum.OnOneCameraUpdateComplete -= new FirmwareUpdateManager.OneCameraUpdateComplete(fum_OnOneCameraUpdateComplete);
                m_fum.OnAllCameraUpdatesComplete -= new FirmwareUpdateManager.AllCameraUpdatesComplete(m_fum_OnAllCameraUpdatesComplete);
                m_fum = null;

                // check for firewall problems after the firmware update
                CFirewallTest fwtest = new CFirewallTest();
                if (null != fwtest)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Checking for firewall problems after firmware update"), false);
                    // The result handler belongs to the main form, so test results are handled
                    // after this dialog has closed.
                    fwtest.OnNonWindowsFirewallTestEvent += new CFirewallTest.NonWindowsFirewallTestEventHandler(G.MainForm.PostFirmwareUpdate_OnNonWindowsFirewallTestEvent);
                    fwtest.RunNonWindowsFirewallTests();
                }

                Close();
            }
            else
            {
                // On failure the queue is cleared and the manager kept for another try.
                m_fum.ClearUpdates();
                m_Button_Close.Enabled = true;
                m_Button_Update.Enabled = true;
                ControlBox = true;
                m_Label_PleaseWaitMessage.Text = string.Empty;
                Cursor = Cursors.Default;
                m_DataGridView.Cursor = Cursors.Default;

                // The three handlers unhooked in the Update click are attached again so edits and
                // discovery updates work as before.
                m_DataGridView.RowsAdded += new DataGridViewRowsAddedEventHandler(m_DataGridView_RowsAdded);
                m_DataGridView.CurrentCellDirtyStateChanged += new EventHandler(m_DataGridView_CurrentCellDirtyStateChanged);
                G.CameraMgr.OnAnyCameraDiscoveryStatusChanged += new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);

                m_DataGridView.Columns[SelectedForUpdate.Name].ReadOnly = false;
                m_DataGridView.Columns[NewRev.Name].ReadOnly = false;

                // Re-running the RowsAdded handler for every existing row resets each row's
                // version choice, checkbox and status; only RowIndex from the event args is used.
                foreach (DataGridViewRow row in m_DataGridView.Rows)
                {
                    if (null != row)
                        m_DataGridView_RowsAdded(null, new DataGridViewRowsAddedEventArgs(row.Index, m_DataGridView.Rows.Count));
                }

                m_DataGridView.RefreshEdit();
            }
        }

        /// <summary>
        /// Linear search comparing Tag by reference; returns null when no row holds that camera
        /// object.
        /// </summary>
        DataGridViewRow GetRowForCamera(CCamera camera)
        {
            DataGridViewRow ret = null;

            foreach (DataGridViewRow row in m_DataGridView.Rows)
            {
                if (row.Tag == camera)
                {
                    ret = row;
                    break;
                }
            }

            return ret;
        }
        
        /// <summary>
        /// Increases the width of the Form to accomodate the full text of the column header
        /// </summary>
        /// <param name="CoulmnName">
        /// The column name whose text need to be accomodated in Form 
        /// </param>
        private void IncreaseFormWidthByColumn(string CoulmnName)
        {
            // Widens one column and the form by the same amount when the header text plus 10
            // pixels would not fit. E.g. header 95 px and column 80 px give a 25 px difference; a
            // 700 px form grows to 725 only if that stays under MaximumSize.Width, otherwise
            // nothing changes.
            Int32 iDifference = 0;
            Int32 iHeaderWidth = 0;

            //Leave some marging of 10 Pixel
            Int32 iMargin = 10;

            //Find the width of the header text for the column
            using (Graphics g = this.CreateGraphics())
                iHeaderWidth = (Int32)g.MeasureString(m_DataGridView.Columns[CoulmnName].HeaderText, this.Font).Width;
            
            //If current width of the Column is less then iHeaderWidth increase the formwidth
            if (m_DataGridView.Columns[CoulmnName].Width < iHeaderWidth + iMargin)
            {
                
                //new column width for this column will be = iHeaderWidth + iMargin
                //so find the differentce between the old and new width
                iDifference = iHeaderWidth + iMargin - m_DataGridView.Columns[CoulmnName].Width;

                //set the column width to new width i.e. = iHeaderWidth + iMargin 
                //or as close as to iHeaderWidth + iMargin but not more then the width of the form
                if (this.Width + iDifference < this.MaximumSize.Width)
                {
                    // The instruction label's maximum width grows by the same difference so it
                    // keeps using the wider form.
                    m_DataGridView.Columns[CoulmnName].Width = m_DataGridView.Columns[CoulmnName].Width + iDifference;
                    this.Width = this.Width + iDifference;

                    //also increase the width of the label control by the same amount
                    m_Label_Instructions.MaximumSize = new Size(m_Label_Instructions.MaximumSize.Width + iDifference, m_Label_Instructions.MaximumSize.Height);
                }
            }
        }

        /// <summary>
        /// For redesigning the form after the form size has changed
        /// i.e. Adjusting the Width of each column to match the size of the form
        /// </summary>
        private void FirmwareUpdateForm_All_ClientSizeChanged(object sender, EventArgs e)
        {
            //Just to make sure that nontrivial exceptions do not kill the Windows Forms
            Int32 iDataGridWidth = -999;
            // The -999 values show in the log which widths had been read before an exception.
            Int32 iCamNumWidth = -999;
            Int32 iCamNameWidth = -999;
            Int32 iCamTypeWidth = -999;
            Int32 iCurrentRevWidth = -999;
            Int32 iNewRevWidth = -999;
            Int32 iSelectedForUpdateWidth = -999;
            try
            {
                //First increase the Widthform form, if necessary, so that the text of column 
                //header all becomes visible
                IncreaseFormWidthByColumn("CamNum");
                IncreaseFormWidthByColumn("CamName");
                IncreaseFormWidthByColumn("CamType");
                IncreaseFormWidthByColumn("CurrentRev");
                IncreaseFormWidthByColumn("NewRev");
                IncreaseFormWidthByColumn("SelectedForUpdate");
                IncreaseFormWidthByColumn("Status");

                iDataGridWidth = m_DataGridView.Width; 
                iCamNumWidth = m_DataGridView.Columns["CamNum"].Width; 
                iCamNameWidth = m_DataGridView.Columns["CamName"].Width; 
                iCamTypeWidth = m_DataGridView.Columns["CamType"].Width; 
                iCurrentRevWidth = m_DataGridView.Columns["CurrentRev"].Width; 
                iNewRevWidth = m_DataGridView.Columns["NewRev"].Width; 
                iSelectedForUpdateWidth = m_DataGridView.Columns["SelectedForUpdate"].Width;


                // now increase the Width of the Status column to occupy remaining width
                int iStatusWidth = iDataGridWidth - iCamNumWidth - iCamNameWidth - iCamTypeWidth - iCurrentRevWidth - iNewRevWidth - iSelectedForUpdateWidth - 3;

                if (iStatusWidth > 0)
                {
                    //set the width of the column to new width 
                    //or as close as to the new width wiithout exceeding
                    //the width of the form
                    m_DataGridView.Columns["Status"].Width = iStatusWidth;
                }

            }
            catch (Exception exc)
            {
                // Any layout exception is logged with the widths read so far instead of escaping
                // the event handler.
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Exception in FirmwareUpdateForm_All_ClientSizeChanged, w1={0}, w2={1}, w3={2}, w4={3}, w5={4}, w6={5}, w7={6}, {7}", 
                    iDataGridWidth, iCamNumWidth, iCamNameWidth, iCamTypeWidth, iCurrentRevWidth, iNewRevWidth, iSelectedForUpdateWidth, exc.Message), true);
            }
        }

        private void FirmwareUpdateForm_All_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Detaches the camera manager's event so it no longer calls into this closed form, and
            // clears the active flag set in the constructor.
            m_DataGridView.CurrentCellDirtyStateChanged -= new EventHandler(m_DataGridView_CurrentCellDirtyStateChanged);
            G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -= new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
            CFirmwareUpdateCheck.bUpdateFormActive = false;
        }
    }
}

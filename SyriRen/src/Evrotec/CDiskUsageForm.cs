/*
 * Lets the user choose the root folder for recorded video and a disk quota in MB, checks both
 * against the drives, and stores them in G.VideoFileManager. Applying can move existing files with
 * a shell move, and can delete the oldest files so they fit the new quota. A per-camera table of
 * segment counts and reusable, protected and total MB is rebuilt on the UI thread by a one-shot
 * System.Threading.Timer. Camera, segment-index and directory events only re-arm that timer, so a
 * burst of changes ends in one rebuild. Methods that may run off the UI thread re-post themselves
 * with BeginInvoke before touching controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SyriRen.Controls;
using SyriRen.Interop;
using SyriRen.Logging;
using SyriRen.Evrotec.Controls;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.RecordedVideo;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// The user never really closes this window: the same instance is hidden and shown again. Its
	/// controls, refresh timer and event subscriptions therefore last across showings. Its context
	/// menu rebuilds, merges, deletes, activates or removes cameras, and clicking a column header
	/// sorts the rows within each group.
	/// </summary>
	public class CDiskUsageForm : Form
	{
		/// <summary>
		/// Static so that other code can read MoveInProgress without holding a reference to this
		/// form. It is true only while the SHFileOperation call in MoveOldVideoFiles is running.
		/// </summary>
		private static bool s_moveInProgress;
		private Button m_Button_Browse;
		private TableLayoutPanel m_tableLayoutPanel_TopLevel;
		private TableLayoutPanel m_tableLayoutPanel_BottomSection;
		private TableLayoutPanel m_tableLayoutPanel_VideoPath;
		private TableLayoutPanel m_tableLayoutPanel_MaxAllocation;
		private TableLayoutPanel m_tableLayoutPanel_CurrentUsage;
		private TableLayoutPanel m_tableLayoutPanel_UpperSection;
		private TableLayoutPanel m_tableLayoutPanel_UpperSection_Outer;
		private ImageList imageList1;
		private DoubleBufferedListView m_ListView_DiskUsageDetails;
		private ColumnHeader m_Column_DiskUsageFirst;
		private ColumnHeader m_Column_DiskUsageCamera;
		private ColumnHeader m_Column_DiskUsageFileCount;
		private ColumnHeader m_Column_DiskUsageReusable;
		private ColumnHeader m_Column_DiskUsageProtected;
		private ColumnHeader m_Column_DiskUsageTotal;
		/// <summary>
		/// Row in the Totals group. UpdateDiskUsageInfo sets it to null each time it clears the
		/// list, so CreateTotalsListViewItem builds a new one. UpdateTotalsListViewItem does
		/// nothing while it is null.
		/// </summary>
		private ListViewItem m_TotalsListViewItem;
		private ContextMenuStrip contextMenuStripForCameras;
		/// <summary>
		/// Drive of the active video path. It is created the first time the form is shown with a
		/// valid path, and EnsureDirectoryExistsOrCreateIt and ApplyChanges replace it later.
		/// The totals refresh updates the free-space, usage and discard-date labels only while
		/// it is non-null.
		/// </summary>
		private DriveInfo m_DriveInfo;
		public static bool MoveInProgress
		{
			get { return s_moveInProgress; }
		}

		/// <summary>
		/// These delegate types let the methods of the same name re-post themselves through
		/// BeginInvoke when they are called from a timer or event thread.
		/// </summary>
		private delegate void Delegate_DriveInfo(DriveInfo di);

		private delegate void Delegate_String(string s);

		private delegate void Delegate_EnableControl(Control c, bool b);

		private delegate void Delegate_CreateListViewItem(CCamera c, ListViewGroup lvg);

		private delegate void Delegate_CreateTotalsListViewItem(ListViewGroup g);

		private delegate void Delegate_UpdateListViewItem(CCamera c, ListViewItem l);

		private delegate void Delegate_UpdateDiskUsageInfo(object stateinfo);

		private delegate void Delegate_SortGroupsBasedOnColumn(int columnToSortAgainst);

		/// <summary>
		/// Column the user last sorted by, or -1 when there is none. It is reapplied after each
		/// list rebuild, and ClearSortIcon resets it when the user closes the form.
		/// </summary>
		private int m_previouslySortedColumn = -1;

		/// <summary>
		/// Win32 list-view and header-control message and flag values. They are used to read and
		/// write a column header's format bits, and those bits carry the sort arrow.
		/// </summary>
		private const uint LVM_GETHEADER = 0x101F;
		private const uint HDM_GETITEM = 0x120B;
		private const uint HDM_SETITEM = 0x120C;
		private const uint HDI_FORMAT = 0x0004;
		private const int HDF_SORTDOWN = 0x0200;
		private const int HDF_SORTUP = 0x0400;

		#region // STUFF THAT'S INITIALIZED BY THE DESIGNER //

		private IContainer components;
		private ToolTip m_ToolTip;
		private GroupBox m_GroupBox_DiskQuota;
		private Label m_Label_DiscardDate_Value;
		private Label m_Label_DiscardDate;
		private Button m_Button_DiskUsage_Apply;
		private Label m_Label_CurrentUsage_Comment;
		private Label m_Label_MaxAllocation_Comment;
		private Label m_Label_CurrentUsage_Value;
		private TextBox m_TextBox_MaxDiskAllocation;
		private Label m_Label_DiskSize_Value;
		private TextBox m_TextBox_VideoPath;
		private Label m_Label_CurrentDvssUsage;
		private Label m_Label_MaxDvssAllocation;
		private Label m_Label_DiskSize;
		private Label m_Label_VideoPath;
		private GroupBox m_GroupBox_DiskUsageDetails;

		#endregion // STUFF THAT'S INITIALIZED BY THE DESIGNER //

		#region // MEMBER VARIABLES //

		/// <summary>
		/// Together with m_PersObj, this forms the prefix of each location line that SaveState
		/// writes.
		/// </summary>
		private byte m_u8InstanceNum;
		private PersObj m_PersObj;
		/// <summary>
		/// One-shot refresh timer, created in CDiskUsageForm_Load with no due time. Each Change
		/// call schedules a single UpdateDiskUsageInfo callback on a thread-pool thread, replacing
		/// any callback that has not yet run.
		/// </summary>
		private System.Threading.Timer m_listviewUpdateTimer;

		#endregion // MEMBER VARIABLES //

		#region // CONSTRUCTOR / DESTRUCTOR / DISPOSE / INITIALIZATION //

		/// <summary>
		/// Sub-keys of the two saved location values. SaveState writes X then Y, and RestoreState
		/// reads them back in that order.
		/// </summary>
		private enum PersSubObj
		{
			WinLoc_X = 0,
			WinLoc_Y
		}

		/// <summary>
		/// Advances the splash screen when it is shown and builds the controls. The TextChanged
		/// handlers are attached after InitializeComponent, so the designer's own Text assignments
		/// do not run the change check. The timer and the external events are set up later, in
		/// Load.
		/// </summary>
		public CDiskUsageForm()
		{
			var mainform = G.MainForm;

			if (G.bWantSplashScreen)
			{
				G.EvrotecSplashScreen.ChangeProgressText(Properties.Resources.SplashScreenMsg_InitAuxSetup);
				G.EvrotecSplashScreen.UpdateProgress(G.s32InitProgress++, 18);
			}
			// Required for Windows Form Designer support
			InitializeComponent();

			// Key prefix, with instance number 1, for the saved location lines.
			m_PersObj = PersObj.SetupCtrlForm_Aux;
			m_u8InstanceNum = 1;

			Icon = MyBitmaps.CommandCenterIcon;

			// Keeps controls at their designer pixel sizes, the same units as the fixed row
			// heights summed in UpdateDiskUsageInfo.
			AutoScaleMode = AutoScaleMode.None;

			// With the main form as owner, this window stays above it, and VisibleChanged has a
			// window to reactivate on hide.
			Owner = G.MainForm;

			m_TextBox_VideoPath.TextChanged += DiskUsageVideoPath_TextChanged;
			m_TextBox_MaxDiskAllocation.TextChanged += DiskUsageQuota_TextChanged;
		}

		/// <summary>
		/// Subscribes to camera-manager, password and video-directory events, skipping any source
		/// whose global is null. Load calls this only after creating the timer, because most of
		/// these handlers call m_listviewUpdateTimer.Change.
		/// </summary>
		public void RegisterForExternalEvents()
		{
			if (G.CameraMgr != null)
			{
				G.CameraMgr.OnAnyCameraNewSegmentCreated += CameraMgr_OnNewSegmentCreated;
				G.CameraMgr.OnAnyCameraRemoved += CameraMgr_OnAnyCameraRemoved;
				G.CameraMgr.OnCameraObjectCreated += CameraMgr_OnCameraObjectCreated;
				G.CameraMgr.OnAnySegmentDeleted += CameraMgr_OnAnySegmentDeleted;
				G.CameraMgr.OnAnySegmentProtectedStatusChanged += CameraMgr_OnAnySegmentProtectedStatusChanged;
				G.CameraMgr.OnAnyCameraNameChanged += CameraMgr_OnAnyCameraNameChanged;
				G.CameraMgr.OnAnyCameraNumberChanged += CameraMgr_OnAnyCameraNumberChanged;
			}
			if (G.Password != null)
			{
				G.Password.PasswordAuthorizationExpired += Password_PasswordAuthorizationExpired;
			}
			if (G.VideoFileManager != null)
			{
				G.VideoFileManager.RootVideoDirectoryChanged += VideoFileManager_RootVideoDirectoryChanged;
			}
		}

		/// <summary>
		/// Removes exactly the handlers that RegisterForExternalEvents adds. Removing a handler
		/// that is not attached does nothing in C#, so a second call has no effect.
		/// </summary>
		public void UnregisterForExternalEvents()
		{
			if (G.CameraMgr != null)
			{
				G.CameraMgr.OnAnyCameraNewSegmentCreated -= CameraMgr_OnNewSegmentCreated;
				G.CameraMgr.OnAnyCameraRemoved -= CameraMgr_OnAnyCameraRemoved;
				G.CameraMgr.OnCameraObjectCreated -= CameraMgr_OnCameraObjectCreated;
				G.CameraMgr.OnAnySegmentDeleted -= CameraMgr_OnAnySegmentDeleted;
				G.CameraMgr.OnAnySegmentProtectedStatusChanged -= CameraMgr_OnAnySegmentProtectedStatusChanged;
				G.CameraMgr.OnAnyCameraNameChanged -= CameraMgr_OnAnyCameraNameChanged;
				G.CameraMgr.OnAnyCameraNumberChanged -= CameraMgr_OnAnyCameraNumberChanged;
			}
			if (G.Password != null)
			{
				G.Password.PasswordAuthorizationExpired -= Password_PasswordAuthorizationExpired;
			}
			if (G.VideoFileManager != null)
			{
				G.VideoFileManager.RootVideoDirectoryChanged -= VideoFileManager_RootVideoDirectoryChanged;
			}
		}

		#endregion // CONSTRUCTOR / DESTRUCTOR / INITIALIZATION //

		#region // EXTERNAL EVENTS //

		/// <summary>
		/// Like the other change handlers below, this only pushes the one-shot refresh 1000 ms into
		/// the future. Another event within that second pushes it back again, so several segment or
		/// camera changes in a row give one list rebuild, one second after the last. While the form
		/// is hidden nothing is scheduled, and showing it triggers an immediate rebuild anyway.
		/// </summary>
		private void CameraMgr_OnAnySegmentProtectedStatusChanged(object sender, VideoSegmentEventArgs e)
		{
			if (Visible)
			{
				m_listviewUpdateTimer.Change(1000, Timeout.Infinite);
			}
		}

		private void CameraMgr_OnAnySegmentDeleted(object sender, VideoSegmentEventArgs e)
		{
			if (Visible)
			{
				m_listviewUpdateTimer.Change(1000, Timeout.Infinite);
			}
		}

		private void CameraMgr_OnCameraObjectCreated(object sender, CCameraMgr.CameraMgrEventArgs e)
		{
			if (Visible)
			{
				m_listviewUpdateTimer.Change(1000, Timeout.Infinite);
			}
		}

		private void CameraMgr_OnAnyCameraRemoved(object sender, CCameraMgr.CameraRemovedEventArgs e)
		{
			if (Visible)
			{
				m_listviewUpdateTimer.Change(1000, Timeout.Infinite);
			}
		}

		private void CameraMgr_OnAnyCameraNumberChanged(object sender, CCamera.CameraEventArgs e)
		{
			if (Visible)
			{
				m_listviewUpdateTimer.Change(1000, Timeout.Infinite);
			}
		}

		private void CameraMgr_OnAnyCameraNameChanged(object sender, CCamera.CameraEventArgs e)
		{
			if (Visible)
			{
				m_listviewUpdateTimer.Change(1000, Timeout.Infinite);
			}
		}

		private void CameraMgr_OnNewSegmentCreated(object sender, CCamera.CameraEventArgs e)
		{
			if (Visible)
			{
				m_listviewUpdateTimer.Change(1000, Timeout.Infinite);
			}
		}

		/// <summary>
		/// When setup options are password-protected, an expired authorization hides the form.
		/// Showing it again then requires the password in ShowFormRequest.
		/// </summary>
		private void Password_PasswordAuthorizationExpired(object sender, EventArgs e)
		{
			if (G.Password.AccessControlObject.ProtectSetupOptions && Visible)
			{
				Hide();
			}
		}

		/// <summary>
		/// Runs when the root directory is changed from outside this form. The text box is updated
		/// only if it no longer matches the new root, and this goes through the thread-safe setter,
		/// which re-posts when called off the UI thread. The change check also updates the Apply
		/// button.
		/// </summary>
		private void VideoFileManager_RootVideoDirectoryChanged(object sender, SyriRen.Evrotec.RecordedVideo.DirectoryChangedEventArgs e)
		{
			bool pathChanged, allocChanged;
			CheckForPathOrAllocationChanges(out pathChanged, out allocChanged);
			if (pathChanged)
			{
				SetVideoPathText_ThreadSafe(G.VideoFileManager.RootVideoDirectory);
				m_listviewUpdateTimer.Change(1000, Timeout.Infinite);
			}
		}

		#endregion // EXTERNAL EVENTS //

		#region // USER INTERACTIONS WITH CONTROLS //

		/// <summary>
		/// Public way to show the form. When a private password is in use and setup options are
		/// protected, any result other than a correct password leaves the form hidden. Invalidate
		/// repaints it even when it was already visible.
		/// </summary>
		public void ShowFormRequest()
		{
			if (G.Password.bUsingPrivatePassword &&
				G.Password.AccessControlObject.ProtectSetupOptions)
			{
				CPassword.PwdAuthenticateResult Result =
					G.Password.AuthenticatePassword(Properties.Resources.PasswordAuthenticationReason_ShowTheDiskUsageForm, true);

				if (Result != CPassword.PwdAuthenticateResult.CorrectPwd)
					return;
			}

			if (!Visible)
			{
				Show();
			}
			Invalidate();
		}

		private void CDiskUsageForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Only a user close is cancelled and turned into Hide, so the same instance keeps its
			// state; other close reasons proceed. If the path or quota has unapplied edits,
			// answering No keeps the form open with those edits. The sort arrow and saved sort
			// column are cleared, so the next showing starts unsorted.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;

				bool pathChanged, allocChanged;
				CheckForPathOrAllocationChanges(out pathChanged, out allocChanged);
				if (pathChanged || allocChanged)
				{
					if (DialogResult.No == MessageBox.Show(this, Resources.WantToCancelChanges, Resources.DiskUsageForm_DiskUsage,
						MessageBoxButtons.YesNo, MessageBoxIcon.Question))
					{
						return; // User chose not to cancel
					}
				}

				ClearSortIcon();

				Hide();
				G.MainForm.SaveState();
			}
		}

		/// <summary>
		/// On hide, the owner is reactivated. On show, an invalid root is repaired by falling back
		/// to the recommended directory; then the path, quota and usage fields are filled and an
		/// immediate list rebuild is requested.
		/// </summary>
		private void CDiskUsageForm_VisibleChanged(object sender, EventArgs e)
		{
			Control ctrl = (Control)sender;
			if (!ctrl.Visible)
			{
				/* When the form becomes NOT visible, go back to having the MainForm be active. */
				if (Owner != null)
				{
					Owner.Activate();
				}
			}

			if (Visible)
			{
				string strPath = G.VideoFileManager.RootVideoDirectory;

				bool needToCreate = false;
				if (!G.VideoFileManager.IsRootVideoDirectoryValid)
				{
					// The stored root cannot be used. The user is warned, and the recommended
					// directory is prepared as the replacement, created if missing. If creating it
					// fails, the error is only logged, and the Directory.Exists check below then
					// skips the switch.
					G.MainForm.ShowModalMessageBox(
						string.Format(CultureInfo.CurrentCulture, Resources.DiskUsageForm_YourSyriRenVideoPathOf0CouldNotBeFound_Format, G.VideoFileManager.RootVideoDirectory),
						Resources.DiskUsageForm_InvalidVideoPath, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					needToCreate = true;

					strPath = G.VideoFileManager.RecommendedVideoDirectory;
					if (!Directory.Exists(strPath))
					{
						try
						{
							Directory.CreateDirectory(strPath);
						}
						catch (Exception e1)
						{
							G.EvrotecEventLog.Write(LogLevel.V_Error,
								string.Format(CultureInfo.InvariantCulture,
									"When showing Disk Usage form, failed creating recommended video directory {0}, exception {1}",
									strPath, e1));
						}
					}
					// Shows the stored quota in whole MB with group separators, e.g. 512,000 in an
					// en-US culture.
					long RecommendedQuotaMB = G.VideoFileManager.DiskQuotaBytes / C.s64OneMB;
					m_TextBox_MaxDiskAllocation.Text =
						RecommendedQuotaMB.ToString("n0", CultureInfo.CurrentCulture);
				}
				else
				{
					strPath = G.VideoFileManager.RootVideoDirectory;
				}

				if (Directory.Exists(strPath))
				{
					try
					{
						// The active root is switched only on this fallback path; when the root
						// was valid, strPath already equals it.
						if (needToCreate) // Typically due to missing external drive, this might start as default
						{
							G.VideoFileManager.RootVideoDirectory = strPath;
						}
					}
					catch (Exception e1)
					{
						G.EvrotecEventLog.Write(LogLevel.V_Error,
							string.Format(CultureInfo.InvariantCulture,
								"Exception setting G.VideoFileManager.RootVideoDirectory to {0}, exception {1}",
								strPath, e1));
					}
				}

				if (G.VideoFileManager.IsRootVideoDirectoryValid && Directory.Exists(strPath))
				{
					// Setting Text raises TextChanged, whose change check can enable Apply. That
					// is why Apply is disabled again as the last step of showing.
					m_TextBox_VideoPath.Text = G.VideoFileManager.RootVideoDirectory;
					// Built only on the first showing; EnsureDirectoryExistsOrCreateIt and
					// ApplyChanges replace it later.
					if (m_DriveInfo == null)
					{
						m_DriveInfo = new DriveInfo(strPath);
					}
					if (m_DriveInfo != null && m_DriveInfo.IsReady)
					{
						UpdateMaxAllocationTextBoxes(m_DriveInfo);
						// A due time of 0 runs UpdateDiskUsageInfo at once on a pool thread, and
						// that method re-posts itself to the UI thread.
						m_listviewUpdateTimer.Change(0, Timeout.Infinite);
					}
				}
				else
				{
					m_TextBox_VideoPath.Text = string.Empty;
				}

				// Done last, after every field assignment above has run the change check, so a
				// freshly shown form has nothing to apply.
				m_Button_DiskUsage_Apply.Enabled = false;
			}
		}

		/// <summary>
		/// Tells the main form which window is active, for help requests.
		/// </summary>
		private void CDiskUsageForm_Activated(object sender, EventArgs e)
		{
			G.MainForm.FormForHelp = this;
		}

		#endregion // USER INTERACTIONS WITH CONTROLS //

		#region // INITIALIZATION //

		// Cleanup any resources being used.
		protected override void Dispose(bool disposing)
		{
			// components owns the tooltip, the context menu and the image list created in
			// InitializeComponent.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Layout: a top-level table holds the quota group above the details group. The quota group
		/// has rows for video path with Browse, disk size, max allocation, current usage and
		/// discard date, plus Apply. The details group holds the six-column list view, with a
		/// camera context menu and a column-click handler. The Load, Activated, VisibleChanged and
		/// FormClosing handlers are attached here.
		/// </summary>
		[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Initialization.")]
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(CDiskUsageForm));
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_Label_DiscardDate_Value = new System.Windows.Forms.Label();
			this.m_TextBox_MaxDiskAllocation = new System.Windows.Forms.TextBox();
			this.m_Label_DiskSize_Value = new System.Windows.Forms.Label();
			this.m_TextBox_VideoPath = new System.Windows.Forms.TextBox();
			this.m_Button_Browse = new System.Windows.Forms.Button();
			this.m_Button_DiskUsage_Apply = new System.Windows.Forms.Button();
			this.m_ListView_DiskUsageDetails = new SyriRen.Evrotec.Controls.DoubleBufferedListView();
			this.m_Column_DiskUsageFirst = new System.Windows.Forms.ColumnHeader();
			this.m_Column_DiskUsageCamera = new System.Windows.Forms.ColumnHeader();
			this.m_Column_DiskUsageFileCount = new System.Windows.Forms.ColumnHeader();
			this.m_Column_DiskUsageReusable = new System.Windows.Forms.ColumnHeader();
			this.m_Column_DiskUsageProtected = new System.Windows.Forms.ColumnHeader();
			this.m_Column_DiskUsageTotal = new System.Windows.Forms.ColumnHeader();
			this.contextMenuStripForCameras = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.imageList1 = new System.Windows.Forms.ImageList(this.components);
			this.m_Label_CurrentUsage_Value = new System.Windows.Forms.Label();
			this.m_tableLayoutPanel_TopLevel = new System.Windows.Forms.TableLayoutPanel();
			this.m_GroupBox_DiskQuota = new System.Windows.Forms.GroupBox();
			this.m_tableLayoutPanel_UpperSection_Outer = new System.Windows.Forms.TableLayoutPanel();
			this.m_tableLayoutPanel_UpperSection = new System.Windows.Forms.TableLayoutPanel();
			this.m_Label_VideoPath = new System.Windows.Forms.Label();
			this.m_Label_DiskSize = new System.Windows.Forms.Label();
			this.m_Label_MaxDvssAllocation = new System.Windows.Forms.Label();
			this.m_Label_CurrentDvssUsage = new System.Windows.Forms.Label();
			this.m_Label_DiscardDate = new System.Windows.Forms.Label();
			this.m_tableLayoutPanel_VideoPath = new System.Windows.Forms.TableLayoutPanel();
			this.m_tableLayoutPanel_CurrentUsage = new System.Windows.Forms.TableLayoutPanel();
			this.m_Label_CurrentUsage_Comment = new System.Windows.Forms.Label();
			this.m_tableLayoutPanel_MaxAllocation = new System.Windows.Forms.TableLayoutPanel();
			this.m_Label_MaxAllocation_Comment = new System.Windows.Forms.Label();
			this.m_GroupBox_DiskUsageDetails = new System.Windows.Forms.GroupBox();
			this.m_tableLayoutPanel_BottomSection = new System.Windows.Forms.TableLayoutPanel();
			this.m_tableLayoutPanel_TopLevel.SuspendLayout();
			this.m_GroupBox_DiskQuota.SuspendLayout();
			this.m_tableLayoutPanel_UpperSection_Outer.SuspendLayout();
			this.m_tableLayoutPanel_UpperSection.SuspendLayout();
			this.m_tableLayoutPanel_VideoPath.SuspendLayout();
			this.m_tableLayoutPanel_CurrentUsage.SuspendLayout();
			this.m_tableLayoutPanel_MaxAllocation.SuspendLayout();
			this.m_GroupBox_DiskUsageDetails.SuspendLayout();
			this.m_tableLayoutPanel_BottomSection.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_ToolTip
			// 
			this.m_ToolTip.ShowAlways = true;
			// 
			// m_Label_DiscardDate_Value
			// 
			resources.ApplyResources(this.m_Label_DiscardDate_Value, "m_Label_DiscardDate_Value");
			this.m_Label_DiscardDate_Value.BackColor = System.Drawing.SystemColors.Control;
			this.m_Label_DiscardDate_Value.Name = "m_Label_DiscardDate_Value";
			this.m_ToolTip.SetToolTip(this.m_Label_DiscardDate_Value, resources.GetString("m_Label_DiscardDate_Value.ToolTip"));
			// 
			// m_TextBox_MaxDiskAllocation
			// 
			resources.ApplyResources(this.m_TextBox_MaxDiskAllocation, "m_TextBox_MaxDiskAllocation");
			this.m_TextBox_MaxDiskAllocation.Name = "m_TextBox_MaxDiskAllocation";
			this.m_ToolTip.SetToolTip(this.m_TextBox_MaxDiskAllocation, resources.GetString("m_TextBox_MaxDiskAllocation.ToolTip"));
			this.m_TextBox_MaxDiskAllocation.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_MaxDiskAllocation_KeyDown);
			this.m_TextBox_MaxDiskAllocation.Validating += new System.ComponentModel.CancelEventHandler(this.m_TextBox_MaxDiskAllocation_Validating);
			// 
			// m_Label_DiskSize_Value
			// 
			resources.ApplyResources(this.m_Label_DiskSize_Value, "m_Label_DiskSize_Value");
			this.m_Label_DiskSize_Value.BackColor = System.Drawing.SystemColors.Control;
			this.m_Label_DiskSize_Value.Name = "m_Label_DiskSize_Value";
			this.m_ToolTip.SetToolTip(this.m_Label_DiskSize_Value, resources.GetString("m_Label_DiskSize_Value.ToolTip"));
			// 
			// m_TextBox_VideoPath
			// 
			resources.ApplyResources(this.m_TextBox_VideoPath, "m_TextBox_VideoPath");
			this.m_TextBox_VideoPath.Name = "m_TextBox_VideoPath";
			this.m_ToolTip.SetToolTip(this.m_TextBox_VideoPath, resources.GetString("m_TextBox_VideoPath.ToolTip"));
			this.m_TextBox_VideoPath.KeyDown += new System.Windows.Forms.KeyEventHandler(this.m_TextBox_VideoPath_KeyDown);
			// 
			// m_Button_Browse
			// 
			resources.ApplyResources(this.m_Button_Browse, "m_Button_Browse");
			this.m_Button_Browse.BackColor = System.Drawing.SystemColors.Control;
			this.m_Button_Browse.Name = "m_Button_Browse";
			this.m_ToolTip.SetToolTip(this.m_Button_Browse, resources.GetString("m_Button_Browse.ToolTip"));
			this.m_Button_Browse.UseVisualStyleBackColor = false;
			this.m_Button_Browse.Click += new System.EventHandler(this.m_Button_Browse_Click);
			// 
			// m_Button_DiskUsage_Apply
			// 
			resources.ApplyResources(this.m_Button_DiskUsage_Apply, "m_Button_DiskUsage_Apply");
			this.m_Button_DiskUsage_Apply.BackColor = System.Drawing.SystemColors.Control;
			this.m_Button_DiskUsage_Apply.Name = "m_Button_DiskUsage_Apply";
			this.m_ToolTip.SetToolTip(this.m_Button_DiskUsage_Apply, resources.GetString("m_Button_DiskUsage_Apply.ToolTip"));
			this.m_Button_DiskUsage_Apply.UseVisualStyleBackColor = false;
			this.m_Button_DiskUsage_Apply.Click += new System.EventHandler(this.m_Button_DiskUsage_Apply_Click);
			// 
			// m_ListView_DiskUsageDetails
			// 
			resources.ApplyResources(this.m_ListView_DiskUsageDetails, "m_ListView_DiskUsageDetails");
			this.m_ListView_DiskUsageDetails.AutoArrange = false;
			this.m_ListView_DiskUsageDetails.BackColor = System.Drawing.SystemColors.Window;
			this.m_ListView_DiskUsageDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_Column_DiskUsageFirst,
            this.m_Column_DiskUsageCamera,
            this.m_Column_DiskUsageFileCount,
            this.m_Column_DiskUsageReusable,
            this.m_Column_DiskUsageProtected,
            this.m_Column_DiskUsageTotal});
			this.m_ListView_DiskUsageDetails.ContextMenuStrip = this.contextMenuStripForCameras;
			this.m_ListView_DiskUsageDetails.FullRowSelect = true;
			this.m_ListView_DiskUsageDetails.GridLines = true;
			this.m_ListView_DiskUsageDetails.HideSelection = false;
			this.m_ListView_DiskUsageDetails.Name = "m_ListView_DiskUsageDetails";
			this.m_ListView_DiskUsageDetails.SmallImageList = this.imageList1;
			this.m_ToolTip.SetToolTip(this.m_ListView_DiskUsageDetails, resources.GetString("m_ListView_DiskUsageDetails.ToolTip"));
			this.m_ListView_DiskUsageDetails.UseCompatibleStateImageBehavior = false;
			this.m_ListView_DiskUsageDetails.View = System.Windows.Forms.View.Details;
			this.m_ListView_DiskUsageDetails.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.m_ListView_DiskUsageDetails_ColumnClick);
			// 
			// m_Column_DiskUsageFirst
			// 
			resources.ApplyResources(this.m_Column_DiskUsageFirst, "m_Column_DiskUsageFirst");
			// 
			// m_Column_DiskUsageCamera
			// 
			resources.ApplyResources(this.m_Column_DiskUsageCamera, "m_Column_DiskUsageCamera");
			// 
			// m_Column_DiskUsageFileCount
			// 
			resources.ApplyResources(this.m_Column_DiskUsageFileCount, "m_Column_DiskUsageFileCount");
			// 
			// m_Column_DiskUsageReusable
			// 
			resources.ApplyResources(this.m_Column_DiskUsageReusable, "m_Column_DiskUsageReusable");
			// 
			// m_Column_DiskUsageProtected
			// 
			resources.ApplyResources(this.m_Column_DiskUsageProtected, "m_Column_DiskUsageProtected");
			// 
			// m_Column_DiskUsageTotal
			// 
			resources.ApplyResources(this.m_Column_DiskUsageTotal, "m_Column_DiskUsageTotal");
			// 
			// contextMenuStripForCameras
			// 
			this.contextMenuStripForCameras.Name = "contextMenuStrip1";
			resources.ApplyResources(this.contextMenuStripForCameras, "contextMenuStripForCameras");
			this.contextMenuStripForCameras.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripForCameras_Opening);
			// 
			// imageList1
			// 
			this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.imageList1, "imageList1");
			this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// m_Label_CurrentUsage_Value
			// 
			resources.ApplyResources(this.m_Label_CurrentUsage_Value, "m_Label_CurrentUsage_Value");
			this.m_Label_CurrentUsage_Value.BackColor = System.Drawing.SystemColors.Control;
			this.m_Label_CurrentUsage_Value.Name = "m_Label_CurrentUsage_Value";
			// 
			// m_tableLayoutPanel_TopLevel
			// 
			resources.ApplyResources(this.m_tableLayoutPanel_TopLevel, "m_tableLayoutPanel_TopLevel");
			this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_GroupBox_DiskQuota, 0, 0);
			this.m_tableLayoutPanel_TopLevel.Controls.Add(this.m_GroupBox_DiskUsageDetails, 0, 1);
			this.m_tableLayoutPanel_TopLevel.Name = "m_tableLayoutPanel_TopLevel";
			// 
			// m_GroupBox_DiskQuota
			// 
			resources.ApplyResources(this.m_GroupBox_DiskQuota, "m_GroupBox_DiskQuota");
			this.m_GroupBox_DiskQuota.BackColor = System.Drawing.SystemColors.Control;
			this.m_GroupBox_DiskQuota.Controls.Add(this.m_Button_DiskUsage_Apply);
			this.m_GroupBox_DiskQuota.Controls.Add(this.m_tableLayoutPanel_UpperSection_Outer);
			this.m_GroupBox_DiskQuota.ForeColor = System.Drawing.Color.Black;
			this.m_GroupBox_DiskQuota.Name = "m_GroupBox_DiskQuota";
			this.m_GroupBox_DiskQuota.TabStop = false;
			// 
			// m_tableLayoutPanel_UpperSection_Outer
			// 
			resources.ApplyResources(this.m_tableLayoutPanel_UpperSection_Outer, "m_tableLayoutPanel_UpperSection_Outer");
			this.m_tableLayoutPanel_UpperSection_Outer.Controls.Add(this.m_tableLayoutPanel_UpperSection, 0, 0);
			this.m_tableLayoutPanel_UpperSection_Outer.Name = "m_tableLayoutPanel_UpperSection_Outer";
			// 
			// m_tableLayoutPanel_UpperSection
			// 
			resources.ApplyResources(this.m_tableLayoutPanel_UpperSection, "m_tableLayoutPanel_UpperSection");
			this.m_tableLayoutPanel_UpperSection.Controls.Add(this.m_Label_DiskSize_Value, 0, 1);
			this.m_tableLayoutPanel_UpperSection.Controls.Add(this.m_Label_DiscardDate_Value, 1, 4);
			this.m_tableLayoutPanel_UpperSection.Controls.Add(this.m_Label_VideoPath, 0, 0);
			this.m_tableLayoutPanel_UpperSection.Controls.Add(this.m_Label_DiskSize, 0, 1);
			this.m_tableLayoutPanel_UpperSection.Controls.Add(this.m_Label_MaxDvssAllocation, 0, 2);
			this.m_tableLayoutPanel_UpperSection.Controls.Add(this.m_Label_CurrentDvssUsage, 0, 3);
			this.m_tableLayoutPanel_UpperSection.Controls.Add(this.m_Label_DiscardDate, 0, 4);
			this.m_tableLayoutPanel_UpperSection.Controls.Add(this.m_tableLayoutPanel_VideoPath, 1, 0);
			this.m_tableLayoutPanel_UpperSection.Controls.Add(this.m_tableLayoutPanel_CurrentUsage, 1, 3);
			this.m_tableLayoutPanel_UpperSection.Controls.Add(this.m_tableLayoutPanel_MaxAllocation, 1, 2);
			this.m_tableLayoutPanel_UpperSection.Name = "m_tableLayoutPanel_UpperSection";
			// 
			// m_Label_VideoPath
			// 
			resources.ApplyResources(this.m_Label_VideoPath, "m_Label_VideoPath");
			this.m_Label_VideoPath.BackColor = System.Drawing.SystemColors.Control;
			this.m_Label_VideoPath.CausesValidation = false;
			this.m_Label_VideoPath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_Label_VideoPath.Name = "m_Label_VideoPath";
			// 
			// m_Label_DiskSize
			// 
			resources.ApplyResources(this.m_Label_DiskSize, "m_Label_DiskSize");
			this.m_Label_DiskSize.BackColor = System.Drawing.SystemColors.Control;
			this.m_Label_DiskSize.CausesValidation = false;
			this.m_Label_DiskSize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_Label_DiskSize.Name = "m_Label_DiskSize";
			// 
			// m_Label_MaxDvssAllocation
			// 
			resources.ApplyResources(this.m_Label_MaxDvssAllocation, "m_Label_MaxDvssAllocation");
			this.m_Label_MaxDvssAllocation.BackColor = System.Drawing.SystemColors.Control;
			this.m_Label_MaxDvssAllocation.CausesValidation = false;
			this.m_Label_MaxDvssAllocation.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_Label_MaxDvssAllocation.Name = "m_Label_MaxDvssAllocation";
			// 
			// m_Label_CurrentDvssUsage
			// 
			resources.ApplyResources(this.m_Label_CurrentDvssUsage, "m_Label_CurrentDvssUsage");
			this.m_Label_CurrentDvssUsage.BackColor = System.Drawing.SystemColors.Control;
			this.m_Label_CurrentDvssUsage.CausesValidation = false;
			this.m_Label_CurrentDvssUsage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_Label_CurrentDvssUsage.Name = "m_Label_CurrentDvssUsage";
			// 
			// m_Label_DiscardDate
			// 
			resources.ApplyResources(this.m_Label_DiscardDate, "m_Label_DiscardDate");
			this.m_Label_DiscardDate.BackColor = System.Drawing.SystemColors.Control;
			this.m_Label_DiscardDate.CausesValidation = false;
			this.m_Label_DiscardDate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.m_Label_DiscardDate.Name = "m_Label_DiscardDate";
			// 
			// m_tableLayoutPanel_VideoPath
			// 
			resources.ApplyResources(this.m_tableLayoutPanel_VideoPath, "m_tableLayoutPanel_VideoPath");
			this.m_tableLayoutPanel_VideoPath.Controls.Add(this.m_Button_Browse, 1, 0);
			this.m_tableLayoutPanel_VideoPath.Controls.Add(this.m_TextBox_VideoPath, 0, 0);
			this.m_tableLayoutPanel_VideoPath.Name = "m_tableLayoutPanel_VideoPath";
			// 
			// m_tableLayoutPanel_CurrentUsage
			// 
			resources.ApplyResources(this.m_tableLayoutPanel_CurrentUsage, "m_tableLayoutPanel_CurrentUsage");
			this.m_tableLayoutPanel_CurrentUsage.Controls.Add(this.m_Label_CurrentUsage_Value, 0, 0);
			this.m_tableLayoutPanel_CurrentUsage.Controls.Add(this.m_Label_CurrentUsage_Comment, 1, 0);
			this.m_tableLayoutPanel_CurrentUsage.Name = "m_tableLayoutPanel_CurrentUsage";
			// 
			// m_Label_CurrentUsage_Comment
			// 
			resources.ApplyResources(this.m_Label_CurrentUsage_Comment, "m_Label_CurrentUsage_Comment");
			this.m_Label_CurrentUsage_Comment.BackColor = System.Drawing.SystemColors.Control;
			this.m_Label_CurrentUsage_Comment.Name = "m_Label_CurrentUsage_Comment";
			// 
			// m_tableLayoutPanel_MaxAllocation
			// 
			resources.ApplyResources(this.m_tableLayoutPanel_MaxAllocation, "m_tableLayoutPanel_MaxAllocation");
			this.m_tableLayoutPanel_MaxAllocation.Controls.Add(this.m_Label_MaxAllocation_Comment, 1, 0);
			this.m_tableLayoutPanel_MaxAllocation.Controls.Add(this.m_TextBox_MaxDiskAllocation, 0, 0);
			this.m_tableLayoutPanel_MaxAllocation.Name = "m_tableLayoutPanel_MaxAllocation";
			// 
			// m_Label_MaxAllocation_Comment
			// 
			resources.ApplyResources(this.m_Label_MaxAllocation_Comment, "m_Label_MaxAllocation_Comment");
			this.m_Label_MaxAllocation_Comment.BackColor = System.Drawing.SystemColors.Control;
			this.m_Label_MaxAllocation_Comment.Name = "m_Label_MaxAllocation_Comment";
			// 
			// m_GroupBox_DiskUsageDetails
			//
			resources.ApplyResources(this.m_GroupBox_DiskUsageDetails, "m_GroupBox_DiskUsageDetails");
			this.m_GroupBox_DiskUsageDetails.BackColor = System.Drawing.SystemColors.Control;
			this.m_GroupBox_DiskUsageDetails.Controls.Add(this.m_tableLayoutPanel_BottomSection);
			this.m_GroupBox_DiskUsageDetails.ForeColor = System.Drawing.Color.Black;
			this.m_GroupBox_DiskUsageDetails.Name = "m_GroupBox_DiskUsageDetails";
			this.m_GroupBox_DiskUsageDetails.TabStop = false;
			// 
			// m_tableLayoutPanel_BottomSection
			// 
			resources.ApplyResources(this.m_tableLayoutPanel_BottomSection, "m_tableLayoutPanel_BottomSection");
			this.m_tableLayoutPanel_BottomSection.Controls.Add(this.m_ListView_DiskUsageDetails, 0, 0);
			this.m_tableLayoutPanel_BottomSection.Name = "m_tableLayoutPanel_BottomSection";
			// 
			// CDiskUsageForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.m_tableLayoutPanel_TopLevel);
			this.ForeColor = System.Drawing.Color.Black;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CDiskUsageForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.CDiskUsageForm_Load);
			this.Activated += new System.EventHandler(this.CDiskUsageForm_Activated);
			this.VisibleChanged += new System.EventHandler(this.CDiskUsageForm_VisibleChanged);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CDiskUsageForm_FormClosing);
			this.m_tableLayoutPanel_TopLevel.ResumeLayout(false);
			this.m_tableLayoutPanel_TopLevel.PerformLayout();
			this.m_GroupBox_DiskQuota.ResumeLayout(false);
			this.m_GroupBox_DiskQuota.PerformLayout();
			this.m_tableLayoutPanel_UpperSection_Outer.ResumeLayout(false);
			this.m_tableLayoutPanel_UpperSection_Outer.PerformLayout();
			this.m_tableLayoutPanel_UpperSection.ResumeLayout(false);
			this.m_tableLayoutPanel_UpperSection.PerformLayout();
			this.m_tableLayoutPanel_VideoPath.ResumeLayout(false);
			this.m_tableLayoutPanel_VideoPath.PerformLayout();
			this.m_tableLayoutPanel_CurrentUsage.ResumeLayout(false);
			this.m_tableLayoutPanel_CurrentUsage.PerformLayout();
			this.m_tableLayoutPanel_MaxAllocation.ResumeLayout(false);
			this.m_tableLayoutPanel_MaxAllocation.PerformLayout();
			this.m_GroupBox_DiskUsageDetails.ResumeLayout(false);
			this.m_GroupBox_DiskUsageDetails.PerformLayout();
			this.m_tableLayoutPanel_BottomSection.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion // INITIALIZATION //

		/// <summary>
		/// Shows free and total drive space in whole MB, plus the free fraction. For example,
		/// 200,000 MB free of 1,000,000 MB passes 0.2 to the resource format. When called from the
		/// timer path it re-posts itself, and a drive that is not ready shows the Unknown text.
		/// </summary>
		private void UpdateFreeSpaceTextBox(DriveInfo di)
		{
			if (InvokeRequired)
			{
				Delegate_DriveInfo d = UpdateFreeSpaceTextBox;
				BeginInvoke(d, new object[] { di });
				return;
			}

			if (di != null && di.IsReady)
			{
				long DriveSpaceMB = di.TotalSize / C.s64OneMB;
				long DriveSpaceFreeMB = di.AvailableFreeSpace / C.s64OneMB;
				float PercentFree = (float)DriveSpaceFreeMB / (float)DriveSpaceMB;
				m_Label_DiskSize_Value.Text = string.Format(CultureInfo.CurrentCulture,
					Resources.DiskUsageForm_XofYMBFreeSpace_Format,  DriveSpaceFreeMB, DriveSpaceMB, PercentFree);
			}
			else
			{
				m_Label_DiskSize_Value.Text = Resources.DiskUsageForm_Unknown;
			}
		}

		/// <summary>
		/// Fills the current-usage labels from the video file manager only while the text box shows
		/// the active root. While the user has typed another path, both labels are blanked, because
		/// the manager's figures belong to the active root. For example, 30,000 MB used with a
		/// 120,000 MB quota shows 30,000 and passes 0.25 to the percent format.
		/// </summary>
		private void UpdateCurrentUsageTextBoxesFromVideoFileMgr()
		{
			if (InvokeRequired)
			{
				MethodInvoker d = UpdateCurrentUsageTextBoxesFromVideoFileMgr;
				BeginInvoke(d);
				return;
			}

			if (!G.VideoFileManager.IsRootVideoDirectoryValid)
			{
				m_Label_CurrentUsage_Value.Text = string.Empty;
				m_Label_CurrentUsage_Comment.Text = string.Empty;
				return;
			}

			if (bPathIsCurrentActiveVideoPath)
			{
				double ActiveDirectoryCurrentTotalMB = (double)G.VideoFileManager.TotalDiskSpaceUsed.UsedBytes / (double)C.s64OneMB;
				double ActiveDirectoryCurrentMaxMB = (double)G.VideoFileManager.DiskQuotaBytes / (double)C.s64OneMB;

				m_Label_CurrentUsage_Value.Text = string.Format(CultureInfo.CurrentCulture,
					Resources.DiskUsageForm_ValueMB_Format, ActiveDirectoryCurrentTotalMB);

				m_Label_CurrentUsage_Comment.Text = string.Format(CultureInfo.CurrentCulture,
					Resources.DiskUsageForm_PercentOfMax_Format,
					ActiveDirectoryCurrentTotalMB / ActiveDirectoryCurrentMaxMB);
			}
			else
			{
				m_Label_CurrentUsage_Value.Text = string.Empty;
				m_Label_CurrentUsage_Comment.Text = string.Empty;
			}
		}

		/// <summary>
		/// Writes the stored quota into the quota text box in whole MB, and its share of the drive
		/// into the comment label. For example, 100,000 MB on a 1,000,000 MB drive gives 0.1. A
		/// null drive returns before any thread hop, an invalid root leaves the fields unchanged,
		/// and a zero-sized drive leaves the comment blank.
		/// </summary>
		private void UpdateMaxAllocationTextBoxes(DriveInfo di)
		{
			if (di == null)
			{
				return;
			}

			if (InvokeRequired)
			{
				Delegate_DriveInfo d = UpdateMaxAllocationTextBoxes;
				BeginInvoke(d, new object[] { di });
				return;
			}

			if (!G.VideoFileManager.IsRootVideoDirectoryValid)
			{
				return;
			}

			long ActiveDirectoryMaxAllocatedMB = G.VideoFileManager.DiskQuotaBytes / C.s64OneMB;
			m_TextBox_MaxDiskAllocation.Text =
				ActiveDirectoryMaxAllocatedMB.ToString("n0", CultureInfo.CurrentCulture);

			if (di.TotalSize != 0)
			{
				long DriveSpaceTotalMB = di.TotalSize / C.s64OneMB;
				m_Label_MaxAllocation_Comment.Text = string.Format(CultureInfo.CurrentCulture,
					Resources.DiskUsageForm_PctOfTotalDiskSpace_Format,
					(float)ActiveDirectoryMaxAllocatedMB / (float)DriveSpaceTotalMB);
			}
			else
			{
				m_Label_MaxAllocation_Comment.Text = string.Empty;
			}
		}

		/// <summary>
		/// Shows the start date and time of the earliest unprotected segment, found by the video
		/// file manager. Protected segments are not considered. When there is no such segment, the
		/// no-segments text is shown.
		/// </summary>
		private void UpdateDiscardDateTextBox()
		{
			if (InvokeRequired)
			{
				MethodInvoker d = UpdateDiscardDateTextBox;
				BeginInvoke(d);
				return;
			}

			CCamera EarliestCamera = null;
			VideoSegment EarliestSegment = G.VideoFileManager.FindEarliestUnprotectedVideoSegment(out EarliestCamera);

			if (EarliestSegment != null)
			{
				m_Label_DiscardDate_Value.Text = string.Format(CultureInfo.CurrentCulture,
					"{0}  {1}", EarliestSegment.StartTime.ToLongDateString(),
					EarliestSegment.StartTime.ToShortTimeString());
			}
			else
			{
				m_Label_DiscardDate_Value.Text = Resources.DiskUsageForm_NoVideoSegments;
			}
		}

		/// <summary>
		/// Called from CheckForPathOrAllocationChanges, which also runs from external events, so
		/// the Enabled change is marshalled to the UI thread.
		/// </summary>
		private void EnableControl_ThreadSafe(Control control, bool bEnabled)
		{
			if(InvokeRequired)
			{
				Delegate_EnableControl d = EnableControl_ThreadSafe;
				BeginInvoke(d, new object[] { control, bEnabled });
				return;
			}

			control.Enabled = bEnabled;
		}

		/// <summary>
		/// Checks the proposed path and quota and asks the user whatever is needed, then stores the
		/// quota and root. Depending on the answers, it moves the old files or reloads indexes, and
		/// may delete the oldest files to meet the quota. Returns false on any rejection or
		/// exception. Order matters: move and free-space answers decide FilesTotalBytes, and that
		/// feeds the quota limits.
		/// </summary>
		private bool ApplyChanges()
		{
			string strCurrentPath = G.VideoFileManager.RootVideoDirectory;
			DriveInfo diCurrent = new DriveInfo(strCurrentPath);

			// valid gathers the result of each check. Most later steps test it, so a failure
			// suppresses their dialogs, and a false at the end restores the displayed path and
			// quota.
			bool valid = true;

			if (diCurrent != null && diCurrent.IsReady)
			{
				try
				{
					// This read only tests that the current drive answers; the value itself is not
					// used.
					long Value = diCurrent.AvailableFreeSpace;
				}
				catch (Exception e1)
				{
					G.EvrotecEventLog.Write(LogLevel.V_Error,
						string.Format(CultureInfo.InvariantCulture,
							"Exception getting available free space for current drive {0}, ex={1}",
							strCurrentPath, e1));
					valid = false;
				}
			}

			// Bytes under the current root, which is what a move would carry over.
			long MoveableBytes = G.VideoFileManager.TotalDiskSpaceUsed.UsedBytes;

			// DriveInfo throws for text that is not a usable drive or path. A drive that is not
			// ready is sent into the same catch by the bare throw, so both cases show one
			// invalid-path warning.
			string strProposed = m_TextBox_VideoPath.Text.Trim();
			DriveInfo diProposed = null;
			try
			{
				diProposed = new DriveInfo(strProposed);
				if (diProposed == null || !diProposed.IsReady)
				{
					valid = false;
					throw new Exception();
				}
			}
			catch (Exception)
			{
				// This throws exception, if format of drive letter is invalid, as example; catch it
				string ErrorMsg = string.Format(CultureInfo.CurrentCulture,
					Resources.VideoFileManager_0_IsNotAValidDirectoryToStoreVideoFiles_Format, strProposed);
				MessageBox.Show(this, ErrorMsg,
					Resources.DiskUsageForm_InvalidVideoPath, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				valid = false;
			}

			// These stay 0 if probing the proposed drive fails, and zeros here make maxQuotaBytes
			// below smaller.
			long freeBytesProposed = 0;
			long ExistingBytesProposed = 0L;
			if (valid && diProposed != null && diProposed.IsReady)
			{
				try
				{
					freeBytesProposed = diProposed.AvailableFreeSpace;
					ExistingBytesProposed = VideoFileManager.DetectCandidateVideoDirectoryExistingDiskUsage(strProposed).UsedBytes;
				}
				catch (Exception e1)
				{
					G.EvrotecEventLog.Write(LogLevel.V_Error,
						string.Format(CultureInfo.InvariantCulture,
							"Exception getting available free space for proposed drive {0}, ex={1}",
							strProposed, e1));
				}
			}

			// Set when the current and proposed paths have the same drive root name, e.g. both on
			// C:\. The drive-support check and the free-space check for moving run only while it
			// stays false.
			bool newDrive = false;
			if (diCurrent != null && diProposed != null && !string.IsNullOrEmpty(diProposed.Name) && diCurrent.Name == diProposed.Name)
			{
				newDrive = true;
			}

			bool pathChanged, allocChanged;
			CheckForPathOrAllocationChanges(out pathChanged, out allocChanged);

			if (valid)
			{
				if (pathChanged && !newDrive)
				{
					// The drive is checked only when the path changed to another drive.
					valid = ValidateProposedDrive(strProposed);
				}
			}

			bool doNotDeleteFilesOnMove = false;
			if (valid)
			{
				// Asked only when there are recordings to carry over. Yes moves them to the new
				// root, No switches roots without moving them, and Cancel stops the apply.
				if (pathChanged && MoveableBytes > 0L)
				{
					string strMessage = string.Format(CultureInfo.CurrentCulture,
						Resources.DiskUsageForm_MoveExistingFilesQuestion,
						Shlwapi.StrFormatByteSize(MoveableBytes));

					DialogResult vret = MessageBox.Show(
						this,
						strMessage,
						Resources.VideoFileManager_MoveExistingVideoFiles,
						MessageBoxButtons.YesNoCancel,
						MessageBoxIcon.Question,
						MessageBoxDefaultButton.Button1);

					if (vret == DialogResult.Cancel)
					{
						valid = false;
					}

					if (vret == DialogResult.Yes)
					{
						doNotDeleteFilesOnMove = true;
					}
				}
			}

			if (valid)
			{
				if (pathChanged && !newDrive)
				{
					if (doNotDeleteFilesOnMove)
					{
						// After the move, the reserved lower limit plus 100 MB must still be free.
						// For example, with 50,000 MB free and 40,000 MB to move, the remaining
						// 10,000 MB must cover that reserve.
						if (freeBytesProposed - MoveableBytes <
							C.s64FreeSpaceLowerLimit + (100 * C.s64OneMB))
						{
							string strDrive = diProposed.Name.ToUpper(CultureInfo.CurrentCulture);
							string strDriveFreeSpace = string.Format(Resources.DiskUsageForm_NotEnoughFreeSpaceOnNewDriveToMoveFiles,
								strDrive,
								Shlwapi.StrFormatByteSize(diProposed.AvailableFreeSpace));
							string strBoxTitle = string.Format(CultureInfo.CurrentCulture,
								Resources.DiskUsageForm_InsufficientFreeSpaceOnDrive0_Format, strDrive);

							MessageBox.Show(
								this,
								strDriveFreeSpace,
								strBoxTitle,
								MessageBoxButtons.OK,
								MessageBoxIcon.Exclamation);

							valid = false;
						}
					}
				}
			}

			// A result of -1 means the quota text could not be read. It gets its own error
			// message, and the minimum-quota check after it is then skipped because valid is
			// already false.
			long proposedQuotaBytes = GetProposedQuotaBytes();

			if (proposedQuotaBytes < 0)
			{
				string msg = Properties.Resources.DiskUsageForm_TheValueYouEnteredForTheDiskQuotaWasNotValid;
				MessageBox.Show(this, msg, Resources.InvalidEntry, MessageBoxButtons.OK, MessageBoxIcon.Error);
				valid = false;
			}

			if (valid && proposedQuotaBytes < C.s64DiskQuota_MinAllowed)
			{
				string strMsg = string.Format(CultureInfo.CurrentCulture,
					Resources.DiskUsageForm_DiskQuota_MinAllowed,
					Shlwapi.StrFormatByteSize(C.s64DiskQuota_MinAllowed));
				MessageBox.Show(this, strMsg, Resources.InvalidEntry, MessageBoxButtons.OK, MessageBoxIcon.Information);
				valid = false;
			}

			// Files that will sit under the new root: those already there, plus the carried-over
			// files when moving.
			long FilesTotalBytes = ExistingBytesProposed;
			if (doNotDeleteFilesOnMove)
			{
				FilesTotalBytes += MoveableBytes;
			}

			bool immediateDeleteRequested = false;

			// Excess of files over the new quota, in bytes. A large excess (at least 25 % of
			// current usage, or at least one GB) leads to the question about deleting the oldest
			// files now; a smaller one offers to raise the quota to fit. For example, 10,000 MB
			// used with a 9,800 MB quota is 2 % and 200 MB, so the raise is offered; a 7,000 MB
			// quota is 30 %, so the deletion question appears.
			long DeleteMB = (FilesTotalBytes - proposedQuotaBytes);
			if (valid && DeleteMB > 0)
			{
				// Whole MB of the files plus one, so a quota of this size holds them all. For
				// example, 5,000 MB and 300 KB of files gives 5,001.
				long DeleteMB_Rounded = (1 + FilesTotalBytes / C.s64OneMB);
				long CurrentUsedBytes = G.VideoFileManager.TotalDiskSpaceUsed.UsedBytes;
				if (CurrentUsedBytes <= 0 || ((100 * DeleteMB) / CurrentUsedBytes) >= 25 || DeleteMB >= C.s64OneGB)
				{
					// Yes continues and deletes after the new settings are stored; No continues
					// without immediate deletion; Cancel or any other result stops the apply.
					DialogResult dlgRet = GetUserActionForMassiveDeletion(proposedQuotaBytes, FilesTotalBytes);
					if (dlgRet == DialogResult.Yes)
						immediateDeleteRequested = true;
					else if (dlgRet != DialogResult.No)
						valid = false;
				}
				else
				{
					string questionStr = string.Format(CultureInfo.CurrentCulture,
						Resources.DiskUsageForm_OfferToSetQuotaToMinValue, DeleteMB_Rounded);
					DialogResult dlgResult = MessageBox.Show(this, questionStr,
						Resources.VideoFileManager_VideoFilesExceedQuota,
						MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (dlgResult == DialogResult.Cancel)
					{
						valid = false;
					}
					else if (dlgResult == DialogResult.Yes)
					{
						// Yes raises the quota to fit every file and writes it back to the text
						// box. Refresh repaints the box before any later dialog appears. No keeps
						// the quota that was entered.
						proposedQuotaBytes = (DeleteMB_Rounded * C.s64OneMB);
						m_TextBox_MaxDiskAllocation.Text =
							DeleteMB_Rounded.ToString("n0", CultureInfo.CurrentCulture);
						m_TextBox_MaxDiskAllocation.Refresh();
					}
				}
			}

			// Largest quota the proposed drive can hold: the counted files plus the drive's free
			// space, minus the reserved lower limit and 100 MB. For example, 20,000 MB of files
			// and 50,000 MB free allow 70,000 MB minus the limit and 100 MB. OK lowers the entered
			// quota to this value; Cancel stops the apply.
			long maxQuotaBytes = FilesTotalBytes + freeBytesProposed - C.s64FreeSpaceLowerLimit -
				(100 * C.s64OneMB);

			if (valid && proposedQuotaBytes > maxQuotaBytes)
			{
				string strMessage = string.Format(CultureInfo.CurrentCulture,
					Resources.DiskUsageForm_OfferToSetQuotaToMaxValue, diProposed.Name.ToUpper(CultureInfo.CurrentCulture),
					maxQuotaBytes / C.s64OneMB);
				DialogResult msgResult = MessageBox.Show(
					this,
					strMessage,
					string.Format(CultureInfo.CurrentCulture,
						Resources.DiskUsageForm_InsufficientFreeSpaceOnDrive0_Format,
						diProposed.Name.ToUpper(CultureInfo.CurrentCulture)),
					MessageBoxButtons.OKCancel,
					MessageBoxIcon.Information);

				if (msgResult == DialogResult.OK)
				{
					proposedQuotaBytes = maxQuotaBytes;
					long qMB = proposedQuotaBytes / C.s64OneMB;
					m_TextBox_MaxDiskAllocation.Text = qMB.ToString("n0", CultureInfo.CurrentCulture);
					m_TextBox_MaxDiskAllocation.Refresh();
					// Allow to continue
				}
				else
				{
					valid = false;
				}
			}

			// The folder is created and its permissions tested only after every earlier check has
			// passed, so a rejected attempt leaves no new folder behind.
			if (valid)
			{
				valid = EnsureDirectoryExistsOrCreateIt(strProposed);
			}

			if (valid)
			{
				valid = TestDirectoryPermissions(strProposed);
			}

			// On any failure, the path text goes back to the active root and the quota fields are
			// refilled from the current drive; the stored settings are untouched.
			if (!valid)
			{
				SetVideoPathText_ThreadSafe(G.VideoFileManager.RootVideoDirectory);
				UpdateMaxAllocationTextBoxes(diCurrent);
				return false;
			}

			bool ret = true;
			// The quota is stored, then the root. An exception from anything in this block is
			// logged and makes the result false.
			try
			{
				G.VideoFileManager.DiskQuotaBytes = proposedQuotaBytes;
				G.VideoFileManager.RootVideoDirectory = strProposed;

				if (doNotDeleteFilesOnMove)
				{
					// When moving, EnsureCameraVideoDirectory is first called for every camera,
					// deleted ones included. The files are then moved, and every camera's segment
					// index is rebuilt in a progress dialog. Without a move, the indexes are
					// simply reloaded.
					CCameraCollection Cameras = G.CameraMgr.GetCameraCollectionCopy();
					foreach (CCamera camera in Cameras)
					{
						G.VideoFileManager.EnsureCameraVideoDirectory(camera);
					}
					Cameras = G.CameraMgr.GetDeletedCameraCollectionCopy();
					foreach (CCamera camera in Cameras)
					{
						G.VideoFileManager.EnsureCameraVideoDirectory(camera);
					}

					ret = MoveOldVideoFiles(strCurrentPath, strProposed);
					VideoFileOperationDialog.CreateAndShowDialog_RebuildAllCameraSegmentsIndex(
						this, MyBitmaps.CommandCenterIcon,
						Resources.DiskUsageForm_RebuildingVideoLists);
				}
				else
				{
					G.VideoFileManager.LoadAllSegmentsIndexes(null);
				}
			}
			catch (Exception e4)
			{
				G.MsgToEventLog(
					string.Format(CultureInfo.InvariantCulture, "Exception in DiskUsageForm:ApplyChanges, {0}", e4.Message),
					true);
				ret = false;
			}
			finally
			{
				// Runs on success and failure alike: the path text, quota fields and list are
				// refreshed from the manager's actual state.
				SetVideoPathText_ThreadSafe(G.VideoFileManager.RootVideoDirectory);
				m_DriveInfo = new DriveInfo(G.VideoFileManager.RootVideoDirectory);
				UpdateMaxAllocationTextBoxes(m_DriveInfo);
				m_listviewUpdateTimer.Change(0, Timeout.Infinite);
			}
			// Run again against the values now stored, so Apply becomes disabled when nothing
			// differs.
			CheckForPathOrAllocationChanges(out pathChanged, out allocChanged);

			// Runs only after the new quota is stored. The deletion itself happens in a progress
			// dialog, and usage before and after is logged.
			if (immediateDeleteRequested)
			{
				G.EvrotecEventLog.Write(LogLevel.V_Info, string.Format(CultureInfo.InvariantCulture,
					"Starting delete operation, deleting {0:n0} MB to go from {1:n0} MB to new quota of {2:n0} MB",
					(FilesTotalBytes - proposedQuotaBytes) / C.s64OneMB,
					FilesTotalBytes / C.s64OneMB,
					proposedQuotaBytes / C.s64OneMB));

				VideoFileOperationDialog.CreateAndShowDialog_DeleteFilesForQuota(this, MyBitmaps.CommandCenterIcon,
					Resources.DiskUsageForm_DeletingOldestVideoFilesToMeetYourNewQuota, FilesTotalBytes, proposedQuotaBytes);

				G.EvrotecEventLog.Write(LogLevel.V_Info, string.Format(CultureInfo.InvariantCulture,
					"End of delete operation, {0:n0} MB of files remain, quota is {1:n0} MB",
					G.VideoFileManager.TotalDiskSpaceUsed.UsedBytes / C.s64OneMB,
					G.VideoFileManager.DiskQuotaBytes / C.s64OneMB));
			}

			return ret;
		}

		/// <summary>
		/// Shows the large-deletion question with current usage, new quota and amount to delete,
		/// all in MB, with No as the default button. Returns Cancel without asking when the active
		/// root no longer exists. Free space is read only for the log line.
		/// </summary>
		private DialogResult GetUserActionForMassiveDeletion(long proposedQuotaBytes, long filesTotalBytes)
		{
			DialogResult ret = DialogResult.Cancel;
			if (!Directory.Exists(G.VideoFileManager.RootVideoDirectory))
			{
				return ret;
			}

			long freeBytes = 0;
			DriveInfo DriveInfo = new DriveInfo(G.VideoFileManager.RootVideoDirectory);
			if (DriveInfo != null)
			{
				freeBytes = DriveInfo.AvailableFreeSpace;
			}
			long DeleteBytes = filesTotalBytes - proposedQuotaBytes;

			G.EvrotecEventLog.Write(LogLevel.V_Info, string.Format(CultureInfo.InvariantCulture,
				"Video File Deletion Warning dialog, New Usage {0:n0} MB, New Quota {1:n0} MB, Free Space {2:n0} MB, To Delete {3:n0} MB",
				filesTotalBytes / C.s64OneMB,
				proposedQuotaBytes / C.s64OneMB,
				freeBytes / C.s64OneMB,
				DeleteBytes / C.s64OneMB));

			string strCaption = Resources.VideoFileManager_VideoFilesExceedQuota;
			StringBuilder sb = new StringBuilder();
			sb.Append(Resources.DiskUsageForm_ALargeNumberOfYourOldestVideoFilesMustBeDeleted);
			sb.Append(Environment.NewLine + Environment.NewLine);
			sb.AppendFormat(CultureInfo.CurrentCulture,
				Resources.DiskUsageForm_CurrentUsage_Format, filesTotalBytes / C.s64OneMB);
			sb.Append(Environment.NewLine);
			sb.AppendFormat(CultureInfo.CurrentCulture,
				Resources.DiskUsageForm_NewQuota_Format, proposedQuotaBytes / C.s64OneMB);
			sb.Append(Environment.NewLine);
			sb.AppendFormat(CultureInfo.CurrentCulture,
				Resources.DiskUsageForm_AmountToDelete_Format, DeleteBytes / C.s64OneMB);
			sb.Append(Environment.NewLine + Environment.NewLine);
			sb.Append(Resources.DiskUsageForm_DoYouWantCommandCenterToImmediatelyDeleteYourOldestVideoFiles);
			string strMessage = sb.ToString();
			ret = G.MainForm.ShowModalMessageBox(strMessage, strCaption,
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			return ret;
		}

		/// <summary>
		/// Used from paths that may run off the UI thread, such as the root-changed event, the
		/// drive check and ApplyChanges' cleanup.
		/// </summary>
		private void SetVideoPathText_ThreadSafe(string txt)
		{
			if (InvokeRequired)
			{
				Delegate_String d = SetVideoPathText_ThreadSafe;
				BeginInvoke(d, new object[] { txt });
				return;
			}

			m_TextBox_VideoPath.Text = txt;
		}

		#region // EVENT HANDLERS //

		private void m_Button_DiskUsage_Apply_Click(object sender, System.EventArgs e)
		{
			ApplyChanges();
		}

		/// <summary>
		/// Enter in the quota box applies, the same as the Apply button.
		/// </summary>
		private void m_TextBox_MaxDiskAllocation_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				ApplyChanges();
			}
		}

		/// <summary>
		/// Enter in the path box moves on to the quota box instead of applying.
		/// </summary>
		private void m_TextBox_VideoPath_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				m_TextBox_MaxDiskAllocation.Focus();
			}
		}

		#endregion // EVENT HANDLERS //

		/// <summary>
		/// True when the text box names the active root, compared without regard to case; for
		/// example d:\video matches D:\Video. It decides both the path-changed result and whether
		/// the usage labels are filled.
		/// </summary>
		private bool bPathIsCurrentActiveVideoPath
		{
			get
			{
				return string.Compare(m_TextBox_VideoPath.Text, G.VideoFileManager.RootVideoDirectory, true, CultureInfo.CurrentCulture) == 0;
			}
		}

		/// <summary>
		/// Asks the video file manager whether the drive of newPath can hold video, and counts an
		/// exception from DriveInfo as unsupported. On failure it shows the manager's reason, or a
		/// generic message when none was given, then puts the active root back into the text box.
		/// </summary>
		private bool ValidateProposedDrive(string newPath)
		{
			bool ret = false;

			string msg = string.Empty;
			DriveInfo DriveInfo = null;
			try
			{
				DriveInfo = new DriveInfo(newPath);
				if (DriveInfo == null)
				{
					ShowDirectoryCreationErrorMessageBox(newPath, Resources.VideoFileManager_0_IsNotAValidDirectoryToStoreVideoFiles_Format);
				}

				ret = VideoFileManager.IsDriveSupportedForVideoDirectory(DriveInfo, out msg);
			}
			catch (Exception)
			{
				// This throws exception, if format of drive letter is invalid, as example; catch it
				ret = false;
			}

			if (!ret)
			{
				string strMsg;
				if (!string.IsNullOrEmpty(msg))
				{
					strMsg = msg;
				}
				else
				{
					strMsg = Resources.DiskUsageForm_TheValueYouEnteredIsNotValidPleaseEnterAValidValue;
				}

				MessageBox.Show(this, strMsg, Resources.DiskUsageForm_InvalidVideoPath, MessageBoxButtons.OK, MessageBoxIcon.Information);
				SetVideoPathText_ThreadSafe(G.VideoFileManager.RootVideoDirectory);
				return ret;
			}

			return ret;
		}

		/// <summary>
		/// When newPath is missing, asks before creating it. Yes creates it and points m_DriveInfo
		/// at the new folder; No makes the apply fail. An existing folder returns true without
		/// asking.
		/// </summary>
		private bool EnsureDirectoryExistsOrCreateIt(string newPath)
		{
			bool ret = true;

			if (!Directory.Exists(newPath))
			{
				DialogResult Action = DialogResult.Yes;

				string strMessage = string.Format(CultureInfo.CurrentCulture,
					Resources.VideoFileManager_ConfirmCreateDirectory,
					newPath);

				Action = G.MainForm.ShowModalMessageBox(strMessage,
				Resources.VideoFileManager_CreateDirectory, MessageBoxButtons.YesNo, MessageBoxIcon.Question);

				if (Action == DialogResult.Yes)
				{
					ret = CreateVideoPath(newPath);

					if (ret)
						m_DriveInfo = new DriveInfo(newPath);
				}
				else if (Action == DialogResult.No)
				{
					ret = false;
				}
			}

			return ret;
		}

		#region " Utility functions "

		/// <summary>
		/// Creates newPath and turns each failure into a message: missing permission, path too
		/// long, or a generic check-your-entry text. Returns false after showing the message.
		/// </summary>
		public bool CreateVideoPath(string newPath)
		{
			bool ret = true;

			try
			{
				DirectoryInfo di = Directory.CreateDirectory(newPath);
				if (di == null)
				{
					ret = false;
					ShowDirectoryCreationErrorMessageBox(newPath, Resources.VideoFileManager_CheckYourEntryForErrorsAndTryAgain);
				}
			}
			catch (UnauthorizedAccessException)
			{
				ret = false;
				ShowDirectoryCreationErrorMessageBox(newPath, Resources.VideoFileManager_YourAccountDoesNotHaveTheRequiredPermissionToCreateOrAccessTheDirectory);
			}
			catch (PathTooLongException)
			{
				ret = false;
				ShowDirectoryCreationErrorMessageBox(newPath, Resources.VideoFileManager_ThePathIsTooLong_PleaseTryAgainWithAShorterPath);
			}
			catch (Exception)
			{
				ret = false;
				ShowDirectoryCreationErrorMessageBox(newPath, Resources.VideoFileManager_CheckYourEntryForErrorsAndTryAgain);
			}

			return ret;
		}

		/// <summary>
		/// Wraps the video file manager's permission test and shows a warning when it fails.
		/// </summary>
		private bool TestDirectoryPermissions(string newPath)
		{
			bool ret = true;

			if (!VideoFileManager.TestDirectoryPermissions(newPath))
			{
				ret = false;
				string msg = string.Format(CultureInfo.CurrentCulture,
					Resources.VideoFileManager_YourAccountDoesNotHaveTheRequiredPermissionToCreateOrAccessTheDirectory);
				string hdr = string.Format(CultureInfo.CurrentCulture,
					Resources.DiskUsageForm_InvalidVideoPath);
				MessageBox.Show(this, msg, hdr, MessageBoxButtons.OK, MessageBoxIcon.Warning);
			}

			return ret;
		}

		/// <summary>
		/// The message is the could-not-be-created sentence for the directory, two spaces, then the
		/// given reason and advice.
		/// </summary>
		private void ShowDirectoryCreationErrorMessageBox(string directoryName, string reasonAndRecommendation)
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendFormat(CultureInfo.CurrentCulture,
				Resources.VideoFileManager_TheDirectory0CouldNotBeCreated_Format,
				directoryName);
			sb.AppendFormat(CultureInfo.CurrentCulture, "  ");
			sb.AppendFormat(CultureInfo.CurrentCulture, reasonAndRecommendation);
			G.MainForm.ShowModalMessageBox(sb.ToString(),
				Resources.VideoFileManager_ErrorCreatingDirectory, MessageBoxButtons.OK, MessageBoxIcon.Error);
		}

		#endregion

		private void m_TextBox_MaxDiskAllocation_Validating(object sender, CancelEventArgs e)
		{
		}

		/// <summary>
		/// Starts the folder dialog at the typed folder if it exists, otherwise at its parent,
		/// otherwise at the active root. Choosing a folder only fills the text box; nothing is
		/// stored until Apply.
		/// </summary>
		private void m_Button_Browse_Click(object sender, EventArgs e)
		{
			using (FolderBrowserDialog dlg = new FolderBrowserDialog())
			{
				string strCurrent = m_TextBox_VideoPath.Text.Trim();

				if (Directory.Exists(strCurrent))
				{
					dlg.SelectedPath = strCurrent;
				}
				else
				{
					string strSubPath = null;
					try
					{
						// GetDirectoryName throws for malformed paths; strSubPath then stays null
						// and the fallback below is used.
						strSubPath = Path.GetDirectoryName(strCurrent);
					}
					catch (Exception)
					{
						// See below
					}
					if (!string.IsNullOrEmpty(strSubPath) && Directory.Exists(strSubPath))
					{
						dlg.SelectedPath = strSubPath;
					}
					else
					{
						dlg.SelectedPath = G.VideoFileManager.RootVideoDirectory;
					}
				}

				// The main form's watchdog timer is paused while the modal folder dialog blocks
				// this thread, and resumed afterwards whatever the result.
				G.MainForm.Enable_Timer_Watchdog(false);
				dlg.ShowNewFolderButton = true;
				DialogResult vret = dlg.ShowDialog();

				if (vret == DialogResult.OK)
				{
					// Focus ends on the quota box, the next field to fill before applying.
					m_TextBox_VideoPath.Text = dlg.SelectedPath;
					m_TextBox_VideoPath.SelectAll();
					m_TextBox_VideoPath.Focus();
					m_TextBox_MaxDiskAllocation.Focus();
				}
			}

			G.MainForm.Enable_Timer_Watchdog(true);
		}

		/// <summary>
		/// Both text boxes rerun the change check on every edit, so Apply is enabled only while the
		/// path or quota differs from the stored values.
		/// </summary>
		private void DiskUsageVideoPath_TextChanged(object sender, EventArgs e)
		{
			bool pathChanged, allocChanged;
			CheckForPathOrAllocationChanges(out pathChanged, out allocChanged);
		}

		private void DiskUsageQuota_TextChanged(object sender, EventArgs e)
		{
			bool pathChanged, allocChanged;
			CheckForPathOrAllocationChanges(out pathChanged, out allocChanged);
		}

		/// <summary>
		/// Reads the quota box as whole MB and returns bytes, or -1 when it cannot be read.
		/// Non-digits are dropped first, so "512,000" gives 512000 MB. Because signs and decimal
		/// points are dropped too, "-5" becomes 5 and "1.5" becomes 15. Empty text, or text with no
		/// digits, gives -1, through the early return or the conversion exception. Too many digits
		/// overflow the conversion and also give -1, as does a product that wraps negative.
		/// </summary>
		private long GetProposedQuotaBytes()
		{
			long proposedQuotaBytes = -1;

			try
			{
				string MaxQuotaTextbox = m_TextBox_MaxDiskAllocation.Text;
				if (string.IsNullOrEmpty(MaxQuotaTextbox))
				{
					return proposedQuotaBytes;
				}

				string QuotaDigitsOnly = RemoveNonDigitsFromString(MaxQuotaTextbox);

				proposedQuotaBytes = Convert.ToInt64(QuotaDigitsOnly, CultureInfo.CurrentCulture);
				proposedQuotaBytes *= C.s64OneMB;

				if (proposedQuotaBytes < 0)
				{
					proposedQuotaBytes = -1;
				}
			}
			catch (Exception)
			{	/* Use default value if there's an error */
				proposedQuotaBytes = -1;
			}

			return proposedQuotaBytes;
		}

		/// <summary>
		/// Sets pathChanged when the text box differs from the active root, and allocChanged when
		/// the entered quota differs from the stored one in whole MB. It then enables Apply when
		/// either is true. Both outputs are also used by ApplyChanges and by the closing and
		/// root-changed handlers.
		/// </summary>
		private void CheckForPathOrAllocationChanges(out bool pathChanged, out bool allocChanged)
		{
			pathChanged = false;

			if (!bPathIsCurrentActiveVideoPath)
			{
				pathChanged = true;
			}

			// The -1 for unreadable text divides to 0 MB, so such text counts as a change unless
			// the stored quota is under 1 MB.
			long proposedQuotaMB = GetProposedQuotaBytes() / C.s64OneMB;

			long currentQuotaMB = G.VideoFileManager.DiskQuotaBytes / C.s64OneMB;

			if (currentQuotaMB != proposedQuotaMB)
			{
				allocChanged = true;
			}
			else
			{
				allocChanged = false;
			}

			bool enableIt = (pathChanged || allocChanged) ? true : false;

			EnableControl_ThreadSafe(m_Button_DiskUsage_Apply, enableIt);
		}

		/// <summary>
		/// Keeps only decimal digits, dropping group separators, signs and decimal points; for
		/// example "1,234.5" becomes "12345".
		/// </summary>
		private string RemoveNonDigitsFromString(string InputString)
		{
			StringBuilder sb = new StringBuilder();

			foreach (char c in InputString)
			{
				if (char.IsDigit(c))
				{
					sb.Append(c);
				}
			}

			return sb.ToString();
		}

		#region // SAVING AND RESTORING STATE - LOCATION ONLY //

		/// <summary>
		/// Writes two lines, the X and then the Y location, each made of key prefix, instance,
		/// sub-key and value joined by colons, ending for example in ":1:WinLoc_X:120". A "/" line
		/// follows them. Invariant culture keeps the numbers free of separators.
		/// </summary>
		public void SaveState(StreamWriter sw)
		{
			string TmpStr;

			// Save the X and Y of location

			TmpStr = string.Format(CultureInfo.InvariantCulture,
				"{0}:{1}:{2}:{3}",
				m_PersObj, m_u8InstanceNum, PersSubObj.WinLoc_X, Location.X);
			sw.WriteLine(TmpStr);

			TmpStr = string.Format(CultureInfo.InvariantCulture,
				"{0}:{1}:{2}:{3}",
				m_PersObj, m_u8InstanceNum, PersSubObj.WinLoc_Y, Location.Y);
			sw.WriteLine(TmpStr);

			sw.WriteLine("/");
		}

		/// <summary>
		/// Reads the X and Y lines in the order SaveState writes them, using only their value
		/// parts. A missing or unreadable value keeps its default, 641 for left and 0 for top. The
		/// form is then placed at that point by switching to manual positioning.
		/// </summary>
		public void RestoreState(StreamReader sr)
		{
			string tmpPersObj;
			string tmpInstanceNum;
			string tmpSubObj;
			string strValue;

			int left = 641; // Default value before restore find
			int top = 0; // Default value before restore find

			// /////////////////
			// Get the WinLoc X
			if (CPers.GetParamsFromNextLine(sr, out tmpPersObj, out tmpInstanceNum,
				out tmpSubObj, out strValue))
			{
				try
				{
					left = Convert.ToInt32(strValue, CultureInfo.InvariantCulture);
				}
				catch (Exception)
				{ }
			}

			// /////////////////
			// Get the WinLoc Y
			if (CPers.GetParamsFromNextLine(sr, out tmpPersObj, out tmpInstanceNum,
				out tmpSubObj, out strValue))
			{
				try
				{
					top = Convert.ToInt32(strValue, CultureInfo.InvariantCulture);
				}
				catch (Exception)
				{ }
			}

			StartPosition = FormStartPosition.Manual;
			Location = new Point(left, top);
		}

		#endregion // SAVING AND RESTORING STATE - LOCATION ONLY //

		/// <summary>
		/// The timer must exist before RegisterForExternalEvents, because the handlers it attaches
		/// call Change on it.
		/// </summary>
		private void CDiskUsageForm_Load(object sender, System.EventArgs e)
		{
			m_listviewUpdateTimer = new System.Threading.Timer(UpdateDiskUsageInfo, null, Timeout.Infinite, Timeout.Infinite);
			RegisterForExternalEvents();
		}

		/// <summary>
		/// Rebuilds the details list from scratch on the UI thread, re-posting itself when the
		/// timer calls it. It detaches the segment-index handlers from the previous inactive rows,
		/// clears groups and items, and adds one row per active camera, then per inactive camera,
		/// then the totals row. It then reapplies the last sort and sizes the list to its rows.
		/// The main form (same thread, its handle made long before) is asked: the first showing
		/// arms the timer while this form's handle is still being created, and until that returns
		/// this form's own InvokeRequired is false on every thread.
		/// </summary>
		private void UpdateDiskUsageInfo(object stateinfo)
		{
			if (G.MainForm.InvokeRequired)
			{
				G.MainForm.BeginInvoke(new Delegate_UpdateDiskUsageInfo(UpdateDiskUsageInfo), new object[] { stateinfo });
				return;
			}

			using (var cursor = new WaitCursor())
			{
				m_ListView_DiskUsageDetails.BeginUpdate();
				foreach (ListViewItem item in m_ListView_DiskUsageDetails.Items)
				{
					// Removes the three handlers that the inactive-camera loop below attaches, so
					// repeated rebuilds do not stack duplicate subscriptions on the same camera.
					if (item != null && item.Group.Header == "Inactive Cameras")
					{
						CCamera camera = (CCamera)item.Tag;
						if (camera != null && camera.VideoSegments != null)
						{
							camera.VideoSegments.VideoSegmentDeleted -= InactiveCamera_VideoSegments_VideoSegmentDeleted;
							camera.VideoSegments.Loaded -= VideoSegments_Loaded;
							camera.VideoSegments.Rebuilt -= VideoSegments_Rebuilt;
						}
					}
				}

				m_ListView_DiskUsageDetails.Groups.Clear();
				m_ListView_DiskUsageDetails.Items.Clear();
				m_ListView_DiskUsageDetails.Invalidate();
				m_TotalsListViewItem = null;

				// List height is built from fixed pixel sizes. Base margins, header and totals row
				// give 109. Four active cameras add 27 + 60 for 196; two inactive cameras then add
				// 14 + 27 + 30 for 267. The result is capped at 360 below.
				int sizeCalculator = 22; // Top margin
				sizeCalculator += 35; // Header
				sizeCalculator += 23; // Totals
				sizeCalculator += 29; // Bottom margin

				bool noActiveCameras = true;
				int numCams = G.CameraMgr.u8NumCameraObjects;
				if (numCams > 0)
				{
					noActiveCameras = false;
					sizeCalculator += 27; // Group container
					sizeCalculator += (numCams * 15); // Entry height

					ListViewGroup lvg = new ListViewGroup("ActiveCamerasGroupTitle", Resources.DiskUsageForm_ActiveCameras);

					// Active cameras are listed in camera-number order from 1 to the maximum;
					// numbers with no camera are skipped.
					for (sbyte i = 1; i <= C.s8MaxSyriRenCams; i++)
					{
						CCamera c = G.CameraMgr.CameraNumber2Camera(i);

						if (c != null)
						{
							CreateListViewItem(c, lvg);
						}
					}
				}

				// Cameras with a folder under the root but not active. Their segment indexes are
				// subscribed to directly, so loading, rebuilding or deleting in them refreshes the
				// list; the loop at the top removes these subscriptions at the next rebuild.
				CCameraCollection inactiveCameras = G.VideoFileManager.InactiveCamerasWithVideoDirectory;
				if (inactiveCameras.Count > 0)
				{
					if (!noActiveCameras)
					{
						sizeCalculator += 14; // Between group headers
					}
					sizeCalculator += 27; // Group container
					sizeCalculator += (inactiveCameras.Count * 15); // Entry height

					ListViewGroup lvg = new ListViewGroup("InactiveCamerasGroupTitle", Resources.DiskUsageForm_InactiveCameras);
					foreach (var c in inactiveCameras)
					{
						if (c != null)
						{
							CreateListViewItem(c, lvg);

							if (c.VideoSegments != null)
							{
								c.VideoSegments.VideoSegmentDeleted += InactiveCamera_VideoSegments_VideoSegmentDeleted;
								c.VideoSegments.Loaded += VideoSegments_Loaded;
								c.VideoSegments.Rebuilt += VideoSegments_Rebuilt;
							}
						}
					}
				}

				ListViewGroup lvgFinal = new ListViewGroup("TotalsGroupTitle", Resources.DiskUsageForm_Totals);
				CreateTotalsListViewItem(lvgFinal);

				// A column the user sorted before is sorted again, so the order survives each
				// rebuild.
				if (m_previouslySortedColumn != -1)
				{
					SortGroupsBasedOnColumn(m_previouslySortedColumn);
				}

				// Above 360 pixels the list stops growing, and its rows scroll instead.
				m_ListView_DiskUsageDetails.Height = sizeCalculator > 360 ? 360 : sizeCalculator;
				m_ListView_DiskUsageDetails.EndUpdate();
			}
		}

		/// <summary>
		/// Segment-index events of inactive cameras re-arm the same one-second refresh as the
		/// camera-manager events.
		/// </summary>
		private void VideoSegments_Rebuilt(object sender, VideoSegmentsIndexRebuiltEventArgs e)
		{
			if (Visible)
			{
				m_listviewUpdateTimer.Change(1000, Timeout.Infinite);
			}
		}

		private void VideoSegments_Loaded(object sender, EventArgs e)
		{
			if (Visible)
			{
				m_listviewUpdateTimer.Change(1000, Timeout.Infinite);
			}
		}

		private void InactiveCamera_VideoSegments_VideoSegmentDeleted(object sender, VideoSegmentEventArgs e)
		{
			if (Visible)
			{
				m_listviewUpdateTimer.Change(1000, Timeout.Infinite);
			}
		}

		/// <summary>
		/// Adds the group to the list the first time it is used, then creates a row tagged with the
		/// camera. Five blank subitems follow the row's own text, giving the six columns that
		/// UpdateListViewItem fills at indexes 1 to 5; without them those indexes would be out of
		/// range.
		/// </summary>
		private void CreateListViewItem(CCamera camera, ListViewGroup group)
		{
			if (InvokeRequired)
			{
				Delegate_CreateListViewItem d = CreateListViewItem;
				BeginInvoke(d, new object[] { camera, group });
				return;
			}

			if (!m_ListView_DiskUsageDetails.Groups.Contains(group))
			{
				m_ListView_DiskUsageDetails.Groups.Add(group);
			}

			var item = new ListViewItem("");
			item.Tag = camera;
			group.Items.Add(item);
			var subItems = item.SubItems;
			subItems.AddRange(new[] { "", "", "", "", "" });

			UpdateListViewItem(camera, item);

			m_ListView_DiskUsageDetails.Items.Add(item);
		}

		/// <summary>
		/// Fills a camera's row: folder name, segment count, and reusable, protected and total MB
		/// to one decimal. When lvi is null, it finds the row whose Tag is the same camera object
		/// and returns if there is none. Each subitem's Tag holds the raw value next to the
		/// formatted text, so a displayed 1,234.5 still carries its exact byte count.
		/// </summary>
		private void UpdateListViewItem(CCamera camera, ListViewItem lvi)
		{
			if (camera == null)
			{
				return;
			}

			if (InvokeRequired)
			{
				Delegate_UpdateListViewItem d = UpdateListViewItem;
				BeginInvoke(d, new object[] { camera, lvi });
				return;
			}

			if (lvi == null)
			{
				foreach (ListViewItem item in m_ListView_DiskUsageDetails.Items)
				{
					if (item != null && (object)camera == item.Tag)
					{
						lvi = item;
						break;
					}
				}
			}

			if (lvi == null)
			{
				return;
			}

			var subItems = lvi.SubItems;
			double s64OneMB = C.s64OneMB;
			subItems[1].Text = VideoFileManager.GetCameraVideoFolderName(camera);
			subItems[1].Tag = subItems[1].Text;
			subItems[2].Text = string.Format(CultureInfo.CurrentCulture,
				"{0:n0}",
				camera.VideoSegments.Count);
			subItems[2].Tag = camera.VideoSegments.Count;
			subItems[3].Text = string.Format(CultureInfo.CurrentCulture,
				"{0:n1}",
				camera.VideoSegments.DiskSpaceUsed.UnprotectedBytes / s64OneMB);
			subItems[3].Tag = camera.VideoSegments.DiskSpaceUsed.UnprotectedBytes;
			subItems[4].Text = string.Format(CultureInfo.CurrentCulture,
				"{0:n1}",
				camera.VideoSegments.DiskSpaceUsed.ProtectedBytes / s64OneMB);
			subItems[4].Tag = camera.VideoSegments.DiskSpaceUsed.ProtectedBytes;
			subItems[5].Text = string.Format(CultureInfo.CurrentCulture,
				"{0:n1}",
				camera.VideoSegments.DiskSpaceUsed.UsedBytes / s64OneMB);
			subItems[5].Tag = camera.VideoSegments.DiskSpaceUsed.UsedBytes;
		}

		/// <summary>
		/// Creates the totals row once per rebuild, because UpdateDiskUsageInfo nulls it
		/// beforehand, then fills it. Columns 0 and 1 stay blank.
		/// </summary>
		private void CreateTotalsListViewItem(ListViewGroup group)
		{
			if (InvokeRequired)
			{
				Delegate_CreateTotalsListViewItem d = CreateTotalsListViewItem;
				BeginInvoke(d, new object[] { group });
				return;
			}

			if (!m_ListView_DiskUsageDetails.Groups.Contains(group))
			{
				m_ListView_DiskUsageDetails.Groups.Add(group);
			}

			if (m_TotalsListViewItem == null)
			{
				m_TotalsListViewItem = new ListViewItem();
				m_TotalsListViewItem.Text = "";
				var subItems = m_TotalsListViewItem.SubItems;
				subItems.AddRange(new[] { "", "", "", "", "" });
				group.Items.Add(m_TotalsListViewItem);
				m_ListView_DiskUsageDetails.Items.Add(m_TotalsListViewItem);
			}

			UpdateTotalsListViewItem();
		}

		/// <summary>
		/// Sums segment count and reusable, protected and total bytes over every active camera by
		/// number, then over every inactive camera with a folder. It writes them to the totals row
		/// in MB. When a drive is known, it also refreshes the free-space, current-usage and
		/// discard-date labels.
		/// </summary>
		private void UpdateTotalsListViewItem()
		{
			if (m_TotalsListViewItem == null)
			{
				return;
			}

			if (InvokeRequired)
			{
				BeginInvoke((MethodInvoker)UpdateTotalsListViewItem);
				return;
			}

			long numCameraObjects = 0;
			long numUnprotectedBytes = 0;
			long numProtectedBytes = 0;
			long numUsedBytes = 0;

			int numCams = G.CameraMgr.u8NumCameraObjects;
			if (numCams > 0)
			{
				for (sbyte i = 1; i <= C.s8MaxSyriRenCams; i++)
				{
					CCamera c = G.CameraMgr.CameraNumber2Camera(i);
					if (c != null)
					{
						var segIndex = c.VideoSegments;
						if (segIndex != null)
						{
							numCameraObjects += segIndex.Count;
							numUnprotectedBytes += segIndex.DiskSpaceUsed.UnprotectedBytes;
							numProtectedBytes += segIndex.DiskSpaceUsed.ProtectedBytes;
							numUsedBytes += segIndex.DiskSpaceUsed.UsedBytes;
						}
					}
				}
			}

			/* Now add inactive cameras */
			CCameraCollection inactiveCameras = G.VideoFileManager.InactiveCamerasWithVideoDirectory;
			foreach (var camera in inactiveCameras)
			{
				numCameraObjects += camera.VideoSegments.Count;
				numUnprotectedBytes += camera.VideoSegments.DiskSpaceUsed.UnprotectedBytes;
				numProtectedBytes += camera.VideoSegments.DiskSpaceUsed.ProtectedBytes;
				numUsedBytes += camera.VideoSegments.DiskSpaceUsed.UsedBytes;
			}

			var subItems = m_TotalsListViewItem.SubItems;
			if (subItems != null)
			{
				double B_IN_MB = C.s64OneMB;

				subItems[2].Text = string.Format(CultureInfo.CurrentCulture,
					"{0:n0}", numCameraObjects);

				subItems[3].Text = string.Format(CultureInfo.CurrentCulture,
					"{0:n1}", (numUnprotectedBytes / B_IN_MB));

				subItems[4].Text = string.Format(CultureInfo.CurrentCulture,
					"{0:n1}", (numProtectedBytes / B_IN_MB));

				subItems[5].Text = string.Format(CultureInfo.CurrentCulture,
					"{0:n1}", (numUsedBytes / B_IN_MB));
			}

			if (m_DriveInfo != null)
			{
				UpdateFreeSpaceTextBox(m_DriveInfo);
				UpdateCurrentUsageTextBoxesFromVideoFileMgr();
				UpdateDiscardDateTextBox();
			}
		}

		/// <summary>
		/// Moves every top-level folder and file from the old root into the new root with one shell
		/// move, offering Retry after a failure or cancel. Returns false only for an empty path
		/// argument. Every other outcome returns true, including failures and cancels, which are
		/// reported only through dialogs and the log; a missing or empty old root also returns
		/// true.
		/// </summary>
		private bool MoveOldVideoFiles(string strCurrentPath, string strNewPath)
		{
			if (string.IsNullOrEmpty(strCurrentPath) || string.IsNullOrEmpty(strNewPath))
			{
				return false;
			}

			var curDir = new DirectoryInfo(strCurrentPath);
			if (!curDir.Exists)
			{
				return true;
			}

			var subDirs = curDir.GetDirectories();
			var files = curDir.GetFiles();

			if (subDirs.Length == 0 && files.Length == 0)
			{
				return true;
			}

			try
			{
				G.MsgToEventLog(
					string.Format(CultureInfo.InvariantCulture,
						"Attempting to move the video files directory from {0} to {1}.",
						strCurrentPath, strNewPath),
					false);

				// Before the move, new recordings are inhibited, recording and playback are
				// stopped, and live view is paused. The finally block lifts the pause and the
				// inhibit whatever happens. A failure to stop recording is only logged and does
				// not stop the move.
				G.CameraMgr.bInhibitNewRecordings = true;

				if (!G.CameraMgr.RecordStop_AllCameras(false))
				{
					G.MsgToEventLog(
						string.Format(CultureInfo.InvariantCulture,
							"Unable to stop all recording before moving video directory."),
						true);
				}
				G.CameraMgr.Playback_StopAllCameras();
				G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(true);

				bool tryAgain = true;
				while (tryAgain)
				{
					tryAgain = false;

					// SHFileOperation takes its sources as one string of paths, each ending in a
					// null character, with an extra null after the last. Reparse points and
					// entries that no longer exist are left out.
					StringBuilder SelectionList = new StringBuilder();
					foreach (var subDir in subDirs)
					{
						if (subDir.Exists && (subDir.Attributes & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint)
						{
							SelectionList.Append(subDir.FullName + '\0');
						}
					}

					foreach (var file in files)
					{
						if (file.Exists && (file.Attributes & FileAttributes.ReparsePoint) != FileAttributes.ReparsePoint)
						{
							SelectionList.Append(file.FullName + '\0');
						}
					}

					SelectionList.Append('\0');

					// The shell progress and error windows are owned by this form when it is
					// visible, otherwise by the main form, otherwise by no window.
					Shell32.SHFILEOPSTRUCT FileOp = new Shell32.SHFILEOPSTRUCT();
					if (Visible)
					{
						FileOp.hwnd = Handle;
					}
					else if (G.MainForm.Visible)
					{
						FileOp.hwnd = G.MainForm.Handle;
					}
					else
					{
						FileOp.hwnd = IntPtr.Zero;
					}
					FileOp.wFunc = Shell32.FileOpFunction.FO_MOVE;
					FileOp.pFrom = SelectionList.ToString();
					// The target is double-null-terminated in the same way, and one folder
					// receives every source. The flags stop the shell asking about creating
					// folders or replacing files.
					FileOp.pTo = strNewPath + '\0' + '\0';
					FileOp.fFlags = Shell32.FileOpFlags.FOF_NOCONFIRMMKDIR;
					FileOp.fFlags |= Shell32.FileOpFlags.FOF_NOCONFIRMATION;
					FileOp.lpszProgressTitle = Resources.VideoFileManager_MovingVideoDirectory;

					// The call below is synchronous. These windows are disabled while it runs so
					// they take no input, and re-enabled afterwards.
					if (G.MainForm.Visible)
					{
						G.MainForm.Enabled = false;
					}
					if (G.SetupControls.Visible)
					{
						G.SetupControls.Enabled = false;
					}
					if (Visible)
					{
						Enabled = false;
					}

					s_moveInProgress = true;
					int retVal = Shell32.SHFileOperation(ref FileOp);
					s_moveInProgress = false;

					if (Visible)
					{
						Enabled = true;
					}
					if (G.SetupControls.Visible)
					{
						G.SetupControls.Enabled = true;
					}
					if (G.MainForm.Visible)
					{
						G.MainForm.Enabled = true;
					}

					// A nonzero result or a user abort leads to a Retry or Cancel question. Retry
					// lists the old root again, so only the items still left there are moved on
					// the next pass.
					if (retVal != 0 || FileOp.fAnyOperationsAborted)
					{
						string strHdr = string.Empty;
						string strMsg = string.Empty;
						MessageBoxIcon msgIcon;

						if (FileOp.fAnyOperationsAborted)
						{
							G.MsgToEventLog(
								string.Format(CultureInfo.InvariantCulture,
									"User intentionally cancelled the move of video files from {0} to {1}",
									strCurrentPath, strNewPath),
								true);
							strHdr = Resources.DiskUsageForm_OperationCancelled;
							strMsg = string.Format(CultureInfo.CurrentCulture,
								Resources.DiskUsageForm_YouHaveCancelledMovingYourVideoFilesBeforeTheOperationWasCompleted);
							msgIcon = MessageBoxIcon.Question;
						}
						else
						{
							G.MsgToEventLog(
								string.Format(CultureInfo.InvariantCulture,
									"Failed to move the video files directory from {0} to {1}. Error {2}",
									strCurrentPath, strNewPath, retVal),
								true);
							strHdr = Resources.VideoFileManager_FailedToMoveVideoDirectory;
							strMsg = Resources.VideoFileManager_ErrorMovingOneOrMoreVideoFilesOrDirectories;
							msgIcon = MessageBoxIcon.Error;
						}

						// The question is owned by the main form only when this form is hidden and
						// the main form is visible.
						IWin32Window apixParent;

						if (!Visible && G.MainForm.Visible)
						{
							apixParent = G.MainForm;
						}
						else
						{
							apixParent = null;
						}

						DialogResult apixRetVal =
							MessageBox.Show(apixParent, strMsg, strHdr, MessageBoxButtons.RetryCancel, msgIcon);

						if (apixRetVal == DialogResult.Retry)
						{
							G.MsgToEventLog(
								string.Format(CultureInfo.InvariantCulture,
									"Retrying to move remaining files in video file directory from {0} to {1}.",
									strCurrentPath, strNewPath),
								false);
							tryAgain = true;
							subDirs = curDir.GetDirectories();
							files = curDir.GetFiles();
						}
						else
						{
							G.MsgToEventLog(
								string.Format(CultureInfo.InvariantCulture,
									"Cancelling trying to move remaining files in video file directory from {0} to {1}.",
									strCurrentPath, strNewPath),
								false);
							tryAgain = false;
						}
					}
					else
					{
						G.MsgToEventLog(
							string.Format(CultureInfo.InvariantCulture,
								"Successfully moved the video files directory from {0} to {1}.",
								strCurrentPath, strNewPath),
							false);
					}
				}
			}
			catch (Exception e1)
			{
				G.MsgToEventLog(
					string.Format(CultureInfo.InvariantCulture,
						"Failed to move the video files directory from {0} to {1}. {2}",
						strCurrentPath, strNewPath, e1.Message),
					true);
			}
			finally
			{
				G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(false);
				G.CameraMgr.bInhibitNewRecordings = false;
				if (G.MainForm.DvssMode == DvssModes.Search)
				{
					G.TimeLine.InvalidateTimelines();
				}
			}

			return true;
		}

		/// <summary>
		/// The totals row is deselected first, because it has no camera tag. If it was the only
		/// selection, the count drops to 0 and the menu does not open. The menu is rebuilt from the
		/// current selection each time it opens.
		/// </summary>
		private void contextMenuStripForCameras_Opening(object sender, CancelEventArgs e)
		{
			m_TotalsListViewItem.Selected = false;
			contextMenuStripForCameras.Items.Clear();

			if (m_ListView_DiskUsageDetails.SelectedItems.Count < 1)
			{
				e.Cancel = true;
				return;
			}

			e.Cancel = false;
			PopulateContextMenu();
		}

		/// <summary>
		/// Menu order is Rebuild, Merge, Delete, then Activate or Remove. Each item decides its own
		/// enabled state from the selection.
		/// </summary>
		private void PopulateContextMenu()
		{
			AddRebuildMenuItem();
			AddMergeMenuItem();
			AddDeleteMenuItem();
			AddActivateMenuItem();
		}

		/// <summary>
		/// All selected cameras inactive gives Activate, disabled once the camera count has reached
		/// the maximum. All selected cameras active gives Remove. A mixed selection gives a
		/// disabled Activate item. Only an enabled item gets a camera collection and a click
		/// handler.
		/// </summary>
		private void AddActivateMenuItem()
		{
			var activateMenuItem = new ToolStripMenuItem();
			var inactiveCameras = new CCameraCollection();
			var activeCameras = new CCameraCollection();
			foreach (ListViewItem item in m_ListView_DiskUsageDetails.SelectedItems)
			{
				CCamera camera = item.Tag as CCamera;
				if (camera != null)
				{
					if (G.VideoFileManager.ActiveCamerasWithVideoDirectory.Contains(camera))
					{
						activeCameras.Add(camera);
					}
					else
					{
						inactiveCameras.Add(camera);
					}
				}
			}

			if (inactiveCameras.Count > 0 && activeCameras.Count == 0)
			{
				activateMenuItem.Text = Resources.DiskUsageForm_Activate;
				activateMenuItem.ToolTipText = Resources.DiskUsageForm_ActivateToolTip;
				if (G.CameraMgr.u8NumCameraObjects >= C.s8MaxSyriRenCams)
				{
					activateMenuItem.Enabled = false;
				}
				else
				{
					activateMenuItem.Enabled = true;
					activateMenuItem.Tag = inactiveCameras;
					activateMenuItem.Click += activateMenuItem_Click;
				}
			}
			else if (inactiveCameras.Count == 0 && activeCameras.Count > 0)
			{
				activateMenuItem.Text = Resources.Menu_RightClick_CameraImage_RemoveCamera;
				activateMenuItem.ToolTipText = Resources.Menu_RightClick_RemoveCamera_Tooltip;
				activateMenuItem.Enabled = true;
				activateMenuItem.Tag = activeCameras;
				activateMenuItem.Click += removeCameraMenuItem_Click;
			}
			else
			{
				activateMenuItem.Text = Resources.DiskUsageForm_Activate;
				activateMenuItem.ToolTipText = Resources.DiskUsageForm_ActivateToolTip;
				activateMenuItem.Enabled = false;
			}
			contextMenuStripForCameras.Items.Add(activateMenuItem);
		}

		/// <summary>
		/// Asks the camera manager to get or add a camera for each selected camera's MAC address,
		/// logging each attempt.
		/// </summary>
		private void activateMenuItem_Click(object sender, EventArgs e)
		{
			CCameraCollection cameraCollection = (sender as ToolStripMenuItem).Tag as CCameraCollection;
			foreach (CCamera item in cameraCollection)
			{
				G.EvrotecEventLog.Write(LogLevel.V_Info, string.Format(CultureInfo.InvariantCulture,
					"User attempting to activate camera {0}...", item.strMacAddress_Camera));
				CCamera camera = G.CameraMgr.GetOrAddCamera(item.strMacAddress_Camera);
			}
		}

		/// <summary>
		/// Asks for confirmation, naming the camera and its MAC address when only one is selected.
		/// After Yes, every listed camera still eligible is removed under a wait cursor.
		/// </summary>
		private void removeCameraMenuItem_Click(object sender, EventArgs e)
		{
			CCameraCollection cameraCollection = (sender as ToolStripMenuItem).Tag as CCameraCollection;

			if (cameraCollection != null)
			{
				string message;
				if (cameraCollection.Count == 1)
				{
					message = string.Format(CultureInfo.CurrentCulture,
						Resources.Menu_RightClick_ConfirmRemoveCamera,
						cameraCollection[0].strCamNameNotNullOrEmpty,
						cameraCollection[0].strMacAddress_Camera);
				}
				else
				{
					message = Resources.Menu_RightClick_ConfirmRemoveCameras;
				}

				DialogResult dlgResult = G.MainForm.ShowModalMessageBox(message,
					Resources.Menu_RightClick_CameraImage_RemoveCamera, MessageBoxButtons.YesNo,
					MessageBoxIcon.Question);
				if (dlgResult == DialogResult.Yes)
				{
					using (var cursor = new WaitCursor())
					{
						foreach (CCamera camera in cameraCollection)
						{
							// Only cameras with a valid slot index that are not already deleted
							// are removed. RemoveCamera receives the slot index, not the camera
							// number.
							if (camera.s8Index >= 0 && !camera.bIsDeleted)
							{
								G.EvrotecEventLog.Write(LogLevel.V_Info, string.Format(CultureInfo.InvariantCulture,
									"User requested removal of {0} ({1}) #{2}, /H{3}",
									camera.strCamNameNotNullOrEmpty, camera.strMacAddress_Camera, camera.s8CameraNumber, camera.s8Index));
								G.CameraMgr.RemoveCamera(camera.s8Index);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// The Delete item is added disabled, and the method returns while it is still disabled if
		/// any selected camera is active. Otherwise it is enabled with two choices, delete
		/// unprotected files or delete all, and both share the same camera collection.
		/// </summary>
		private void AddDeleteMenuItem()
		{
			ToolStripMenuItem deleteMenuItem = new ToolStripMenuItem(Resources.DiskUsageForm_Delete);
			deleteMenuItem.Enabled = false;
			deleteMenuItem.ToolTipText = Resources.DiskUsageForm_DeleteToolTip;
			CCameraCollection camerasSelected = new CCameraCollection();
			contextMenuStripForCameras.Items.Add(deleteMenuItem);
			foreach (ListViewItem SelectedItem in m_ListView_DiskUsageDetails.SelectedItems)
			{
				CCamera camera = SelectedItem.Tag as CCamera;
				if (G.VideoFileManager.ActiveCamerasWithVideoDirectory.Contains(camera))
				{
					return; // Delete is only offered when all selected cameras are inactive
				}
				camerasSelected.Add(camera);
			}
			deleteMenuItem.Enabled = true;
			{
				ToolStripMenuItem deleteOnlyUnprotectedMenuItem = new ToolStripMenuItem(Resources.DiskUsageForm_Delete_OnlyUnprotected);
				deleteOnlyUnprotectedMenuItem.Tag = camerasSelected;
				deleteOnlyUnprotectedMenuItem.ToolTipText = Resources.DiskUsageForm_Delete_OnlyUnprotected_ToolTip;
				deleteOnlyUnprotectedMenuItem.Click += deleteOnlyUnprotectedMenuItem_Click;
				deleteMenuItem.DropDown.Items.Add(deleteOnlyUnprotectedMenuItem);

				{
					ToolStripMenuItem deleteAllMenuItem = new ToolStripMenuItem(Resources.DiskUsageForm_Delete_All);
					deleteAllMenuItem.Tag = camerasSelected;
					deleteAllMenuItem.ToolTipText = Resources.DiskUsageForm_Delete_All_ToolTip;
					deleteAllMenuItem.Click += deleteAllMenuItem_Click;
					deleteMenuItem.DropDown.Items.Add(deleteAllMenuItem);
				}
			}
		}

		/// <summary>
		/// When file deletion is password-protected, a wrong password stops here. Otherwise each
		/// camera's nominal folder is collected, and one prompted delete removes them. The
		/// manager's camera lists are refreshed so that anything left undeleted is found again, and
		/// the list is rebuilt at once.
		/// </summary>
		private void deleteAllMenuItem_Click(object sender, EventArgs e)
		{
			if (G.Password.AccessControlObject.ProtectFileDelete &&
				G.Password.AuthenticatePassword(Resources.PasswordAuthenticationReason_DeleteTheSelectedVideoFiles, true) != CPassword.PwdAuthenticateResult.CorrectPwd)
			{
				return;
			}

			CCameraCollection selectedCameras = (sender as ToolStripMenuItem).Tag as CCameraCollection;
			List<string> videoDirectories = new List<string>();
			foreach (CCamera camera in selectedCameras)
			{
				videoDirectories.Add(G.VideoFileManager.GetNominalCameraVideoDirectory(camera));
			}
			bool cancelOperation = false;
			Shell32.DeleteDirectoriesPromptUser(videoDirectories, this, out cancelOperation);

			// Make sure the video file manager knows about changes not deleted
			G.VideoFileManager.RefreshCamerasWithVideoDirectoryLists();
			m_listviewUpdateTimer.Change(0, Timeout.Infinite);
		}

		/// <summary>
		/// After the password check, the unprotected files of the selected cameras are deleted in a
		/// progress dialog, and the list is rebuilt at once.
		/// </summary>
		private void deleteOnlyUnprotectedMenuItem_Click(object sender, EventArgs e)
		{
			if (G.Password.AccessControlObject.ProtectFileDelete &&
				G.Password.AuthenticatePassword(Resources.PasswordAuthenticationReason_DeleteTheSelectedVideoFiles, true) != CPassword.PwdAuthenticateResult.CorrectPwd)
			{
				return;
			}

			CCameraCollection selectedCameras = (sender as ToolStripMenuItem).Tag as CCameraCollection;
			VideoFileOperationDialog.CreateAndShowDialog_DeleteListOfCameraUnprotectedVideoFiles(
				this,
				MyBitmaps.CommandCenterIcon,
				Resources.DiskUsageForm_Delete,
				selectedCameras);

			m_listviewUpdateTimer.Change(0, Timeout.Infinite);
		}

		/// <summary>
		/// Enabled only when exactly one camera is selected, it is inactive, and at least one
		/// active camera has a folder; a submenu then lists every such active camera.
		/// SelectedItems[0] exists because Opening cancels the menu when nothing is selected.
		/// </summary>
		private void AddMergeMenuItem()
		{
			ToolStripMenuItem mergeMenuItem = new ToolStripMenuItem(Resources.DiskUsageForm_Merge);
			mergeMenuItem.Enabled = false;
			mergeMenuItem.ToolTipText = Resources.DiskUsageForm_MergeToolTip;
			mergeMenuItem.Tag = m_ListView_DiskUsageDetails.SelectedItems[0].Tag as CCamera;
			contextMenuStripForCameras.Items.Add(mergeMenuItem);

			if (m_ListView_DiskUsageDetails.SelectedItems.Count != 1 ||
				G.VideoFileManager.ActiveCamerasWithVideoDirectory.Count <= 0 ||
				!G.VideoFileManager.InactiveCamerasWithVideoDirectory.Contains(
				m_ListView_DiskUsageDetails.SelectedItems[0].Tag as CCamera))
			{
				// Only a single inactive camera can be merged with active cameras
				return;
			}
			mergeMenuItem.Enabled = true;
			foreach (CCamera activeCamera in G.VideoFileManager.ActiveCamerasWithVideoDirectory)
			{
				ToolStripMenuItem activeCameraMenuItem = new ToolStripMenuItem(activeCamera.strCamNameNotNullOrEmpty);
				activeCameraMenuItem.Tag = activeCamera; // Get the destination camera from the active camera
				activeCameraMenuItem.Click += mergeMenuItem_Click;
				mergeMenuItem.DropDown.Items.Add(activeCameraMenuItem);
			}
		}

		/// <summary>
		/// The parent Merge item's tag is the selected inactive camera, and the clicked child's tag
		/// is the chosen active camera. If their segment indexes overlap in time, the user is told
		/// and nothing is moved.
		/// </summary>
		private void mergeMenuItem_Click(object sender, EventArgs e)
		{
			var destCamera = (sender as ToolStripMenuItem).OwnerItem.Tag as CCamera;
			var sourceCamera = (sender as ToolStripMenuItem).Tag as CCamera;

			if (VideoSegmentsIndex.DoVideoSegmentsIndicesOverlap(
				destCamera.VideoSegments,
				sourceCamera.VideoSegments))
			{
				string errorMessage = string.Format(CultureInfo.CurrentCulture,
					Resources.DiskUsageForm_CamerasOverlapUnableToMerge,
					destCamera.strCamNameNotNullOrEmpty, destCamera.strMacAddress_Camera,
					sourceCamera.strCamNameNotNullOrEmpty, sourceCamera.strMacAddress_Camera);
				MessageBox.Show(this,
					errorMessage,
					Resources.DiskUsageForm_OperationCancelled,
					MessageBoxButtons.OK, MessageBoxIcon.Hand);
				return;
			}

			bool cancelOperation = false;
			// Everything in the inactive camera's nominal folder is moved into the active camera's
			// folder without confirmation prompts.
			int retVal = Shell32.MoveAllSubdirectoriesAndFiles(
				G.VideoFileManager.GetNominalCameraVideoDirectory(destCamera), // Source path for operation
				G.VideoFileManager.GetNominalCameraVideoDirectory(sourceCamera), // Destination for all objects to be moved
				Shell32.FileOpFlags.FOF_NOCONFIRMATION |
				Shell32.FileOpFlags.FOF_NOCONFIRMMKDIR,
				this,
				out cancelOperation);
			// The inactive camera's folder is deleted without a prompt only when the move returned
			// 0 and was not cancelled.
			if (retVal == 0 && !cancelOperation)
			{
				// We successfully moved objects from dummy folder
				List<string> targetPaths = new List<string>();
				targetPaths.Add(G.VideoFileManager.GetNominalCameraVideoDirectory(destCamera));
				Shell32.DeleteDirectoriesNoPrompt(targetPaths, this, out cancelOperation);
			}

			// Update list views
			G.VideoFileManager.RefreshCamerasWithVideoDirectoryLists();

			// After refreshing the manager's camera lists, the active camera's index is rebuilt in
			// a progress dialog so it includes the moved files; the list is then rebuilt.
			CCameraCollection camerasToRebuild = new CCameraCollection();
			camerasToRebuild.Add(sourceCamera);
			VideoFileOperationDialog.CreateAndShowDialog_RebuildListOfCameraSegmentsIndex(
				this,
				MyBitmaps.CommandCenterIcon,
				Resources.DiskUsageForm_Merge,
				camerasToRebuild);

			m_listviewUpdateTimer.Change(0, Timeout.Infinite);
		}

		/// <summary>
		/// Offered for any selection, active or inactive; the collection holds the selected cameras
		/// in selection order.
		/// </summary>
		private void AddRebuildMenuItem()
		{
			CCameraCollection camerasToRebuild = new CCameraCollection();
			foreach (ListViewItem slectedItem in m_ListView_DiskUsageDetails.SelectedItems)
			{
				camerasToRebuild.Add(slectedItem.Tag as CCamera);
			}
			ToolStripMenuItem rebuildMenuItem = new ToolStripMenuItem(Resources.DiskUsageForm_Rebuild);
			rebuildMenuItem.Tag = camerasToRebuild;
			rebuildMenuItem.ToolTipText = Resources.DiskUsageForm_Rebuild_ToolTip;
			rebuildMenuItem.Click += rebuildMenuItem_Click;
			contextMenuStripForCameras.Items.Add(rebuildMenuItem);
		}

		private void rebuildMenuItem_Click(object sender, EventArgs args)
		{
			CCameraCollection selectedCameras = (sender as ToolStripMenuItem).Tag as CCameraCollection;
			VideoFileOperationDialog.CreateAndShowDialog_RebuildListOfCameraSegmentsIndex(
				this,
				MyBitmaps.CommandCenterIcon,
				Resources.DiskUsageForm_RebuildingVideoLists,
				selectedCameras);

			m_listviewUpdateTimer.Change(0, Timeout.Infinite);
		}

		/// <summary>
		/// A new column always sorts ascending. Clicking the same column again flips the order, and
		/// after descending it goes back to ascending; for example, clicking column 3 three times
		/// gives ascending, descending, ascending. Rows are sorted inside each group, so the Totals
		/// row stays in its own group.
		/// </summary>
		private void m_ListView_DiskUsageDetails_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (m_ListView_DiskUsageDetails.Sorting == SortOrder.Descending || e.Column != m_previouslySortedColumn)
			{
				m_ListView_DiskUsageDetails.Sorting = SortOrder.Ascending;
			}
			else
			{
				m_ListView_DiskUsageDetails.Sorting = SortOrder.Descending;
			}

			m_ListView_DiskUsageDetails.BeginUpdate();
			SortGroupsBasedOnColumn(e.Column);
			m_ListView_DiskUsageDetails.EndUpdate();

			SetSortIcons(e.Column);
			m_previouslySortedColumn = e.Column;
		}

		/// <summary>
		/// Sorts each group separately, by the given column and the list's current sort order.
		/// Groups keep their order, so active, inactive and totals stay apart.
		/// </summary>
		private void SortGroupsBasedOnColumn(int columnToSortAgainst)
		{
			if (InvokeRequired)
			{
				Delegate_SortGroupsBasedOnColumn d = SortGroupsBasedOnColumn;
				BeginInvoke(d, new object[] { columnToSortAgainst });
				return;
			}

			foreach (ListViewGroup listViewGroup in m_ListView_DiskUsageDetails.Groups)
			{
				SortGroupItemsByIndex(listViewGroup, columnToSortAgainst, m_ListView_DiskUsageDetails.Sorting);
			}
		}

		/// <summary>
		/// Copies the group's rows into an array, sorts it with ListViewItemComparer, empties the
		/// group, and adds the rows back in sorted order; the order within the group comes from
		/// that re-adding.
		/// </summary>
		private void SortGroupItemsByIndex(ListViewGroup group, int column, SortOrder sortOrder)
		{
			ListViewItem[] listViewItemArray = new ListViewItem[group.Items.Count];
			for (int i = 0; i < group.Items.Count; i++)
			{
				listViewItemArray[i] = group.Items[i];
			}
			Array.Sort(listViewItemArray, new ListViewItemComparer(column, sortOrder));

			// Setting Group to null takes the row out of group.Items, which drains the group. The
			// count check keeps RemoveAt from running on a group that is already empty.
			while (group.Items.Count > 0)
			{
				ListViewItem itemBeingAdded = group.Items[0];
				itemBeingAdded.Group = null;
				if (group.Items.Count > 0)
				{
					group.Items.RemoveAt(0);
				}
			}

			foreach (ListViewItem newItem in listViewItemArray)
			{
				group.Items.Add(newItem);
			}
		}

		/// <summary>
		/// Clears both arrow bits on the header of the last sorted column, then forgets that
		/// column. With no sorted column, nothing happens.
		/// </summary>
		private void ClearSortIcon()
		{
			if (m_previouslySortedColumn != -1)
			{
				User32.HDITEM colHeader = new User32.HDITEM();
				IntPtr columnIndex = new IntPtr(m_previouslySortedColumn);

				IntPtr ptr = User32.SendMessage(m_ListView_DiskUsageDetails.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);
				colHeader.mask = HDI_FORMAT;
				User32.SendListViewHeaderItemMessage(ptr, HDM_GETITEM, columnIndex, ref colHeader);
				colHeader.fmt = colHeader.fmt & ~(HDF_SORTDOWN | HDF_SORTUP);
				User32.SendListViewHeaderItemMessage(ptr, HDM_SETITEM, columnIndex, ref colHeader);

				m_previouslySortedColumn = -1;
			}
		}

		/// <summary>
		/// Reads and writes header format bits through the list view's header control. If another
		/// column had the arrow, its bits are cleared first. The new column then gets the up arrow
		/// for ascending or the down arrow for descending, with the opposite bit cleared. Other
		/// format bits are kept because each item is read before it is written.
		/// </summary>
		private void SetSortIcons(int newSortColumn)
		{
			User32.HDITEM colHeader;
			IntPtr ptrToHeader = User32.SendMessage(m_ListView_DiskUsageDetails.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);

			IntPtr indexOfCurrentColumn = new IntPtr(newSortColumn);
			IntPtr indexOfPreviousColumn = new IntPtr(m_previouslySortedColumn);

			if (m_previouslySortedColumn != -1 && m_previouslySortedColumn != newSortColumn)
			{
				colHeader = new User32.HDITEM();
				colHeader.mask = HDI_FORMAT;
				User32.SendListViewHeaderItemMessage(ptrToHeader, HDM_GETITEM, indexOfPreviousColumn, ref colHeader);
				colHeader.fmt = colHeader.fmt & ~(HDF_SORTDOWN | HDF_SORTUP);
				User32.SendListViewHeaderItemMessage(ptrToHeader, HDM_SETITEM, indexOfPreviousColumn, ref colHeader);
			}

			colHeader = new User32.HDITEM();
			colHeader.mask = HDI_FORMAT;

			User32.SendListViewHeaderItemMessage(ptrToHeader, HDM_GETITEM, indexOfCurrentColumn, ref colHeader);
			if (m_ListView_DiskUsageDetails.Sorting == SortOrder.Ascending)
			{
				colHeader.fmt = colHeader.fmt & ~HDF_SORTDOWN;
				colHeader.fmt = colHeader.fmt | HDF_SORTUP;
			}
			else
			{
				colHeader.fmt = colHeader.fmt & ~HDF_SORTUP;
				colHeader.fmt = colHeader.fmt | HDF_SORTDOWN;
			}
			User32.SendListViewHeaderItemMessage(ptrToHeader, HDM_SETITEM, indexOfCurrentColumn, ref colHeader);
		}
	}
}

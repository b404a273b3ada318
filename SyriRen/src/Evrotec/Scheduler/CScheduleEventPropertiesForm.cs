/*
 * Edits one scheduler event through a working copy. SetEvent clones the stored event into
 * m_Event_LocalCopy and fills the name, times, weekday boxes, event-type radio buttons and an
 * owner-drawn per-camera list; every edit handler after that changes only that copy. OK checks
 * that at least one camera is used and that the times are at least one minute apart, closes the
 * form and calls Accept. Accept compares the copy and the controls with the stored event, writes
 * any differences onto its recurrence master and per-camera settings, and records in bEventChanged
 * whether anything differed. The list view draws its own cells and, on every redraw, moves real
 * Button and CheckBox controls over them, while a timer blinks a warning icon when an alert-type
 * event has camera or email problems. SetEvent must run before the form is shown, because most
 * handlers dereference m_Event_LocalCopy without checking it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Data;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using Microsoft.Win32;
using MindFusion.Scheduling;
using SyriRen.Controls;
using SyriRen.Interop;
using SyriRen.Logging;
using SyriRen.Evrotec;
using SyriRen.Evrotec.Controls;
using Syriren.Core.Attributes;

namespace SyriRen.Evrotec.Scheduler
{
	public class CScheduleEventPropertiesForm : Form
	{
        #region Column Widths
        /// <summary>
        /// Label text of every per-camera edit button; the constructor measures it with the form
        /// font to size those buttons.
        /// </summary>
        private String EditButtonText = String.Format(CultureInfo.InvariantCulture, "...");
        #endregion

        #region Scroll info constants
        /// <summary>
        /// Mask bits and bar id for the Win32 GetScrollInfo call that m_ListView_DrawItem uses to
        /// read the list's vertical scroll position.
        /// </summary>
        private const int SIF_RANGE = 0x1;
        private const int SIF_PAGE = 0x2;
        private const int SIF_POS = 0x4;
        private const int SB_VERT = 1;
        #endregion

		#region Fields
        /// <summary>
        /// Id of the event being edited. Accept looks the stored event up again by this id instead
        /// of keeping a reference from SetEvent.
        /// </summary>
        private String m_strEventId;
        /// <summary>
        /// Working copy built with the CScheduleEvent copy constructor in SetEvent. Every GUI edit
        /// lands here first, and Accept later compares it with the stored event.
        /// </summary>
        private CScheduleEvent m_Event_LocalCopy;
        /// <summary>
        /// Keyed by the index that _cbLocation.Items.Add returned, so Accept can turn SelectedIndex
        /// back into a Location object.
        /// </summary>
        private Hashtable _locationMap;
        /// <summary>
        /// Keyed by the index that _lstContacts.Items.Add returned. An entry is added even for a
        /// contact with an empty name, so the keys stay aligned with the list.
        /// </summary>
        private Hashtable _contactMap;
        /// <summary>
        /// Cleared and then set by Accept when it finds a difference; PopulateListView also sets it
        /// when it adds default camera settings. Read through bEventChanged.
        /// </summary>
        private Boolean m_bEventChanged;
        private byte m_u8NumCams;
        /// <summary>
        /// False when reading the expected camera count threw in the constructor; PopulateListView
        /// then adds no rows.
        /// </summary>
        private bool m_bGlobalAvailable;
        private int m_s32FormNormalHeight;
        private String m_strDaysOfWeekTooltip;
        /// <summary>
        /// Indexed by camera number from 1 to C.s8MaxSyriRenCams. Slot 0 is never filled, which is
        /// why every loop over these arrays checks for null.
        /// </summary>
        private Button[] m_editButtons;
        private CheckBox[] m_CamCheckboxes;
        /// <summary>
        /// Pixel offsets used to place overlay checkboxes and edit buttons inside their cells;
        /// m_Margin_X also pads the edit button width.
        /// </summary>
        private int m_Margin_X, m_Margin_Y;
        private int m_EditButtonWidth;
        /// <summary>
        /// The member order matches the list's column order, because DrawSubItem casts
        /// e.ColumnIndex straight to this enum. Reordering either the members or the columns breaks
        /// cell drawing.
        /// </summary>
        private enum SubItemTags
        {
            Checkbox, CamName, Sends, Filter, Frequency, Edit
        }
        private Font m_Font;
        private Font m_FontBold;
        /// <summary>
        /// Last vertical scroll position seen by DrawItem. Starting at -1 makes the first draw
        /// count as a change and hide every overlay.
        /// </summary>
        private int m_VScrollbarPos;
        /// <summary>
        /// Top limit, relative to the list, below which overlay controls may be shown. Set to -1 in
        /// the constructor and compared after adding the list's Y location.
        /// </summary>
        private int m_TopItem_Y;
        StringFormat m_stringFormat;
        /// <summary>
        /// Share of the list width for each column, indexed by column. The shares add up to 1.0; at
        /// a width of 600 the columns come to 36, 192, 150, 78, 78 and 66 pixels.
        /// </summary>
        private double[] m_DefaultColumnWidthPercentages =
        {
            0.060, // checkbox
            0.320, // name
            0.250, // Action/MotionOnly
            0.130, // MinMotion
            0.130, // MaxFrequency
            0.110  // Edit
        };
        private CScheduler m_Scheduler;
        private Image m_Image_Warning;
        private Image m_Image_Warning_Mono;
        private System.Timers.Timer m_Timer;
        private Bitmap m_PlatinumIcon_Normal;
        private Bitmap m_PlatinumIcon_Hot;
        private System.Drawing.Drawing2D.GraphicsPath m_PlatinumRegionPath;
        private System.Drawing.Drawing2D.LinearGradientBrush m_LinearGradientBrush;
        /// <summary>
        /// Clone of the stored event's recurrence; its text fills the recurrence label for
        /// occurrences.
        /// </summary>
        private Recurrence _recurrence;
        /// <summary>
        /// Per-camera problem report rebuilt by BlinkWarningSignIfProblems and shown when the
        /// warning icon is clicked.
        /// </summary>
        private StringBuilder m_sbWarningMsg;
        /// <summary>
        /// Radio-button states at the last accepted type change. IsEmailStatusOk restores them when
        /// the user declines email setup.
        /// </summary>
        private bool bOld_RadioButton_ArmMotionAlerts;
        private bool bOld_RadioButton_ReportNoMotion;
        private bool bOld_RadioButton_SetContinuousRecording;
        private bool bOld_RadioButton_RecordingAndAlertsOff;
        /// <summary>
        /// Tag of the last hovered cell. The list tooltip is replaced only when the hover moves to
        /// a cell with a different tag.
        /// </summary>
        private SubItemTags m_CurrentSubItemTag;
        /// <summary>
        /// Row drawn in bold for alert types; null when the mouse is not over a row.
        /// </summary>
        private ListViewItem m_ListViewItemUnderMouse;
        /// <summary>
        /// Form size at the last ResizeBegin or SizeChanged, used to work out how much the width
        /// changed.
        /// </summary>
        private Size m_SizeBeforeChange;
		#endregion

        #region Designer fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_Label_UserAssignedName;
        private System.Windows.Forms.TextBox m_TextBox_EventName;
        private System.Windows.Forms.Label m_Label_EndTime;
        private System.Windows.Forms.Label m_Label_StartTime;
        private System.Windows.Forms.PictureBox _line5;
        private System.Windows.Forms.TextBox _tbContents;
        private System.Windows.Forms.DateTimePicker m_DateTimePicker_StartTime;
        private System.Windows.Forms.DateTimePicker _tbStartDate;
        private System.Windows.Forms.DateTimePicker m_DateTimePicker_EndTime;
        private System.Windows.Forms.DateTimePicker _tbEndDate;
        private System.Windows.Forms.ComboBox _cbLocation;
        private System.Windows.Forms.CheckedListBox _lstContacts;
        private System.Windows.Forms.CheckBox _chkAllDayEvent;
        private System.Windows.Forms.Panel _pnlReminder;
        private System.Windows.Forms.PictureBox _picReminder;
        private System.Windows.Forms.CheckBox _chkReminder;
        private System.Windows.Forms.ComboBox _cbReminder;
        private System.Windows.Forms.Label m_Label_ScheduleEventType;
        private System.Windows.Forms.ToolTip m_ToolTip;
        private System.Windows.Forms.Panel _pnlRecurrenceInfo;
        private System.Windows.Forms.Label _lbRecurrenceInfo;
        private System.Windows.Forms.ComboBox m_ComboBox_Days;
        private System.Windows.Forms.CheckBox m_Checkbox_Sunday;
        private System.Windows.Forms.CheckBox m_Checkbox_Monday;
        private System.Windows.Forms.CheckBox m_Checkbox_Tuesday;
        private System.Windows.Forms.CheckBox m_Checkbox_Wednesday;
        private System.Windows.Forms.CheckBox m_Checkbox_Thursday;
        private System.Windows.Forms.CheckBox m_Checkbox_Friday;
        private System.Windows.Forms.CheckBox m_Checkbox_Saturday;
        private System.Windows.Forms.CheckBox m_CheckBox_SendAlertOnFirstMotion;
        private System.Windows.Forms.ComboBox m_ComboBox_EndDay;
        private System.Windows.Forms.ComboBox m_ComboBox_StartDay;
        private System.Windows.Forms.ToolTip m_ToolTip_Balloon;
        private System.Windows.Forms.ImageList m_ImageList;
        private System.Windows.Forms.Button m_Button_Cancel;
        private System.Windows.Forms.Button m_Button_OK;
        private System.Windows.Forms.Button m_Button_Delete;
        private System.Windows.Forms.PictureBox m_PictureBox_Warning;
        private System.Windows.Forms.Button m_Button_EmailSetup;
        private SyriRen.Evrotec.Controls.DoubleBufferedListView m_ListView;
        private System.Windows.Forms.ColumnHeader m_ColumnHeader_Camera;
        private System.Windows.Forms.ColumnHeader m_ColumnHeader_Send;
        private System.Windows.Forms.ColumnHeader m_ColumnHeader_Filter;
        private System.Windows.Forms.ColumnHeader m_ColumnHeader_Frequency;
        private System.Windows.Forms.ColumnHeader m_ColumnHeader_Edit;
        private System.Windows.Forms.RadioButton m_RadioButton_ReportNoMotion;
        private System.Windows.Forms.RadioButton m_RadioButton_ArmMotionAlerts;
        private System.Windows.Forms.RadioButton m_RadioButton_SetContinuousRecording;
        private System.Windows.Forms.RadioButton m_RadioButton_RecordingAndAlertsOff;
        private System.Windows.Forms.Panel m_Panel_PlatinumStuff;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ColumnHeader m_ColumnHeader_Chk;
        private SyriRen.Controls.Divider divider1;
        private SyriRen.Controls.Divider divider2;
        private SyriRen.Controls.Divider divider3;
        private SyriRen.Controls.Divider divider4;
        private System.Windows.Forms.Label m_Label_EventOptions;
        private System.Windows.Forms.PictureBox m_PictureBox_Platinum;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_BottomButtons;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_StartEndControls;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_EventName;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_EventOptions;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_DaysOfWeek;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_StartEndAndDaysOfWeek;
        #endregion

		#region Constructor
        public CScheduleEventPropertiesForm(CScheduler scheduler)
        {
            // Must run first, because every later step uses controls it creates.
            InitializeComponent();

            // Reads m_Panel_PlatinumStuff's location and size as they are right now. The gradient
            // brush and clip path are fixed from these values and do not follow later layout
            // changes.
            InitPlatinumDrawingParameters();

            m_RadioButton_ArmMotionAlerts.BackColor = Color.Transparent;
            m_RadioButton_ReportNoMotion.BackColor = Color.Transparent;
            m_CheckBox_SendAlertOnFirstMotion.BackColor = Color.Transparent;

            // Drops the placeholder rows loaded from resources; the real rows are added by
            // PopulateListView.
            m_ListView.Items.Clear();

            // Shared by header and cell drawing: text stays on one line and ends in an ellipsis
            // when it is too wide.
            m_stringFormat = new StringFormat();
            m_stringFormat.Trimming = StringTrimming.EllipsisCharacter;
            m_stringFormat.FormatFlags = StringFormatFlags.NoWrap;

            m_Margin_X = 10;
            m_Margin_Y = 1;
            // Button width is the measured width of "..." in the form font plus m_Margin_X; for
            // example, a 12-pixel measurement gives 22.
            using (Graphics gMeasure = this.CreateGraphics())
            {
                m_EditButtonWidth = (int)gMeasure.MeasureString(EditButtonText, Font).Width + m_Margin_X;
            }

            // One slot more than the camera count, so each array index equals a camera number.
            m_editButtons = new Button[C.s8MaxSyriRenCams + 1];
            m_CamCheckboxes = new CheckBox[C.s8MaxSyriRenCams + 1];
            // Each button and checkbox is a child of the form rather than the list, starts hidden,
            // and gets its camera Tag later in PopulateListView. Drawing decides where and when
            // each one is shown.
            for (int i = 1; i <= C.s8MaxSyriRenCams; i++)
            {
                Button b = m_editButtons[i] = new Button();
                CheckBox c = m_CamCheckboxes[i] = new CheckBox();
                b.Click += new EventHandler(m_ListView_EditButton_Click);
                c.Click += new EventHandler(CamCheckBox_Click);
                b.UseVisualStyleBackColor = true;
                m_ToolTip.SetToolTip(b, SchedulerResources.EventPropertiesForm_Tooltip_EditAlertSettingsForThisCamera);
                m_ToolTip.SetToolTip(c, SchedulerResources.EventPropertiesForm_Tooltip_SelectThisCameraForThisEvent);
                Controls.Add(b);
                Controls.Add(c);
                b.Hide();
                c.Hide();
            }

            // GraphicsUnit.Pixel keeps the text 11 pixels high whatever the display DPI is.
            m_Font = new Font("Tahoma", 11, FontStyle.Regular, GraphicsUnit.Pixel);
            m_FontBold = new Font("Tahoma", 11, FontStyle.Bold, GraphicsUnit.Pixel);
            m_VScrollbarPos = -1;
            m_TopItem_Y = -1;

            m_Scheduler = scheduler;
            // Fallback camera count, kept if the read below throws. Any exception also clears
            // m_bGlobalAvailable.
            m_u8NumCams = 6;
            m_bGlobalAvailable = true;
            try
            {
                m_u8NumCams = G.CameraMgr.u8NumCamerasExpected;
            }
            catch
            {
                m_bGlobalAvailable = false;
            }            
            this.Icon = MyBitmaps.CommandCenterIcon;
            m_bEventChanged = false;

            _locationMap = new Hashtable();
            // When the schedule is null, the location combo and the contact list both stay empty.
            MindFusion.Scheduling.Schedule schedule = m_Scheduler.MyCalendar.Schedule;
            if (schedule != null)
            {
                foreach (MindFusion.Scheduling.Location loc in schedule.Locations)
                {
                    int ndx = _cbLocation.Items.Add(loc.Name);
                    _locationMap[ndx] = loc;
                }
            }

            // "Send Alert On First Motion" is kept off and disabled.
            m_CheckBox_SendAlertOnFirstMotion.Checked = false;
            m_CheckBox_SendAlertOnFirstMotion.Enabled = false;

            _contactMap = new Hashtable();
            if (schedule != null)
            {
                foreach (MindFusion.Scheduling.Contact c in schedule.Contacts)
                {
                    // The name reads "Last, First" when both parts exist and otherwise uses
                    // whichever part exists; with first name "A" and last name "B" it becomes "B,
                    // A". An empty result is still added so that the indexes match.
                    String sContactName = String.Empty;
                    if (c.FirstName.Length > 0 && c.LastName.Length > 0)
                    {
                        sContactName = c.LastName + ", " + c.FirstName;
                    }
                    else if (c.FirstName.Length > 0)
                    {
                        sContactName = c.FirstName;
                    }
                    else if (c.LastName.Length > 0)
                    {
                        sContactName = c.LastName;
                    }
                    else
                    {
                        sContactName = String.Empty;
                    }
                    int ndx = _lstContacts.Items.Add(sContactName, CheckState.Unchecked);
                    _contactMap[ndx] = c;
                }
            }

            _cbReminder.SelectedIndex = 3; // default
            _cbReminder.Enabled = false; // ... and disable for now, for live build

            m_s32FormNormalHeight = this.Size.Height;

            ResourceLoader res = ResourceLoader.Current;
            // AddStrip cuts the bitmap into images of the list's ImageSize, and the pixel at the
            // top-left corner becomes the transparent color.
            Bitmap b1 = res.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.ScheduleToolStripImageList.bmp");
            m_ImageList.Images.AddStrip(b1);
            m_ImageList.TransparentColor = b1.GetPixel(0, 0);

            m_Image_Warning = res.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.WarningHS.png");
            m_Image_Warning_Mono = res.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.WarningHS_Mono.png");

            Icon iTest = new Icon(SyriRen.Evrotec.Properties.Resources.PlatinumIcon_Normal, 16, 16);
            Icon iTest2 = new Icon(SyriRen.Evrotec.Properties.Resources.PlatinumIcon_Hot, 16, 16);
            iTest.Dispose();
            iTest2.Dispose();

            // Normal and hover images for the Platinum picture box, taken from the 32x32 icon
            // size.
            m_PlatinumIcon_Normal = new Icon(SyriRen.Evrotec.Properties.Resources.PlatinumIcon_Normal, 32, 32).ToBitmap();
            m_PlatinumIcon_Hot = new Icon(SyriRen.Evrotec.Properties.Resources.PlatinumIcon_Hot, 32, 32).ToBitmap();

            m_PictureBox_Platinum.Image = m_PlatinumIcon_Normal;
            m_PictureBox_Platinum.Cursor = Cursors.Hand;
            // The elliptical region trims the picture box to a circle, so only the round area is
            // painted and takes clicks.
            System.Drawing.Drawing2D.GraphicsPath tesPath = new System.Drawing.Drawing2D.GraphicsPath();
            tesPath.AddEllipse(0, 0, 31, 31);
            m_PictureBox_Platinum.Region = new Region(tesPath);
            
            #region Deal with internationalization possibilities
            // Day names come from SyriRenCultureManager's format culture. The combo items are
            // always added Sunday first, so a combo index equals (int)DayOfWeek; the day handlers
            // and SetComboBoxToDayOfWeek depend on this.
            DateTimeFormatInfo FormatCulture = SyriRenCultureManager.FormatCulture.DateTimeFormat;
            for (int i = 0; i < 7; ++i)
            {
                string s = FormatCulture.AbbreviatedDayNames[i];
                m_ComboBox_StartDay.Items.Add(s);
                m_ComboBox_EndDay.Items.Add(s);
            }
            // DayNames is indexed by DayOfWeek value, so each checkbox gets its own day's full
            // name.
            m_Checkbox_Sunday.Text = FormatCulture.DayNames[(int)DayOfWeek.Sunday];
            m_Checkbox_Monday.Text = FormatCulture.DayNames[(int)DayOfWeek.Monday];
            m_Checkbox_Tuesday.Text = FormatCulture.DayNames[(int)DayOfWeek.Tuesday];
            m_Checkbox_Wednesday.Text = FormatCulture.DayNames[(int)DayOfWeek.Wednesday];
            m_Checkbox_Thursday.Text = FormatCulture.DayNames[(int)DayOfWeek.Thursday];
            m_Checkbox_Friday.Text = FormatCulture.DayNames[(int)DayOfWeek.Friday];
            m_Checkbox_Saturday.Text = FormatCulture.DayNames[(int)DayOfWeek.Saturday];
            m_DateTimePicker_StartTime.CustomFormat = FormatCulture.ShortTimePattern;
            m_DateTimePicker_EndTime.CustomFormat = FormatCulture.ShortTimePattern;
            // The initial grid puts Sunday to Wednesday in row 0 and Thursday to Saturday in row
            // 1. For a culture that starts on another day, the first four culture days go to row
            // 0, columns 0-3, and the last three to row 1, columns 0-2. With a Monday start the
            // rows become Mon-Thu and Fri-Sun.
            if (FormatCulture.FirstDayOfWeek != DayOfWeek.Sunday)
            {
                int cultureIndex = 0;
                int colCounter = 0;
                int rowCounter = 0;
                CheckBox cb;
                cb = GetCheckboxForDayOfWeekInCulture(cultureIndex++);
                m_tableLayoutPanel_DaysOfWeek.SetColumn(cb, colCounter++);
                m_tableLayoutPanel_DaysOfWeek.SetRow(cb, rowCounter);
                cb = GetCheckboxForDayOfWeekInCulture(cultureIndex++);
                m_tableLayoutPanel_DaysOfWeek.SetColumn(cb, colCounter++);
                m_tableLayoutPanel_DaysOfWeek.SetRow(cb, rowCounter);
                cb = GetCheckboxForDayOfWeekInCulture(cultureIndex++);
                m_tableLayoutPanel_DaysOfWeek.SetColumn(cb, colCounter++);
                m_tableLayoutPanel_DaysOfWeek.SetRow(cb, rowCounter);
                cb = GetCheckboxForDayOfWeekInCulture(cultureIndex++);
                m_tableLayoutPanel_DaysOfWeek.SetColumn(cb, colCounter++);
                m_tableLayoutPanel_DaysOfWeek.SetRow(cb, rowCounter);
                rowCounter++;
                colCounter = 0;
                cb = GetCheckboxForDayOfWeekInCulture(cultureIndex++);
                m_tableLayoutPanel_DaysOfWeek.SetColumn(cb, colCounter++);
                m_tableLayoutPanel_DaysOfWeek.SetRow(cb, rowCounter);
                cb = GetCheckboxForDayOfWeekInCulture(cultureIndex++);
                m_tableLayoutPanel_DaysOfWeek.SetColumn(cb, colCounter++);
                m_tableLayoutPanel_DaysOfWeek.SetRow(cb, rowCounter);
                cb = GetCheckboxForDayOfWeekInCulture(cultureIndex++);
                m_tableLayoutPanel_DaysOfWeek.SetColumn(cb, colCounter++);
                m_tableLayoutPanel_DaysOfWeek.SetRow(cb, rowCounter);
            }
            #endregion

            // Dispose removes these same three handlers, so the event sources stop holding and
            // calling the form.
            G.CameraMgr.OnAnyCameraDiscoveryStatusChanged += new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
            G.Password.PasswordAuthorizationExpired += new EventHandler(PasswordAuthorizationExpired);
            G.Mail.OnEmailValidationStateChanged += new EventHandler(Mail_OnEmailValidationStateChanged);
        }

        /// <summary>
        /// Maps a position in the culture's week (0 = first day) to that day's checkbox. With
        /// FirstDayOfWeek Monday (1), position 6 gives 7, which wraps to 0, Sunday. Only one wrap
        /// of 7 is applied; callers pass 0 to 6.
        /// </summary>
        private CheckBox GetCheckboxForDayOfWeekInCulture(int dayIndex)
        {
            int firstDay = (int)SyriRenCultureManager.FormatCulture.DateTimeFormat.FirstDayOfWeek;
            int targetDay = firstDay + dayIndex;
            if (targetDay > 6)
            {
                targetDay -= 7;
            }
            switch (targetDay)
            {
                case 0:
                    return m_Checkbox_Sunday;
                case 1:
                    return m_Checkbox_Monday;
                case 2:
                    return m_Checkbox_Tuesday;
                case 3:
                    return m_Checkbox_Wednesday;
                case 4:
                    return m_Checkbox_Thursday;
                case 5:
                    return m_Checkbox_Friday;
                case 6:
                    return m_Checkbox_Saturday;
                default:
                    return m_Checkbox_Saturday;
            }
        }

        /// <summary>
        /// Email validation is part of each camera's warning check, so a change in it re-runs that
        /// check.
        /// </summary>
        private void Mail_OnEmailValidationStateChanged(object sender, EventArgs e)
        {
            BlinkWarningSignIfProblems();
        }

        /// <summary>
        /// Closes the form only when setup options are protected; Accept is not called, so any
        /// edits are dropped.
        /// </summary>
        private void PasswordAuthorizationExpired(object sender, EventArgs e)
        {
            if (G.Password.AccessControlObject.ProtectSetupOptions)
            {
                Close();
            }
        }

        /// <summary>
        /// Camera detection state feeds the "not detected" part of the warning check.
        /// </summary>
        private void CameraMgr_OnAnyCameraDiscoveryStatusChanged(object sender, CCamera.CameraEventArgs e)
        {
            BlinkWarningSignIfProblems();
        }

        // so the VS Forms designer gets placated
        private CScheduleEventPropertiesForm() :
            this(null)
        {
        }

        /// <summary>
        /// Unsubscribes the global handlers whatever the disposing flag is. The timer's Elapsed
        /// handler is detached before the timer is disposed, so no late tick touches the form.
        /// </summary>
        protected override void Dispose(bool disposing)
		{
            G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -= new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
            G.Password.PasswordAuthorizationExpired -= new EventHandler(PasswordAuthorizationExpired);
            G.Mail.OnEmailValidationStateChanged -= new EventHandler(Mail_OnEmailValidationStateChanged);
            if (disposing)
            {
                if (m_Timer != null)
                {
                    m_Timer.Elapsed -= m_Timer_Elapsed;
                    m_Timer.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
		#endregion
        #region InitializeComponent
        /// <summary>
        /// Creates the controls, applies localized resources and wires the handlers. The six list
        /// columns are added in SubItemTags order, and each weekday checkbox's Tag holds its
        /// MindFusion DaysOfWeek flag, which m_Checkbox_AnyDay_Click reads. Cancel is wired as the
        /// form's CancelButton and OK as its AcceptButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CScheduleEventPropertiesForm));
            this.m_Label_UserAssignedName = new System.Windows.Forms.Label();
            this.m_TextBox_EventName = new System.Windows.Forms.TextBox();
            this.m_Label_EndTime = new System.Windows.Forms.Label();
            this.m_Label_StartTime = new System.Windows.Forms.Label();
            this._line5 = new System.Windows.Forms.PictureBox();
            this._tbContents = new System.Windows.Forms.TextBox();
            this.m_DateTimePicker_StartTime = new System.Windows.Forms.DateTimePicker();
            this._tbStartDate = new System.Windows.Forms.DateTimePicker();
            this.m_DateTimePicker_EndTime = new System.Windows.Forms.DateTimePicker();
            this._tbEndDate = new System.Windows.Forms.DateTimePicker();
            this._cbLocation = new System.Windows.Forms.ComboBox();
            this._lstContacts = new System.Windows.Forms.CheckedListBox();
            this.m_ComboBox_Days = new System.Windows.Forms.ComboBox();
            this._chkAllDayEvent = new System.Windows.Forms.CheckBox();
            this._pnlReminder = new System.Windows.Forms.Panel();
            this._cbReminder = new System.Windows.Forms.ComboBox();
            this._chkReminder = new System.Windows.Forms.CheckBox();
            this._picReminder = new System.Windows.Forms.PictureBox();
            this.m_Label_ScheduleEventType = new System.Windows.Forms.Label();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_ComboBox_EndDay = new System.Windows.Forms.ComboBox();
            this.m_ComboBox_StartDay = new System.Windows.Forms.ComboBox();
            this.m_CheckBox_SendAlertOnFirstMotion = new System.Windows.Forms.CheckBox();
            this.m_Button_EmailSetup = new System.Windows.Forms.Button();
            this.m_RadioButton_ArmMotionAlerts = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_ReportNoMotion = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_SetContinuousRecording = new System.Windows.Forms.RadioButton();
            this.m_RadioButton_RecordingAndAlertsOff = new System.Windows.Forms.RadioButton();
            this.m_PictureBox_Platinum = new System.Windows.Forms.PictureBox();
            this.m_ListView = new SyriRen.Evrotec.Controls.DoubleBufferedListView();
            this.m_ColumnHeader_Chk = new System.Windows.Forms.ColumnHeader();
            this.m_ColumnHeader_Camera = new System.Windows.Forms.ColumnHeader();
            this.m_ColumnHeader_Send = new System.Windows.Forms.ColumnHeader();
            this.m_ColumnHeader_Filter = new System.Windows.Forms.ColumnHeader();
            this.m_ColumnHeader_Frequency = new System.Windows.Forms.ColumnHeader();
            this.m_ColumnHeader_Edit = new System.Windows.Forms.ColumnHeader();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.m_Checkbox_Sunday = new System.Windows.Forms.CheckBox();
            this.m_Checkbox_Monday = new System.Windows.Forms.CheckBox();
            this.m_Checkbox_Tuesday = new System.Windows.Forms.CheckBox();
            this.m_Checkbox_Wednesday = new System.Windows.Forms.CheckBox();
            this.m_Checkbox_Thursday = new System.Windows.Forms.CheckBox();
            this.m_Checkbox_Friday = new System.Windows.Forms.CheckBox();
            this.m_Checkbox_Saturday = new System.Windows.Forms.CheckBox();
            this._pnlRecurrenceInfo = new System.Windows.Forms.Panel();
            this._lbRecurrenceInfo = new System.Windows.Forms.Label();
            this.m_ToolTip_Balloon = new System.Windows.Forms.ToolTip(this.components);
            this.m_ImageList = new System.Windows.Forms.ImageList(this.components);
            this.m_Button_Cancel = new System.Windows.Forms.Button();
            this.m_Button_OK = new System.Windows.Forms.Button();
            this.m_Button_Delete = new System.Windows.Forms.Button();
            this.m_PictureBox_Warning = new System.Windows.Forms.PictureBox();
            this.m_Panel_PlatinumStuff = new System.Windows.Forms.Panel();
            this.m_Label_EventOptions = new System.Windows.Forms.Label();
            this.m_tableLayoutPanel_BottomButtons = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel_StartEndControls = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel_EventName = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel_EventOptions = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel_DaysOfWeek = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel_StartEndAndDaysOfWeek = new System.Windows.Forms.TableLayoutPanel();
            this.divider4 = new SyriRen.Controls.Divider();
            this.divider3 = new SyriRen.Controls.Divider();
            this.divider1 = new SyriRen.Controls.Divider();
            this.divider2 = new SyriRen.Controls.Divider();
            ((System.ComponentModel.ISupportInitialize)(this._line5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._picReminder)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Platinum)).BeginInit();
            this._pnlRecurrenceInfo.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Warning)).BeginInit();
            this.m_tableLayoutPanel_BottomButtons.SuspendLayout();
            this.m_tableLayoutPanel_StartEndControls.SuspendLayout();
            this.m_tableLayoutPanel_EventName.SuspendLayout();
            this.m_tableLayoutPanel_EventOptions.SuspendLayout();
            this.m_tableLayoutPanel_DaysOfWeek.SuspendLayout();
            this.m_tableLayoutPanel_StartEndAndDaysOfWeek.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Label_UserAssignedName
            // 
            resources.ApplyResources(this.m_Label_UserAssignedName, "m_Label_UserAssignedName");
            this.m_Label_UserAssignedName.Name = "m_Label_UserAssignedName";
            // 
            // m_TextBox_EventName
            // 
            resources.ApplyResources(this.m_TextBox_EventName, "m_TextBox_EventName");
            this.m_TextBox_EventName.Name = "m_TextBox_EventName";
            this.m_ToolTip.SetToolTip(this.m_TextBox_EventName, resources.GetString("m_TextBox_EventName.ToolTip"));
            // 
            // m_Label_EndTime
            // 
            resources.ApplyResources(this.m_Label_EndTime, "m_Label_EndTime");
            this.m_Label_EndTime.Name = "m_Label_EndTime";
            // 
            // m_Label_StartTime
            // 
            resources.ApplyResources(this.m_Label_StartTime, "m_Label_StartTime");
            this.m_Label_StartTime.Name = "m_Label_StartTime";
            // 
            // _line5
            // 
            this._line5.BackColor = System.Drawing.SystemColors.AppWorkspace;
            resources.ApplyResources(this._line5, "_line5");
            this._line5.Name = "_line5";
            this._line5.TabStop = false;
            // 
            // _tbContents
            // 
            this._tbContents.AcceptsReturn = true;
            resources.ApplyResources(this._tbContents, "_tbContents");
            this._tbContents.Name = "_tbContents";
            // 
            // m_DateTimePicker_StartTime
            // 
            this.m_DateTimePicker_StartTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            resources.ApplyResources(this.m_DateTimePicker_StartTime, "m_DateTimePicker_StartTime");
            this.m_DateTimePicker_StartTime.Name = "m_DateTimePicker_StartTime";
            this.m_DateTimePicker_StartTime.ShowUpDown = true;
            this.m_ToolTip.SetToolTip(this.m_DateTimePicker_StartTime, resources.GetString("m_DateTimePicker_StartTime.ToolTip"));
            this.m_DateTimePicker_StartTime.ValueChanged += new System.EventHandler(this.m_DateTimePicker_StartTime_ValueChanged);
            // 
            // _tbStartDate
            // 
            this._tbStartDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this._tbStartDate, "_tbStartDate");
            this._tbStartDate.Name = "_tbStartDate";
            // 
            // m_DateTimePicker_EndTime
            // 
            this.m_DateTimePicker_EndTime.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            resources.ApplyResources(this.m_DateTimePicker_EndTime, "m_DateTimePicker_EndTime");
            this.m_DateTimePicker_EndTime.Name = "m_DateTimePicker_EndTime";
            this.m_DateTimePicker_EndTime.ShowUpDown = true;
            this.m_ToolTip.SetToolTip(this.m_DateTimePicker_EndTime, resources.GetString("m_DateTimePicker_EndTime.ToolTip"));
            this.m_DateTimePicker_EndTime.ValueChanged += new System.EventHandler(this.m_DateTimePicker_EndTime_ValueChanged);
            // 
            // _tbEndDate
            // 
            this._tbEndDate.Format = System.Windows.Forms.DateTimePickerFormat.Short;
            resources.ApplyResources(this._tbEndDate, "_tbEndDate");
            this._tbEndDate.Name = "_tbEndDate";
            // 
            // _cbLocation
            // 
            resources.ApplyResources(this._cbLocation, "_cbLocation");
            this._cbLocation.Name = "_cbLocation";
            // 
            // _lstContacts
            // 
            resources.ApplyResources(this._lstContacts, "_lstContacts");
            this._lstContacts.CheckOnClick = true;
            this._lstContacts.Name = "_lstContacts";
            // 
            // m_ComboBox_Days
            // 
            this.m_ComboBox_Days.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBox_Days, "m_ComboBox_Days");
            this.m_ComboBox_Days.Name = "m_ComboBox_Days";
            this.m_ToolTip.SetToolTip(this.m_ComboBox_Days, resources.GetString("m_ComboBox_Days.ToolTip"));
            // 
            // _chkAllDayEvent
            // 
            resources.ApplyResources(this._chkAllDayEvent, "_chkAllDayEvent");
            this._chkAllDayEvent.Name = "_chkAllDayEvent";
            this._chkAllDayEvent.CheckedChanged += new System.EventHandler(this._chkAllDayEvent_CheckedChanged);
            // 
            // _pnlReminder
            // 
            resources.ApplyResources(this._pnlReminder, "_pnlReminder");
            this._pnlReminder.Name = "_pnlReminder";
            // 
            // _cbReminder
            // 
            this._cbReminder.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._cbReminder.Items.AddRange(new object[] {
            resources.GetString("_cbReminder.Items"),
            resources.GetString("_cbReminder.Items1"),
            resources.GetString("_cbReminder.Items2"),
            resources.GetString("_cbReminder.Items3"),
            resources.GetString("_cbReminder.Items4"),
            resources.GetString("_cbReminder.Items5"),
            resources.GetString("_cbReminder.Items6"),
            resources.GetString("_cbReminder.Items7"),
            resources.GetString("_cbReminder.Items8"),
            resources.GetString("_cbReminder.Items9"),
            resources.GetString("_cbReminder.Items10"),
            resources.GetString("_cbReminder.Items11"),
            resources.GetString("_cbReminder.Items12"),
            resources.GetString("_cbReminder.Items13"),
            resources.GetString("_cbReminder.Items14"),
            resources.GetString("_cbReminder.Items15"),
            resources.GetString("_cbReminder.Items16"),
            resources.GetString("_cbReminder.Items17"),
            resources.GetString("_cbReminder.Items18")});
            resources.ApplyResources(this._cbReminder, "_cbReminder");
            this._cbReminder.Name = "_cbReminder";
            // 
            // _chkReminder
            // 
            resources.ApplyResources(this._chkReminder, "_chkReminder");
            this._chkReminder.Name = "_chkReminder";
            this._chkReminder.CheckedChanged += new System.EventHandler(this._chkReminder_CheckedChanged);
            // 
            // _picReminder
            // 
            resources.ApplyResources(this._picReminder, "_picReminder");
            this._picReminder.Name = "_picReminder";
            this._picReminder.TabStop = false;
            // 
            // m_Label_ScheduleEventType
            // 
            resources.ApplyResources(this.m_Label_ScheduleEventType, "m_Label_ScheduleEventType");
            this.m_Label_ScheduleEventType.Name = "m_Label_ScheduleEventType";
            // 
            // m_ToolTip
            // 
            this.m_ToolTip.AutomaticDelay = 0;
            this.m_ToolTip.AutoPopDelay = 0;
            this.m_ToolTip.InitialDelay = 1500;
            this.m_ToolTip.ReshowDelay = 100;
            // 
            // m_ComboBox_EndDay
            // 
            this.m_ComboBox_EndDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboBox_EndDay.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBox_EndDay, "m_ComboBox_EndDay");
            this.m_ComboBox_EndDay.Name = "m_ComboBox_EndDay";
            this.m_ToolTip.SetToolTip(this.m_ComboBox_EndDay, resources.GetString("m_ComboBox_EndDay.ToolTip"));
            this.m_ComboBox_EndDay.SelectedIndexChanged += new System.EventHandler(this.m_ComboBox_EndDay_SelectedIndexChanged);
            // 
            // m_ComboBox_StartDay
            // 
            this.m_ComboBox_StartDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_ComboBox_StartDay.FormattingEnabled = true;
            resources.ApplyResources(this.m_ComboBox_StartDay, "m_ComboBox_StartDay");
            this.m_ComboBox_StartDay.Name = "m_ComboBox_StartDay";
            this.m_ToolTip.SetToolTip(this.m_ComboBox_StartDay, resources.GetString("m_ComboBox_StartDay.ToolTip"));
            this.m_ComboBox_StartDay.SelectedIndexChanged += new System.EventHandler(this.m_ComboBox_StartDay_SelectedIndexChanged);
            // 
            // m_CheckBox_SendAlertOnFirstMotion
            // 
            this.m_CheckBox_SendAlertOnFirstMotion.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.m_CheckBox_SendAlertOnFirstMotion, "m_CheckBox_SendAlertOnFirstMotion");
            this.m_CheckBox_SendAlertOnFirstMotion.Name = "m_CheckBox_SendAlertOnFirstMotion";
            this.m_ToolTip.SetToolTip(this.m_CheckBox_SendAlertOnFirstMotion, resources.GetString("m_CheckBox_SendAlertOnFirstMotion.ToolTip"));
            this.m_CheckBox_SendAlertOnFirstMotion.UseVisualStyleBackColor = false;
            // 
            // m_Button_EmailSetup
            // 
            resources.ApplyResources(this.m_Button_EmailSetup, "m_Button_EmailSetup");
            this.m_Button_EmailSetup.Name = "m_Button_EmailSetup";
            this.m_ToolTip.SetToolTip(this.m_Button_EmailSetup, resources.GetString("m_Button_EmailSetup.ToolTip"));
            this.m_Button_EmailSetup.UseVisualStyleBackColor = true;
            this.m_Button_EmailSetup.Click += new System.EventHandler(this.m_Button_EmailSetup_Click);
            // 
            // m_RadioButton_ArmMotionAlerts
            // 
            this.m_RadioButton_ArmMotionAlerts.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.m_RadioButton_ArmMotionAlerts, "m_RadioButton_ArmMotionAlerts");
            this.m_RadioButton_ArmMotionAlerts.Name = "m_RadioButton_ArmMotionAlerts";
            this.m_RadioButton_ArmMotionAlerts.TabStop = true;
            this.m_ToolTip.SetToolTip(this.m_RadioButton_ArmMotionAlerts, resources.GetString("m_RadioButton_ArmMotionAlerts.ToolTip"));
            this.m_RadioButton_ArmMotionAlerts.UseVisualStyleBackColor = false;
            this.m_RadioButton_ArmMotionAlerts.Click += new System.EventHandler(this.m_RadioButton_ArmMotionAlerts_Click);
            // 
            // m_RadioButton_ReportNoMotion
            // 
            this.m_RadioButton_ReportNoMotion.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.m_RadioButton_ReportNoMotion, "m_RadioButton_ReportNoMotion");
            this.m_RadioButton_ReportNoMotion.Name = "m_RadioButton_ReportNoMotion";
            this.m_RadioButton_ReportNoMotion.TabStop = true;
            this.m_ToolTip.SetToolTip(this.m_RadioButton_ReportNoMotion, resources.GetString("m_RadioButton_ReportNoMotion.ToolTip"));
            this.m_RadioButton_ReportNoMotion.UseVisualStyleBackColor = false;
            this.m_RadioButton_ReportNoMotion.Click += new System.EventHandler(this.m_RadioButton_ReportNoMotion_Click);
            // 
            // m_RadioButton_SetContinuousRecording
            // 
            resources.ApplyResources(this.m_RadioButton_SetContinuousRecording, "m_RadioButton_SetContinuousRecording");
            this.m_RadioButton_SetContinuousRecording.Name = "m_RadioButton_SetContinuousRecording";
            this.m_RadioButton_SetContinuousRecording.TabStop = true;
            this.m_ToolTip.SetToolTip(this.m_RadioButton_SetContinuousRecording, resources.GetString("m_RadioButton_SetContinuousRecording.ToolTip"));
            this.m_RadioButton_SetContinuousRecording.UseVisualStyleBackColor = true;
            this.m_RadioButton_SetContinuousRecording.Click += new System.EventHandler(this.m_RadioButton_SetContinuousRecording_Click);
            // 
            // m_RadioButton_RecordingAndAlertsOff
            // 
            resources.ApplyResources(this.m_RadioButton_RecordingAndAlertsOff, "m_RadioButton_RecordingAndAlertsOff");
            this.m_RadioButton_RecordingAndAlertsOff.Name = "m_RadioButton_RecordingAndAlertsOff";
            this.m_RadioButton_RecordingAndAlertsOff.TabStop = true;
            this.m_ToolTip.SetToolTip(this.m_RadioButton_RecordingAndAlertsOff, resources.GetString("m_RadioButton_RecordingAndAlertsOff.ToolTip"));
            this.m_RadioButton_RecordingAndAlertsOff.UseVisualStyleBackColor = true;
            this.m_RadioButton_RecordingAndAlertsOff.Click += new System.EventHandler(this.m_RadioButton_CamerasAndAlertsOff_Click);
            // 
            // m_PictureBox_Platinum
            // 
            resources.ApplyResources(this.m_PictureBox_Platinum, "m_PictureBox_Platinum");
            this.m_PictureBox_Platinum.Name = "m_PictureBox_Platinum";
            this.m_PictureBox_Platinum.TabStop = false;
            this.m_ToolTip.SetToolTip(this.m_PictureBox_Platinum, resources.GetString("m_PictureBox_Platinum.ToolTip"));
            this.m_PictureBox_Platinum.MouseLeave += new System.EventHandler(this.m_PictureBox_Platinum_MouseLeave);
            this.m_PictureBox_Platinum.Click += new System.EventHandler(this.m_PictureBox_Platinum_Click);
            this.m_PictureBox_Platinum.MouseEnter += new System.EventHandler(this.m_PictureBox_Platinum_MouseEnter);
            // 
            // m_ListView
            // 
            this.m_ListView.Activation = System.Windows.Forms.ItemActivation.OneClick;
            resources.ApplyResources(this.m_ListView, "m_ListView");
            this.m_ListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_ColumnHeader_Chk,
            this.m_ColumnHeader_Camera,
            this.m_ColumnHeader_Send,
            this.m_ColumnHeader_Filter,
            this.m_ColumnHeader_Frequency,
            this.m_ColumnHeader_Edit});
            this.m_ListView.FullRowSelect = true;
            this.m_ListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.m_ListView.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_ListView.Items"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_ListView.Items1"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_ListView.Items2"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_ListView.Items3"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_ListView.Items4"))),
            ((System.Windows.Forms.ListViewItem)(resources.GetObject("m_ListView.Items5")))});
            this.m_ListView.MultiSelect = false;
            this.m_ListView.Name = "m_ListView";
            this.m_ListView.OwnerDraw = true;
            this.m_ListView.SmallImageList = this.imageList1;
            this.m_ToolTip.SetToolTip(this.m_ListView, resources.GetString("m_ListView.ToolTip"));
            this.m_ListView.UseCompatibleStateImageBehavior = false;
            this.m_ListView.View = System.Windows.Forms.View.Details;
            this.m_ListView.ItemActivate += new System.EventHandler(this.m_ListView_ItemActivate);
            this.m_ListView.DrawItem += new System.Windows.Forms.DrawListViewItemEventHandler(this.m_ListView_DrawItem);
            this.m_ListView.DrawSubItem += new System.Windows.Forms.DrawListViewSubItemEventHandler(this.m_ListView_DrawSubItem);
            this.m_ListView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.m_ListView_MouseMove);
            this.m_ListView.MouseLeave += new System.EventHandler(this.m_ListView_MouseLeave);
            this.m_ListView.DrawColumnHeader += new System.Windows.Forms.DrawListViewColumnHeaderEventHandler(this.m_ListView_DrawColumnHeader);
            // 
            // m_ColumnHeader_Chk
            // 
            resources.ApplyResources(this.m_ColumnHeader_Chk, "m_ColumnHeader_Chk");
            // 
            // m_ColumnHeader_Camera
            // 
            resources.ApplyResources(this.m_ColumnHeader_Camera, "m_ColumnHeader_Camera");
            // 
            // m_ColumnHeader_Send
            // 
            resources.ApplyResources(this.m_ColumnHeader_Send, "m_ColumnHeader_Send");
            // 
            // m_ColumnHeader_Filter
            // 
            resources.ApplyResources(this.m_ColumnHeader_Filter, "m_ColumnHeader_Filter");
            // 
            // m_ColumnHeader_Frequency
            // 
            resources.ApplyResources(this.m_ColumnHeader_Frequency, "m_ColumnHeader_Frequency");
            // 
            // m_ColumnHeader_Edit
            // 
            resources.ApplyResources(this.m_ColumnHeader_Edit, "m_ColumnHeader_Edit");
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_Checkbox_Sunday
            // 
            resources.ApplyResources(this.m_Checkbox_Sunday, "m_Checkbox_Sunday");
            this.m_Checkbox_Sunday.Name = "m_Checkbox_Sunday";
            this.m_Checkbox_Sunday.Tag = MindFusion.Scheduling.DaysOfWeek.Sunday;
            this.m_Checkbox_Sunday.UseVisualStyleBackColor = true;
            this.m_Checkbox_Sunday.Click += new System.EventHandler(this.m_Checkbox_AnyDay_Click);
            // 
            // m_Checkbox_Monday
            // 
            resources.ApplyResources(this.m_Checkbox_Monday, "m_Checkbox_Monday");
            this.m_Checkbox_Monday.Name = "m_Checkbox_Monday";
            this.m_Checkbox_Monday.Tag = MindFusion.Scheduling.DaysOfWeek.Monday;
            this.m_Checkbox_Monday.UseVisualStyleBackColor = true;
            this.m_Checkbox_Monday.Click += new System.EventHandler(this.m_Checkbox_AnyDay_Click);
            // 
            // m_Checkbox_Tuesday
            // 
            resources.ApplyResources(this.m_Checkbox_Tuesday, "m_Checkbox_Tuesday");
            this.m_Checkbox_Tuesday.Name = "m_Checkbox_Tuesday";
            this.m_Checkbox_Tuesday.Tag = MindFusion.Scheduling.DaysOfWeek.Tuesday;
            this.m_Checkbox_Tuesday.UseVisualStyleBackColor = true;
            this.m_Checkbox_Tuesday.Click += new System.EventHandler(this.m_Checkbox_AnyDay_Click);
            // 
            // m_Checkbox_Wednesday
            // 
            resources.ApplyResources(this.m_Checkbox_Wednesday, "m_Checkbox_Wednesday");
            this.m_Checkbox_Wednesday.Name = "m_Checkbox_Wednesday";
            this.m_Checkbox_Wednesday.Tag = MindFusion.Scheduling.DaysOfWeek.Wednesday;
            this.m_Checkbox_Wednesday.UseVisualStyleBackColor = true;
            this.m_Checkbox_Wednesday.Click += new System.EventHandler(this.m_Checkbox_AnyDay_Click);
            // 
            // m_Checkbox_Thursday
            // 
            resources.ApplyResources(this.m_Checkbox_Thursday, "m_Checkbox_Thursday");
            this.m_Checkbox_Thursday.Name = "m_Checkbox_Thursday";
            this.m_Checkbox_Thursday.Tag = MindFusion.Scheduling.DaysOfWeek.Thursday;
            this.m_Checkbox_Thursday.UseVisualStyleBackColor = true;
            this.m_Checkbox_Thursday.Click += new System.EventHandler(this.m_Checkbox_AnyDay_Click);
            // 
            // m_Checkbox_Friday
            // 
            resources.ApplyResources(this.m_Checkbox_Friday, "m_Checkbox_Friday");
            this.m_Checkbox_Friday.Name = "m_Checkbox_Friday";
            this.m_Checkbox_Friday.Tag = MindFusion.Scheduling.DaysOfWeek.Friday;
            this.m_Checkbox_Friday.UseVisualStyleBackColor = true;
            this.m_Checkbox_Friday.Click += new System.EventHandler(this.m_Checkbox_AnyDay_Click);
            // 
            // m_Checkbox_Saturday
            // 
            resources.ApplyResources(this.m_Checkbox_Saturday, "m_Checkbox_Saturday");
            this.m_Checkbox_Saturday.Name = "m_Checkbox_Saturday";
            this.m_Checkbox_Saturday.Tag = MindFusion.Scheduling.DaysOfWeek.Saturday;
            this.m_Checkbox_Saturday.UseVisualStyleBackColor = true;
            this.m_Checkbox_Saturday.Click += new System.EventHandler(this.m_Checkbox_AnyDay_Click);
            // 
            // _pnlRecurrenceInfo
            // 
            this._pnlRecurrenceInfo.Controls.Add(this._lbRecurrenceInfo);
            resources.ApplyResources(this._pnlRecurrenceInfo, "_pnlRecurrenceInfo");
            this._pnlRecurrenceInfo.Name = "_pnlRecurrenceInfo";
            // 
            // _lbRecurrenceInfo
            // 
            resources.ApplyResources(this._lbRecurrenceInfo, "_lbRecurrenceInfo");
            this._lbRecurrenceInfo.Name = "_lbRecurrenceInfo";
            // 
            // m_ToolTip_Balloon
            // 
            this.m_ToolTip_Balloon.IsBalloon = true;
            // 
            // m_ImageList
            // 
            this.m_ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.m_ImageList, "m_ImageList");
            this.m_ImageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_Button_Cancel
            // 
            resources.ApplyResources(this.m_Button_Cancel, "m_Button_Cancel");
            this.m_Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Button_Cancel.MinimumSize = new System.Drawing.Size(75, 0);
            this.m_Button_Cancel.Name = "m_Button_Cancel";
            this.m_Button_Cancel.UseVisualStyleBackColor = true;
            this.m_Button_Cancel.Click += new System.EventHandler(this.m_Button_Cancel_Click);
            // 
            // m_Button_OK
            // 
            resources.ApplyResources(this.m_Button_OK, "m_Button_OK");
            this.m_Button_OK.MinimumSize = new System.Drawing.Size(75, 0);
            this.m_Button_OK.Name = "m_Button_OK";
            this.m_Button_OK.UseVisualStyleBackColor = true;
            this.m_Button_OK.Click += new System.EventHandler(this.m_Button_OK_Click);
            // 
            // m_Button_Delete
            // 
            resources.ApplyResources(this.m_Button_Delete, "m_Button_Delete");
            this.m_Button_Delete.Name = "m_Button_Delete";
            this.m_Button_Delete.UseVisualStyleBackColor = true;
            this.m_Button_Delete.Click += new System.EventHandler(this.m_Button_Delete_Click);
            // 
            // m_PictureBox_Warning
            // 
            resources.ApplyResources(this.m_PictureBox_Warning, "m_PictureBox_Warning");
            this.m_PictureBox_Warning.BackColor = System.Drawing.Color.Transparent;
            this.m_PictureBox_Warning.ErrorImage = null;
            this.m_PictureBox_Warning.InitialImage = null;
            this.m_PictureBox_Warning.Name = "m_PictureBox_Warning";
            this.m_PictureBox_Warning.TabStop = false;
            this.m_PictureBox_Warning.MouseLeave += new System.EventHandler(this.m_PictureBox_Warning_MouseLeave);
            this.m_PictureBox_Warning.Click += new System.EventHandler(this.m_PictureBox_Warning_Click);
            this.m_PictureBox_Warning.MouseEnter += new System.EventHandler(this.m_PictureBox_Warning_MouseEnter);
            // 
            // m_Panel_PlatinumStuff
            // 
            resources.ApplyResources(this.m_Panel_PlatinumStuff, "m_Panel_PlatinumStuff");
            this.m_Panel_PlatinumStuff.BackColor = System.Drawing.Color.WhiteSmoke;
            this.m_Panel_PlatinumStuff.Name = "m_Panel_PlatinumStuff";
            // 
            // m_Label_EventOptions
            // 
            resources.ApplyResources(this.m_Label_EventOptions, "m_Label_EventOptions");
            this.m_Label_EventOptions.Name = "m_Label_EventOptions";
            // 
            // m_tableLayoutPanel_BottomButtons
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_BottomButtons, "m_tableLayoutPanel_BottomButtons");
            this.m_tableLayoutPanel_BottomButtons.Controls.Add(this.m_Button_Delete, 0, 0);
            this.m_tableLayoutPanel_BottomButtons.Controls.Add(this.m_Button_EmailSetup, 1, 0);
            this.m_tableLayoutPanel_BottomButtons.Controls.Add(this.m_Button_OK, 2, 0);
            this.m_tableLayoutPanel_BottomButtons.Controls.Add(this.m_Button_Cancel, 3, 0);
            this.m_tableLayoutPanel_BottomButtons.Name = "m_tableLayoutPanel_BottomButtons";
            // 
            // m_tableLayoutPanel_StartEndControls
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_StartEndControls, "m_tableLayoutPanel_StartEndControls");
            this.m_tableLayoutPanel_StartEndControls.Controls.Add(this.m_Label_StartTime, 0, 0);
            this.m_tableLayoutPanel_StartEndControls.Controls.Add(this.m_DateTimePicker_StartTime, 1, 0);
            this.m_tableLayoutPanel_StartEndControls.Controls.Add(this.m_DateTimePicker_EndTime, 1, 1);
            this.m_tableLayoutPanel_StartEndControls.Controls.Add(this.m_ComboBox_StartDay, 2, 0);
            this.m_tableLayoutPanel_StartEndControls.Controls.Add(this.m_ComboBox_EndDay, 2, 1);
            this.m_tableLayoutPanel_StartEndControls.Controls.Add(this.m_Label_EndTime, 0, 1);
            this.m_tableLayoutPanel_StartEndControls.MinimumSize = new System.Drawing.Size(0, 54);
            this.m_tableLayoutPanel_StartEndControls.Name = "m_tableLayoutPanel_StartEndControls";
            // 
            // m_tableLayoutPanel_EventName
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_EventName, "m_tableLayoutPanel_EventName");
            this.m_tableLayoutPanel_EventName.Controls.Add(this.m_Label_UserAssignedName, 0, 0);
            this.m_tableLayoutPanel_EventName.Controls.Add(this.m_TextBox_EventName, 1, 0);
            this.m_tableLayoutPanel_EventName.Name = "m_tableLayoutPanel_EventName";
            // 
            // m_tableLayoutPanel_EventOptions
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_EventOptions, "m_tableLayoutPanel_EventOptions");
            this.m_tableLayoutPanel_EventOptions.Controls.Add(this.m_Label_EventOptions, 0, 0);
            this.m_tableLayoutPanel_EventOptions.Controls.Add(this.m_PictureBox_Warning, 1, 0);
            this.m_tableLayoutPanel_EventOptions.Name = "m_tableLayoutPanel_EventOptions";
            // 
            // m_tableLayoutPanel_DaysOfWeek
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_DaysOfWeek, "m_tableLayoutPanel_DaysOfWeek");
            this.m_tableLayoutPanel_DaysOfWeek.Controls.Add(this.m_Checkbox_Saturday, 2, 1);
            this.m_tableLayoutPanel_DaysOfWeek.Controls.Add(this.m_Checkbox_Friday, 1, 1);
            this.m_tableLayoutPanel_DaysOfWeek.Controls.Add(this.m_Checkbox_Thursday, 0, 1);
            this.m_tableLayoutPanel_DaysOfWeek.Controls.Add(this.m_Checkbox_Sunday, 0, 0);
            this.m_tableLayoutPanel_DaysOfWeek.Controls.Add(this.m_Checkbox_Wednesday, 3, 0);
            this.m_tableLayoutPanel_DaysOfWeek.Controls.Add(this.m_Checkbox_Monday, 1, 0);
            this.m_tableLayoutPanel_DaysOfWeek.Controls.Add(this.m_Checkbox_Tuesday, 2, 0);
            this.m_tableLayoutPanel_DaysOfWeek.Name = "m_tableLayoutPanel_DaysOfWeek";
            this.m_tableLayoutPanel_DaysOfWeek.MouseLeave += new System.EventHandler(this.m_Panel_DaysOfWeek_MouseLeave);
            this.m_tableLayoutPanel_DaysOfWeek.MouseEnter += new System.EventHandler(this.m_Panel_DaysOfWeek_MouseEnter);
            // 
            // m_tableLayoutPanel_StartEndAndDaysOfWeek
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_StartEndAndDaysOfWeek, "m_tableLayoutPanel_StartEndAndDaysOfWeek");
            this.m_tableLayoutPanel_StartEndAndDaysOfWeek.Controls.Add(this.m_tableLayoutPanel_StartEndControls, 0, 0);
            this.m_tableLayoutPanel_StartEndAndDaysOfWeek.Controls.Add(this.m_tableLayoutPanel_DaysOfWeek, 2, 0);
            this.m_tableLayoutPanel_StartEndAndDaysOfWeek.Name = "m_tableLayoutPanel_StartEndAndDaysOfWeek";
            // 
            // divider4
            // 
            resources.ApplyResources(this.divider4, "divider4");
            this.divider4.Name = "divider4";
            // 
            // divider3
            // 
            resources.ApplyResources(this.divider3, "divider3");
            this.divider3.Name = "divider3";
            // 
            // divider1
            // 
            resources.ApplyResources(this.divider1, "divider1");
            this.divider1.Name = "divider1";
            // 
            // divider2
            // 
            resources.ApplyResources(this.divider2, "divider2");
            this.divider2.Name = "divider2";
            // 
            // CScheduleEventPropertiesForm
            // 
            this.AcceptButton = this.m_Button_OK;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.m_Button_Cancel;
            this.Controls.Add(this.m_ListView);
            this.Controls.Add(this.m_tableLayoutPanel_StartEndAndDaysOfWeek);
            this.Controls.Add(this.m_RadioButton_RecordingAndAlertsOff);
            this.Controls.Add(this.m_RadioButton_SetContinuousRecording);
            this.Controls.Add(this.m_PictureBox_Platinum);
            this.Controls.Add(this.m_RadioButton_ReportNoMotion);
            this.Controls.Add(this.m_CheckBox_SendAlertOnFirstMotion);
            this.Controls.Add(this.m_RadioButton_ArmMotionAlerts);
            this.Controls.Add(this.m_Panel_PlatinumStuff);
            this.Controls.Add(this.m_tableLayoutPanel_EventOptions);
            this.Controls.Add(this.m_tableLayoutPanel_EventName);
            this.Controls.Add(this.m_tableLayoutPanel_BottomButtons);
            this.Controls.Add(this.divider4);
            this.Controls.Add(this.divider3);
            this.Controls.Add(this.divider1);
            this.Controls.Add(this.divider2);
            this.Controls.Add(this.m_ComboBox_Days);
            this.Controls.Add(this._pnlRecurrenceInfo);
            this.Controls.Add(this.m_Label_ScheduleEventType);
            this.Controls.Add(this._chkAllDayEvent);
            this.Controls.Add(this._picReminder);
            this.Controls.Add(this._chkReminder);
            this.Controls.Add(this._tbEndDate);
            this.Controls.Add(this._cbReminder);
            this.Controls.Add(this._pnlReminder);
            this.Controls.Add(this._tbStartDate);
            this.Controls.Add(this._cbLocation);
            this.Controls.Add(this._tbContents);
            this.Controls.Add(this._line5);
            this.Controls.Add(this._lstContacts);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CScheduleEventPropertiesForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResizeBegin += new System.EventHandler(this.CScheduleEventPropertiesForm_ResizeBegin);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.CScheduleEventPropertiesForm_Paint);
            this.SizeChanged += new System.EventHandler(this.CScheduleEventPropertiesForm_SizeChanged);
            this.Activated += new System.EventHandler(this.CScheduleEventPropertiesForm_Activated);
            ((System.ComponentModel.ISupportInitialize)(this._line5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._picReminder)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Platinum)).EndInit();
            this._pnlRecurrenceInfo.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_PictureBox_Warning)).EndInit();
            this.m_tableLayoutPanel_BottomButtons.ResumeLayout(false);
            this.m_tableLayoutPanel_BottomButtons.PerformLayout();
            this.m_tableLayoutPanel_StartEndControls.ResumeLayout(false);
            this.m_tableLayoutPanel_StartEndControls.PerformLayout();
            this.m_tableLayoutPanel_EventName.ResumeLayout(false);
            this.m_tableLayoutPanel_EventName.PerformLayout();
            this.m_tableLayoutPanel_EventOptions.ResumeLayout(false);
            this.m_tableLayoutPanel_EventOptions.PerformLayout();
            this.m_tableLayoutPanel_DaysOfWeek.ResumeLayout(false);
            this.m_tableLayoutPanel_DaysOfWeek.PerformLayout();
            this.m_tableLayoutPanel_StartEndAndDaysOfWeek.ResumeLayout(false);
            this.m_tableLayoutPanel_StartEndAndDaysOfWeek.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region Event Handlers
        /// <summary>
        /// Turning all-day on hides the time pickers and, when the end time is midnight, moves the
        /// end date back one day but never before the start date. Turning it off moves a midnight
        /// end forward one day. For example, Monday to Tuesday 00:00 shows an end date of Monday
        /// while checked and Tuesday again once unchecked.
        /// </summary>
        private void _chkAllDayEvent_CheckedChanged(object sender, EventArgs e)
        {
            m_DateTimePicker_StartTime.Visible = !_chkAllDayEvent.Checked;
            m_DateTimePicker_EndTime.Visible = !_chkAllDayEvent.Checked;
            if (_chkAllDayEvent.Checked)
            {
                DateTime endTime = m_DateTimePicker_EndTime.Value;
                if (endTime.Hour == 0 && endTime.Minute == 0)
                {
                    DateTime d = _tbEndDate.Value.Date;
                    d -= TimeSpan.FromDays(1);
                    if (d < _tbStartDate.Value.Date)
                    {
                        d = _tbStartDate.Value.Date;
                    }
                    _tbEndDate.Value = d;
                }
            }
            else
            {
                DateTime endTime = m_DateTimePicker_EndTime.Value;
                if (endTime.Hour == 0 && endTime.Minute == 0)
                {
                    DateTime d = _tbEndDate.Value.Date;
                    d += TimeSpan.FromDays(1);
                    _tbEndDate.Value = d;
                }
            }
        }

        /// <summary>
        /// Enables the reminder combo only while the reminder box is checked; the constructor
        /// starts it disabled.
        /// </summary>
        private void _chkReminder_CheckedChanged(object sender, EventArgs e)
        {
            _cbReminder.Enabled = _chkReminder.Checked;
        }
        #endregion

		/// <summary>
		/// Writes onto the recurrence master of the stored event, so the changes reach the whole
		/// series rather than one occurrence. Returns without writing when there is no scheduler or
		/// the id no longer resolves; m_bEventChanged then keeps its previous value.
		/// </summary>
		private void Accept()
		{
            if (m_Scheduler == null)
            {
                return;
            }
            CScheduleEvent eventOriginal = m_Scheduler.GetEventById(m_strEventId);
            if (eventOriginal == null)
            {
                return;
            }
            // Only the time pickers are read. They carry full dates, because SetEvent and
            // ChangeStartTime/ChangeEndTime assign complete DateTime values to them.
            DateTime start = m_DateTimePicker_StartTime.Value;

            DateTime end = m_DateTimePicker_EndTime.Value;
            // The stored end is 25 seconds earlier than the shown end: a shown end of 17:00:00
            // becomes 16:59:35, and the comparison below uses that shifted value.
            DateTime endWithMiinus25seconds = end.AddSeconds(-25);
            Appointment result = (Appointment)eventOriginal.Recurrence.Master;

            // Cleared first so the flag reports only the differences this call finds.
            m_bEventChanged = false;

            if (result.Subject != m_TextBox_EventName.Text)
            {
                result.Subject = m_TextBox_EventName.Text;
                m_bEventChanged = true;
            } if (result.DescriptionText != _tbContents.Text)
            {
                result.DescriptionText = _tbContents.Text;
                m_bEventChanged = true;
            } if (result.AllDayEvent != _chkAllDayEvent.Checked)
            {
                result.AllDayEvent = _chkAllDayEvent.Checked;
                m_bEventChanged = true;
            }
            // for an event of 24 hours or more, only the start day of the local copy is used
            TimeSpan difDates = ( m_Event_LocalCopy.EndTime - m_Event_LocalCopy.StartTime );
            // For events of 24 hours or more, the mask is only the start day of the working copy.
            // Otherwise it is the OR of the checked boxes: Monday and Wednesday checked gives
            // Monday|Wednesday, and nothing checked gives NoDay.
            DaysOfWeek daysOfWeek;
            if ( difDates.TotalHours >= 24 )
            {
                daysOfWeek = m_Scheduler.DayOfWeek2MindFusionDaysOfWeek( m_Event_LocalCopy.StartTime.DayOfWeek );
            }
            else
            {
                daysOfWeek = DaysOfWeek.NoDay;
                if ( m_Checkbox_Sunday.Checked )
                {
                    daysOfWeek = daysOfWeek | DaysOfWeek.Sunday;
                }
                if ( m_Checkbox_Monday.Checked )
                {
                    daysOfWeek = daysOfWeek | DaysOfWeek.Monday;
                }
                if ( m_Checkbox_Tuesday.Checked )
                {
                    daysOfWeek = daysOfWeek | DaysOfWeek.Tuesday;
                }
                if ( m_Checkbox_Wednesday.Checked )
                {
                    daysOfWeek = daysOfWeek | DaysOfWeek.Wednesday;
                }
                if ( m_Checkbox_Thursday.Checked )
                {
                    daysOfWeek = daysOfWeek | DaysOfWeek.Thursday;
                }
                if ( m_Checkbox_Friday.Checked )
                {
                    daysOfWeek = daysOfWeek | DaysOfWeek.Friday;
                }
                if ( m_Checkbox_Saturday.Checked )
                {
                    daysOfWeek = daysOfWeek | DaysOfWeek.Saturday;
                }
            }
            // Each field is assigned only when it differs, so the flag turns true only for real
            // changes.
            if ( result.StartTime != start )
            {
                result.StartTime = start;
                m_bEventChanged = true;
            }
            if ( result.EndTime != endWithMiinus25seconds )
            {
                result.EndTime = endWithMiinus25seconds;
                m_bEventChanged = true;
            }
            if ( result.Recurrence.DaysOfWeek != daysOfWeek )
            {
                m_bEventChanged = true;
                result.Recurrence.DaysOfWeek = daysOfWeek;
            }
            // SelectedIndex -1 means nothing is selected and gives a null Location, which clears
            // any location already on the master.
            int ndxOfLocation = _cbLocation.SelectedIndex;
            Location resLocation = null;
            if (ndxOfLocation != -1)
            {
                resLocation = _locationMap[ndxOfLocation] as Location;
            }
            if (result.Location != resLocation)
            {
                result.Location = resLocation;
                m_bEventChanged = true;
            }

            // The event type and the first-motion flag are set on the event object itself, not on
            // its recurrence master.
            if (ScheduleEventType_GuiSelection != eventOriginal.ScheduleEventType)
            {
                m_bEventChanged = true;
                eventOriginal.ScheduleEventType = ScheduleEventType_GuiSelection;
            }
            if (eventOriginal.bSendAlertOnFirstMotion != m_CheckBox_SendAlertOnFirstMotion.Checked)
            {
                m_bEventChanged = true;
                eventOriginal.bSendAlertOnFirstMotion = m_CheckBox_SendAlertOnFirstMotion.Checked;
            }
            // When the collections differ, each working-copy entry is copied field by field onto
            // the stored entry for the same camera. Cameras that have no stored entry are not
            // added.
            PerCameraAlertSettings pcas_Old;
            if (!eventOriginal.PerCameraSettingsListIsEquivalent(m_Event_LocalCopy.PerCamAlertSettingsCollection))
            {
                m_bEventChanged = true;
                foreach (PerCameraAlertSettings pcas_New in m_Event_LocalCopy.PerCamAlertSettingsCollection.Values)
                {
                    if (eventOriginal.PerCamAlertSettingsCollection.TryGetValue(pcas_New.Camera, out pcas_Old))
                    {
                        pcas_Old.AlertAction = pcas_New.AlertAction;
                        pcas_Old.MinMotion = pcas_New.MinMotion;
                        pcas_Old.MaxFreq = pcas_New.MaxFreq;
                        pcas_Old.bCheckboxChecked = pcas_New.bCheckboxChecked;
                    }
                }
            }
        }

        /// <summary>
        /// True when the last Accept found a difference, or when PopulateListView added default
        /// camera settings and no Accept has run since.
        /// </summary>
        public bool bEventChanged
        {
            get
            {
                return m_bEventChanged;
            }
        }

        #region ScheduleEventType_GuiSelection
        /// <summary>
        /// The getter returns the first checked radio in a fixed order, or NotDefined when none is
        /// checked. The setter checks a radio in code, which raises no Click, so the email check
        /// does not run. It then lays out the columns for that type, sets the list to the client
        /// width, hides the edit buttons and invalidates so that drawing repositions the overlays.
        /// </summary>
        private CScheduleEvent.ScheduleEvents ScheduleEventType_GuiSelection
        {
            get
            {
                if (m_RadioButton_ArmMotionAlerts.Checked)
                {
                    return CScheduleEvent.ScheduleEvents.ArmAlerts;
                }
                if (m_RadioButton_ReportNoMotion.Checked)
                {
                    return CScheduleEvent.ScheduleEvents.ReportNoMotion;
                }
                if (m_RadioButton_SetContinuousRecording.Checked)
                {
                    return CScheduleEvent.ScheduleEvents.ForceContinuousRecording;
                }
                if (m_RadioButton_RecordingAndAlertsOff.Checked)
                {
                    return CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff;
                }
                return CScheduleEvent.ScheduleEvents.NotDefined;
            }
            set
            {
                // Column 0 never has a header text.
                m_ListView.Columns[0].Text = string.Empty;

                CScheduleEvent.ScheduleEvents val = value;
                switch (val)
                {
                    // Alert types hide the camera checkboxes and collapse column 0 into the name
                    // column. The edit column takes whatever width is left, so the columns fill
                    // the list exactly. At a width of 600 this gives 228, 150, 78, 78 and
                    // 600-534=66.
                    case CScheduleEvent.ScheduleEvents.ArmAlerts:
                        foreach (CheckBox cb in m_CamCheckboxes)
                        {
                            if (cb != null) cb.Hide();
                        }
                        m_RadioButton_ArmMotionAlerts.Checked = true;

                        // "Send Alert On First Motion" is kept off and disabled.
                        m_CheckBox_SendAlertOnFirstMotion.Checked = false;

                        m_CheckBox_SendAlertOnFirstMotion.Enabled = false;
                        m_ListView.Columns[0].Width = 0;
                        m_ListView.Columns[1].Text = SchedulerResources.EventPropertiesForm_ColumnHeading_Camera;
                        m_ListView.Columns[1].Width = DefaultColumnWidth(0) + DefaultColumnWidth(1);
                        m_ListView.Columns[2].Text = SchedulerResources.EventPropertiesForm_ColumnHeading_Send;
                        m_ListView.Columns[2].Width = DefaultColumnWidth(2);
                        m_ListView.Columns[3].Text = SchedulerResources.EventPropertiesForm_ColumnHeading_Filter;
                        m_ListView.Columns[3].Width = DefaultColumnWidth(3);
                        m_ListView.Columns[4].Text = SchedulerResources.EventPropertiesForm_ColumnHeading_Frequency;
                        m_ListView.Columns[4].Width = DefaultColumnWidth(4);
                        m_ListView.Columns[5].Text = SchedulerResources.EventPropertiesForm_ColumnHeading_Edit;
                        m_ListView.Columns[5].Width = m_ListView.Width
                            - m_ListView.Columns[1].Width
                            - m_ListView.Columns[2].Width
                            - m_ListView.Columns[3].Width
                            - m_ListView.Columns[4].Width
                            ;
                        break;
                    // Hides the frequency column and adds its width to the filter column. The
                    // first-motion box becomes editable and shows the working copy's value. At 600
                    // the columns are 228, 150 and 156, and the edit column gets 600-534=66.
                    case CScheduleEvent.ScheduleEvents.ReportNoMotion:
                        foreach (CheckBox cb in m_CamCheckboxes)
                        {
                            if (cb != null) cb.Hide();
                        }
                        m_RadioButton_ReportNoMotion.Checked = true;
                        m_CheckBox_SendAlertOnFirstMotion.Enabled = true;
                        m_CheckBox_SendAlertOnFirstMotion.Checked = m_Event_LocalCopy.bSendAlertOnFirstMotion;
                        m_ListView.Columns[0].Width = 0;
                        m_ListView.Columns[1].Text = SchedulerResources.EventPropertiesForm_ColumnHeading_Camera;
                        m_ListView.Columns[1].Width = DefaultColumnWidth(0) + DefaultColumnWidth(1);
                        m_ListView.Columns[2].Text = SchedulerResources.EventPropertiesForm_ColumnHeading_Send;
                        m_ListView.Columns[2].Width = DefaultColumnWidth(2);
                        m_ListView.Columns[3].Text = SchedulerResources.EventPropertiesForm_ColumnHeading_Filter;
                        m_ListView.Columns[3].Width = DefaultColumnWidth(3) + DefaultColumnWidth(4);
                        m_ListView.Columns[4].Text = string.Empty;
                        m_ListView.Columns[4].Width = 0;
                        m_ListView.Columns[5].Text = SchedulerResources.EventPropertiesForm_ColumnHeading_Edit;
                        m_ListView.Columns[5].Width = m_ListView.Width
                            - m_ListView.Columns[1].Width
                            - m_ListView.Columns[2].Width
                            - m_ListView.Columns[3].Width
                            ;
                        break;
                    // Recording types use a 30-pixel checkbox column and trim the name column to
                    // match. The action column gets the rest and every later column is collapsed.
                    // At 600 this gives 30, 198 and 372.
                    case CScheduleEvent.ScheduleEvents.ForceContinuousRecording:
                        m_RadioButton_SetContinuousRecording.Checked = true;
                        m_CheckBox_SendAlertOnFirstMotion.Checked = false;
                        m_CheckBox_SendAlertOnFirstMotion.Enabled = false;
                        m_ListView.Columns[0].Width = 30;
                        m_ListView.Columns[1].Text = SchedulerResources.EventPropertiesForm_ColumnHeading_Camera;
                        m_ListView.Columns[1].Width = DefaultColumnWidth(0) + DefaultColumnWidth(1) - m_ListView.Columns[0].Width;
                        m_ListView.Columns[2].Text = SchedulerResources.EventPropertiesForm_ColumnHeading_Action;
                        m_ListView.Columns[2].Width = m_ListView.Width
                            - m_ListView.Columns[0].Width
                            - m_ListView.Columns[1].Width
                            ;
                        m_ListView.Columns[3].Text = string.Empty;
                        m_ListView.Columns[3].Width = 0;
                        m_ListView.Columns[4].Text = string.Empty;
                        m_ListView.Columns[4].Width = 0;
                        m_ListView.Columns[5].Text = string.Empty;
                        m_ListView.Columns[5].Width = 0;
                        break;
                    case CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff:
                        m_RadioButton_RecordingAndAlertsOff.Checked = true;
                        m_CheckBox_SendAlertOnFirstMotion.Checked = false;
                        m_CheckBox_SendAlertOnFirstMotion.Enabled = false;
                        m_ListView.Columns[0].Width = 30;
                        m_ListView.Columns[1].Text = SchedulerResources.EventPropertiesForm_ColumnHeading_Camera;
                        m_ListView.Columns[1].Width = DefaultColumnWidth(0) + DefaultColumnWidth(1) - m_ListView.Columns[0].Width;
                        m_ListView.Columns[2].Text = SchedulerResources.EventPropertiesForm_ColumnHeading_Action;
                        m_ListView.Columns[2].Width = m_ListView.Width
                            - m_ListView.Columns[0].Width
                            - m_ListView.Columns[1].Width;
                        m_ListView.Columns[3].Text = string.Empty;
                        m_ListView.Columns[3].Width = 0;
                        m_ListView.Columns[4].Text = string.Empty;
                        m_ListView.Columns[4].Width = 0;
                        m_ListView.Columns[5].Text = string.Empty;
                        m_ListView.Columns[5].Width = 0;
                        break;
                }
                // The widths above are worked out from the list width at entry; this call then
                // resizes the list to the client area.
                CheckListViewWidthAndColumnWidths();
                HideAllEditButtons();
                m_ListView.Invalidate();
            }
        }

        #endregion

        /// <summary>
        /// Truncates toward zero: at a width of 600, column 1 gets (int)(600*0.32) = 192.
        /// </summary>
        private int DefaultColumnWidth(int colIndex)
        {
            return (int) (m_ListView.Width * m_DefaultColumnWidthPercentages[colIndex]);
        }

        #region DayOfWeek_End_GuiSelection
        /// <summary>
        /// Combo indexes run Sunday first, so index n is DayOfWeek n; no selection or any other
        /// index gives Monday.
        /// </summary>
        private DayOfWeek DayOfWeek_End_GuiSelection
        {
            get
            {
                int selIndex = m_ComboBox_EndDay.SelectedIndex;
                switch (selIndex)
                {
                    case 0:
                        return DayOfWeek.Sunday;
                    case 1:
                        return DayOfWeek.Monday;
                    case 2:
                        return DayOfWeek.Tuesday;
                    case 3:
                        return DayOfWeek.Wednesday;
                    case 4:
                        return DayOfWeek.Thursday;
                    case 5:
                        return DayOfWeek.Friday;
                    case 6:
                        return DayOfWeek.Saturday;
                    default:
                        return DayOfWeek.Monday;
                }
            }
        }
        #endregion

        /// <summary>
        /// Setting the time pickers raises their ValueChanged handlers, which do nothing until
        /// SetEvent has made a working copy. Setting the all-day box raises its handler, which can
        /// move the end date by a day.
        /// </summary>
        public void SetDates(DateTime start, DateTime end, bool allDay)
        {
            _tbStartDate.Value = start;
            m_DateTimePicker_StartTime.Value = start;
            _tbEndDate.Value = end;
            m_DateTimePicker_EndTime.Value = end;
            _chkAllDayEvent.Checked = allDay;
        }
        /// <summary>
        /// Builds the working copy from the stored event found by id, then fills every control from
        /// the stored event. When that event has no camera checked, all cameras are checked in the
        /// working copy.
        /// </summary>
        public void SetEvent(CScheduleEvent eventToEdit)
        {
            m_strEventId = eventToEdit.Id;
            CScheduleEvent localEvent = m_Scheduler.GetEventById(m_strEventId);
            m_Event_LocalCopy = new CScheduleEvent(localEvent);

            // if no cameras are selected, then select them all
            bool bOneOrMoreIsChecked = false;
            foreach (PerCameraAlertSettings pcas in m_Event_LocalCopy.PerCamAlertSettingsCollection.Values)
            {
                if (pcas.bCheckboxChecked)
                {
                    bOneOrMoreIsChecked = true;
                    break;
                }
            }
            if (!bOneOrMoreIsChecked)
            {
                foreach (PerCameraAlertSettings pcas in m_Event_LocalCopy.PerCamAlertSettingsCollection.Values)
                {
                    pcas.bCheckboxChecked = true;
                }
            }

            // The recurrence panel is shown only for an occurrence, with the cloned recurrence's
            // text.
            _pnlRecurrenceInfo.Visible = false;
            if (localEvent != null)
            {
                _recurrence = null;
                if (localEvent.Recurrence != null)
                {
                    _recurrence = localEvent.Recurrence.Clone() as Recurrence;
                }
                if (localEvent.RecurrenceState == RecurrenceState.Occurrence)
                {
                    _pnlRecurrenceInfo.Visible = true;
                    _lbRecurrenceInfo.Text = _recurrence.ToString();
                }

                // The working copy exists by now, so the time pickers' ValueChanged handlers run
                // during these assignments and write the values back into it through
                // ChangeStartTime and ChangeEndTime.
                m_TextBox_EventName.Text = localEvent.Subject;
                _tbContents.Text = localEvent.DescriptionText;
                _tbStartDate.Value = localEvent.StartTime;
                m_DateTimePicker_StartTime.Value = localEvent.StartTime;
                _tbEndDate.Value = localEvent.EndTime_ForDisplay;
                m_DateTimePicker_EndTime.Value = localEvent.EndTime_ForDisplay;
                _chkAllDayEvent.Checked = localEvent.AllDayEvent;
                // An all-day event shows a midnight start and an inclusive last date one day
                // before the stored end: Monday 00:00 to Wednesday 00:00 shows Tuesday as the end.
                if (localEvent.AllDayEvent)
                {
                    DateTime d = localEvent.StartTime.Date;
                    _tbStartDate.Value = d;
                    m_DateTimePicker_StartTime.Value = d;
                    d = localEvent.EndTime.Date;
                    d -= TimeSpan.FromDays(1);
                    _tbEndDate.Value = d;
                    m_DateTimePicker_EndTime.Value = d;
                }
                // Sets the day combos and weekday boxes from the working copy's times and
                // recurrence mask.
                UpdateGuiItemsRelatedToDay();

                // The setter lays out the columns first. Because Checked is set in code, no Click
                // fires and no email prompt appears.
                ScheduleEventType_GuiSelection = localEvent.ScheduleEventType;
                // Overrides what the setter put in the first-motion box with the stored value, for
                // every event type.
                m_CheckBox_SendAlertOnFirstMotion.Checked = localEvent.bSendAlertOnFirstMotion;

                // Rows are built after the columns are laid out, so the first draw already uses
                // the right widths.
                PopulateListView();

                Bitmap b1 = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.WarningHS.png");
                m_PictureBox_Warning.Image = b1;

                BlinkWarningSignIfProblems();

                // The two alert radios are usable only when IsPlatinum is true; the other two stay
                // as they are.
                if (G.RemoteViewing.IsPlatinum)
                {
                    m_RadioButton_ArmMotionAlerts.Enabled = true;
                    m_RadioButton_ReportNoMotion.Enabled = true;
                }
                else
                {
                    m_RadioButton_ArmMotionAlerts.Enabled = false;
                    m_RadioButton_ReportNoMotion.Enabled = false;
                }

                // Baseline that IsEmailStatusOk restores to if the user declines email setup.
                SaveRadioButtonsStatus();
            }
        }

        /// <summary>
        /// Adds one row per camera number that CameraNumber2Camera resolves, storing the camera in
        /// the row's Tag and in the Tag of its overlay button and checkbox. Each row has the item
        /// cell plus five tagged subitems; the tags drive the hover tooltips. A camera without
        /// settings in the working copy gets defaults, and m_bEventChanged is set.
        /// </summary>
        private void PopulateListView()
        {
            CCamera camera;
            m_ListView.Items.Clear();
            for (sbyte camNdx = 1; camNdx <= C.s8MaxSyriRenCams; camNdx++)
            {
                if (m_bGlobalAvailable)
                {
                    camera = G.CameraMgr.CameraNumber2Camera(camNdx);
                    if (camera != null)
                    {
                        Button b = m_editButtons[camNdx];
                        if (b != null)
                        {
                            b.Tag = camera;
                        }
                        CheckBox cb = m_CamCheckboxes[camNdx];
                        if (cb != null)
                        {
                            cb.Tag = camera;
                        }

                        ListViewItem item = m_ListView.Items.Add("");
                        item.Tag = camera;

                        ListViewItem.ListViewSubItem subitem = item.SubItems.Add("");
                        subitem.Tag = SubItemTags.CamName;
                        subitem = item.SubItems.Add("");
                        subitem.Tag = SubItemTags.Sends;
                        subitem = item.SubItems.Add("");
                        subitem.Tag = SubItemTags.Filter;
                        subitem = item.SubItems.Add("");
                        subitem.Tag = SubItemTags.Frequency;
                        subitem = item.SubItems.Add("");
                        subitem.Tag = SubItemTags.Edit;

                        // if camera is not currently part of our settings, then add settings now
                        PerCameraAlertSettings pcas;
                        if (!m_Event_LocalCopy.PerCamAlertSettingsCollection.TryGetValue(camera, out pcas))
                        {
                            m_Event_LocalCopy.AddDefaultPcasForCamera(camera);
                            m_bEventChanged = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The index equals (int)dow. Setting SelectedIndex raises the day handler, which returns
        /// at once when the day matches the working copy.
        /// </summary>
        private void SetComboBoxToDayOfWeek(ComboBox cb, DayOfWeek dow)
        {
            switch (dow)
            {
                case DayOfWeek.Sunday:
                    cb.SelectedIndex = 0;
                    break;
                case DayOfWeek.Monday:
                    cb.SelectedIndex = 1;
                    break;
                case DayOfWeek.Tuesday:
                    cb.SelectedIndex = 2;
                    break;
                case DayOfWeek.Wednesday:
                    cb.SelectedIndex = 3;
                    break;
                case DayOfWeek.Thursday:
                    cb.SelectedIndex = 4;
                    break;
                case DayOfWeek.Friday:
                    cb.SelectedIndex = 5;
                    break;
                case DayOfWeek.Saturday:
                    cb.SelectedIndex = 6;
                    break;
            }
        }

        /// <summary>
        /// The day combos appear only when the working copy's single instance spans days. The
        /// weekday boxes are disabled when the event lasts 24 hours or more, and otherwise follow
        /// the recurrence mask. The two tests are separate, so an event can show the combos and
        /// still allow weekday choice. The tooltip text is chosen to match.
        /// </summary>
        private void UpdateGuiItemsRelatedToDay()
        {
            if (m_Event_LocalCopy != null)
            {
                TimeSpan tsLength = m_Event_LocalCopy.EndTime - m_Event_LocalCopy.StartTime;
                Boolean bEventSpansDays = false;
                if (m_Event_LocalCopy.bSingleInstanceSpansDays)
                {
                    bEventSpansDays = true;
                    DayOfWeek dow;
                    DateTime dt;
                    dt = m_Event_LocalCopy.EndTime;
                    dow = dt.DayOfWeek;
                    SetComboBoxToDayOfWeek(m_ComboBox_EndDay, dow);
                    dow = m_Event_LocalCopy.StartTime.DayOfWeek;
                    SetComboBoxToDayOfWeek(m_ComboBox_StartDay, dow);
                }
                m_ComboBox_StartDay.Visible = bEventSpansDays;
                m_ComboBox_EndDay.Visible = bEventSpansDays;

                if (tsLength.TotalHours >= 24)
                {
                    m_Checkbox_Sunday.Enabled = false;
                    m_Checkbox_Monday.Enabled = false;
                    m_Checkbox_Tuesday.Enabled = false;
                    m_Checkbox_Wednesday.Enabled = false;
                    m_Checkbox_Thursday.Enabled = false;
                    m_Checkbox_Friday.Enabled = false;
                    m_Checkbox_Saturday.Enabled = false;
                    m_strDaysOfWeekTooltip = SchedulerResources.EventPropertiesForm_SelectingMultipleDaysNotAllowedWithEventsOver24HoursLong;
                }
                else
                {
                    m_Checkbox_Sunday.Enabled = true;
                    m_Checkbox_Monday.Enabled = true;
                    m_Checkbox_Tuesday.Enabled = true;
                    m_Checkbox_Wednesday.Enabled = true;
                    m_Checkbox_Thursday.Enabled = true;
                    m_Checkbox_Friday.Enabled = true;
                    m_Checkbox_Saturday.Enabled = true;
                    m_Checkbox_Sunday.Checked = ((m_Event_LocalCopy.Recurrence.DaysOfWeek & DaysOfWeek.Sunday) != 0);
                    m_Checkbox_Monday.Checked = ((m_Event_LocalCopy.Recurrence.DaysOfWeek & DaysOfWeek.Monday) != 0);
                    m_Checkbox_Tuesday.Checked = ((m_Event_LocalCopy.Recurrence.DaysOfWeek & DaysOfWeek.Tuesday) != 0);
                    m_Checkbox_Wednesday.Checked = ((m_Event_LocalCopy.Recurrence.DaysOfWeek & DaysOfWeek.Wednesday) != 0);
                    m_Checkbox_Thursday.Checked = ((m_Event_LocalCopy.Recurrence.DaysOfWeek & DaysOfWeek.Thursday) != 0);
                    m_Checkbox_Friday.Checked = ((m_Event_LocalCopy.Recurrence.DaysOfWeek & DaysOfWeek.Friday) != 0);
                    m_Checkbox_Saturday.Checked = ((m_Event_LocalCopy.Recurrence.DaysOfWeek & DaysOfWeek.Saturday) != 0);
                    m_strDaysOfWeekTooltip = SchedulerResources.EventPropertiesForm_SelectDesiredDays;
                }
            }
        }

        /// <summary>
        /// When the Platinum check rejects the chosen type, a notice is shown and the GUI goes back
        /// to the working copy's type. Otherwise the working copy takes the new type and the
        /// warnings are re-checked.
        /// </summary>
        private void m_ComboBox_ScheduleEventType_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!G.Scheduler.CheckForPlatinumFeature(ScheduleEventType_GuiSelection))
            {
                using (PlatinumNoticeForm pnf = new PlatinumNoticeForm(this, PlatinumNoticeForm.PlatinumFeatures.ScheduledAlerts))
                {
                    pnf.ShowDialog();
                    ScheduleEventType_GuiSelection = m_Event_LocalCopy.ScheduleEventType;
                }
            }
            else
            {
                m_Event_LocalCopy.ScheduleEventType = ScheduleEventType_GuiSelection;
                BlinkWarningSignIfProblems();
            }
        }

        #region m_ComboBox_StartDay_SelectedIndexChanged
        /// <summary>
        /// Moves the start to the chosen weekday and keeps its hour and minute. Choosing the end's
        /// weekday with a start time not before the end is refused. For example, with the end at
        /// Wed 08:00 and the start at Mon 22:00, picking Wed gives Wed 22:00 after the end, so a
        /// balloon shows the error and the combo goes back to Monday.
        /// </summary>
        private void m_ComboBox_StartDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            DateTime newDateTime = m_Event_LocalCopy.StartTime;
            DayOfWeek dowNew = (DayOfWeek)(m_ComboBox_StartDay.SelectedIndex);
            // Only whether this is zero matters; equal days mean the selection did not change,
            // which also stops the re-entry caused by resetting SelectedIndex.
            int numDays = (int)dowNew - (int)newDateTime.DayOfWeek; // sunday, monday, or friday, etc, minus current day
            if (numDays == 0)
            {
                return;    // no change
            }
            m_ToolTip_Balloon.ToolTipTitle = SchedulerResources.InvalidEntry;
            string sErrMsg = "";

            DateTime endDateTemp = m_Event_LocalCopy.EndTime;
            DayOfWeek dowEnd= endDateTemp.DayOfWeek;
            if (dowNew == dowEnd)
            {
                newDateTime = new DateTime(endDateTemp.Year, endDateTemp.Month, endDateTemp.Day, newDateTime.Hour, newDateTime.Minute, 0);
                if (endDateTemp <= newDateTime)
                {
                    sErrMsg = SchedulerResources.EventPropertiesForm_Error_MustMakeEndTimeLaterThanStartTime;
                }
            }
            // Asks m_Scheduler for a date for the chosen weekday, then rebuilds it with the old
            // hour and minute and zero seconds.
            DateTime potentialStartDate = m_Scheduler.GetDateTimeForDayInDisplayedWeek(dowNew);

            newDateTime = new DateTime(potentialStartDate.Year, potentialStartDate.Month, potentialStartDate.Day, newDateTime.Hour, newDateTime.Minute, 0);
            // A start more than seven days after the first timetable date is pulled back one week.
            if (newDateTime > m_Scheduler.MyCalendar.TimetableSettings.Dates[0].AddDays(7))
            {
                newDateTime = newDateTime.AddDays(-7); // subtract 7 days
            }

            // Up to two one-week steps back bring the start to or before the end, and one step
            // forward follows if the gap is then over seven days. With the end at Tue 09:00 and
            // Thu 08:00 chosen in the same week, the start moves to the previous Thu, five days
            // before the end.
            if (newDateTime > endDateTemp)
            {
                newDateTime = newDateTime.AddDays(-7);
            }
            if (newDateTime > endDateTemp)
            {
                newDateTime = newDateTime.AddDays(-7);
            }
            if ((endDateTemp - newDateTime) > TimeSpan.FromDays(7))
            {
                newDateTime = newDateTime.AddDays(7);
            }

            if ((sErrMsg == ""))
            {
                // The unchanged end is passed to ChangeEndTime anyway so that the end pickers are
                // rewritten together with the start.
                ChangeStartTime(newDateTime);
                ChangeEndTime(endDateTemp);
                UpdateGuiItemsRelatedToDay();
            }
            else
            {
                m_ToolTip_Balloon.Show(sErrMsg, m_ComboBox_StartDay, 1);
                m_ToolTip_Balloon.Show(sErrMsg, m_ComboBox_StartDay, 3000);
                m_ComboBox_StartDay.SelectedIndex = (int)(m_Event_LocalCopy.StartTime.DayOfWeek);
            }
        }
        #endregion

        #region m_ComboBox_EndDay_SelectedIndexChanged
        /// <summary>
        /// Mirrors the start-day handler but keeps the chosen end and moves the start in one-week
        /// steps. When the new end lies more than seven days past the first timetable date, the
        /// start is the value pulled back.
        /// </summary>
        private void m_ComboBox_EndDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            DateTime newDateTime = m_Event_LocalCopy.EndTime;
            DayOfWeek dowNew = (DayOfWeek)(m_ComboBox_EndDay.SelectedIndex);
            int numDays = (int)dowNew - (int)newDateTime.DayOfWeek; // sunday, monday, or friday, etc, minus current day
            if (numDays == 0)
            {
                return;    // no change
            }
            m_ToolTip_Balloon.ToolTipTitle = SchedulerResources.InvalidEntry;
            string sErrMsg = "";
            DateTime startDateTemp = m_Event_LocalCopy.StartTime;
            DayOfWeek dowStart = startDateTemp.DayOfWeek;
            if (dowStart == dowNew)
            {
                newDateTime = new DateTime(startDateTemp.Year, startDateTemp.Month, startDateTemp.Day, newDateTime.Hour, newDateTime.Minute, 0);
                if (newDateTime <= startDateTemp)
                {
                    sErrMsg = SchedulerResources.EventPropertiesForm_Error_MustMakeEndTimeLaterThanStartTime;
                }
            }
            DateTime potentialStartDate = m_Scheduler.GetDateTimeForDayInDisplayedWeek(dowNew);
            newDateTime = new DateTime(potentialStartDate.Year, potentialStartDate.Month, potentialStartDate.Day, newDateTime.Hour, newDateTime.Minute, 0);
            if (newDateTime > m_Scheduler.MyCalendar.TimetableSettings.Dates[0].AddDays(7))
            {
                startDateTemp = startDateTemp.AddDays(-7); // subtract 7 days
            }

            if (startDateTemp > newDateTime)
            {
                startDateTemp = startDateTemp.AddDays(-7);
            }
            if ((newDateTime - startDateTemp) > TimeSpan.FromDays(7))
            {
                startDateTemp = startDateTemp.AddDays(7);
            }

            if ((sErrMsg == ""))
            {
                ChangeStartTime(startDateTemp);
                ChangeEndTime(newDateTime);
                UpdateGuiItemsRelatedToDay();
            }
            else
            {
                m_ToolTip_Balloon.Show(sErrMsg, m_ComboBox_EndDay, 1);
                m_ToolTip_Balloon.Show(sErrMsg, m_ComboBox_EndDay, 3000);
                m_ComboBox_EndDay.SelectedIndex = (int)(m_Event_LocalCopy.EndTime.DayOfWeek);
            }
        }
        #endregion

        /// <summary>
        /// The working copy is updated before the pickers. When assigning the time picker raises
        /// ValueChanged again, the deltas against the copy are zero, so no wrap adjustment repeats.
        /// </summary>
        private void ChangeStartTime(DateTime dtNewTime)
        {
            m_Event_LocalCopy.StartTime = dtNewTime;
            _tbStartDate.Value = dtNewTime;
            m_DateTimePicker_StartTime.Value = dtNewTime;
        }

        private void ChangeEndTime(DateTime dtNewTime)
        {
            m_Event_LocalCopy.EndTime = dtNewTime;
            _tbEndDate.Value = dtNewTime;
            m_DateTimePicker_EndTime.Value = dtNewTime;
        }

        /// <summary>
        /// Compares the picker's hour and minute with the working copy's start to detect a wrap. If
        /// C.s32NumHoursInDay is 24, stepping the hour from 23 to 00 gives a delta of -23 and moves
        /// the start one day later.
        /// </summary>
        private void m_DateTimePicker_StartTime_ValueChanged(object sender, EventArgs e)
        {
            if (m_Event_LocalCopy != null)
            {
                bool bAdjustmentMade = false;
                DateTime dtNew = m_DateTimePicker_StartTime.Value;
                int s32MinutesDelta = dtNew.Minute - m_Event_LocalCopy.StartTime.Minute;
                int s32HoursDelta = dtNew.Hour - m_Event_LocalCopy.StartTime.Hour;
                HandleWrapConditions(s32HoursDelta, s32MinutesDelta, ref dtNew, out bAdjustmentMade);
                ChangeStartTime(dtNew);
                this.UpdateGuiItemsRelatedToDay();
            }
        }

        /// <summary>
        /// Compares against EndTime_ForDisplay, the value the picker was filled from, rather than
        /// EndTime.
        /// </summary>
        private void m_DateTimePicker_EndTime_ValueChanged(object sender, EventArgs e)
        {
            if (m_Event_LocalCopy != null)
            {
                bool bAdjustmentMade = false;
                DateTime dtNew = m_DateTimePicker_EndTime.Value;
                int s32MinutesDelta = dtNew.Minute - m_Event_LocalCopy.EndTime_ForDisplay.Minute;
                int s32HoursDelta = dtNew.Hour - m_Event_LocalCopy.EndTime_ForDisplay.Hour;
                HandleWrapConditions(s32HoursDelta, s32MinutesDelta, ref dtNew, out bAdjustmentMade);
                ChangeEndTime(dtNew);
                this.UpdateGuiItemsRelatedToDay();
            }
        }

        /// <summary>
        /// At most one branch applies, and an hour wrap is tested before a minute wrap. dtNew is
        /// changed in place, and the flag reports whether a shift was made.
        /// </summary>
        private void HandleWrapConditions(int s32HoursDelta, int s32MinutesDelta, ref DateTime dtNew, out bool bAdjustmentMade)
        {
            bAdjustmentMade = false;
            #region Wrapping Time Description
            /*
            When dealing with DateTimePickers like we are the minutes and hours fields will wrap from 59 to 00 and vice versa
            and from 23 to 00 and vice versa. When this happens we will compensate by changing the hours or days.Here's how

            When the minutes wrap from 59 to 00 we will add 1 hour
            When the minutes wrap from 00 to 59 we will subtract 1 hour

            When the hours wrap from 23 to 00 we will add 1 day
            When the hours wrap from 00 to 23 we will subtract 1 day
            */
            #endregion

            if (s32HoursDelta == (1 - C.s32NumHoursInDay))
            {
                dtNew = dtNew.AddDays(1);
                bAdjustmentMade = true;
            }
            else if (s32HoursDelta == (C.s32NumHoursInDay - 1))
            {
                dtNew = dtNew.AddDays(-1);
                bAdjustmentMade = true;
            }
            else if (s32MinutesDelta == (1 - C.s32NumMinutesInHour))
            {
                dtNew = dtNew.AddHours(1);
                bAdjustmentMade = true;
            }
            else if (s32MinutesDelta == (C.s32NumMinutesInHour - 1))
            {
                dtNew = dtNew.AddHours(-1);
                bAdjustmentMade = true;
            }
        }

        /// <summary>
        /// The Sunday box stands in for all seven, since they are always enabled or disabled
        /// together. The hint shows only while they are disabled.
        /// </summary>
        private void m_Panel_DaysOfWeek_MouseEnter(object sender, EventArgs e)
        {
            if (!m_Checkbox_Sunday.Enabled)
            {
                this.m_ToolTip.Show(m_strDaysOfWeekTooltip, m_tableLayoutPanel_DaysOfWeek, 10, 10, 3000);
            }
        }

        /// <summary>
        /// Showing empty text for 1 ms clears any hint still on screen.
        /// </summary>
        private void m_Panel_DaysOfWeek_MouseLeave(object sender, EventArgs e)
        {
            this.m_ToolTip.Show(string.Empty, m_tableLayoutPanel_DaysOfWeek, 1);
        }

        /// <summary>
        /// After confirmation the form closes with DialogResult.Abort; this form removes nothing
        /// itself.
        /// </summary>
        private void m_Button_Delete_Click(object sender, EventArgs e)
        {
            DialogResult answer = MessageBox.Show(this, SchedulerResources.EventPropertiesForm_DoYouWishToDeleteThisScheduleEvent, SchedulerResources.EventPropertiesForm_ConfirmDeleteEvent, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (answer == DialogResult.Yes)
            {
                DialogResult = DialogResult.Abort;
                Close();
            }
        }

        /// <summary>
        /// For alert events, a camera counts when its action is not DoNothing. Such a camera that
        /// is DetectedAndReady but has no motion rectangle gets a full-screen rectangle here, even
        /// if a later check stops the OK. For other events, checked cameras count. With none
        /// counted, a type-specific message is shown and the form stays open.
        /// </summary>
        private void m_Button_OK_Click(object sender, EventArgs e)
        {
            // less than 1 camera has an alert defined
            int s32NumCamUsed = 0;
            foreach (PerCameraAlertSettings pcas in m_Event_LocalCopy.PerCamAlertSettingsCollection.Values)
            {
                if (m_Event_LocalCopy.bIsAlertsEvent)
                {
                    if (pcas.AlertAction != CCamera.AlertActions.DoNothing)
                    {
                        s32NumCamUsed++;

                        CCamera camera = pcas.Camera;
                        if (camera != null && camera.UPnPState == CCamera._UPnPState.DetectedAndReady)
                        {
                            if (camera.s8NumMotDetRects < 1)
                            {
                                camera.MD_SetFullScreenRect();
                            }
                        }
                    }
                }
                else
                {
                    if (pcas.bCheckboxChecked)
                    {
                        s32NumCamUsed++;
                    }
                }
            }
            if (s32NumCamUsed == 0)
            {
                if (m_Event_LocalCopy.bIsAlertsEvent)
                {
                    MessageBox.Show(SchedulerResources.EventPropertiesForm_PleaseSelectASendActionForAtLeastOneCamera, SchedulerResources.NoCamerasSelected, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                {
                    MessageBox.Show(SchedulerResources.EventPropertiesForm_PleaseSelectAtLeastOneCameraForThisScheduleEvent, SchedulerResources.NoCamerasSelected, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return;
            }
            // Uses the full date and time in the time pickers; 10:00:00 to 10:00:30 is refused as
            // under one minute.
            DateTime dtStart = m_DateTimePicker_StartTime.Value;
            DateTime dtEnd = m_DateTimePicker_EndTime.Value;
            TimeSpan tsDiff = dtEnd - dtStart;
            if (tsDiff < TimeSpan.FromMinutes(1))
            {
                MessageBox.Show(this, SchedulerResources.EventPropertiesForm_PleaseSelectStartAndEndTimesThatAreAtLeastOneMinuteApart, SchedulerResources.InvalidEntry, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                return;
            }
            // The result is set and the timer handler detached before closing; Accept runs after
            // Close has been requested.
            DialogResult = DialogResult.OK;

            // detach the timer handler so the blinking stops touching controls once the form is closed
            if (m_Timer != null)
            {
                m_Timer.Elapsed -= m_Timer_Elapsed;
            }

            this.Close();
            Accept();
        }

        /// <summary>
        /// Accept is not called, so the stored event stays as it was and the working copy is
        /// dropped.
        /// </summary>
        private void m_Button_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;

            this.Close();
        }

        /// <summary>
        /// The checkbox Tag is its DaysOfWeek flag, which is ORed into or masked out of the working
        /// copy's recurrence mask. Accept rebuilds the mask from the checkboxes in any case.
        /// </summary>
        private void m_Checkbox_AnyDay_Click(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox) sender;
            DaysOfWeek whichDay = (DaysOfWeek)cb.Tag;
            if (cb.Checked)
            {
                m_Event_LocalCopy.Recurrence.DaysOfWeek |= whichDay;
            }
            else
            {
                m_Event_LocalCopy.Recurrence.DaysOfWeek &= ~whichDay;
            }
        }

        #region BlinkWarningSignIfProblems
        /// <summary>
        /// Checks only the alert types. For each listed camera whose action is not DoNothing it
        /// appends a "camera N" line with every problem found: camera disabled, email invalid,
        /// motion detection off on a ready camera, or not detected. Trailing commas and spaces are
        /// trimmed, and ", OK" is appended when no problem was found. Other types keep the old text
        /// and hide the sign.
        /// </summary>
        private void BlinkWarningSignIfProblems()
        {
			bool bShowTheSignPleeze = false;

            if (m_Event_LocalCopy.ScheduleEventType == CScheduleEvent.ScheduleEvents.ArmAlerts
                || m_Event_LocalCopy.ScheduleEventType == CScheduleEvent.ScheduleEvents.ReportNoMotion
                )
            {
                if (m_sbWarningMsg == null)
                {
                    m_sbWarningMsg = new StringBuilder();
                }
                // Length = 0 empties the builder and keeps the object.
                m_sbWarningMsg.Length = 0;
                m_sbWarningMsg.Append(SchedulerResources.EventPropertiesForm_ProblemWithAlerts_PleaseFixProblem);
                m_sbWarningMsg.Append(Environment.NewLine);

                foreach (ListViewItem lvi in m_ListView.Items)
                {
                    CCamera camera = (CCamera)lvi.Tag;
                    if (camera != null)
                    {
                        PerCameraAlertSettings pcas;
                        m_Event_LocalCopy.PerCamAlertSettingsCollection.TryGetValue(camera, out pcas);
                        if (pcas != null && pcas.AlertAction != CCamera.AlertActions.DoNothing)
                        {
                            Boolean bOkay = true;
                            m_sbWarningMsg.AppendFormat(SchedulerResources.EventProperties_WarningMsg_Cam0, camera.s8CameraNumber);
                            CCamera.AlertsArmed camAlertStatus = camera.AlertsArmedStatus;
                            if (!camera.bEnabled_Live)
                            {
                                m_sbWarningMsg.Append(SchedulerResources.EventProperties_WarningMsg_CameraDisabled);
                                bOkay = false;
                            }
                            // Email validation is independent of the camera but is repeated for
                            // every camera, so each line carries the email problem.
                            if ((int)G.Mail.ValidateEmailValues(CMail.RecipientsType.AlertsRecipients, true) != (int)CMail.EmailSetupResult.NoErrors)
                            {
                                m_sbWarningMsg.Append(SchedulerResources.EventProperties_WarningMsg_EmailSetupIncomplete);
                                bOkay = false;
                            }
                            if (camera.UPnPState == CCamera._UPnPState.DetectedAndReady && !camera.MD_bEnabledInCamera)
                            {
                                m_sbWarningMsg.Append(SchedulerResources.EventProperties_WarningMsg_MotionDetectionDisabled);
                                bOkay = false;
                            }
                            if (camera.UPnPState != CCamera._UPnPState.DetectedAndReady && camera.UPnPState != CCamera._UPnPState.DetectedButDisabled)
                            {
                                m_sbWarningMsg.Append(SchedulerResources.EventProperties_WarningMsg_CameraNotDetected);
                                bOkay = false;
                            }
                            // Trims trailing commas and spaces from the whole report, then refills
                            // the builder with the trimmed string.
                            string sTemp = m_sbWarningMsg.ToString().TrimEnd(new Char[2] { ',', ' ' });
                            m_sbWarningMsg.Length = 0;
                            m_sbWarningMsg.Append(sTemp);

                            if (bOkay)
                            {
                                m_sbWarningMsg.Append(", ");
                                m_sbWarningMsg.Append(SchedulerResources.OK);
                            }
                            else
                            {
                                bShowTheSignPleeze = true;
                            }
                            m_sbWarningMsg.Append(Environment.NewLine);
                        }
                    }
                }
            }
			ShowWarningSign(bShowTheSignPleeze);
		}

		/// <summary>
		/// The timer is created once, on first use. SynchronizingObject raises Elapsed on the
		/// form's thread, so the tick can change the picture box directly. Every 500 ms the icon
		/// toggles; hiding the sign also stops the timer.
		/// </summary>
		private void ShowWarningSign(bool bShow)
		{
			if (m_Timer == null)
			{
				m_Timer = new System.Timers.Timer();
				m_Timer.Interval = 500;
				m_Timer.AutoReset = true;
				m_Timer.SynchronizingObject = this;
				m_Timer.Elapsed += new System.Timers.ElapsedEventHandler(m_Timer_Elapsed);
			}
			m_PictureBox_Warning.Visible = bShow;
			m_Timer.Enabled = bShow;
		}

		#endregion
        #region timer stuff
        /// <summary>
        /// Alternates by reference comparison. SetEvent puts a separately loaded bitmap in the box,
        /// so the first tick switches to m_Image_Warning.
        /// </summary>
        private void m_Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (m_PictureBox_Warning.Image == m_Image_Warning)
			{
				m_PictureBox_Warning.Image = m_Image_Warning_Mono;
			}
			else
			{
				m_PictureBox_Warning.Image = m_Image_Warning;
			}
		}
        #endregion
        #region warning sign stuff
        /// <summary>
        /// Hover hint telling the user that clicking shows details.
        /// </summary>
        private void m_PictureBox_Warning_MouseEnter(object sender, EventArgs e)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(SchedulerResources.EventPropertiesForm_AlertsSetupWarning);
			sb.Append(Environment.NewLine);
			sb.Append(SchedulerResources.EventPropertiesForm_ClickForMoreInformation);
			m_ToolTip.Show(sb.ToString(), m_PictureBox_Warning);
		}

		private void m_PictureBox_Warning_MouseLeave(object sender, EventArgs e)
		{
			m_ToolTip.Hide(m_PictureBox_Warning);
		}

		/// <summary>
		/// Shows the report from the last warning check; the icon is visible only after a check has
		/// built that report.
		/// </summary>
		private void m_PictureBox_Warning_Click(object sender, EventArgs e)
		{
			MessageBox.Show(m_sbWarningMsg.ToString(), SchedulerResources.EventPropertiesForm_AlertsSetupWarning, MessageBoxButtons.OK, MessageBoxIcon.Information);
		}
        #endregion
        #region listview/checkbox event handlers
        private void m_CheckedListBox_CamerasAffected_MouseUp(object sender, MouseEventArgs e)
		{
			BlinkWarningSignIfProblems();
		}

		/// <summary>
		/// Opens the Platinum notice as a modal dialog owned by this form.
		/// </summary>
		private void m_LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
            using (PlatinumNoticeForm pnf = new PlatinumNoticeForm(this, PlatinumNoticeForm.PlatinumFeatures.ScheduledAlerts))
            {
                pnf.ShowDialog();
            }
		}

        private delegate DialogResult Delegate_ShowWarningDialog(String s);
        /// <summary>
        /// Marshals to the form's thread through Invoke when called from elsewhere, then asks a
        /// Yes/No question and returns the answer.
        /// </summary>
        private DialogResult ShowWarningDialog(String msg)
        {
            if (this.InvokeRequired)
            {
                Delegate_ShowWarningDialog dsw = new Delegate_ShowWarningDialog(ShowWarningDialog);
                return (DialogResult)(Invoke(dsw, new Object[] { msg }));
            }
            DialogResult result = MessageBox.Show(this, msg, SyriRen.Evrotec.Properties.Resources.Camera_Email_SetupIncomplete, MessageBoxButtons.YesNo, MessageBoxIcon.Information);
            return result;
        }

        /// <summary>
        /// Stores the four radio states as the baseline for IsEmailStatusOk.
        /// </summary>
        private void SaveRadioButtonsStatus()
        {
            bOld_RadioButton_ArmMotionAlerts = m_RadioButton_ArmMotionAlerts.Checked;
            bOld_RadioButton_ReportNoMotion = m_RadioButton_ReportNoMotion.Checked;
            bOld_RadioButton_SetContinuousRecording = m_RadioButton_SetContinuousRecording.Checked;
            bOld_RadioButton_RecordingAndAlertsOff = m_RadioButton_RecordingAndAlertsOff.Checked;
        }

        /// <summary>
        /// A nonzero validation result means email is not ready: the user is asked, and on Yes the
        /// email form opens and anything but Cancel counts as ready. Declining or cancelling puts
        /// the radios back to the saved states, because the click has already changed Checked.
        /// </summary>
        private bool IsEmailStatusOk()
        {
            bool bOkayToContinue = false;

            if ((int)G.Mail.ValidateEmailValues(CMail.RecipientsType.AlertsRecipients, true) != 0)
            {
                string msg = SchedulerResources.Scheduler_Warning_MustSetupYourEmailAccount;
                msg += Environment.NewLine + Environment.NewLine;
                msg += SchedulerResources.Scheduler_Warning_WouldYouLikeToSetupYourEmailInformationNow;
                DialogResult answer = ShowWarningDialog(msg);
                if (answer == DialogResult.Yes)
                {
                    using (EmailConfigurationForm frm = new EmailConfigurationForm())
                    {
                        frm.ShowFormRequest(this);
                        if (frm.DialogResult != DialogResult.Cancel)
                        {
                            bOkayToContinue = true;
                        }
                    }
                }
            }
            else
            {
                bOkayToContinue = true;
            }

            if (!bOkayToContinue)
            {
                m_RadioButton_ArmMotionAlerts.Checked = bOld_RadioButton_ArmMotionAlerts;
                m_RadioButton_ReportNoMotion.Checked = bOld_RadioButton_ReportNoMotion;
                m_RadioButton_SetContinuousRecording.Checked = bOld_RadioButton_SetContinuousRecording;
                m_RadioButton_RecordingAndAlertsOff.Checked = bOld_RadioButton_RecordingAndAlertsOff;
            }
            return bOkayToContinue;
        }

        /// <summary>
        /// The alert type is stored in the working copy and the GUI only once the email check
        /// passes.
        /// </summary>
        private void m_RadioButton_ArmMotionAlerts_Click(object sender, EventArgs e)
        {
            if (IsEmailStatusOk())
            {
                m_Event_LocalCopy.ScheduleEventType = CScheduleEvent.ScheduleEvents.ArmAlerts;
                ScheduleEventType_GuiSelection = CScheduleEvent.ScheduleEvents.ArmAlerts;
            }
        }

        private void m_RadioButton_ReportNoMotion_Click(object sender, EventArgs e)
        {
            if (IsEmailStatusOk())
            {
                m_Event_LocalCopy.ScheduleEventType = CScheduleEvent.ScheduleEvents.ReportNoMotion;
                ScheduleEventType_GuiSelection = CScheduleEvent.ScheduleEvents.ReportNoMotion;
            }
        }

        /// <summary>
        /// Recording types need no email check and become the new radio baseline.
        /// </summary>
        private void m_RadioButton_SetContinuousRecording_Click(object sender, EventArgs e)
        {
            m_Event_LocalCopy.ScheduleEventType = CScheduleEvent.ScheduleEvents.ForceContinuousRecording;
            this.ScheduleEventType_GuiSelection = CScheduleEvent.ScheduleEvents.ForceContinuousRecording;
            SaveRadioButtonsStatus();
        }

        private void m_RadioButton_CamerasAndAlertsOff_Click(object sender, EventArgs e)
        {
            m_Event_LocalCopy.ScheduleEventType = CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff;
            this.ScheduleEventType_GuiSelection = CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff;
            SaveRadioButtonsStatus();
        }

        /// <summary>
        /// Columns 3 to 5 center their text; the others, or text too wide to center, start 2 pixels
        /// in. Collapsed columns have empty headers and get only the background.
        /// </summary>
        private void m_ListView_DrawColumnHeader(object sender, DrawListViewColumnHeaderEventArgs e)
        {
            e.DrawBackground();
            if (e.Header.Text.Length > 0)
            {
                Graphics g = e.Graphics;
                bool bCenterTextInCell = false;

                if (e.ColumnIndex == 3 || e.ColumnIndex == 4 || e.ColumnIndex == 5)
                {
                    bCenterTextInCell = true;
                }

                int iX = 0;
                if (bCenterTextInCell)
                {
                    iX = m_ListView_GetXOffsetForCentering(e.Bounds.Width, e.Header.Text, m_Font, g);
                }

                if (iX < 2)
                {
                    iX = 2;
                }
                RectangleF rf = new RectangleF(e.Bounds.Left + iX, e.Bounds.Top + 2, e.Bounds.Width - iX, e.Bounds.Height - 2);
                g.DrawString(e.Header.Text, m_Font, Brushes.Black, rf, m_stringFormat);
            }
        }

        /// <summary>
        /// When the scroll position has changed since the last draw, every overlay button and
        /// checkbox is hidden because its position is stale. DrawSubItem shows again those that are
        /// still inside the view.
        /// </summary>
        private void m_ListView_DrawItem(object sender, DrawListViewItemEventArgs e)
        {
            // Check scrollbar positions
            User32.SCROLLINFO scrollInfo = new User32.SCROLLINFO();
            scrollInfo.cbSize = Marshal.SizeOf(scrollInfo);
            scrollInfo.fMask = SIF_POS | SIF_RANGE | SIF_PAGE;
            User32.GetScrollInfo(m_ListView.Handle, SB_VERT, ref scrollInfo);
            if (scrollInfo.nPos != m_VScrollbarPos)
            {
                m_VScrollbarPos = scrollInfo.nPos;
                HideAllEditButtons();
                foreach (CheckBox cb in m_CamCheckboxes)
                {
                    if (cb != null) cb.Hide();
                }
            }
        }

        /// <summary>
        /// Casts the column index to SubItemTags. The checkbox and edit cells place real controls,
        /// while the text cells draw strings, centered for the filter and frequency columns. The
        /// hovered row is bold only for the alert types.
        /// </summary>
        private void m_ListView_DrawSubItem(object sender, DrawListViewSubItemEventArgs e)
        {
            ListViewItem.ListViewSubItem subitem = e.SubItem;
            ListViewItem item = e.Item;
            Graphics g = e.Graphics;
            CCamera camera = (CCamera)e.Item.Tag;
            if (camera != null)
            {
                PerCameraAlertSettings pcas;
                Dictionary<CCamera, PerCameraAlertSettings> camPCAS = m_Event_LocalCopy.PerCamAlertSettingsCollection;
                bool bFound = camPCAS.TryGetValue(camera, out pcas);

                string text = "";
                int iXOffset = 0;
                bool bCenterTextInCell = false;

                switch ((SubItemTags)e.ColumnIndex)
                {
                    case SubItemTags.Checkbox:
                        m_ListView_DrawCheckboxColumn(camera, subitem, pcas);
                        break;
                    case SubItemTags.CamName:
                        text = string.Format(CultureInfo.CurrentCulture, SyriRen.Evrotec.Properties.Resources.SetupControls_0Dash1_Format, camera.s8CameraNumber, camera.strAssignedName);
                        break;
                    case SubItemTags.Sends:
                        text = m_ListView_GetSubitemText_Col2(camera, pcas);
                        break;
                    case SubItemTags.Filter:
                        text = m_ListView_GetSubitemText_Col3(camera, pcas);
                        bCenterTextInCell = true;
                        break;
                    case SubItemTags.Frequency:
                        text = m_ListView_GetSubitemText_Col4(camera, pcas);
                        bCenterTextInCell = true;
                        break;
                    case SubItemTags.Edit:
                        m_ListView_DrawEditButtonColumn(camera, subitem);
                        break;
                    default:
                        break;
                }
                if (text.Length > 0)
                {
                    if (bCenterTextInCell)
                    {
                        iXOffset = m_ListView_GetXOffsetForCentering(e.Bounds.Width, text, m_Font, g);
                    }
                    // The text rectangle starts at the centering offset and shrinks by the same
                    // amount, so text never spills past the cell.
                    RectangleF rf = new RectangleF(subitem.Bounds.Left + iXOffset, subitem.Bounds.Top, subitem.Bounds.Width - iXOffset, subitem.Bounds.Height);
                    if (item == m_ListViewItemUnderMouse
                        && ( m_Event_LocalCopy.ScheduleEventType != CScheduleEvent.ScheduleEvents.ForceContinuousRecording)
                        && ( m_Event_LocalCopy.ScheduleEventType != CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff)
                        )
                    {
                        g.DrawString(text, m_FontBold, Brushes.Black, rf, m_stringFormat);
                    }
                    else
                    {
                        g.DrawString(text, m_Font, Brushes.Black, rf, m_stringFormat);
                    }
                }
            }
        }

        /// <summary>
        /// Alert types show the description of the camera's alert action. Recording types show
        /// either the event's effect or the default text, depending on the camera's checkbox. An
        /// empty string is returned when no settings exist.
        /// </summary>
        private string m_ListView_GetSubitemText_Col2(CCamera camera, PerCameraAlertSettings pcas)
        {
            string s = "";
            switch (m_Event_LocalCopy.ScheduleEventType)
            {
                case CScheduleEvent.ScheduleEvents.ArmAlerts:
                    if (pcas != null)
                        s = EnumAttributeHelper.GetDescription(pcas.AlertAction, Properties.Resources.ResourceManager);
                    else
                        s = "";
                    break;

                case CScheduleEvent.ScheduleEvents.ReportNoMotion:
                    if (pcas != null)
                        s = EnumAttributeHelper.GetDescription(pcas.AlertAction, Properties.Resources.ResourceManager);
                    else
                        s = "";
                    break;

                case CScheduleEvent.ScheduleEvents.ForceContinuousRecording:
                    if (pcas == null)
                        s = "";
                    else if (pcas.bCheckboxChecked)
                        s = SchedulerResources.EventPropertiesForm_Listview_SubitemText_ContinuousRecording;
                    else
                        s = SchedulerResources.EventPropertiesForm_Listview_SubitemText_MotionRecordingDefault;
                    break;

                case CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff:
                    if (pcas == null)
                        s = "";
                    else if (pcas.bCheckboxChecked)
                        s = SchedulerResources.EventPropertiesForm_Listview_SubitemText_RecordingAlertsDisabled;
                    else
                        s = SchedulerResources.EventPropertiesForm_Listview_SubitemText_MotionRecordingDefault;
                    break;

                case CScheduleEvent.ScheduleEvents.ArmOrNoMotionAlert:
                    break;
            }
            return s;
        }

        /// <summary>
        /// Both alert types show the minimum motion in seconds; other types leave the cell empty.
        /// </summary>
        private string m_ListView_GetSubitemText_Col3(CCamera camera, PerCameraAlertSettings pcas)
        {
            string s = "";
            switch (m_Event_LocalCopy.ScheduleEventType)
            {
                case CScheduleEvent.ScheduleEvents.ArmAlerts:
                case CScheduleEvent.ScheduleEvents.ReportNoMotion:
                    if (pcas != null)
                        s = string.Format(CultureInfo.CurrentCulture, SchedulerResources.MinMotion_F0_Sec, pcas.MinMotion.TotalSeconds);
                    break;

                case CScheduleEvent.ScheduleEvents.ForceContinuousRecording:
                    break;

                case CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff:
                    break;
            }
            return s;
        }

        /// <summary>
        /// Only ArmAlerts shows a frequency; a MaxFreq of 5 minutes formats as 5 in the resource
        /// pattern.
        /// </summary>
        private string m_ListView_GetSubitemText_Col4(CCamera camera, PerCameraAlertSettings pcas)
        {
            string s = "";
            switch (m_Event_LocalCopy.ScheduleEventType)
            {
                case CScheduleEvent.ScheduleEvents.ArmAlerts:
                    if (pcas != null)
                        s = string.Format(CultureInfo.CurrentCulture, SchedulerResources.MaxFreq_F0_Min, pcas.MaxFreq.TotalMinutes);
                    break;

                case CScheduleEvent.ScheduleEvents.ReportNoMotion:
                    break;

                case CScheduleEvent.ScheduleEvents.ForceContinuousRecording:
                    break;

                case CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff:
                    break;
            }
            return s;
        }

        /// <summary>
        /// The checkbox array is indexed by camera number. For recording types the box is sized to
        /// the row height minus 4, placed m_Margin_X from the list's left edge, and converted to
        /// form coordinates. It is shown only when it fits fully inside the list's height and below
        /// the top limit, and its checked state is refreshed on every draw.
        /// </summary>
        private void m_ListView_DrawCheckboxColumn(CCamera camera, ListViewItem.ListViewSubItem subitem, PerCameraAlertSettings pcas)
        {
            CheckBox cb = m_CamCheckboxes[camera.s8CameraNumber];
            if (cb != null)
            {
                if (m_Event_LocalCopy.ScheduleEventType == CScheduleEvent.ScheduleEvents.ArmAlerts
                    || m_Event_LocalCopy.ScheduleEventType == CScheduleEvent.ScheduleEvents.ReportNoMotion
                    )
                {
                    cb.Hide();
                }
                else
                {
                    int iX = 0;
                    cb.Height = subitem.Bounds.Height - 4;
                    cb.Width = cb.Height;
                    Point pt = new Point(iX + m_Margin_X, subitem.Bounds.Y + m_Margin_Y + 1);
                    pt.Offset(m_ListView.Location);
                    cb.Location = pt;
                    if ((cb.Location.Y + cb.Height) <= (m_ListView.Location.Y + m_ListView.Height)
                            && cb.Location.Y >= m_TopItem_Y + m_ListView.Location.Y)
                    {
                        cb.Show();
                        cb.BringToFront();
                    }
                    cb.Checked = pcas.bCheckboxChecked;
                }
            }
        }

        /// <summary>
        /// The button height comes from the first row's rectangle, and the button is centered
        /// horizontally in the edit cell. Any exception is written to the event log rather than
        /// escaping the paint handler.
        /// </summary>
        private void m_ListView_DrawEditButtonColumn(CCamera camera, ListViewItem.ListViewSubItem subitem)
        {
            try
            {
                Button button = m_editButtons[camera.s8CameraNumber];
                if (button != null)
                {
                    if (m_Event_LocalCopy.ScheduleEventType == CScheduleEvent.ScheduleEvents.ForceContinuousRecording
                        || m_Event_LocalCopy.ScheduleEventType == CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff)
                    {
                        button.Hide();
                    }
                    else
                    {
                        button.Size = new Size(m_EditButtonWidth, m_ListView.GetItemRect(0).Height - 2 * m_Margin_Y);
                        Point pt = new Point(subitem.Bounds.X
                            + subitem.Bounds.Width / 2 - button.Width / 2,
                            subitem.Bounds.Y + m_Margin_Y + 1);
                        pt.Offset(m_ListView.Location);
                        button.Location = pt;

                        // Space between the button's right edge and the list's right edge. With
                        // the list at X 10 and 600 wide and a 40-wide button at X 560, this is 10,
                        // so the button is shown.
                        int margin = m_ListView.Location.X + m_ListView.Width - button.Location.X - button.Width;

                        if ((button.Location.Y + button.Height) <= (m_ListView.Location.Y + m_ListView.Height)
                            && (button.Location.Y >= (m_TopItem_Y + m_ListView.Location.Y))
                            && (margin > 0)
                            )
                        {
                            button.TextAlign = ContentAlignment.BottomCenter;
                            button.Text = EditButtonText;
                            button.Show();
                            button.BringToFront();
                        }
                        else
                        {
                            button.Hide();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Exception in m_ListView_DrawEditButtonColumn, {0}", ex.Message), true);
            }
        }

        /// <summary>
        /// OneClick activation means a single click on a row opens its settings dialog, but only
        /// for the alert types.
        /// </summary>
        private void m_ListView_ItemActivate(object sender, EventArgs e)
        {
            DoubleBufferedListView dblv = (DoubleBufferedListView)sender;
            if (dblv.SelectedItems.Count > 0)
            {
                ListViewItem lvi = dblv.SelectedItems[0];
                CCamera camera = (CCamera)lvi.Tag;
                if (camera != null
                    && m_Event_LocalCopy.ScheduleEventType != CScheduleEvent.ScheduleEvents.ForceContinuousRecording
                    && m_Event_LocalCopy.ScheduleEventType != CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff
                    )
                {
                    EditPerCameraSettings(camera);
                }
            }
        }

        #endregion

        /// <summary>
        /// Offset = (cell width - text width) / 2, clamped at 0 and truncated: a 78-pixel cell with
        /// 50.4-pixel text gives 13.
        /// </summary>
        int m_ListView_GetXOffsetForCentering(int CellWidth, String text, Font font, Graphics g)
        {
            SizeF sizeStrF = g.MeasureString(text, font);
            float XOffset = (CellWidth - sizeStrF.Width) / 2; // Xoffset from corner of cell to start of text
            if (XOffset < 0) { XOffset = 0; }
            return (int)XOffset;
        }

        /// <summary>
        /// Each button's Tag was set to its camera in PopulateListView.
        /// </summary>
        private void m_ListView_EditButton_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
            CCamera camera = (CCamera)button.Tag;
            if (camera != null)
            {
                EditPerCameraSettings(camera);
            }
        }

        /// <summary>
        /// The child dialog works on copies of all settings, so cancelling leaves the working copy
        /// untouched. On OK only the entries marked bChanged replace their originals, each by
        /// Remove then Add. The warning check and redraw run after either result.
        /// </summary>
        private void EditPerCameraSettings(CCamera camera)
        {
            // make copy of all settings for use with child form
            Dictionary<CCamera, PerCameraAlertSettings> pcas = new Dictionary<CCamera,PerCameraAlertSettings>();
            foreach (PerCameraAlertSettings orig in m_Event_LocalCopy.PerCamAlertSettingsCollection.Values)
            {
                PerCameraAlertSettings newPcas = new PerCameraAlertSettings(orig); // copy constructor
                pcas.Add(newPcas.Camera, newPcas);
            }
            using (CameraAlertProperties props = new CameraAlertProperties(camera, pcas))
            {
                DialogResult result;
                result = props.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    foreach (PerCameraAlertSettings pcas_New in pcas.Values)
                    {
                        if (pcas_New != null
                            && pcas_New.Camera != null
                            && pcas_New.bChanged
                            )
                        {
                            m_Event_LocalCopy.PerCamAlertSettingsCollection.Remove(pcas_New.Camera);
                            m_Event_LocalCopy.PerCamAlertSettingsCollection.Add(pcas_New.Camera, pcas_New);
                        }
                    }
                }
                BlinkWarningSignIfProblems();
                m_ListView.Invalidate();
            }
        }
        /// <summary>
        /// Copies the checkbox state into the camera's working settings and redraws the list so its
        /// text follows the box.
        /// </summary>
        private void CamCheckBox_Click(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            CCamera camera = (CCamera) cb.Tag;
            if (camera != null)
            {
                PerCameraAlertSettings pcas;
                m_Event_LocalCopy.PerCamAlertSettingsCollection.TryGetValue(camera, out pcas);
                if (pcas != null)
                {
                    pcas.bCheckboxChecked = cb.Checked;
                }
                // force update of status of all list view items and checkboxes
                m_ListView.Invalidate();
            }
        }

        /// <summary>
        /// Opens the email setup form modally with this form as owner.
        /// </summary>
        private void m_Button_EmailSetup_Click(object sender, EventArgs e)
        {
            using (EmailConfigurationForm frm = new EmailConfigurationForm())
            {
                frm.ShowFormRequest(this);
            }
        }

        /// <summary>
        /// Finds the row whose cells contain the mouse point. The rightmost 40 pixels count as
        /// outside any row. The list is redrawn only when the hovered row changes, and its tooltip
        /// is replaced only when the hovered cell tag changes.
        /// </summary>
        private void m_ListView_MouseMove(object sender, MouseEventArgs e)
        {
            ListViewItem lviUnderMouse = null;
            ListViewItem.ListViewSubItem subitemUnderMouse = null;
            foreach (ListViewItem lvi in m_ListView.Items)
            {
                subitemUnderMouse = lvi.GetSubItemAt(e.X, e.Y);
                if (subitemUnderMouse != null)
                {
                    lviUnderMouse = lvi;
                    break;
                }
            }
            if (e.X >= (m_ListView.Width - 40))
            {
                lviUnderMouse = null;
            }
            if (lviUnderMouse != m_ListViewItemUnderMouse)
            {
                m_ListViewItemUnderMouse = lviUnderMouse;
                m_ListView.Invalidate();
            }
            if (subitemUnderMouse != null && subitemUnderMouse.Tag != null && ((SubItemTags)subitemUnderMouse.Tag) != m_CurrentSubItemTag)
            {
                m_CurrentSubItemTag = ((SubItemTags)subitemUnderMouse.Tag);
                String tt = "";
                switch ((int)subitemUnderMouse.Tag)
                {
                    case (int)SubItemTags.Sends:
                        tt = SchedulerResources.Tooltip_ActionExplanation;
                        break;
                    case (int)SubItemTags.Filter:
                        tt = SchedulerResources.Tooltip_MinMotionExplanation;
                        break;
                    case (int)SubItemTags.Frequency:
                        tt = SchedulerResources.Tooltip_MaxFrequencyExplanation;
                        break;
                }
                m_ToolTip.SetToolTip(m_ListView, tt);
            }
        }

        /// <summary>
        /// Registers this form with G.MainForm.FormForHelp whenever the form becomes active.
        /// </summary>
        private void CScheduleEventPropertiesForm_Activated(object sender, EventArgs e)
        {
            G.MainForm.FormForHelp = this;
        }

        /// <summary>
        /// Swaps in the hover image while the mouse is over the icon.
        /// </summary>
        private void m_PictureBox_Platinum_MouseEnter(object sender, EventArgs e)
        {
            m_PictureBox_Platinum.Image = m_PlatinumIcon_Hot;
        }

        private void m_PictureBox_Platinum_MouseLeave(object sender, EventArgs e)
        {
            m_PictureBox_Platinum.Image = m_PlatinumIcon_Normal;
        }

        /// <summary>
        /// Clicking the icon opens the same Platinum notice as the link handler.
        /// </summary>
        private void m_PictureBox_Platinum_Click(object sender, EventArgs e)
        {
            m_LinkLabel_LinkClicked(null, null);
        }

        /// <summary>
        /// Builds a rounded rectangle with 16-pixel corner radii in panel-local coordinates,
        /// closing it with a line down the left edge. It then translates the shape to the panel's
        /// position on the form and pairs it with a 60-degree gradient over the same bounds.
        /// </summary>
        private void InitPlatinumDrawingParameters()
        {
            Panel dp = m_Panel_PlatinumStuff;
            Point clp = new Point(dp.Location.X, dp.Location.Y);
            Point crp = new Point(clp.X + dp.Width, clp.Y + dp.Height);
            Color c1 = Color.FromArgb(255, 241, 241, 241);
            Color c2 = Color.FromArgb(255, 216, 216, 216);
            Rectangle lgBounds = new Rectangle(dp.Location, dp.Size);
            m_LinearGradientBrush = new System.Drawing.Drawing2D.LinearGradientBrush(lgBounds, c1, c2, 60f);
            Rectangle panRect = new Rectangle(clp, new Size(dp.Width, dp.Height));

            int cornerSize = 16;
            int s32FillSizeRequest = 2 * cornerSize;

            m_PlatinumRegionPath = new System.Drawing.Drawing2D.GraphicsPath();
            m_PlatinumRegionPath.AddArc(0, 0, s32FillSizeRequest, s32FillSizeRequest, 180f, 90f);                                                   // Acorner: Upper left
            m_PlatinumRegionPath.AddArc(dp.Width - s32FillSizeRequest, 0, s32FillSizeRequest, s32FillSizeRequest, 270f, 90f);                       // Bcorner: Upper right
            m_PlatinumRegionPath.AddArc(dp.Width - s32FillSizeRequest, dp.Height - s32FillSizeRequest, s32FillSizeRequest, s32FillSizeRequest, 0f, 90f); // Ccorner: Lower right
            m_PlatinumRegionPath.AddArc(0, dp.Height - s32FillSizeRequest, s32FillSizeRequest, s32FillSizeRequest, 90f, 90f);                            // Dcorner: Lower left
            m_PlatinumRegionPath.AddLine(0, dp.Height - cornerSize, 0, cornerSize);                                                  // closing: Left
            System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix();
            m.Translate(clp.X, clp.Y);
            m_PlatinumRegionPath.Transform(m);
        }

        /// <summary>
        /// Clips the form's own surface to the rounded path and fills it with the gradient. This is
        /// drawn on the form, behind the panel's area.
        /// </summary>
        private void CScheduleEventPropertiesForm_Paint(object sender, PaintEventArgs e)
        {
            System.Drawing.Graphics g = e.Graphics;
            if (g != null)
            {
                using (Region clipRegion = new Region(m_PlatinumRegionPath))
                {
                    g.Clip = clipRegion;
                    g.FillRectangle(m_LinearGradientBrush, g.ClipBounds);
                }
            }
        }

        /// <summary>
        /// Clears the hovered row so no line stays bold after the mouse leaves.
        /// </summary>
        private void m_ListView_MouseLeave(object sender, EventArgs e)
        {
            m_ListViewItemUnderMouse = null;
            m_ListView.Invalidate();
        }

        private void CScheduleEventPropertiesForm_ResizeBegin(object sender, EventArgs e)
        {
            m_SizeBeforeChange = this.Size;
        }

        /// <summary>
        /// The width change goes entirely to the camera name column: a form 40 pixels wider widens
        /// that column by 40. The stored size is updated every time, so the changes are not counted
        /// twice.
        /// </summary>
        private void CScheduleEventPropertiesForm_SizeChanged(object sender, EventArgs e)
        {
            Size resize = (sender as Form).Size - m_SizeBeforeChange;
            m_SizeBeforeChange = this.Size;

            m_ListView.Columns[1].Width += resize.Width;
        }

        /// <summary>
        /// Leaves equal margins on both sides: a client width of 640 with the list at X 12 gives a
        /// width of 616.
        /// </summary>
        private void CheckListViewWidthAndColumnWidths()
        {
            int newWidth = this.ClientSize.Width - 2 * m_ListView.Location.X;
            m_ListView.Width = newWidth;
        }

        /// <summary>
        /// Slot 0 and any unfilled slot are null and skipped.
        /// </summary>
        private void HideAllEditButtons()
        {
            foreach (Button b in m_editButtons)
            {
                if (b != null)
                {
                    b.Hide();
                }
            }
        }
    }
}

/*
 * Edits and runs a weekly camera schedule shown in a MindFusion Calendar timetable. There are two
 * kinds of instance. The active one turns reminder and end-time triggers into EventBegin and
 * EventEnd notifications. A non-active editor window, opened by EditSchedule, is filled with the
 * active schedule's items; it saves to the file, and the active instance then reloads that file.
 * New blocks enter through AddNewEvent, which attaches a weekly recurrence and a reminder, then
 * either opens the properties dialog or runs the conflict check. Running blocks are tracked by Id
 * in an alerts list and a recording list, and every begin or end goes through FireSchedulerEvent
 * and TerminateSchedulerEvent. The current conflict is one shared field, read by the draw code,
 * the blink timer and the help label.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using MindFusion.Scheduling;
using MindFusion.Scheduling.WinForms;
using System.Xml;
using System.IO;
using System.Text;
using System.Globalization;
using System.Reflection;
using SyriRen.Evrotec.Utilities;

namespace SyriRen.Evrotec.Scheduler
{
	public partial class CScheduler : System.Windows.Forms.Form
	{
		#region Fields

		/// <summary>
		/// Seconds taken off the end of a new block, so a selection ending at 17:00 gives a block
		/// ending at 16:59:35 rather than exactly on the half-hour boundary; the draw code also
		/// uses the same value as a 25-pixel minimum height for drawing text.
		/// </summary>
		public const int EventEarlyEnd_Sec = 25;
		/// <summary>
		/// Flag sets used as default recurrence days: a block started Monday to Friday repeats on
		/// all five weekdays, and one started on Saturday or Sunday repeats on both weekend days
		/// (see GetDefaultDaysOfWeek).
		/// </summary>
		public static DaysOfWeek dowWeekdays = DaysOfWeek.Monday | DaysOfWeek.Tuesday | DaysOfWeek.Wednesday | DaysOfWeek.Thursday | DaysOfWeek.Friday;
		public static DaysOfWeek dowWeekends = DaysOfWeek.Sunday | DaysOfWeek.Saturday;

		/// <summary>
		/// Path of the schedule file, read through ScheduleFileName, which replaces it with the
		/// default file in the settings folder whenever this path does not exist.
		/// </summary>
		private string m_strScheduleFileName;
		/// <summary>
		/// Unsaved-change flag; write it through the bIsDirty property so the Save button's enabled
		/// state stays in step with it.
		/// </summary>
		private bool m_bIsDirty;
		private sbyte m_s8NumCams;
		private DateTime m_dtFirstDayToShow;
		private UserAssignedAlertsMode m_UserAssignedAlertsMode;
		private MindFusion.Drawing.LinearGradientBrush m_Brush_AlertsArmed;
		private MindFusion.Drawing.LinearGradientBrush m_Brush_NoMotion;
		private MindFusion.Drawing.LinearGradientBrush m_Brush_ContinousRecord;
		private MindFusion.Drawing.LinearGradientBrush m_Brush_Off;
		/// <summary>
		/// Ticks every 700 ms on the UI thread while a conflict is shown, flipping
		/// m_bErrorEventBlinkState so the conflicting block flashes.
		/// </summary>
		private System.Timers.Timer m_Timer_ConflictBlinker;
		/// <summary>
		/// The block last found overlapping another block on a shared camera, or null;
		/// bScheduleHasConflict, the draw code, the blink timer and the help-label click all read
		/// it.
		/// </summary>
		private CScheduleEvent m_EventInConflict;
		private bool m_bErrorEventBlinkState;
		private string m_strInstructions;
		/// <summary>
		/// True for the instance that runs the schedule and raises begin/end notifications; false
		/// for the editor window, which only edits and saves.
		/// </summary>
		private bool m_bIsActiveSchedule;
		/// <summary>
		/// Blocks currently running, matched by Id: ArmAlerts and ReportNoMotion go to the alerts
		/// list and every other type to the recording list; FireSchedulerEvent adds entries and
		/// TerminateSchedulerEvent removes them.
		/// </summary>
		private List<CScheduleEvent> m_ActiveEvents_Alerts;
		private List<CScheduleEvent> m_ActiveEvents_Recording;
		/// <summary>
		/// Editor window position and size, kept between EditSchedule calls and written by
		/// SaveState; the size starts at 700 by 670 until it is restored or set.
		/// </summary>
		private int m_Location_X;
		private int m_Location_Y;
		private int m_Size_Height;
		private int m_Size_Width;
		private bool m_bAlertsModeChangePending;
		/// <summary>
		/// True while EditSchedule has the editor window open.
		/// </summary>
		public bool bEditingSchedule;
		private PersObj m_PersObj;

		/// <summary>
		/// Names written as the third field of each SaveState line; RestoreState ignores the name
		/// and reads lines by position, so the write order in SaveState must match the read order.
		/// </summary>
		private enum PersSubObj
		{
			ActiveScheduleFileName,
			UserAssignedAlertsMode,
			Location_X,
			Location_Y,
			Size_Height,
			Size_Width,
		}

		private enum RightClickNoEvent_MenuActions
		{
			NewArmAlertsEvent,
			NewReportNoMotionEvent,
			NewForceContinuousRecordingEvent,
			NewRecordingAndAlertsOffEvent,
		}

		/// <summary>
		/// Stored in a context-menu item's Tag: the clicked slot time in ticks and which block type
		/// to create.
		/// </summary>
		private struct RightClickNoEvent_MenuItemData
		{
			public long ClickedTime_Ticks;
			public RightClickNoEvent_MenuActions MyAction;
		}

		private enum RightClickOnEvent_MenuActions
		{
			EditItem,
			DeleteItem,
			DuplicateItem,
		}

		/// <summary>
		/// Stored in an on-item context-menu Tag: the clicked item and the action to apply to it.
		/// </summary>
		private struct RightClickOnEvent_MenuItemData
		{
			public Item MyItem;
			public RightClickOnEvent_MenuActions MyAction;
		}

		public delegate void SchedulerEvent(object sender, SchedulerEventArgs e);

		#endregion

		#region User Interface

		#region Events
		/// <summary>
		/// A UserAssignedAlertsModeChanged event is fired when the Simple mode or 
		/// the Schedule changes
		/// </summary>
		public event EventHandler OnUserAssignedAlertsModeChanged;
		/// <summary>
		/// A Scheduling event has occurred and the application will take action in response.
		/// </summary>
		public event SchedulerEvent OnSchedulerEvent;
		/// <summary>
		/// A ScheduleEditEnded event is fired when the user closes a schedule edit window
		/// </summary>
		public event EventHandler OnScheduleEditEnded;
		#endregion

		#region Construction
		/// <summary>
		/// Creates the scheduler; the active schedule fires the scheduled events
		/// </summary>
		/// <param name="bIsActiveSchedule"></param>
		public CScheduler(bool bIsActiveSchedule)
		{
			InitializeComponent();
			m_bIsActiveSchedule = bIsActiveSchedule;
			m_s8NumCams = C.s8MaxSyriRenCams;
			Icon = System.Drawing.Icon.FromHandle(MyBitmaps.Alerts_UseSchedule_16.GetHicon());
			m_Calendar.CurrentView = CalendarView.Timetable;
			// A short time pattern containing HH (for example HH:mm) means a 24-hour culture, so
			// the timetable drops AM/PM; a pattern such as h:mm tt turns on 12-hour display with
			// AM shown.
			if (SyriRenCultureManager.FormatCulture.DateTimeFormat.ShortTimePattern.Contains("HH"))
			{
				m_Calendar.TimetableSettings.TwelveHourFormat = State.False;
				m_Calendar.TimetableSettings.ShowAM = State.False;
			}
			else
			{
				m_Calendar.TimetableSettings.TwelveHourFormat = State.True;
				m_Calendar.TimetableSettings.ShowAM = State.True;
			}
			// Builds the seven visible date columns, starting on the culture's first day of the
			// week that contains today.
			SetCalendarStartDate(DateTime.Today);
			try
			{
				// Lets the schedule create CScheduleEvent items when it loads XML; an
				// ArgumentException from registration is ignored, so building a second CScheduler,
				// as EditSchedule does, still succeeds.
				Schedule.RegisterItemClass(typeof(CScheduleEvent), string.Format(CultureInfo.InvariantCulture, "EvrotecScheduleEvent"), 1);
			}
			catch (ArgumentException)
			{
			}
			m_strInstructions = SchedulerResources.GeneralInstructionsOnSchedulerForm;
			m_Label_HelpText.Text = m_strInstructions;
			m_Timer_ConflictBlinker = new System.Timers.Timer();
			m_Timer_ConflictBlinker.Interval = 700;
			m_Timer_ConflictBlinker.Enabled = false;
			m_Timer_ConflictBlinker.AutoReset = true;
			// With SynchronizingObject set to the form, Elapsed runs on the UI thread, so the
			// handler may touch the calendar and the label directly.
			m_Timer_ConflictBlinker.SynchronizingObject = this;
			m_Timer_ConflictBlinker.Elapsed += new System.Timers.ElapsedEventHandler(m_Timer_ConflictBlinker_Elapsed);
			// Items the user creates interactively are CScheduleEvent, matching the casts used
			// throughout.
			m_Calendar.InteractiveItemType = typeof(CScheduleEvent);
			m_Calendar.DateTimeFormat = SyriRenCultureManager.FormatCulture.DateTimeFormat;
			m_Calendar.ItemTooltipDisplaying += new ItemTooltipEventHandler(m_Calendar_EventTooltipDisplaying);
			// Reminders must stay enabled, because the reminder attached in AddNewEvent is what
			// raises ItemReminderTriggered for each occurrence.
			m_Calendar.Schedule.DisableReminders = false;
			// Only the active schedule turns triggers into notifications; the editor instance
			// shows the same blocks without firing anything.
			if (m_bIsActiveSchedule)
			{
				m_Calendar.Schedule.ItemReminderTriggered += new MindFusion.Scheduling.ItemEventHandler(Schedule_OnEventReminderTriggered);
				m_Calendar.Schedule.ItemEndTimeTriggered += new MindFusion.Scheduling.ItemEventHandler(Schedule_OnEventEndTimeTriggered);
			}
			m_strScheduleFileName = Path.Combine(G.GetSettingsPerApplicationFolder(), s_strXmlBaseFileName);
			m_Calendar.Schedule.RemindersCheckInterval = 15;
			m_UserAssignedAlertsMode = SyriRen.Evrotec.Scheduler.UserAssignedAlertsMode.Undefined;
			// One gradient brush per block type, reused by GetGuiPropertiesForEvent on every paint
			// rather than created per draw.
			m_Brush_AlertsArmed = new MindFusion.Drawing.LinearGradientBrush(Color.LightCoral, Color.Red, 20f);
			m_Brush_NoMotion = new MindFusion.Drawing.LinearGradientBrush(Color.WhiteSmoke, Color.LightGray, 20f);
			m_Brush_ContinousRecord = new MindFusion.Drawing.LinearGradientBrush(Color.LightGreen, Color.Green, 20f);
			m_Brush_Off = new MindFusion.Drawing.LinearGradientBrush(Color.DimGray, Color.Black, 20f);
			m_Calendar.Selection.Changed += new EventHandler(m_Calendar_Selection_Changed);
			m_ToolStripDropDownButton_NewItem.Enabled = true;
			Bitmap ToolStripImages = ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.ScheduleToolStripImageList.bmp");
			m_ImageList.Images.AddStrip(ToolStripImages);
			// The top-left pixel of the strip marks its background colour, which is made
			// transparent; image indexes 0 to 3 are then assigned to Save, New, Edit and Delete.
			m_ImageList.TransparentColor = ToolStripImages.GetPixel(0, 0);
			m_ToolStrip.ImageList = m_ImageList;
			m_ToolStripButton_SaveChanges.ImageIndex = 0;
			m_ToolStripDropDownButton_NewItem.ImageIndex = 1;
			m_ToolStripButton_EditItem.ImageIndex = 2;
			m_ToolStripButton_DeleteItem.ImageIndex = 3;
			m_ActiveEvents_Alerts = new List<CScheduleEvent>();
			m_ActiveEvents_Recording = new List<CScheduleEvent>();
			m_Size_Height = 670;
			m_Size_Width = 700;
			m_bAlertsModeChangePending = false;
			// Set through the property, so the Save button starts disabled.
			bIsDirty = false;
			// Only the editor window listens for password expiry; FormClosing removes the handler
			// again.
			if (!bIsActiveSchedule)
			{
				G.Password.PasswordAuthorizationExpired += new System.EventHandler(this.PasswordAuthorizationExpired);
			}
		}

		private void PasswordAuthorizationExpired(object sender, EventArgs e)
		{
			// When setup options are protected by a private password, the editor saves pending
			// changes without a conflict check and closes as soon as authorization lapses.
			if (G.Password.AccessControlObject.ProtectSetupOptions && G.Password.bUsingPrivatePassword)
			{
				if (m_bIsDirty)
				{
					SaveChanges();
				}
				Close();
			}
		}

		public MindFusion.Scheduling.WinForms.Calendar MyCalendar
		{
			get
			{
				return m_Calendar;
			}
		}

		public void SetLocationAndSize(Point newLoc, Size newSize)
		{
			// Stores the position and size that EditSchedule applies to the next editor window;
			// this form itself is not moved.
			m_Location_X = newLoc.X;
			m_Location_Y = newLoc.Y;
			m_Size_Height = newSize.Height;
			m_Size_Width = newSize.Width;
		}

		public List<CScheduleEvent> ActiveEvents_Alerts
		{
			get
			{
				return m_ActiveEvents_Alerts;
			}
		}

		public List<CScheduleEvent> ActiveEvents_Recording
		{
			get
			{
				return m_ActiveEvents_Recording;
			}
		}
		#endregion

		#region Tool Strip

		private void m_ToolStripButton_SaveChanges_Click(object sender, EventArgs e)
		{
			// Saves only when no two blocks overlap on a shared camera; otherwise the user is told
			// to fix the conflicts and nothing is written.
			CScheduleEvent._ConflictTestResult ConflictResult = CheckForConflicts_AllEvents();
			if (ConflictResult != CScheduleEvent._ConflictTestResult.NoConflict)
			{
				ShowMessageBox(SchedulerResources.Scheduler_FixConflictsBeforeSavingChanges, SchedulerResources.Scheduler_ScheduleConflicts ,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				SaveChanges();
				bIsDirty = false;
			}
		}

		private void m_ToolStripButton_DeleteEvent_Click(object sender, EventArgs e)
		{
			// Each selected block goes through RemoveEvent, which raises EventEnd first if the
			// block is running now.
			if ((null != m_Calendar.ItemSelection) && (null != m_Calendar.ItemSelection.Items) && (m_Calendar.ItemSelection.Count > 0))
			{
				List<CScheduleEvent> SelectedEvents = new List<CScheduleEvent>();
				foreach (Item Item in m_Calendar.ItemSelection.Items)
				{
					SelectedEvents.Add((CScheduleEvent)Item);
				}
				foreach (CScheduleEvent EventToRemove in SelectedEvents)
				{
					RemoveEvent(EventToRemove);
				}
			}
		}

		private void m_Calendar_EventSelectionChanged(object sender, ItemSelectionEventArgs e)
		{
			UpdateToolStripButtonEnables();
		}

		private void m_ToolStripButton_EditEvent_Click(object sender, EventArgs e)
		{
			if ((null != m_Calendar.ItemSelection) && (null != m_Calendar.ItemSelection.Items) && (m_Calendar.ItemSelection.Count > 0))
			{
				// Edits only the first selected item, and only when it is a CScheduleEvent; the
				// Edit button is enabled only for a single selection anyway.
				if (m_Calendar.ItemSelection.Items[0] is CScheduleEvent)
				{
					EditEvent(m_Calendar.ItemSelection.Items[0] as CScheduleEvent);
				}
			}
		}
		/// <summary>
		/// UpdateToolStripButtonEnables
		/// </summary>
		private void UpdateToolStripButtonEnables()
		{
			// New is available only with no item selected, Edit only with exactly one, and Delete
			// with one or more; for example, two selected blocks give New off, Edit off and Delete
			// on.
			bool bEnable = true;
			if ((null != m_Calendar.ItemSelection) && (null != m_Calendar.ItemSelection.Items) && (m_Calendar.ItemSelection.Count > 0))
			{
				// Can't create new event on top of old eventevent, so disable button
				bEnable = false;
			}
			m_ToolStripDropDownButton_NewItem.Enabled = bEnable;
			bEnable = false;
			if ((null != m_Calendar.ItemSelection) && (null != m_Calendar.ItemSelection.Items) && (1 == m_Calendar.ItemSelection.Count))
			{
				// Can't Edit if there are no events selected or multiple events selected, so disable button
				bEnable = true;
			}
			m_ToolStripButton_EditItem.Enabled = bEnable;
			bEnable = false;
			if ((null != m_Calendar.ItemSelection) && (null != m_Calendar.ItemSelection.Items) && (m_Calendar.ItemSelection.Count > 0))
			{
				// Can't Delete if there are no events selected so disable button
				bEnable = true;
			}
			m_ToolStripButton_DeleteItem.Enabled = bEnable;
		}

		#endregion

		#region Tool Strip Drop Down
		private void m_ToolStripMenuItem_ArmAlerts_Click(object sender, EventArgs e)
		{
			CreateNewEventFromDropDown(CScheduleEvent.ScheduleEvents.ArmAlerts);
		}
		private void m_ToolStripMenuItem_ReportNoMotion_Click(object sender, EventArgs e)
		{
			CreateNewEventFromDropDown(CScheduleEvent.ScheduleEvents.ReportNoMotion);
		}
		private void m_ToolStripMenuItem_ForceContinuousRecording_Click(object sender, EventArgs e)
		{
			CreateNewEventFromDropDown(CScheduleEvent.ScheduleEvents.ForceContinuousRecording);
		}
		private void m_ToolStripMenuItem_RecordingAndAlertsOff_Click(object sender, EventArgs e)
		{
			CreateNewEventFromDropDown(CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff);
		}
		/// <summary>
		/// CreateNewEventFromDropDown
		/// </summary>
		/// <param name="type"></param>
		private void CreateNewEventFromDropDown(CScheduleEvent.ScheduleEvents type)
		{
			if (null != m_Calendar.Selection)
			{
				// Without platinum, ArmAlerts and ReportNoMotion show the upgrade notice and
				// nothing is added.
				if (!CheckForPlatinumFeature(type))
				{
					using (PlatinumNoticeForm TheForm = new PlatinumNoticeForm(this, PlatinumNoticeForm.PlatinumFeatures.ScheduledAlerts))
					{
						TheForm.ShowDialog();
						return;
					}
				}

				DaysOfWeek NewEventDaysOfWeek;
				CScheduleEvent NewEvent = new CScheduleEvent();
				if ((null != m_Calendar.Selection) && (null != m_Calendar.Selection.Ranges) && (m_Calendar.Selection.Ranges.Count > 0))
				{
					// Ranges holds the selection start at index 0 and the end at index 1; dragging
					// Tuesday 09:00 to 11:00 gives 09:00 to 10:59:35, repeating Monday to Friday
					// because Tuesday is a weekday.
					NewEvent.StartTime = (DateTime)m_Calendar.Selection.Ranges[0];
					NewEvent.EndTime = ((DateTime)m_Calendar.Selection.Ranges[1]).AddSeconds(-EventEarlyEnd_Sec);
					NewEvent.ScheduleEventType = type;
					NewEventDaysOfWeek = GetDefaultDaysOfWeek(NewEvent.StartTime);
				}
				else
				{	// if nothing is selected then create a mon thru fri event 8 to 5
					// Monday's date in the displayed week comes from
					// GetDateTimeForDayInDisplayedWeek; the end is 17:00 less 25 seconds, which is
					// 16:59:35.
					NewEvent.StartTime = GetDateTimeForDayInDisplayedWeek(DayOfWeek.Monday).AddHours(8);
					NewEvent.EndTime = GetDateTimeForDayInDisplayedWeek(DayOfWeek.Monday).AddHours(17).AddSeconds(-EventEarlyEnd_Sec);
					NewEvent.ScheduleEventType = type;
					NewEventDaysOfWeek = dowWeekdays;
				}
				// Type-specific defaults are set before AddNewEvent, which then opens the
				// properties dialog because bEditEvent is true.
				NewEvent.SetDefaultPropertiesForNewEvent();
				AddNewEvent(NewEvent, true, NewEventDaysOfWeek);
			}
		}
		private void m_Calendar_MouseUp(object sender, MouseEventArgs e)
		{	// respond only to result of a dragged selection in the calendar
			if ((null != m_Calendar.Selection) && (!m_Calendar.Selection.IsEmpty) && 
				(null != m_Calendar.Selection.Ranges) && (m_Calendar.Selection.Ranges.Count > 0))
			{
				TimeSpan SelectionSpan = (DateTime)m_Calendar.Selection.Ranges[1] - (DateTime)m_Calendar.Selection.Ranges[0];
				// A drag covering one 30-minute cell or less counts as a click and creates
				// nothing; a drag from 10:00 to 11:00 (60 minutes) creates a block of the default
				// type.
				if (SelectionSpan > TimeSpan.FromMinutes(30))
				{
					CScheduleEvent NewEvent = new CScheduleEvent();
					if ((null != m_Calendar.Selection) && (null != m_Calendar.Selection.Ranges) && (m_Calendar.Selection.Ranges.Count > 0))
					{
						NewEvent.StartTime = (DateTime)m_Calendar.Selection.Ranges[0];
						NewEvent.EndTime = ((DateTime)m_Calendar.Selection.Ranges[1]).AddSeconds(-EventEarlyEnd_Sec);
						NewEvent.ScheduleEventType = GetDefaultEventType;
						NewEvent.SetDefaultPropertiesForNewEvent();
						AddNewEvent(NewEvent, true, GetDefaultDaysOfWeek(NewEvent.StartTime));
					}
					else
					{	// if nothing is selected then create a mon thru fri event 8 to 5
						NewEvent.StartTime = GetDateTimeForDayInDisplayedWeek(DayOfWeek.Monday).AddHours(8);
						NewEvent.EndTime = GetDateTimeForDayInDisplayedWeek(DayOfWeek.Monday).AddHours(17).AddSeconds(-EventEarlyEnd_Sec);
						NewEvent.ScheduleEventType = GetDefaultEventType;
						NewEvent.SetDefaultPropertiesForNewEvent();
						AddNewEvent(NewEvent, true, dowWeekdays);
					}
				}
			}
		}
		#endregion

		#region UI Helpers
		public CScheduleEvent.ScheduleEvents GetDefaultEventType
		{
			get
			{
				// Platinum users get ArmAlerts; others get ForceContinuousRecording, a type
				// CheckForPlatinumFeature accepts without platinum, so mouse-created blocks do not
				// hit the upgrade notice.
				if (G.RemoteViewing.IsPlatinum)
				{
					return CScheduleEvent.ScheduleEvents.ArmAlerts;
				}
				else
				{
					return CScheduleEvent.ScheduleEvents.ForceContinuousRecording;
				}
			}
		}

		/// <summary>
		/// GetDefaultDaysOfWeek
		/// </summary>
		/// <param name="dtTimeToCheck"></param>
		/// <returns></returns>
		private DaysOfWeek GetDefaultDaysOfWeek(DateTime dtTimeToCheck)
		{
			// Maps a start time to the default recurrence set: Wednesday gives Monday through
			// Friday, and Sunday gives Saturday and Sunday.
			DaysOfWeek returnVal = DaysOfWeek.None;
			switch (dtTimeToCheck.DayOfWeek)
			{
			case DayOfWeek.Monday:
			case DayOfWeek.Tuesday:
			case DayOfWeek.Wednesday:
			case DayOfWeek.Thursday:
			case DayOfWeek.Friday:
				returnVal = dowWeekdays;
				break; 
			case DayOfWeek.Saturday:
			case DayOfWeek.Sunday:
				returnVal = dowWeekends;
				break;
			}
			return returnVal;
		}
		private void CScheduler_Calendar_FormClosing(object sender, FormClosingEventArgs e)
		{
			// A user close can be cancelled by CheckForAllowClose unless the application is
			// shutting down; other close reasons skip the prompt.
			if (e.CloseReason == CloseReason.UserClosing)
			{
				if (!G.bAppTerminating)
				{
					if (!CheckForAllowClose())
					{
						e.Cancel = true;
					}
				}
			}
			// Re-syncs running blocks with the clock whenever the form closes, including when the
			// close was just cancelled.
			ProcessEventsForCurrentTime();
			if ((false == m_bIsActiveSchedule) && !e.Cancel)
			{
				G.Password.PasswordAuthorizationExpired -= new System.EventHandler(this.PasswordAuthorizationExpired);
			}
		}

		#endregion

		#region Draw Routines
		private void m_Calendar_Draw(object sender, CustomDrawArgs e)
		{	
			Graphics g = e.Graphics;
			// The content pass draws only the label; the block's fill comes from the Style.Brush
			// that GetGuiPropertiesForEvent sets.
			if (e.Element == CustomDrawElements.Content)
			{
				if (e.Item is CScheduleEvent)
				{
					CScheduleEvent EventToDraw = (e.Item as CScheduleEvent);
					string strTextToDraw;
					Brush m_BrushToDraw;
					GetGuiPropertiesForEvent(g, EventToDraw, out strTextToDraw, out m_BrushToDraw);
					Rectangle MyRect = e.Bounds;
					// Text is drawn only when the block is more than 25 pixels tall; shorter
					// blocks show colour alone.
					if (MyRect.Height > EventEarlyEnd_Sec)
					{	// only draw for events tall enough to show the text
						Font UseFont;
						// Falls back from the element style's font to the item settings font, then
						// to the timetable font, taking the first that is not null.
						UseFont = e.Style.Font;
						if (UseFont == null)
						{
							UseFont = m_Calendar.ItemSettings.Style.Font;
						}
						if (UseFont == null)
						{
							UseFont = m_Calendar.TimetableSettings.Style.Font;
						}
						SizeF size = e.Graphics.MeasureString(strTextToDraw, UseFont);
						// The measured text is clamped to the bounds less 4 pixels and anchored 3
						// pixels in from the bottom-right corner; for bounds 100 wide and text
						// measuring 120, the width becomes 96 and X is Right minus 99.
						if (size.Width > e.Bounds.Width-4)
						{
							size.Width = e.Bounds.Width-4;
						}
						if (size.Height > e.Bounds.Height-4)
						{
							size.Height = e.Bounds.Height-4;
						}
						Rectangle rect = new Rectangle (e.Bounds.Right-(int)size.Width-3, 
							e.Bounds.Bottom-(int)size.Height-3, (int)size.Width, (int)size.Height);
						e.Graphics.DrawString(strTextToDraw, UseFont, m_BrushToDraw, rect.X, rect.Y);
					}
				}
				return;    // only handle calendar events, nothing else
			}
			// Background passes call the same routine so the item's Style brush and colours are
			// set, and the orange blink fill is painted, before the content pass; the returned
			// text and brush are not used here.
			if (e.Element == CustomDrawElements.Background)
			{	// Show colors in the header rather than in the calendar view
				CScheduleEvent EventToDraw = (e.Item as CScheduleEvent);
				string strTextToDraw;
				Brush HeaderTextBrush;
				GetGuiPropertiesForEvent(g, EventToDraw, out strTextToDraw, out HeaderTextBrush);
			}
		}
		/// <summary>
		/// GetGuiPropertiesForEvent
		/// </summary>
		/// <param name="g"></param>
		/// <param name="theEvent"></param>
		/// <param name="msg"></param>
		/// <param name="modeTextBrush"></param>
		private void GetGuiPropertiesForEvent(Graphics g, CScheduleEvent theEvent, out string msg, out Brush modeTextBrush)
		{	// get appearance and text for each event and create as necessary
			// Sets the event's Style colours by type and returns a label and a text brush that
			// contrasts with the fill: black text on the red, grey and green blocks, white text on
			// the black Off block. ArmOrNoMotionAlert or a null event leaves msg empty and the
			// brush null.
			msg = "";
			modeTextBrush = null;
			if (null != theEvent)
			{
				switch (theEvent.ScheduleEventType)
				{
				case CScheduleEvent.ScheduleEvents.ArmOrNoMotionAlert:
				{
					break;
				}
				case CScheduleEvent.ScheduleEvents.ArmAlerts:
				{
					theEvent.Style.Brush = m_Brush_AlertsArmed;
					theEvent.Style.TextColor = Color.Black;
					theEvent.Style.HeaderTextColor = Color.Black;
					modeTextBrush = Brushes.Black;
					msg += SchedulerResources.Scheduler_EventTypeToDisplay_Arm;
					break;
				}
				case CScheduleEvent.ScheduleEvents.ForceContinuousRecording:
				{
					theEvent.Style.Brush = m_Brush_ContinousRecord;
					theEvent.Style.TextColor = Color.Black;
					theEvent.Style.HeaderTextColor = Color.Black;
					modeTextBrush = Brushes.Black;
					msg += SchedulerResources.Scheduler_EventTypeToDisplay_Record;
					break;
				}
				case CScheduleEvent.ScheduleEvents.ReportNoMotion:
				{	
					theEvent.Style.Brush = m_Brush_NoMotion;
					theEvent.Style.TextColor = Color.Black;
					theEvent.Style.HeaderTextColor = Color.Black;
					modeTextBrush = Brushes.Black;
					msg += SchedulerResources.Scheduler_EventTypeToDisplay_NoMotion;
					break;
				}
				case CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff:
				{	
					theEvent.Style.Brush = m_Brush_Off;
					theEvent.Style.TextColor = Color.White;
					theEvent.Style.HeaderTextColor = Color.White;
					modeTextBrush = Brushes.White;
					msg += SchedulerResources.Scheduler_EventTypeToDisplay_Off;
					break;
				}
				}
			}
			// The fill is painted only on the "on" half of the blink cycle and only for the block
			// whose Id matches m_EventInConflict, so the conflicting block alternates with its
			// normal colour every 700 ms.
			bool bErrorBlink =
				(null != theEvent) &&
				(null != m_EventInConflict)
			  &&	(theEvent.Id == m_EventInConflict.Id)
			  &&	m_bErrorEventBlinkState;
			if (bErrorBlink)
			{
				// Skips an empty clip area, so the gradient brush is never built over a zero-sized
				// rectangle.
				if (0 < g.ClipBounds.Height)
				{
					if (0 < g.ClipBounds.Width)
					{
						Rectangle FillRect = new Rectangle((int)g.ClipBounds.X, (int)g.ClipBounds.Y, (int)g.ClipBounds.Width, (int)g.ClipBounds.Height);
						using (Brush FillBrush = new System.Drawing.Drawing2D.LinearGradientBrush(FillRect, Color.Orange, Color.Gold, 20))
						{
							g.FillRectangle(FillBrush, FillRect);
						}
					}
				}
			}
		}
		#endregion
		#endregion

		#region New/Remove/Edit Events

		private bool bIsDirty
		{
			set
			{
				// Write-only: sets the flag and enables the Save button exactly when there are
				// unsaved changes.
				m_bIsDirty = value;
				m_ToolStripButton_SaveChanges.Enabled = m_bIsDirty;
			}
		}
		/// <summary>
		/// Remove the events in schedule
		/// </summary>
		public void Schedule_ClearAllEvents()
		{
			// Empties the calendar's schedule without touching the active-event lists or the dirty
			// flag.
			m_Calendar.Schedule.Clear();
		}
		/// <summary>
		/// Thread-safe ShowMessageBox 
		/// </summary>
		/// <param name="msg">msg to show</param>
		/// <param name="title">title of the msg box</param>
		/// <param name="buttons">buttons, e.g., DialogResult.Yes, .Cancel, etc.</param>
		/// <param name="icon">icon, e.g., Warning, Information, Question</param>
		/// <returns>DialogResult of the message box</returns>
		private delegate DialogResult Delegate_ShowMessageBox(string s1, string s2, MessageBoxButtons b, MessageBoxIcon i);
		private DialogResult ShowMessageBox(string msg, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// If this method is being called on a thread other than the UI thread, then
			// invoke a test delegate of itself
			if (this.InvokeRequired)
			{
				Delegate_ShowMessageBox dlg = new Delegate_ShowMessageBox(this.ShowMessageBox);
				return (DialogResult)this.Invoke(dlg, new object[] { msg, title, buttons, icon });
			}
			return MessageBox.Show(this, msg, title, buttons, icon);
		}
		private delegate DialogResult Delegate_ShowWarningDialog(string s);
		private DialogResult ShowWarningDialog(string msg)
		{
			// If this method is being called on a thread other than the UI thread, then
			// invoke a test delegate of itself
			if (this.InvokeRequired)
			{
				Delegate_ShowWarningDialog dlg = new Delegate_ShowWarningDialog(this.ShowWarningDialog);
				return (DialogResult)this.Invoke(dlg, new object[] { msg });
			}
			return MessageBox.Show(this, msg, SyriRen.Evrotec.Properties.Resources.Camera_Email_SetupIncomplete,
				MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
		}
		public void AddNewEvent(CScheduleEvent NewEvent, bool bEditEvent, DaysOfWeek dow)
		{
			m_Calendar.Selection.Reset();
			// Puts a block into the schedule as a weekly recurring item. The order matters: the
			// block is added, then fetched back by Id, so the recurrence, reminder and days are
			// set on the instance the schedule holds. A dow of None means the block repeats only
			// on its start day.
			if (!G.Scheduler.CheckForPlatinumFeature(NewEvent.ScheduleEventType))
			{
				using (PlatinumNoticeForm TheForm = new PlatinumNoticeForm(this, PlatinumNoticeForm.PlatinumFeatures.ScheduledAlerts))
				{
					TheForm.ShowDialog();
					return;
				}
			}
			// Alert blocks need a valid alert e-mail list; if validation reports any error, the
			// user may open e-mail setup, but either way the block is not added and must be
			// created again.
			if ((NewEvent.ScheduleEventType == CScheduleEvent.ScheduleEvents.ArmAlerts) || (NewEvent.ScheduleEventType == CScheduleEvent.ScheduleEvents.ReportNoMotion))
			{
				if (G.Mail.ValidateEmailValues(G.Mail.EmailDestinations_AlertsList, true) != CMail.EmailSetupResult.NoErrors)
				{
					string strMsg = SchedulerResources.Scheduler_Warning_MustSetupYourEmailAccount;
					strMsg += Environment.NewLine + Environment.NewLine;
					strMsg += SchedulerResources.Scheduler_Warning_WouldYouLikeToSetupYourEmailInformationNow;
					DialogResult res = ShowWarningDialog(strMsg);
					if (res == DialogResult.Yes)
					{
						using (EmailConfigurationForm ef = new EmailConfigurationForm())
						{
							ef.ShowFormRequest(this);
						}
					}
					return;
				}
			}
			// An empty name gets the lowest free number from GetUniqueEventName.
			if (NewEvent.strEventName == "")
			{
				NewEvent.strEventName = GetUniqueEventName();
			}
			// The Id check keeps a block that is already in the schedule from being inserted
			// twice.
			if (null == GetEventById(NewEvent.Id))
			{
				m_Calendar.Schedule.Items.Add(NewEvent);
			}
			NewEvent = GetEventById(NewEvent.Id);
			Recurrence rec = new Recurrence();
			rec.Pattern = RecurrencePattern.Weekly;
			// The recurrence starts at a fixed past date and never ends, so the block appears in
			// every displayed week; exceptions are cleared so that no single occurrence is
			// skipped.
			rec.StartDate = new DateTime(2006, 1, 1);
			rec.RecurrenceEnd = RecurrenceEnd.Never;
			rec.ClearExceptions();
			// A reminder with a 5-second interval is put on the recurrence master; on the active
			// schedule its trigger raises ItemReminderTriggered, which begins the block.
			Reminder rem = new Reminder();
			rem.Type = ReminderType.Event;
			rem.TimeInterval = TimeSpan.FromSeconds(5);
			NewEvent.Recurrence = rec;
			NewEvent.Recurrence.Master.Reminder = rem;
			if (dow != DaysOfWeek.None)
			{
				NewEvent.Recurrence.DaysOfWeek = dow;
			}
			else
			{
				NewEvent.Recurrence.DaysOfWeek = DayOfWeek2MindFusionDaysOfWeek(NewEvent.StartTime.DayOfWeek);
			}
			// When the end falls exactly on midnight (MinutesInEndDay is 0), a further 25 seconds
			// are taken off, so the end stays on the previous day: Tuesday 00:00 becomes Monday
			// 23:59:35.
			if (0 == NewEvent.MinutesInEndDay)
			{	// simulate a end time of midnight with values up to yesterday day with minutes = 1440
				NewEvent.EndTime = NewEvent.EndTime.AddSeconds(-EventEarlyEnd_Sec);
			}
			bIsDirty = true;
			// With bEditEvent the properties dialog opens, and its closing path runs the conflict
			// check; otherwise the conflict check runs directly.
			if (bEditEvent)
			{
				EditEvent(NewEvent);
			}
			else
			{
				CheckForConflicts(NewEvent);
			}
			UpdateToolStripButtonEnables();
		}
		/// <summary>
		/// Open the event properties form for this event
		/// </summary>
		/// <param name="anEvent"></param>
		private void EditEvent(CScheduleEvent anEvent)
		{
			// Opens the properties dialog on the schedule's own instance of the block. Any change
			// marks the schedule dirty; DialogResult.Abort means the user deleted the block, which
			// is then removed; a block that is kept is re-checked for conflicts, and the calendar
			// is repainted.
			if (null == anEvent)
			{
				return;
			}
			anEvent = GetEventById(anEvent.Id);
			using (CScheduleEventPropertiesForm form = new CScheduleEventPropertiesForm(this))
			{
				form.SetEvent(anEvent);
				DialogResult result = form.ShowDialog(this);
				if (form.bEventChanged)
				{
					bIsDirty = true;
				}
				if (result == DialogResult.Abort)
				{
					RemoveEvent(anEvent);
					anEvent = null;
				}
				if (null != anEvent)
				{
					CheckForConflicts(anEvent);
				}
			}
			m_Calendar.Invalidate();
		}
		public DaysOfWeek DayOfWeek2MindFusionDaysOfWeek(DayOfWeek dtDayOfWeek)
		{
			// DayOfWeek numbers the days 0 to 6, while the MindFusion type is a set combined with
			// |, so each day needs its own case; an unmatched value gives None.
			DaysOfWeek returnVal = DaysOfWeek.None;
			switch (dtDayOfWeek)
			{
			case DayOfWeek.Sunday:
				returnVal = DaysOfWeek.Sunday;
				break;
			case DayOfWeek.Monday:
				returnVal = DaysOfWeek.Monday;
				break;
			case DayOfWeek.Tuesday:
				returnVal = DaysOfWeek.Tuesday;
				break;
			case DayOfWeek.Wednesday:
				returnVal = DaysOfWeek.Wednesday;
				break;
			case DayOfWeek.Thursday:
				returnVal = DaysOfWeek.Thursday;
				break;
			case DayOfWeek.Friday:
				returnVal = DaysOfWeek.Friday;
				break;
			case DayOfWeek.Saturday:
				returnVal = DaysOfWeek.Saturday;
				break;
			}
			return returnVal;
		}

		private DaysOfWeek GetDaysOfWeek(DateTime dtStart, DateTime dtEnd)
		{
			// ORs together the day flags of every day from dtStart up to, but not including, dtEnd
			// in one-day steps: Friday 22:00 to Sunday 06:00 gives Friday and Saturday, and an end
			// not later than the start gives None.
			DaysOfWeek returnVal = DaysOfWeek.None;

			for (DateTime dt = dtStart; dt < dtEnd; dt = dt.AddDays(1))
			{
				returnVal |= DayOfWeek2MindFusionDaysOfWeek(dt.DayOfWeek);
			}
			return returnVal;
		}

		/// <summary>
		/// GetUniqueEventName
		/// </summary>
		/// <returns></returns>
		private string GetUniqueEventName()
		{
			// Tries 1, 2, 3 and so on in the localized name format and rescans from the start
			// after each hit; if the names for 1 and 2 are taken, the name for 3 is returned.
			int nEventNumber = 1;
			string strName = string.Empty;
			bool bNameInUse = true;
			do
			{
				bNameInUse = false;
				strName = string.Format(CultureInfo.CurrentCulture, SchedulerResources.Scheduler_DefaultEventName_Event0, nEventNumber);
				foreach (CScheduleEvent anEvent in m_Calendar.Schedule.Items)
				{
					if (anEvent.strEventName == strName)
					{
						bNameInUse = true;
						nEventNumber++;
						break;
					}
				}
			} while (bNameInUse);
			return strName;
		}

		#endregion

		#region XML I/O commands

		// 
		// Tools>schedule manager
		// 
		private static string s_strXmlBaseFileName = string.Format(CultureInfo.InvariantCulture, "SyriRen Schedule.wccs");
		public string ScheduleFileName
		{
			get
			{
				// The getter rewrites a missing path to the default file, so after
				// ScheduleFileName is set to an empty string, the next read returns the default
				// schedule path.
				if (!File.Exists(m_strScheduleFileName))
				{	//  just build them the default schedule if the filename stored became invalid
					m_strScheduleFileName = Path.Combine(G.GetSettingsPerApplicationFolder(), s_strXmlBaseFileName);
				}
				return m_strScheduleFileName;
			}
			set
			{
				m_strScheduleFileName = value;
			}
		}
		public void SaveChanges()
		{
			// Writes the whole schedule as indented UTF-8 XML to ScheduleFileName, replacing the
			// file, then clears the dirty flag; no conflict check happens here, so callers that
			// need one run it first.
			XmlTextWriter writer = new XmlTextWriter(ScheduleFileName, System.Text.Encoding.UTF8);
			writer.Formatting = Formatting.Indented;
			m_Calendar.Schedule.SaveTo(writer, true);
			writer.Close();
			bIsDirty = false;
		}
		private void m_Button_ApplyChanges_Click(object sender, System.EventArgs e)
		{
			// Same rule as the Save button: the file is written only when no conflict is found.
			CScheduleEvent._ConflictTestResult ConflictResult = CheckForConflicts_AllEvents();
			if (ConflictResult != CScheduleEvent._ConflictTestResult.NoConflict)
			{
				ShowMessageBox(SchedulerResources.Scheduler_FixConflictsBeforeSavingChanges, SchedulerResources.Scheduler_ScheduleConflicts ,
					MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				SaveChanges();
			}
		}
		private bool CheckForAllowClose()
		{
			// Returns true to let the form close. With unsaved changes, Yes saves if there are no
			// conflicts and a conflict keeps the form open; No closes without saving; Cancel keeps
			// the form open.
			if (m_bIsDirty)
			{
				DialogResult result = ShowMessageBox(SchedulerResources.Scheduler_Query_SaveYourChangesBeforeExiting, SchedulerResources.Scheduler_SaveSyriRenSchedule,
					MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
				if (result == DialogResult.Yes)
				{	// We are supposed to save the changes, so only allow close close if there are no conflicts
					CScheduleEvent._ConflictTestResult ConflictResult = CheckForConflicts_AllEvents();
					if (ConflictResult != CScheduleEvent._ConflictTestResult.NoConflict)
					{
						ShowMessageBox(SchedulerResources.Scheduler_FixConflictsBeforeExiting, SchedulerResources.Scheduler_ScheduleConflicts,
							MessageBoxButtons.OK, MessageBoxIcon.Error);
						return false;
					}
					else
					{
						m_Button_ApplyChanges_Click(null, null);
					}
				}
				else if (result == DialogResult.Cancel)
				{	// cancel the window close command
					return false;
				}
			}
			return true;
		}
		public bool LoadScheduleFromFile(string strFileName)
		{
			// Replaces the calendar contents with the file's blocks. A missing file throws, and
			// the callers catch it; a failed load is logged and returns false. The active schedule
			// immediately re-syncs running blocks to the clock.
			bool bOKToLoad = false;
			if (File.Exists(strFileName))
			{
				try
				{
					m_Calendar.Schedule.LoadFrom(strFileName, ContentType.Xml);
					ScheduleFileName = strFileName;
					bIsDirty = false;
					bOKToLoad = true;
					if (m_bIsActiveSchedule)
					{
						ProcessEventsForCurrentTime();
					}
				}
				catch (Exception exc)
				{
					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
						"Exception in {0}, attempting to load file {1}.  Exception: {2}",
						MethodBase.GetCurrentMethod().Name, strFileName, exc), true);
				}
			}
			else
			{
				throw new Exception(string.Format(CultureInfo.InvariantCulture, "File not found exception"));
			}
			// Every block is given settings for every camera, and the file is rewritten if any
			// camera had to be added; this step also runs after a failed load.
			if (CScheduleEvent.EnsureCamerasCoveredResult.CameraAdded == EnsureAllEventsHaveAllCameraObjects())
			{				// Must cover all ovject with new cameras if any were added
				SaveChanges();
			}
			m_Calendar.Invalidate();
			return bOKToLoad;
		}
		public bool ChangeToSchedule(string strFileName)
		{
			// Clears first, so a failed load leaves an empty schedule; the file name is then
			// emptied, which makes ScheduleFileName fall back to the default file.
			m_Calendar.Schedule.Clear();
			bool returnVal = false;
			try
			{
				returnVal = LoadScheduleFromFile(strFileName);
			}
			catch
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
					"Failed to load file {0} in {1}", strFileName,
					MethodBase.GetCurrentMethod().Name), true);
				ScheduleFileName = "";
				returnVal = false;
			}
			return returnVal;
		}	
		public string[] GetListOfAvailableSchedules()
		{
			string baseDir = G.GetSettingsPerApplicationFolder();
			// Directory.GetFiles returns full paths of the .wccs files in the settings folder, not
			// bare names.
			return Directory.GetFiles(baseDir, "*.wccs");
		}
		#endregion

		#region Event Monitoring

        #region Triggered/Event End Event Handlers
        /// <summary>
        /// Schedule_OnEventReminderTriggered
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Schedule_OnEventReminderTriggered(object sender, MindFusion.Scheduling.ItemEventArgs e)
        {
            // Reminder triggers reach only the active instance; items that are not CScheduleEvent
            // are ignored, and FireSchedulerEvent drops repeats for a block that is already
            // running, and begins nothing while the editor is open.
            CScheduleEvent theEvent = e.Item as CScheduleEvent;
            if (null != theEvent)
            {
                FireSchedulerEvent(theEvent);
            }
        }
        /// <summary>
        /// Schedule_OnEventEndTimeTriggered
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Schedule_OnEventEndTimeTriggered(object sender, MindFusion.Scheduling.ItemEventArgs e)
        {
            // End-time triggers remove the block from its active list and raise EventEnd if it was
            // running.
            CScheduleEvent theEvent = e.Item as CScheduleEvent;
            if (null != theEvent)
            {
                TerminateSchedulerEvent(theEvent);
            }
        }
        #endregion

		#region Change mode
		public void EditSchedule()
		{	// check for password rights
			// Opening the editor needs the password when either setup options or arm/disarm are
			// protected by a private password; a wrong or cancelled entry returns without opening
			// anything.
			if ((G.Password.AccessControlObject.ProtectSetupOptions && G.Password.bUsingPrivatePassword) || 
				(G.Password.AccessControlObject.ProtectArmDisarm && G.Password.bUsingPrivatePassword))
			{
				CPassword.PwdAuthenticateResult result = G.Password.AuthenticatePassword(SyriRen.Evrotec.Properties.Resources.PasswordAuthenticationReason_ViewTheCommandCenterSchedule, true);
				if (result != CPassword.PwdAuthenticateResult.CorrectPwd)
				{	// the user is not authorized to make changes
					return;
				}
			}
			bEditingSchedule = true;
			// The editor is a non-active CScheduler, so its triggers do nothing; it receives this
			// schedule's items and the stored window placement.
			CScheduler ScheduleWindow = new CScheduler(false);
			ScheduleWindow.Location = new Point(m_Location_X, m_Location_Y);
			ScheduleWindow.Size = new Size(m_Size_Width, m_Size_Height);
			foreach (CScheduleEvent anEvent in m_Calendar.Schedule.Items)
			{
				if (null != anEvent)
				{
					if (null != anEvent)
					{
						ScheduleWindow.MyCalendar.Schedule.Items.Add(anEvent);
					}
				}
			}
			// Ends every running block and raises EventEnd for each, so nothing is scheduled while
			// the user edits.
			TerminateSchedulerEvent(null);
			// Modal. The editor saves to the file itself; on return its placement is remembered
			// and this schedule is rebuilt from the file, so only saved changes take effect, and
			// the reload begins whatever blocks are due now.
			ScheduleWindow.ShowDialog();
			m_Location_X = ScheduleWindow.Location.X;
			m_Location_Y = ScheduleWindow.Location.Y;
			m_Size_Width = ScheduleWindow.Size.Width;
			m_Size_Height = ScheduleWindow.Size.Height;
			bEditingSchedule = false;
			m_Calendar.Schedule.Clear();
			try
			{
				LoadScheduleFromFile(this.ScheduleFileName);
			}
			catch
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
					"Failed to load file {0} in {1} (B)", m_strScheduleFileName,
					MethodBase.GetCurrentMethod().Name), true);
				ScheduleFileName = "";
			}
			ScheduleWindow.Dispose();
			// Fire the event as complete
			EventHelper.FireEventAsync(OnScheduleEditEnded, this, EventArgs.Empty, G.EvrotecEventLog);
		}
		#endregion

		#region Register for other events
		public void RegisterForOtherEvents()
		{
			// Subscribes to camera discovery so that new cameras get settings in every block; the
			// active instance also follows registered-product changes.
			G.CameraMgr.OnAnyCameraDiscoveryStatusChanged += new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
            if (m_bIsActiveSchedule)
            {
                G.RemoteViewing.OnRVRegisteredProductsChanged += new System.EventHandler(RemoteViewing_OnRVRegisteredProductsChanged);
            }
		}
		public void UnRegisterForOtherEvents()
		{
			// Removing with a fresh delegate works because delegates compare equal by target and
			// method.
			G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -= new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
            if (m_bIsActiveSchedule)
            {
                G.RemoteViewing.OnRVRegisteredProductsChanged -= new System.EventHandler(RemoteViewing_OnRVRegisteredProductsChanged);
            }
        }
        private void RemoteViewing_OnRVRegisteredProductsChanged(object sender, EventArgs e)
        {
        }
		private void CameraMgr_OnAnyCameraDiscoveryStatusChanged(object sender , CCamera.CameraEventArgs e)
		{
			// When a camera is detected, enabled or not, each block that has no settings for it
			// gets default settings; the schedule is not marked dirty or saved here.
			CCamera camera = (CCamera)sender;
			sbyte s8CameraNumber = camera.s8CameraNumber;
			if ((camera.UPnPState == CCamera._UPnPState.DetectedAndReady) ||
				(camera.UPnPState == CCamera._UPnPState.DetectedButDisabled))
			{
				Dictionary<CCamera, PerCameraAlertSettings> PcasColl;
				PerCameraAlertSettings PcasInColl;
				foreach (CScheduleEvent anEvent in m_Calendar.Schedule.Items)
				{	// make sure all schedule events have a pcas object for the new camera
					PcasColl = anEvent.PerCamAlertSettingsCollection;
					if (!PcasColl.TryGetValue(camera, out PcasInColl))
					{
						anEvent.AddDefaultPcasForCamera(camera);
					}
				}
			}
		}
		#endregion
        private CScheduleEvent.EnsureCamerasCoveredResult EnsureAllEventsHaveAllCameraObjects()
        {
            // Returns CameraAdded if at least one block gained settings for some camera, and
            // AlreadyCoveredOK otherwise; every block is checked, not only up to the first
            // addition.
            CScheduleEvent.EnsureCamerasCoveredResult retVal = CScheduleEvent.EnsureCamerasCoveredResult.AlreadyCoveredOK;
            foreach (CScheduleEvent anEvent in m_Calendar.Schedule.Items)
            {	// make sure all events have a pcas object for every camera
                if (null != anEvent)
                {
                    CScheduleEvent.EnsureCamerasCoveredResult localResult = anEvent.EnsureAllCameraObjectsCovered();
                    if (CScheduleEvent.EnsureCamerasCoveredResult.CameraAdded == localResult)
                    {
                        retVal = CScheduleEvent.EnsureCamerasCoveredResult.CameraAdded;
                    }
                }
            }
            return retVal;
        }

        public void ProcessEventsForCurrentTime()
        {
            // Re-syncs running blocks with the clock in two passes: first it ends blocks that
            // ShouldBeActive reports inactive 20 seconds from now, then it begins blocks active 20
            // seconds ahead. For example, a block starting at 17:00 is begun at
            // 16:59:45, because the probe at 17:00:05 falls inside it.
            DateTime dtNow = DateTime.Now;
            DaysOfWeek NowDow = DayOfWeek2MindFusionDaysOfWeek(dtNow.DayOfWeek);
            foreach (CScheduleEvent anEvent in m_Calendar.Schedule.Items)
            {
                if (null != anEvent)
                {
                    if (!anEvent.ShouldBeActive(dtNow.AddSeconds(20), NowDow))
                    {
                        TerminateSchedulerEvent(anEvent);
                    }
                }
            }
            foreach (CScheduleEvent anEvent in m_Calendar.Schedule.Items)
            {
                if (null != anEvent)
                {
                    if (anEvent.ShouldBeActive(dtNow.AddSeconds(20), NowDow))
                    {
                        FireSchedulerEvent(anEvent);
                    }
                }
            }
        }

        #region Scheduler Event
        #region SchedulerEventArgs class
        /// <summary>
        /// SchedulerEventArgs
        /// </summary>
        public class SchedulerEventArgs : System.EventArgs
        {
            public SchedulerEventArgs(CScheduleEvent NewEvent, EventType type)
            {
                m_Event = NewEvent;
                m_EventType = type;
            }
            /// <summary>
            /// EventBegin is raised when a block enters an active list, and EventEnd when it leaves
            /// one or is removed while running.
            /// </summary>
            public enum EventType
            {
                EventBegin,
                EventEnd,
            };
            protected CScheduleEvent m_Event;
            protected EventType m_EventType;
            public CScheduleEvent Event
            {
                get
                {
                    return m_Event;
                }
            }
            public SchedulerEventArgs.EventType Type
            {
                get
                {
                    return m_EventType;
                }
            }
        };
        #endregion
        /// <summary>
        /// Checks whether the event type is available without the platinum feature
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public bool CheckForPlatinumFeature(CScheduleEvent.ScheduleEvents type)
        {
            // Platinum allows every type; without it, only ArmAlerts and ReportNoMotion are
            // refused, so recording, Off and any other type pass.
            if (G.RemoteViewing.IsPlatinum)
            {
                return true;
            }
            // recording is a basic feature, but other types are platinum
            if (type == CScheduleEvent.ScheduleEvents.ArmAlerts)
            {
                return false;
            }
            if (type == CScheduleEvent.ScheduleEvents.ReportNoMotion)
            {
                return false;
            }
            return true;
        }
		/// <summary>
		/// Add the event to the active events and fire a begin event
		/// </summary>
		/// <param name="anEvent"></param>
		public void FireSchedulerEvent(CScheduleEvent anEvent)
		{
			// Begins a block at most once. Types that need platinum are skipped without it, and a
			// block whose Id is already in its active list is left alone, so repeated reminders or
			// re-syncs raise no second EventBegin. While the editor is open, which shares these
			// blocks, nothing begins: the reload when it closes begins whatever blocks are due then.
			if (null != anEvent && !bEditingSchedule)
			{
                if (!CheckForPlatinumFeature(anEvent.ScheduleEventType))
                {
                    return;
                }
				List<CScheduleEvent> ActiveEventList = GetActiveEventListForEvent(anEvent);
                if (null == ActiveEventsListContains(ActiveEventList, anEvent))
                {
					ActiveEventList.Add(anEvent);
					EventHelper.FireEventAsync(OnSchedulerEvent, this, new SchedulerEventArgs(anEvent, SchedulerEventArgs.EventType.EventBegin), G.EvrotecEventLog);
				}
			}
		}
		private List<CScheduleEvent> GetActiveEventListForEvent(CScheduleEvent anEvent)
		{
			// ArmAlerts and ReportNoMotion map to the alerts list; ForceContinuousRecording,
			// TurnRecordingAndAlertsOff and any other type map to the recording list.
			if ((anEvent.ScheduleEventType == CScheduleEvent.ScheduleEvents.ArmAlerts) ||
				(anEvent.ScheduleEventType == CScheduleEvent.ScheduleEvents.ReportNoMotion))
			{
				return m_ActiveEvents_Alerts;
			}
			return m_ActiveEvents_Recording;
		}
		public void TerminateSchedulerEvent(CScheduleEvent anEvent)
		{
			// With a block, removes the list's matching entry, found by Id so that a different
			// instance of the same block still matches, and raises EventEnd only if the block was
			// running.
			if (null != anEvent)
			{
				List<CScheduleEvent> ActiveEventList = GetActiveEventListForEvent(anEvent);
				CScheduleEvent InActiveEvents = ActiveEventsListContains(ActiveEventList, anEvent);
				if (null != InActiveEvents)
				{
					ActiveEventList.Remove(InActiveEvents);
					EventHelper.FireEventAsync(OnSchedulerEvent, this, new SchedulerEventArgs(anEvent, SchedulerEventArgs.EventType.EventEnd), G.EvrotecEventLog);
				}
			}
			else
			{
				// With null, empties both lists, then raises EventEnd for each schedule block that
				// was in either list, once per list (the handlers read the lists, so they are
				// emptied first); entries no longer in the schedule are dropped without a
				// notification.
				List<CScheduleEvent> WereAlerts = new List<CScheduleEvent>(m_ActiveEvents_Alerts);
				List<CScheduleEvent> WereRecording = new List<CScheduleEvent>(m_ActiveEvents_Recording);
				m_ActiveEvents_Alerts.Clear();
				m_ActiveEvents_Recording.Clear();
				foreach (CScheduleEvent EventInSchedula in m_Calendar.Schedule.Items)
				{
                    if (null != EventInSchedula)
                    {
					    if (null != ActiveEventsListContains(WereAlerts, EventInSchedula))
					    {
						    EventHelper.FireEventAsync(OnSchedulerEvent, this, new SchedulerEventArgs(EventInSchedula, SchedulerEventArgs.EventType.EventEnd), G.EvrotecEventLog);
					    }
					    if (null != ActiveEventsListContains(WereRecording, EventInSchedula))
					    {
						    EventHelper.FireEventAsync(OnSchedulerEvent, this, new SchedulerEventArgs(EventInSchedula, SchedulerEventArgs.EventType.EventEnd), G.EvrotecEventLog);
					    }
                    }
				}
			}
		}
		private CScheduleEvent ActiveEventsListContains(List<CScheduleEvent> eventList, CScheduleEvent anEvent)
		{
			// Returns the list's own instance rather than the argument, so List.Remove in
			// TerminateSchedulerEvent removes the stored object even when the caller holds another
			// instance with the same Id.
			foreach (CScheduleEvent EventInList in eventList)
			{
				if (EventInList.Id == anEvent.Id)
				{
					return EventInList;
				}
			}
			return null;
		}
		#endregion

		#region SimpleToolStripMenu Processing 
		/// <summary>
		/// ChangeAlertSettingsForActiveAlert changes the alert settings that in effect during an active alert
		/// including changing emails and camcorder activities.  Editing scheduled event settings does not
		/// take effect until the NEXT time that alert occurrs.  This variant allows a edit motion settings
		/// for a specific camera to affect the event that caused the alert.
		/// Nothing is changed if the password is not authorized, no CScheduleEvent is active or no camera is specified.
		/// </summary>
		public void ChangeAlertSettingsForActiveAlert(CCamera camera)
		{
			// Same password gate as EditSchedule.
			if ((G.Password.AccessControlObject.ProtectSetupOptions && G.Password.bUsingPrivatePassword) ||
				(G.Password.AccessControlObject.ProtectArmDisarm && G.Password.bUsingPrivatePassword))
			{
				CPassword.PwdAuthenticateResult result = G.Password.AuthenticatePassword(SyriRen.Evrotec.Properties.Resources.PasswordAuthenticationReason_ChangeAlertSettings, true);
				if (result != CPassword.PwdAuthenticateResult.CorrectPwd)
				{
					return;
				}
			}
			if (null != camera)
			{
				// Works only on the first running alert block; with no running alert block,
				// nothing happens.
				if (ActiveEvents_Alerts.Count > 0)
				{
					CScheduleEvent OriginalEvent = ActiveEvents_Alerts[0];
					if (null != OriginalEvent)
					{
						// The dialog edits new PerCameraAlertSettings objects built from the
						// block's entries, so Cancel leaves the block's own entries untouched.
						Dictionary<CCamera, PerCameraAlertSettings> PerCameraAlertsCopy = new Dictionary<CCamera, PerCameraAlertSettings>();
						foreach (PerCameraAlertSettings PcasInEvent in OriginalEvent.PerCamAlertSettingsCollection.Values)
						{
							PerCameraAlertSettings NewPcas = new PerCameraAlertSettings(PcasInEvent);
							PerCameraAlertsCopy.Add(NewPcas.Camera, NewPcas);
						}
						using (CameraAlertProperties TheForm = new CameraAlertProperties(camera, PerCameraAlertsCopy))
						{
							DialogResult result = TheForm.ShowDialog(this);
							if (result == DialogResult.OK)
							{
								// Only entries flagged bChanged are written back, replacing that
								// camera's entry in the schedule's instance of the owning block.
								// If that block is the running one, the active list is pointed at
								// the schedule instance, so the new settings apply now and not
								// only at the next occurrence.
								foreach (PerCameraAlertSettings PcasInEvent in PerCameraAlertsCopy.Values)
								{
									if (null != PcasInEvent)
									{
										if ((null != PcasInEvent.Camera) && (true == PcasInEvent.bChanged))
										{	// only update "changed" camera/emails
											CScheduleEvent eventInSchedule = G.Scheduler.GetEventById(PcasInEvent.OwningEvent.Id);
											if (null != eventInSchedule)
											{
												eventInSchedule.PerCamAlertSettingsCollection.Remove(PcasInEvent.Camera);
												eventInSchedule.PerCamAlertSettingsCollection.Add(PcasInEvent.Camera, PcasInEvent);
												if (0 < G.Scheduler.ActiveEvents_Alerts.Count)
												{	// There is an active event, so make sure it points to the updated event in the schedule
													if (G.Scheduler.ActiveEvents_Alerts[0].Id == eventInSchedule.Id)
													{
														G.Scheduler.ActiveEvents_Alerts.Clear();
														G.Scheduler.ActiveEvents_Alerts.Add(eventInSchedule);
													}
												}
											}
										}
									}
								}
							}
							// Runs whatever the dialog result, refreshing the main window's
							// buttons and tooltips.
							G.MainForm.UpdateAllDetectedButtonsAndTooltips();
						}
					}
				}
			}
		}

		#endregion
		#region Draw Routines Helpers
		public CScheduleEvent GetNextEvent(CScheduleEvent.ScheduleEvents type)
		{
			// Looks at occurrences from now to a week ahead whose type shares a bit with type. A
			// block running now is returned at once; otherwise the block with the nearest future
			// start wins. The first match seeds the search even if it started earlier, so with
			// matches starting in 3 h and in 1 h, the 1 h one is returned.
			DateTime dtNow = DateTime.Now;
			DateTime dtWeekFromToday = dtNow.AddDays(7);
			CScheduleEvent nextEvent = null;
			TimeSpan tick = TimeSpan.FromDays(1000);
			ItemCollection items = m_Calendar.Schedule.GetAllItems(dtNow, dtWeekFromToday);
			if (null != items)
			{
				foreach (CScheduleEvent item in items)
				{
					if (null != item)
					{
						if ((item.ScheduleEventType & type) != 0)
						{
							TimeSpan time = item.StartTime - dtNow;
							if (item.StartTime < dtNow && item.EndTime > dtNow)
							{
								return item;
							}
							if (null == nextEvent)
							{
								tick = time;
								nextEvent = item;
							}
							else if (time.TotalSeconds > 0 && time < tick)
							{
								tick = time;
								nextEvent = item;
							}
						}
					}
				}
			}
			return nextEvent;
		}

		#endregion
		#region UI Helpers

		private void CScheduler_Activated(object sender, System.EventArgs e)
		{
			G.MainForm.FormForHelp = this;
		}
		/// <summary>
		/// Thread-safe setting of the help text
		/// </summary>
		/// <param name="txt"></param>
		/// <param name="color"></param>
		private delegate void Delegate_String_Color(string s, Color c);
		public void SetHelpText(string txt, Color color)
		{
			// If this method is being called on a thread other than the UI thread, then
			// invoke a test delegate of itself
			if (this.InvokeRequired)
			{
				Delegate_String_Color dlg = new Delegate_String_Color(this.SetHelpText);
				this.BeginInvoke (dlg, new object[] { txt, color });
				return;
			}
			m_Label_HelpText.Text = txt;
			m_Label_HelpText.ForeColor = color;
		}
		public bool bAlertsModeChangePending
		{
			get
			{
				return m_bAlertsModeChangePending;
			}
		}
		public UserAssignedAlertsMode UserAssignedAlertsMode
		{
			get
			{
				return m_UserAssignedAlertsMode;
			}
			set
			{
				// Setting a different mode logs the change, begins the blocks due now when
				// switching to UsingSchedule, raises OnUserAssignedAlertsModeChanged
				// synchronously, and clears the pending flag; setting the same mode does nothing.
				if (m_UserAssignedAlertsMode != value)
				{
					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
						"Changing Alerts mode from {0} to {1}",
							m_UserAssignedAlertsMode, value), false);
					m_UserAssignedAlertsMode = value;
					if (m_UserAssignedAlertsMode == SyriRen.Evrotec.Scheduler.UserAssignedAlertsMode.UsingSchedule)
					{
						ProcessEventsForCurrentTime();
					}
					EventHelper.FireEventSync(OnUserAssignedAlertsModeChanged, this, EventArgs.Empty, G.EvrotecEventLog);
					m_bAlertsModeChangePending = false;
				}
			}
		}
		private void m_Calendar_EventTooltipDisplaying(object sender, MindFusion.Scheduling.WinForms.ItemTooltipEventArgs e)
		{
			// Rebuilds the calendar-wide tooltip format for the hovered block just before it is
			// shown, since the calendar has one format for all items; the result has lines for the
			// times, the mode text, the affected cameras and the active days.
			CScheduleEvent theEvent = ((MindFusion.Scheduling.WinForms.ItemEventArgs)e).Item as CScheduleEvent;
			if ( theEvent == null )
				return;
			string strCameraSetting = theEvent.FormatCamerasAffectedList();
			string strModeSetting = "";
			switch (theEvent.ScheduleEventType)
			{
			case SyriRen.Evrotec.Scheduler.CScheduleEvent.ScheduleEvents.ArmAlerts:
				strModeSetting = SchedulerResources.Tooltip_AlertType_ArmAlerts;
				break;
			case SyriRen.Evrotec.Scheduler.CScheduleEvent.ScheduleEvents.ForceContinuousRecording:
				strModeSetting = SchedulerResources.Tooltip_AlertType_RecordingOn;
				break;
			case SyriRen.Evrotec.Scheduler.CScheduleEvent.ScheduleEvents.ReportNoMotion:
				strModeSetting = SchedulerResources.Tooltip_AlertType_ReportNoMotion;
				if (theEvent.bSendAlertOnFirstMotion)
				{
					strModeSetting += Environment.NewLine;
					strModeSetting += SchedulerResources.Tooltip_AlertType_AlertOn1stMotion;
				}
				break;
			case SyriRen.Evrotec.Scheduler.CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff:
				strModeSetting = SchedulerResources.Tooltip_AlertType_RecordingAndAlertsOff;
				break;
			case SyriRen.Evrotec.Scheduler.CScheduleEvent.ScheduleEvents.ArmOrNoMotionAlert:
				break;
			}

			string strSubject = "";
			string strSubjectHalfDays = "";
			// For a single occurrence that spans days, the short start and end day names follow
			// the times, for example 22:00 (Fr) - 06:00 (Sa) in an English culture.
			if (theEvent.bSingleInstanceSpansDays)
			{	// this is not a daily or weekly event, so append days onto the tooltip for clarity
				strSubject = string.Format(CultureInfo.InvariantCulture, " ({0})", GetDayOfWeekText(theEvent.StartTime.DayOfWeek, true));
				strSubjectHalfDays = string.Format(CultureInfo.InvariantCulture," ({0})", GetDayOfWeekText(theEvent.EndTime.DayOfWeek, true));
			}
			string strDaysActive = theEvent.FormatDaysActiveList();

			string strTooltipFormat;
			DateTime dtEndtime = theEvent.EndTime_ForDisplay;
			string strEndTime = dtEndtime.ToString("t");
			// With a subject, the first line is the header placeholder and the end shows
			// EndTime_ForDisplay in the short time format; without one, the calendar's own end
			// placeholder is used.
			if (theEvent.Subject != "")
			{
				strTooltipFormat = "%h" + "\n" + "%s[t]" + strSubject + " - " + strEndTime + strSubjectHalfDays +
					"\n" + strModeSetting + "\n" + strCameraSetting + "\n" + strDaysActive;
			}
			else
			{
				strTooltipFormat = "%s[t]" + strSubject + " - %e[t]" + strSubjectHalfDays +
					"\n" + strModeSetting + "\n" + strCameraSetting + "\n" + strDaysActive;
			}
			m_Calendar.ItemTooltipFormat = strTooltipFormat;
		}
		private string GetDayOfWeekText(DayOfWeek dow, bool bShort)
		{
			if (bShort)
			{
				// ShortestDayNames is indexed by the DayOfWeek number, with Sunday as 0.
				return SyriRenCultureManager.FormatCulture.DateTimeFormat.ShortestDayNames[(int)dow];
			}
			else
			{
				return SyriRenCultureManager.FormatCulture.DateTimeFormat.GetAbbreviatedDayName(dow);
			}
		}
		/// <summary>
		/// This routine sets the first day of the calender and uses that to compute all the dates in the
		/// the calendar window, so it will ignore the .FirstDayOfWeek member of m_Calendar and the TimetableSettings
		/// </summary>
		/// <param name="dtFirstDayToShow"></param>
		public void SetCalendarStartDate(DateTime dtFirstDayToShow)
		{
			// Steps back day by day to the culture's first day of the week, then fills
			// VisibleColumns consecutive dates; with Monday as the first day, a Thursday input
			// moves back three days and the seven columns run Monday to Sunday.
			while (dtFirstDayToShow.DayOfWeek != SyriRenCultureManager.FormatCulture.DateTimeFormat.FirstDayOfWeek)
			{
				dtFirstDayToShow = dtFirstDayToShow.AddDays(-1);
			}
			m_dtFirstDayToShow = dtFirstDayToShow;
			m_Calendar.TimetableSettings.Dates.Clear();
			for (int z = 0; z < m_Calendar.TimetableSettings.VisibleColumns; z++)
			{
				m_Calendar.TimetableSettings.Dates.Add(dtFirstDayToShow + new TimeSpan(z * TimeSpan.TicksPerDay));
			}
		}
		private void m_Calendar_DateClick(object sender, MindFusion.Scheduling.WinForms.ResourceDateEventArgs e)
		{
			if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				// A right-click on an empty slot offers the four block types. Each Tag receives a
				// boxed copy of the TagData struct, so reusing and changing the same local for the
				// next item does not alter the earlier items.
				ContextMenu PopUp = new ContextMenu();
				Point CursorLocation = System.Windows.Forms.Control.MousePosition;
				Point ScreenLocation = new Point(CursorLocation.X, System.Windows.Forms.Control.MousePosition.Y);
				Point ClientLoc = this.PointToClient(ScreenLocation);
				RightClickNoEvent_MenuItemData TagData;

				MenuItem PopUpMenuItem = PopUp.MenuItems.Add(SchedulerResources.Scheduler_ContextMenu_NewArmAlertsEvent, 
											new EventHandler(PopUp_ClickedOnNoEvent));
				TagData.MyAction = RightClickNoEvent_MenuActions.NewArmAlertsEvent;
				TagData.ClickedTime_Ticks = e.Date.Ticks;
				PopUpMenuItem.Tag = TagData;

				PopUpMenuItem = PopUp.MenuItems.Add(SchedulerResources.Scheduler_ContextMenu_NewReportNoMotionEvent,
											new EventHandler(PopUp_ClickedOnNoEvent));
				TagData.MyAction = RightClickNoEvent_MenuActions.NewReportNoMotionEvent;
				TagData.ClickedTime_Ticks = e.Date.Ticks;
				PopUpMenuItem.Tag = TagData;

				PopUpMenuItem = PopUp.MenuItems.Add(SchedulerResources.Scheduler_ContextMenu_NewForceContinuousRecordingEvent,
											new EventHandler(PopUp_ClickedOnNoEvent));
				TagData.MyAction = RightClickNoEvent_MenuActions.NewForceContinuousRecordingEvent;
				TagData.ClickedTime_Ticks = e.Date.Ticks;
				PopUpMenuItem.Tag = TagData;

				PopUpMenuItem = PopUp.MenuItems.Add(SchedulerResources.Scheduler_ContextMenu_NewRecordingAndAlertsOffEvent,
											new EventHandler(PopUp_ClickedOnNoEvent));
				TagData.MyAction = RightClickNoEvent_MenuActions.NewRecordingAndAlertsOffEvent;
				TagData.ClickedTime_Ticks = e.Date.Ticks;
				PopUpMenuItem.Tag = TagData;

				PopUp.Show((Control)sender, ClientLoc);
			}
			if ((e.Button == System.Windows.Forms.MouseButtons.Left) &&
				(e.Clicks == 2))
			{	// sometimes this event keeps dragging even after the mouse up if you double click too fast.
				// This seems to be OK, but to make sure nothing goes wrong we call ResetDrag to make sure it
				// is not takeing any more file clicks.
				m_Calendar.ResetDrag();
				// A double left-click creates a two-hour block starting at the clicked slot and
				// opens its dialog, with the recurrence days taken from the clicked day.
				CScheduleEvent NewEvent = new CScheduleEvent();
				NewEvent.StartTime = new DateTime(e.Date.Ticks);
				NewEvent.EndTime = new DateTime(e.Date.AddHours(2).Ticks);
				NewEvent.SetDefaultPropertiesForNewEvent();
				AddNewEvent(NewEvent, true, GetDefaultDaysOfWeek(NewEvent.StartTime));
			}
		}
		private void m_Calendar_ItemClick(object sender, MindFusion.Scheduling.WinForms.ItemMouseEventArgs e)
		{
			// Clears any dragged time range, so a click on a block does not leave a slot selection
			// behind.
			m_Calendar.Selection.Reset();
			if ((e.Button == System.Windows.Forms.MouseButtons.Left) &&
				(e.Clicks == 2))
			{	// sometimes this event keeps dragging even after the mouse up if you double click too fast.
				// This seems to be OK, but to make sure nothing goes wrong we call ResetDrag to make sure it
				// is not takeing any more file clicks.
				m_Calendar.ResetDrag();
				EditEvent(((MindFusion.Scheduling.WinForms.ItemEventArgs)e).Item as CScheduleEvent);
				m_Calendar.Invalidate();
			}
			else if (e.Button == System.Windows.Forms.MouseButtons.Right)
			{
				ContextMenu PopUp = new ContextMenu();
				MenuItem PopUpMenuItem = PopUp.MenuItems.Add(SchedulerResources.Scheduler_ContextMenu_EditEvent, 
											new EventHandler(PopUp_ClickedOnEvent));
				RightClickOnEvent_MenuItemData TagData;
				TagData.MyAction = RightClickOnEvent_MenuActions.EditItem;
				TagData.MyItem = e.Item;
				PopUpMenuItem.Tag = TagData;

				PopUpMenuItem = PopUp.MenuItems.Add(string.Format(CultureInfo.InvariantCulture, "-"));
				// Delete acts on the whole selection when more than one block is selected, so the
				// menu wording switches to the plural.
				if (m_Calendar.ItemSelection.Count > 1)
				{
					PopUpMenuItem = PopUp.MenuItems.Add(SchedulerResources.Scheduler_ContextMenu_DeleteEvents, 
						new EventHandler(PopUp_ClickedOnEvent));
				}
				else
				{
					PopUpMenuItem = PopUp.MenuItems.Add(SchedulerResources.Scheduler_ContextMenu_DeleteEvent, 
						new EventHandler(PopUp_ClickedOnEvent));
				}
				TagData.MyAction = RightClickOnEvent_MenuActions.DeleteItem;
				TagData.MyItem = e.Item;
				PopUpMenuItem.Tag = TagData;

				Point CursorLocation = System.Windows.Forms.Control.MousePosition;
				Point ScreenLocation = new Point(CursorLocation.X, System.Windows.Forms.Control.MousePosition.Y);
				Point ClientLoc = this.PointToClient(ScreenLocation);
				PopUp.Show((Control)sender, ClientLoc);
			}
		}
		/// <summary>
		/// Check for conflicts whenever the calendar becomes visible
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void m_Calendar_VisibleChanged(object sender, System.EventArgs e)
		{
			if (this.Visible)
			{
				// Re-runs the conflict check and the button state each time the calendar becomes
				// visible, so a conflict loaded from the file starts blinking at once.
				CheckForConflicts_AllEvents();	// we should always show red for the conflict
				m_Calendar_EventSelectionChanged(null, null);
			}
		}

		#endregion

		#region Private Methods

		private void m_Calendar_Selection_Changed(object sender, System.EventArgs e)
		{	// be sure temporary selectioins will cause everything to not update
			UpdateToolStripButtonEnables();
		}

		private void m_Calendar_EventCloned(object sender, MindFusion.Scheduling.WinForms.ItemEventArgs e)
		{
			if (e.Item is CScheduleEvent)
			{
				CScheduleEvent theNewEvent = (e.Item as CScheduleEvent);
				// A clone is a new block, so it gets a unique name and the whole schedule is
				// re-checked for overlaps.
				theNewEvent.Subject = GetUniqueEventName();	// make a new clone a unique name
				CheckForConflicts_AllEvents();
			}
			bIsDirty = true;
		}
		private void DumpAllEvents()
		{
			foreach (CScheduleEvent nextEvent in m_Calendar.Schedule.Items)
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
					"Subject {0}, Id {1}, Start {2} {3} , End {4} {5}", 
						nextEvent.Subject, nextEvent.Id,
						nextEvent.StartTime.ToShortDateString(), nextEvent.StartTime.ToShortTimeString(),
						nextEvent.EndTime.ToShortDateString(), nextEvent.EndTime.ToShortTimeString()), false);
			}
		}
		/// <summary>
		/// GetDateTimeForDayInDisplayedWeek
		/// </summary>
		/// <param name="dow"></param>
		/// <returns></returns>
		public DateTime GetDateTimeForDayInDisplayedWeek(DayOfWeek dow)
		{	// get the same day in the displayed week
			// Adds the day's offset from the culture's first day of the week to the first
			// displayed date; with a Sunday-first week, Monday (1) gives the second column's date.
			return m_Calendar.TimetableSettings.Dates[0].AddDays(((int)dow - (int)SyriRenCultureManager.FormatCulture.DateTimeFormat.FirstDayOfWeek + 7) % 7);
		}

		/// <summary>
		/// Removes the event from the schedule, ending it first if it is active
		/// </summary>
		/// <param name="eventToRemove"></param>
		private void RemoveEvent(CScheduleEvent eventToRemove)
		{
            if (null == eventToRemove)
            {
                return;
            }
			// we need to look in the collection for the exact event to remove
			CScheduleEvent eventInCollection = GetEventById(eventToRemove.Id);
			// If the stored block is running right now, EventEnd is raised before it leaves the
			// schedule; an ArgumentException from removal is ignored.
			if (null != eventInCollection)
			{
				DateTime dtNow = DateTime.Now;
				DaysOfWeek NowDow = DayOfWeek2MindFusionDaysOfWeek(dtNow.DayOfWeek);
				if (eventInCollection.ShouldBeActive(dtNow, NowDow))
				{	// check if the event should be active
					if (null != eventInCollection)
					{	// fire a closing event for the alert
						EventHelper.FireEventAsync(OnSchedulerEvent, this, new SchedulerEventArgs(eventToRemove, SchedulerEventArgs.EventType.EventEnd), G.EvrotecEventLog);
					}
				}
				try
				{
                    m_Calendar.Schedule.Items.Remove(eventInCollection);
				}
				catch (ArgumentException)
				{
				}
				bIsDirty = true;
			}
			// Clearing the selection and re-checking conflicts afterwards also clears the blink
			// when the removed block was the conflicting one.
			m_Calendar.ItemSelection.Clear();
			CheckForConflicts_AllEvents();
			UpdateToolStripButtonEnables();
		}
		private void m_Calendar_EventDeleted(object sender, MindFusion.Scheduling.WinForms.ItemEventArgs e)
		{
			if (e.Item is CScheduleEvent)
			{
				RemoveEvent(e.Item as CScheduleEvent);
			}
		}
		public void PopUp_ClickedOnNoEvent(object sender, EventArgs e)
		{
			MenuItem item = null;
			if (sender is MenuItem)
			{
				item = (MenuItem)sender;
			}
			else
			{
				return;
			}
			RightClickNoEvent_MenuItemData TagData;
			if (item.Tag is RightClickNoEvent_MenuItemData)
			{
				TagData = (RightClickNoEvent_MenuItemData)item.Tag;
			}
			else
			{
				return;
			}
			if (item.Text.Length > 0)
			{
				CScheduleEvent NewEvent = new CScheduleEvent();
				// A dragged range with a positive length is used as it is; otherwise, or with no
				// selection, the block runs for two hours from the clicked time, so a click at
				// 14:00 gives 14:00 to 16:00.
				if ((null != m_Calendar.Selection) && (m_Calendar.Selection.Ranges.Count > 0))
				{
					DateTime EndTime = (DateTime)m_Calendar.Selection.Ranges[1];
					if ((EndTime.Ticks - ((DateTime)m_Calendar.Selection.Ranges[0]).Ticks) >0 )
					{
						NewEvent.StartTime = new DateTime(((DateTime)m_Calendar.Selection.Ranges[0]).Ticks);
						NewEvent.EndTime = new DateTime(((DateTime)m_Calendar.Selection.Ranges[1]).Ticks);
					}
					else
					{	// if no time range is selected then use the clicked date, two hour event
						NewEvent.StartTime = new DateTime(TagData.ClickedTime_Ticks);
						NewEvent.EndTime = new DateTime(NewEvent.StartTime.AddHours(2).Ticks);
					}
				}
				else
				{	// if nothing selected use the clicked date, two hour event
					NewEvent.StartTime = new DateTime(TagData.ClickedTime_Ticks);
					NewEvent.EndTime = new DateTime(NewEvent.StartTime.AddHours(2).Ticks);
				}
				if (TagData.MyAction == RightClickNoEvent_MenuActions.NewArmAlertsEvent)
				{
					NewEvent.ScheduleEventType = CScheduleEvent.ScheduleEvents.ArmAlerts;
				}
				else if (TagData.MyAction == RightClickNoEvent_MenuActions.NewReportNoMotionEvent)
				{
					NewEvent.ScheduleEventType = CScheduleEvent.ScheduleEvents.ReportNoMotion;
				}
				else if (TagData.MyAction == RightClickNoEvent_MenuActions.NewForceContinuousRecordingEvent)
				{
					NewEvent.ScheduleEventType = CScheduleEvent.ScheduleEvents.ForceContinuousRecording;
				}
				else if (TagData.MyAction == RightClickNoEvent_MenuActions.NewRecordingAndAlertsOffEvent)
				{
					NewEvent.ScheduleEventType = CScheduleEvent.ScheduleEvents.TurnRecordingAndAlertsOff;
				}
				// The platinum check runs only after the type has been chosen from the menu
				// action.
				if (!CheckForPlatinumFeature(NewEvent.ScheduleEventType))
				{
					using (PlatinumNoticeForm TheForm = new PlatinumNoticeForm(this, PlatinumNoticeForm.PlatinumFeatures.ScheduledAlerts))
					{
						TheForm.ShowDialog();
						return;
					}
				}
				NewEvent.SetDefaultPropertiesForNewEvent();
				AddNewEvent(NewEvent, true, GetDefaultDaysOfWeek(NewEvent.StartTime));
			}
		}
		public void PopUp_ClickedOnEvent(object sender, EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			if (sender is MenuItem)
			{
				item = (MenuItem)sender;
			}
			else
			{
				return;
			}
			if (item.Tag is RightClickOnEvent_MenuItemData)
			{
				RightClickOnEvent_MenuItemData TagData = (RightClickOnEvent_MenuItemData)item.Tag;
				CScheduleEvent anEvent = (CScheduleEvent)TagData.MyItem;

				CScheduleEvent Event_InSchedule = GetEventById(anEvent.Id);	// need non copied version of item in schedule

				if (TagData.MyAction == RightClickOnEvent_MenuActions.DeleteItem)
				{
					// With several blocks selected, Delete removes all of them, not only the
					// clicked one.
					if (m_Calendar.ItemSelection.Count > 1)
					{
						List<CScheduleEvent> SelectedEvents = new List<CScheduleEvent>();
						foreach (Item Item in m_Calendar.ItemSelection.Items)
						{
							SelectedEvents.Add((CScheduleEvent)Item);
						}
						foreach (CScheduleEvent EventToRemove in SelectedEvents)
						{
							RemoveEvent(EventToRemove);
						}
					}
					else
					{
						RemoveEvent(anEvent);
					}
				}
				else if (TagData.MyAction == RightClickOnEvent_MenuActions.EditItem)
				{
					EditEvent(Event_InSchedule);
				}
				else if (TagData.MyAction == RightClickOnEvent_MenuActions.DuplicateItem)
				{
					// A duplicate gets a unique name and DaysOfWeek.None, so it repeats only on
					// its own start day.
					CScheduleEvent NewEvent = new CScheduleEvent(Event_InSchedule);
					NewEvent.Subject = GetUniqueEventName();
					AddNewEvent(NewEvent, true, DaysOfWeek.None);
				}
			}
		}
		public CScheduleEvent GetEventById(string strId)
		{
			// Linear search by Id that returns null when no block matches; used throughout to
			// reach the schedule's own instance of a block.
			CScheduleEvent returnVal = null;
			foreach (CScheduleEvent theEvent in m_Calendar.Schedule.Items)
			{
				if (theEvent.Id == strId)
				{
					returnVal = theEvent;
					break;
				}
			}
			return returnVal;
		}
		private void m_Calendar_EventModified(object sender, MindFusion.Scheduling.WinForms.ItemModifiedEventArgs e)
		{
			// After a drag or resize, the moved occurrence's times are copied onto the recurrence
			// master so the whole series moves. A single-day block takes only the new start day,
			// while a multi-day block keeps its days and gains the new one: Monday-only dragged to
			// Wednesday becomes Wednesday-only, and Monday-to-Friday dragged to Saturday becomes
			// Monday-to-Saturday.
			CScheduleEvent theEvent = (e.Item as CScheduleEvent);
			if ((null != theEvent) && (null != theEvent.Recurrence))
			{
				CScheduleEvent RecEvent = (CScheduleEvent)theEvent.Recurrence.Master;
				RecEvent.StartTime = theEvent.StartTime;
				RecEvent.EndTime = theEvent.EndTime;
				if (RecEvent.bEventHasMultipleRecurrenceDays)
				{
					RecEvent.Recurrence.DaysOfWeek |= DayOfWeek2MindFusionDaysOfWeek(RecEvent.StartTime.DayOfWeek);
				}
				else
				{
					RecEvent.Recurrence.DaysOfWeek = DayOfWeek2MindFusionDaysOfWeek(RecEvent.StartTime.DayOfWeek);
				}
				// Clearing exceptions keeps the dragged occurrence from being stored as a one-off
				// change apart from the rest of the series.
				theEvent.Recurrence.ClearExceptions();
				bIsDirty = true;
				CheckForConflicts_AllEvents();
			}
			m_Calendar_EventSelectionChanged(null, null);
			m_Calendar.Invalidate();
		}
		

		#region ConflictChecking

		public bool bScheduleHasConflict
		{
			get
			{
				return m_EventInConflict != null;
			}
		}
		private CScheduleEvent._ConflictTestResult CheckForConflicts_AllEvents()
		{
			// Resets the conflict state, then checks blocks in schedule order and stops at the
			// first one that overlaps another on a shared camera, leaving that block in
			// m_EventInConflict.
			ChangeConflictState(null, false);
			CScheduleEvent._ConflictTestResult retVal = CScheduleEvent._ConflictTestResult.NoConflict;

			foreach (CScheduleEvent anEvent in m_Calendar.Schedule.Items)
			{
                if (null != anEvent)
                {
                    retVal = CheckForConflicts(anEvent);
                    if (retVal != CScheduleEvent._ConflictTestResult.NoConflict)
                    {
                        break;
                    }
                }
			}
			if (retVal == CScheduleEvent._ConflictTestResult.NoConflict)
			{
				ChangeConflictState(null, false);
			}
			return retVal;
		}
		private CScheduleEvent._ConflictTestResult CheckForConflicts(CScheduleEvent anEvent)
		{
			// A conflict needs both overlapping times, as judged by OvelapsWithEvent, and at least
			// one current camera affected by both blocks; an alerts block on camera 1 overlapping
			// a recording block on camera 2 only is not a conflict. The result then sets or clears
			// the shared conflict state.
			CScheduleEvent._ConflictTestResult retVal = CScheduleEvent._ConflictTestResult.NoConflict;
			if (null == anEvent)
			{
				return retVal;
			}
			foreach (CScheduleEvent eventInCollection in m_Calendar.Schedule.Items)
			{
                if (null != eventInCollection)
                {
				    if (eventInCollection != anEvent) // don't test this event with itself
				    {
					    if (anEvent.OvelapsWithEvent(eventInCollection))
					    {
						    CCameraCollection CamCollection = G.CameraMgr.GetCameraCollectionCopy();
						    foreach (CCamera NextCamera in CamCollection)
						    {
							    if ((null != NextCamera) && 
								    anEvent.AffectsCamera(NextCamera) && 
								    eventInCollection.AffectsCamera(NextCamera))
							    {
								    retVal = CScheduleEvent._ConflictTestResult.Conflict;
								    break;
							    }
						    }
					    }
				    }
                }
			}
			if (retVal != CScheduleEvent._ConflictTestResult.NoConflict)
			{
				ChangeConflictState(anEvent, true);
			}
			else
			{
				ChangeConflictState(anEvent, false);
			}
			return retVal;
		}

		private void ChangeConflictState(CScheduleEvent anEvent, bool BConflict)
		{	// true on anEvent if there is now a conflict, false if not
			// Setting a conflict turns the help text red and starts the blink timer; clearing
			// restores the instructions in black, and the timer handler stops the timer once no
			// conflict remains.
			if (BConflict)
			{
				m_EventInConflict = anEvent;
				string strWarn = SchedulerResources.Scheduler_OverlappingEventsWarningMessage;
				SetHelpText(strWarn, Color.Red);
				m_Timer_ConflictBlinker.Enabled = true;
			}
			else
			{
				SetHelpText(m_strInstructions, Color.Black);
				m_EventInConflict = null;
			}
		}
		#endregion

		#endregion

		#region Timer Events
		private void m_Timer_ConflictBlinker_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			// Each tick either toggles the blink state or, when no conflict is recorded, stops the
			// timer and re-checks all blocks; a re-check that finds a conflict restarts the timer,
			// and the calendar is repainted either way.
			if (null == m_EventInConflict)
			{
				m_Timer_ConflictBlinker.Enabled = false;
				ChangeConflictState(null, false);
				CheckForConflicts_AllEvents();
			}
			else
			{
				if (!m_bErrorEventBlinkState)
				{
					m_bErrorEventBlinkState = true;
				}
				else
				{
					m_bErrorEventBlinkState = false;
				}
			}
			m_Calendar.Invalidate();
		}
		#endregion

		#region Help Area
		private void m_Label_HelpText_Click(object sender, System.EventArgs e)
		{
			// Clicking the red warning opens the conflicting block for editing.
			if (bScheduleHasConflict)
			{
				EditEvent(m_EventInConflict);
			}
		}
		#endregion

        #endregion
        
        #region Save, Restore State

		/// <summary>
		/// Writes the scheduler settings
		/// </summary>
		/// <param name="sw"></param>
		public void SaveState(System.IO.StreamWriter sw)
		{
			// Writes six lines, each joining m_PersObj, 1, the PersSubObj name and the value with
			// colons; for example, with X at 120 the line ends in Location_X:120. A line holding a
			// single slash follows, and RestoreState reads the lines back by position in this
			// order.
			m_PersObj = PersObj.Scheduler;
			string strTemp = string.Format(CultureInfo.InvariantCulture,
				"{0}:{1}:{2}:{3}", m_PersObj, 1, CScheduler.PersSubObj.ActiveScheduleFileName, ScheduleFileName);
			sw.WriteLine(strTemp);
			strTemp = string.Format(CultureInfo.InvariantCulture,
				"{0}:{1}:{2}:{3}", m_PersObj, 1, CScheduler.PersSubObj.UserAssignedAlertsMode, m_UserAssignedAlertsMode);
			sw.WriteLine(strTemp);
			strTemp = string.Format(CultureInfo.InvariantCulture,
				"{0}:{1}:{2}:{3}", m_PersObj, 1, CScheduler.PersSubObj.Location_X, m_Location_X);
			sw.WriteLine(strTemp);
			strTemp = string.Format(CultureInfo.InvariantCulture,
				"{0}:{1}:{2}:{3}", m_PersObj, 1, CScheduler.PersSubObj.Location_Y, m_Location_Y);
			sw.WriteLine(strTemp);
			strTemp = string.Format(CultureInfo.InvariantCulture,
				"{0}:{1}:{2}:{3}", m_PersObj, 1, CScheduler.PersSubObj.Size_Height, m_Size_Height);
			sw.WriteLine(strTemp);
			strTemp = string.Format(CultureInfo.InvariantCulture,
				"{0}:{1}:{2}:{3}", m_PersObj, 1, CScheduler.PersSubObj.Size_Width, m_Size_Width);
			sw.WriteLine(strTemp);
			sw.WriteLine("/");
		}
		/// <summary>
		/// Reads the scheduler settings and loads the schedule
		/// </summary>
		/// <param name="sr"></param>
		public void RestoreState(System.IO.StreamReader sr)
		{
			// Files at or above the first version threshold carry the file name and mode, and the
			// location and size lines exist only from the second threshold on; files older than
			// both switch the mode to UsingSchedule.
			if (CPers.CompareFileVersionToVersion(2, 0, 18) >= 0)
			{
				string strOutParam1;
				string strOutParam2;
				string strOutParam3;
				string strOutParam4;
				if (CPers.GetParamsFromNextLine(sr, out strOutParam1, out strOutParam2, out strOutParam3, out strOutParam4))
				{
					// The raw name is stored without the ScheduleFileName fallback; the getter
					// applies the fallback when the schedule is loaded below.
					m_strScheduleFileName = strOutParam4;
				}
				if (CPers.GetParamsFromNextLine(sr, out strOutParam1, out strOutParam2, out strOutParam3, out strOutParam4))
				{
					try
					{
						// Parsed ignoring case and set through the property, so a changed mode is
						// logged and announced; a value that cannot be parsed leaves the mode as
						// it was.
						UserAssignedAlertsMode = (SyriRen.Evrotec.Scheduler.UserAssignedAlertsMode)Enum.Parse(typeof(SyriRen.Evrotec.Scheduler.UserAssignedAlertsMode), strOutParam4, true);
					}
					catch (Exception)
					{
						;
					}
				}
				if (CPers.CompareFileVersionToVersion(2, 0, 24) >= 0)
				{
					if (CPers.GetParamsFromNextLine(sr, out strOutParam1, out strOutParam2, out strOutParam3, out strOutParam4))
					{
						try
						{
							// A value that does not parse keeps the earlier value, which for the
							// size is the constructor's 700 by 670.
							m_Location_X = Convert.ToInt32(strOutParam4, CultureInfo.InvariantCulture);
						}
						catch (Exception)
						{
							;
						}
					}
					if (CPers.GetParamsFromNextLine(sr, out strOutParam1, out strOutParam2, out strOutParam3, out strOutParam4))
					{
						try
						{
							m_Location_Y = Convert.ToInt32(strOutParam4, CultureInfo.InvariantCulture);
						}
						catch (Exception)
						{
							;
						}
					}
					if (CPers.GetParamsFromNextLine(sr, out strOutParam1, out strOutParam2, out strOutParam3, out strOutParam4))
					{
						try
						{
							m_Size_Height = Convert.ToInt32(strOutParam4, CultureInfo.InvariantCulture);
						}
						catch (Exception)
						{
							;
						}
					}
					if (CPers.GetParamsFromNextLine(sr, out strOutParam1, out strOutParam2, out strOutParam3, out strOutParam4))
					{
						try
						{
							m_Size_Width = Convert.ToInt32(strOutParam4, CultureInfo.InvariantCulture);
						}
						catch (Exception)
						{
							;
						}
					}
				}
			}
			else
			{	// prior to version 2.0, let assume they were using schedules and upgrade that way.
				UserAssignedAlertsMode = SyriRen.Evrotec.Scheduler.UserAssignedAlertsMode.UsingSchedule;
			}
			try
			{
				// Loads whatever file the restored name resolves to; on failure the name is
				// emptied, so the next read uses the default file.
				LoadScheduleFromFile(this.ScheduleFileName);
			}
			catch
			{
				G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
					"Failed to load file {0} in {1}", m_strScheduleFileName,
					MethodBase.GetCurrentMethod().Name), true);
				// Something must have gone wrong, so reset the file name
				// so the default schedule is used
				ScheduleFileName = "";
			}
		}
		#endregion
	}
}

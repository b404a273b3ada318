namespace SyriRen.Evrotec.Scheduler
{
	partial class CScheduler
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CScheduler));
			this.m_Label_HelpText = new System.Windows.Forms.Label();
			this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.m_ToolStrip = new System.Windows.Forms.ToolStrip();
			this.m_ToolStripButton_SaveChanges = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.m_ToolStripDropDownButton_NewItem = new System.Windows.Forms.ToolStripDropDownButton();
			this.m_ToolStripMenuItem_ArmAlerts = new System.Windows.Forms.ToolStripMenuItem();
			this.m_ToolStripMenuItem_ReportNoMotion = new System.Windows.Forms.ToolStripMenuItem();
			this.m_ToolStripMenuItem_ForceContinuousMotion = new System.Windows.Forms.ToolStripMenuItem();
			this.m_ToolStripMenuItem_RecordingAndAlertsOff = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.m_ToolStripButton_EditItem = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
			this.m_ToolStripButton_DeleteItem = new System.Windows.Forms.ToolStripButton();
			this.m_ImageList = new System.Windows.Forms.ImageList(this.components);
			this.m_Calendar = new MindFusion.Scheduling.WinForms.Calendar();
			this.m_ToolStrip.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_Calendar)).BeginInit();
			this.SuspendLayout();
			// 
			// m_Label_HelpText
			// 
			resources.ApplyResources(this.m_Label_HelpText, "m_Label_HelpText");
			this.m_Label_HelpText.Name = "m_Label_HelpText";
			this.m_Label_HelpText.Click += new System.EventHandler(this.m_Label_HelpText_Click);
			// 
			// m_ToolStrip
			// 
			this.m_ToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.m_ToolStripButton_SaveChanges,
			this.toolStripSeparator2,
			this.m_ToolStripDropDownButton_NewItem,
			this.toolStripSeparator3,
			this.m_ToolStripButton_EditItem,
			this.toolStripSeparator4,
			this.m_ToolStripButton_DeleteItem});
			resources.ApplyResources(this.m_ToolStrip, "m_ToolStrip");
			this.m_ToolStrip.Name = "m_ToolStrip";
			this.m_ToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
			// 
			// m_ToolStripButton_SaveChanges
			// 
			this.m_ToolStripButton_SaveChanges.AutoToolTip = false;
			resources.ApplyResources(this.m_ToolStripButton_SaveChanges, "m_ToolStripButton_SaveChanges");
			this.m_ToolStripButton_SaveChanges.Name = "m_ToolStripButton_SaveChanges";
			this.m_ToolStripButton_SaveChanges.Click += new System.EventHandler(this.m_ToolStripButton_SaveChanges_Click);
			// 
			// toolStripSeparator2
			// 
			this.toolStripSeparator2.Name = "toolStripSeparator2";
			resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
			// 
			// m_ToolStripDropDownButton_NewItem
			// 
			this.m_ToolStripDropDownButton_NewItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.m_ToolStripMenuItem_ArmAlerts,
			this.m_ToolStripMenuItem_ReportNoMotion,
			this.m_ToolStripMenuItem_ForceContinuousMotion,
			this.m_ToolStripMenuItem_RecordingAndAlertsOff});
			resources.ApplyResources(this.m_ToolStripDropDownButton_NewItem, "m_ToolStripDropDownButton_NewItem");
			this.m_ToolStripDropDownButton_NewItem.Name = "m_ToolStripDropDownButton_NewItem";
			// 
			// m_ToolStripMenuItem_ArmAlerts
			// 
			resources.ApplyResources(this.m_ToolStripMenuItem_ArmAlerts, "m_ToolStripMenuItem_ArmAlerts");
			this.m_ToolStripMenuItem_ArmAlerts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.m_ToolStripMenuItem_ArmAlerts.Name = "m_ToolStripMenuItem_ArmAlerts";
			this.m_ToolStripMenuItem_ArmAlerts.Click += new System.EventHandler(this.m_ToolStripMenuItem_ArmAlerts_Click);
			// 
			// m_ToolStripMenuItem_ReportNoMotion
			// 
			this.m_ToolStripMenuItem_ReportNoMotion.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.m_ToolStripMenuItem_ReportNoMotion.Name = "m_ToolStripMenuItem_ReportNoMotion";
			resources.ApplyResources(this.m_ToolStripMenuItem_ReportNoMotion, "m_ToolStripMenuItem_ReportNoMotion");
			this.m_ToolStripMenuItem_ReportNoMotion.Click += new System.EventHandler(this.m_ToolStripMenuItem_ReportNoMotion_Click);
			// 
			// m_ToolStripMenuItem_ForceContinuousMotion
			// 
			this.m_ToolStripMenuItem_ForceContinuousMotion.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.m_ToolStripMenuItem_ForceContinuousMotion.Name = "m_ToolStripMenuItem_ForceContinuousMotion";
			resources.ApplyResources(this.m_ToolStripMenuItem_ForceContinuousMotion, "m_ToolStripMenuItem_ForceContinuousMotion");
			this.m_ToolStripMenuItem_ForceContinuousMotion.Click += new System.EventHandler(this.m_ToolStripMenuItem_ForceContinuousRecording_Click);
			// 
			// m_ToolStripMenuItem_RecordingAndAlertsOff
			// 
			this.m_ToolStripMenuItem_RecordingAndAlertsOff.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
			this.m_ToolStripMenuItem_RecordingAndAlertsOff.Name = "m_ToolStripMenuItem_RecordingAndAlertsOff";
			resources.ApplyResources(this.m_ToolStripMenuItem_RecordingAndAlertsOff, "m_ToolStripMenuItem_RecordingAndAlertsOff");
			this.m_ToolStripMenuItem_RecordingAndAlertsOff.Click += new System.EventHandler(this.m_ToolStripMenuItem_RecordingAndAlertsOff_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
			// 
			// m_ToolStripButton_EditItem
			// 
			this.m_ToolStripButton_EditItem.AutoToolTip = false;
			resources.ApplyResources(this.m_ToolStripButton_EditItem, "m_ToolStripButton_EditItem");
			this.m_ToolStripButton_EditItem.Name = "m_ToolStripButton_EditItem";
			this.m_ToolStripButton_EditItem.Click += new System.EventHandler(this.m_ToolStripButton_EditEvent_Click);
			// 
			// toolStripSeparator4
			// 
			this.toolStripSeparator4.Name = "toolStripSeparator4";
			resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
			// 
			// m_ToolStripButton_DeleteItem
			// 
			this.m_ToolStripButton_DeleteItem.AutoToolTip = false;
			resources.ApplyResources(this.m_ToolStripButton_DeleteItem, "m_ToolStripButton_DeleteItem");
			this.m_ToolStripButton_DeleteItem.Name = "m_ToolStripButton_DeleteItem";
			this.m_ToolStripButton_DeleteItem.Click += new System.EventHandler(this.m_ToolStripButton_DeleteEvent_Click);
			// 
			// m_ImageList
			// 
			this.m_ImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.m_ImageList, "m_ImageList");
			this.m_ImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// m_Calendar
			// 
			this.m_Calendar.AllowAutoScroll = false;
			this.m_Calendar.AllowInplaceCreate = false;
			this.m_Calendar.AllowInplaceEdit = false;
			resources.ApplyResources(this.m_Calendar, "m_Calendar");
			this.m_Calendar.ControlAppearance = MindFusion.Scheduling.WinForms.ControlAppearance.Office2003;
			this.m_Calendar.CurrentView = MindFusion.Scheduling.WinForms.CalendarView.Timetable;
			this.m_Calendar.CustomDraw = MindFusion.Scheduling.WinForms.CustomDrawElements.All;
			this.m_Calendar.Date = new System.DateTime(2006, 10, 16, 0, 0, 0, 0);
			this.m_Calendar.DateTimeFormat = ((System.Globalization.DateTimeFormatInfo)(resources.GetObject("m_Calendar.DateTimeFormat")));
			this.m_Calendar.DayRangeSettings.TitleFormat = "ddd";
			this.m_Calendar.DayRangeSettings.VisibleColumns = 7;
			this.m_Calendar.EndDate = new System.DateTime(2006, 11, 15, 0, 0, 0, 0);
			this.m_Calendar.ItemSettings.HeaderSize = 20;
			this.m_Calendar.ItemSettings.ScaleClocks = MindFusion.Scheduling.WinForms.State.True;
			this.m_Calendar.ItemSettings.ShowContinuationArrows = MindFusion.Scheduling.WinForms.State.False;
			this.m_Calendar.ItemSettings.ShowRecurrenceExceptionIcons = MindFusion.Scheduling.WinForms.State.False;
			this.m_Calendar.ItemSettings.ShowRecurrenceIcons = MindFusion.Scheduling.WinForms.State.False;
			this.m_Calendar.ItemSettings.ShowReminderIcons = MindFusion.Scheduling.WinForms.State.False;
			this.m_Calendar.ItemSettings.Size = 25;
			this.m_Calendar.KeepItemSelection = false;
			this.m_Calendar.MonthSettings.SubHeaderHeight = 20;
			this.m_Calendar.MonthSettings.WeekNumbersHeaderWidth = 20;
			this.m_Calendar.Name = "m_Calendar";
			this.m_Calendar.ShowToolTips = true;
			this.m_Calendar.TextRendering = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			this.m_Calendar.Theme = MindFusion.Scheduling.WinForms.ThemeType.Silver;
			this.m_Calendar.TimetableSettings.AllowResizeColumns = MindFusion.Scheduling.WinForms.State.False;
			this.m_Calendar.TimetableSettings.CellSize = 11;
			this.m_Calendar.TimetableSettings.CellTime = System.TimeSpan.Parse("00:30:00");
			this.m_Calendar.TimetableSettings.ColumnBandSize = 2;
			this.m_Calendar.TimetableSettings.Dates.Add(new System.DateTime(2006, 10, 15, 0, 0, 0, 0));
			this.m_Calendar.TimetableSettings.Dates.Add(new System.DateTime(2006, 10, 16, 0, 0, 0, 0));
			this.m_Calendar.TimetableSettings.Dates.Add(new System.DateTime(2006, 10, 17, 0, 0, 0, 0));
			this.m_Calendar.TimetableSettings.Dates.Add(new System.DateTime(2006, 10, 18, 0, 0, 0, 0));
			this.m_Calendar.TimetableSettings.Dates.Add(new System.DateTime(2006, 10, 19, 0, 0, 0, 0));
			this.m_Calendar.TimetableSettings.Dates.Add(new System.DateTime(2006, 10, 20, 0, 0, 0, 0));
			this.m_Calendar.TimetableSettings.Dates.Add(new System.DateTime(2006, 10, 21, 0, 0, 0, 0));
			this.m_Calendar.TimetableSettings.DayHeaderMinSize = 5;
			this.m_Calendar.TimetableSettings.EnableDayItems = MindFusion.Scheduling.WinForms.State.True;
			this.m_Calendar.TimetableSettings.EnableSnapping = MindFusion.Scheduling.WinForms.State.False;
			this.m_Calendar.TimetableSettings.ExpandActiveItemOn = MindFusion.Scheduling.WinForms.ItemAction.None;
			this.m_Calendar.TimetableSettings.GeneralFormat = "h:mm";
			this.m_Calendar.TimetableSettings.HeaderDateFormat = "dddd";
			this.m_Calendar.TimetableSettings.HeaderShadowOffset = 1;
			this.m_Calendar.TimetableSettings.HeaderShadowStyle = MindFusion.Scheduling.ShadowStyle.Soft;
			this.m_Calendar.TimetableSettings.MainHeaderSize = 20;
			this.m_Calendar.TimetableSettings.MaxAllDayItems = 6;
			this.m_Calendar.TimetableSettings.MinuteFormat = MindFusion.Scheduling.WinForms.MinuteFormat.Number;
			this.m_Calendar.TimetableSettings.ScrollStep = 1;
			this.m_Calendar.TimetableSettings.SelectWholeDayOnHeaderClick = MindFusion.Scheduling.WinForms.State.False;
			this.m_Calendar.TimetableSettings.ShowCurrentTime = MindFusion.Scheduling.WinForms.State.True;
			this.m_Calendar.TimetableSettings.ShowWorkTime = MindFusion.Scheduling.WinForms.State.False;
			this.m_Calendar.TimetableSettings.SnapInterval = System.TimeSpan.Parse("00:30:00");
			this.m_Calendar.TimetableSettings.Style = ((MindFusion.Scheduling.Style)(resources.GetObject("m_Calendar.TimetableSettings.Style")));
			this.m_Calendar.TimetableSettings.TimelineSize = 50;
			this.m_Calendar.TimetableSettings.UseZoom = MindFusion.Scheduling.WinForms.State.True;
			this.m_Calendar.TimetableSettings.VisibleColumns = 7;
			this.m_Calendar.TimetableSettings.WorkTimeEndHour = 24;
			this.m_Calendar.TimetableSettings.WorkTimeStartHour = 0;
			this.m_Calendar.ItemSelectionChanged += new MindFusion.Scheduling.WinForms.ItemSelectionEventHandler(this.m_Calendar_EventSelectionChanged);
			this.m_Calendar.ItemModified += new MindFusion.Scheduling.WinForms.ItemModifiedEventHandler(this.m_Calendar_EventModified);
			this.m_Calendar.Draw += new MindFusion.Scheduling.WinForms.CustomDraw(this.m_Calendar_Draw);
			this.m_Calendar.ItemDeleted += new MindFusion.Scheduling.WinForms.ItemEventHandler(this.m_Calendar_EventDeleted);
			this.m_Calendar.ItemClick += new MindFusion.Scheduling.WinForms.ItemMouseEventHandler(this.m_Calendar_ItemClick);
			this.m_Calendar.DateClick += new MindFusion.Scheduling.WinForms.ResourceDateEventHandler(this.m_Calendar_DateClick);
			this.m_Calendar.VisibleChanged += new System.EventHandler(this.m_Calendar_VisibleChanged);
			this.m_Calendar.ItemCloned += new MindFusion.Scheduling.WinForms.ItemEventHandler(this.m_Calendar_EventCloned);
			this.m_Calendar.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_Calendar_MouseUp);
			this.m_Calendar.ItemCloneKey = System.Windows.Forms.Keys.None;
			// 
			// CScheduler
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_ToolStrip);
			this.Controls.Add(this.m_Calendar);
			this.Controls.Add(this.m_Label_HelpText);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "CScheduler";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
			this.Activated += new System.EventHandler(this.CScheduler_Activated);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CScheduler_Calendar_FormClosing);
			this.m_ToolStrip.ResumeLayout(false);
			this.m_ToolStrip.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_Calendar)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private MindFusion.Scheduling.WinForms.Calendar m_Calendar;
		private System.Windows.Forms.Label m_Label_HelpText;
		private System.Windows.Forms.ToolTip m_ToolTip;
		private System.Windows.Forms.ToolStrip m_ToolStrip;
		private System.Windows.Forms.ToolStripButton m_ToolStripButton_SaveChanges;
		private System.Windows.Forms.ToolStripButton m_ToolStripButton_DeleteItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
		private System.Windows.Forms.ToolStripButton m_ToolStripButton_EditItem;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
		private System.Windows.Forms.ImageList m_ImageList;
		private System.Windows.Forms.ToolStripDropDownButton m_ToolStripDropDownButton_NewItem;
		private System.Windows.Forms.ToolStripMenuItem m_ToolStripMenuItem_ArmAlerts;
		private System.Windows.Forms.ToolStripMenuItem m_ToolStripMenuItem_ReportNoMotion;
		private System.Windows.Forms.ToolStripMenuItem m_ToolStripMenuItem_ForceContinuousMotion;
		private System.Windows.Forms.ToolStripMenuItem m_ToolStripMenuItem_RecordingAndAlertsOff;
	}
}

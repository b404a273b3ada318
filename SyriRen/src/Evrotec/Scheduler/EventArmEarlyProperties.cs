/*
 * A dialog that shows a schedule event's per-camera alert settings and its start and end times,
 * and lets the user choose an exit delay before arming it. The constructor only stores the event.
 * Load fills the list and labels, reads the current exit delay from the main form, and hooks
 * global email-validation and password-expiry events. CheckEmailSetupStatus runs at load and on
 * every email validation change, and starts or stops a blinking warning on the email button. Arm
 * writes the delay back to the main form, and FormClosing unhooks the global events and stops the
 * blinker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Timers;
using System.Drawing;

using SyriRen.Controls;
using SyriRen.Logging;
using SyriRen.Evrotec.Controls;
using SyriRen.Evrotec.Properties;

using Syriren.Core.Attributes;
using Syriren.Core;

namespace SyriRen.Evrotec.Scheduler
{
	public class EventArmEarlyProperties : System.Windows.Forms.Form
    {
        /// <summary>
        /// Created on the first failed email check and reused afterwards; its two bitmaps are
        /// swapped on each tick to make the email button blink.
        /// </summary>
        System.Timers.Timer m_Timer_WarningBlinker;
        System.Drawing.Bitmap m_bmpWarning;
        System.Drawing.Bitmap m_bmpWarningMono;

        /// <summary>
        /// The event being armed; it may be null, and Load closes the dialog in that case.
        /// </summary>
        CScheduleEvent m_Event;

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ColumnHeader m_ColumnHeader_Frequency;
        private System.Windows.Forms.Button m_Button_Cancel;
		private System.Windows.Forms.ToolTip m_ToolTip;
        private System.Windows.Forms.Button m_Button_Arm;
        private System.Windows.Forms.ColumnHeader m_ColumnHeader_Filter;
        private Divider m_divider_bottom;
        private System.Windows.Forms.Button m_Button_EmailSetup;
        private System.Windows.Forms.Label m_Label_Min;
        private System.Windows.Forms.Label m_Label_EventNameLabel;
        private Divider m_divider_top;
        private System.Windows.Forms.ColumnHeader m_ColumnHeader_Camera;
        private System.Windows.Forms.ColumnHeader m_ColumnHeader_Send;
        private System.Windows.Forms.Label m_Label_ExitDelay;
        private System.Windows.Forms.NumericUpDown m_NumericUpDown_ExitDelay;
        private DoubleBufferedListView m_ListView;
        private Divider m_divider_middle;
        private System.Windows.Forms.Label m_Label_Schedule;
        private System.Windows.Forms.Label m_Label_OriginalStartLabel;
        private System.Windows.Forms.Label m_Label_EndLabel;
        private System.Windows.Forms.Label m_Label_EventTypeLabel;
        private System.Windows.Forms.Label m_Label_EventType;
        private System.Windows.Forms.Label m_Label_EventName;
        private System.Windows.Forms.Label m_Label_End;
        private System.Windows.Forms.Label m_Label_OriginalStart;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_EventName;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel_Schedule;
        private System.Windows.Forms.TableLayoutPanel m_TableLayoutPanel_BottomButtons;

		/// <summary>
		/// Only stores the event; all reading of it waits for Load, so a null event does not fail
		/// here.
		/// </summary>
		public EventArmEarlyProperties(SyriRen.Evrotec.Scheduler.CScheduleEvent eventToArm)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			this.Icon = MyBitmaps.CommandCenterIcon;
            m_Event = eventToArm;
		}

		private void Scheduler_EventArmEarlyProperties_Load(object sender, System.EventArgs e)
		{
            if (m_Event == null)
            {
                Close();
                return;
            }

            // Stretches the last column to fill the list's remaining width, e.g. width 500 with
            // columns of 150, 120 and 100 leaves 130.
            m_ListView.Columns[3].Width = m_ListView.Width - m_ListView.Columns[0].Width - m_ListView.Columns[1].Width - m_ListView.Columns[2].Width;

            var perCameraAlertSettings = m_Event.PerCamAlertSettingsCollection;

            // Removes the six placeholder rows the designer loads from resources before the real
            // camera rows are added.
            m_ListView.Items.Clear();

            ListViewItem item;
            string sDisplayText;
            // Camera numbers run from 1 up to and including the maximum; numbers with no camera
            // are skipped, so rows stay in camera-number order.
            for (sbyte s8CameraNumber = 1; s8CameraNumber<=SyriRen.Evrotec.C.s8MaxSyriRenCams; s8CameraNumber++)
            {
                SyriRen.Evrotec.CCamera camera = SyriRen.Evrotec.G.CameraMgr.CameraNumber2Camera(s8CameraNumber);

                if (camera != null)
                {
                    sDisplayText = string.Format(System.Globalization.CultureInfo.CurrentCulture,SchedulerResources.CamNumAndName_ShortFormat,camera.s8CameraNumber,camera.strAssignedName);
                    item = m_ListView.Items.Add(sDisplayText);
                    item.Tag = camera;

                    PerCameraAlertSettings PCAS;

                    // The settings are keyed by camera object; a camera with no entry keeps a row
                    // showing only its name.
                    if(perCameraAlertSettings.TryGetValue(camera, out PCAS))
                    {
                        sDisplayText = PCAS.AlertAction.GetDescription(Resources.ResourceManager);

                        item.SubItems.Add (sDisplayText);
                        // Minimum motion is shown in seconds and maximum frequency in minutes,
                        // each through its own culture-aware resource format.
                        sDisplayText = string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                            SchedulerResources.MinMotion_F0_Sec, 
                            new object[1] { PCAS.MinMotion.TotalSeconds } );

                        item.SubItems.Add (sDisplayText);

                        // For no-motion reports the frequency column shows "--" in place of a
                        // maximum frequency.
                        if (m_Event.ScheduleEventType == CScheduleEvent.ScheduleEvents.ReportNoMotion)
                        {
                            sDisplayText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "--");
                        }
                        else
                        {
                            sDisplayText = string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                            SchedulerResources.MaxFreq_F0_Min, 
                            new object[1] { PCAS.MaxFreq.TotalMinutes } );
                        }
                        item.SubItems.Add (sDisplayText);
                    }
                }
            }
            // Clamps the stored delay to the control's Maximum (60 in the designer), so a stored
            // 90 minutes shows as 60.
            m_NumericUpDown_ExitDelay.Value = (decimal)Math.Min(SyriRen.Evrotec.G.MainForm.AlertArmExitDelay.TotalMinutes, (double)m_NumericUpDown_ExitDelay.Maximum);
            // Keeps the warning state current while the dialog is open; FormClosing removes this
            // handler.
            SyriRen.Evrotec.G.Mail.OnEmailValidationStateChanged += new System.EventHandler(Mail_OnEmailValidationStateChanged);
            // When email alerts are not set up, the configuration dialog opens at once; cancelling
            // it also closes this dialog.
            if (!CheckEmailSetupStatus())
            {
                using (var form = new EmailConfigurationForm())
                {
                    form.ShowFormRequest(this);

                    if (form.DialogResult == System.Windows.Forms.DialogResult.Cancel)
                    {
                        Close();
                        return;
                    }
                }
            }

            m_Label_EventName.Text = m_Event.strEventName;

            var startDate = m_Event.StartTime;

            string day;

            // Today and tomorrow are shown as words, and any other date as a short date; the same
            // rule is applied to the end time below.
            if (startDate.Date == DateTime.Today)
            {
                day = SchedulerResources.Today;
            }
            else if (startDate.Date == DateTime.Today.AddDays(1))
            {
                day = SchedulerResources.Tomorrow;
            }
            else
            {
                day = startDate.ToShortDateString();
            }

            m_Label_OriginalStart.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                SchedulerResources.EventArmEarlyProperties_Day_Comma_Time, day,startDate.ToShortTimeString());

            var endDate = m_Event.EndTime;

            if (endDate.Date == DateTime.Today)
            {
                day = SchedulerResources.Today;
            }
            else if (endDate.Date == DateTime.Today.AddDays(1))
            {
                day = SchedulerResources.Tomorrow;
            }
            else
            {
                day = endDate.ToShortDateString();
            }

            m_Label_End.Text = string.Format(System.Globalization.CultureInfo.CurrentCulture, 
                SchedulerResources.EventArmEarlyProperties_Day_Comma_Time, day,endDate.ToShortTimeString());

            string sEventTypeDescription = m_Event.ScheduleEventType.GetDescription(Resources.ResourceManager);

            m_Label_EventType.Text = sEventTypeDescription;

            // Hooked after the labels are filled; FormClosing removes it, and removing a handler
            // that was never added does nothing.
            SyriRen.Evrotec.G.Password.PasswordAuthorizationExpired += new EventHandler(PasswordAuthorizationExpired);
		}

        void PasswordAuthorizationExpired(object sender, EventArgs e)
        {
            // Expired authorization closes the dialog only when setup options are
            // password-protected.
            if (SyriRen.Evrotec.G.Password.AccessControlObject.ProtectSetupOptions)
            {
                Close();
            }
        }

        private void Mail_OnEmailValidationStateChanged(object sender, System.EventArgs e)
        {
            CheckEmailSetupStatus();
        }

        /// <summary>
        /// Returns true only when the alert-recipient email settings validate as Success. On
        /// failure it creates the timer and loads both bitmaps once, then starts blinking and sets
        /// a "click to set up" tooltip. On success it stops the timer, clears the button image and
        /// sets a "view or edit" tooltip.
        /// </summary>
        private bool CheckEmailSetupStatus()
        {
            bool rVal = false;
            SyriRen.Evrotec.CMail.EmailSetupResult setupResult = SyriRen.Evrotec.G.Mail.ValidateEmailValues(SyriRen.Evrotec.CMail.RecipientsType.AlertsRecipients, true);
                                
            if (setupResult != SyriRen.Evrotec.CMail.EmailSetupResult.NoErrors)
            {
                if (m_Timer_WarningBlinker == null)
                {
                    m_Timer_WarningBlinker = new System.Timers.Timer();
                    m_Timer_WarningBlinker.Interval = 400;
                    m_Timer_WarningBlinker.AutoReset = true;
                    // Makes Elapsed run on the form's thread, which is required because the
                    // handler changes the button's Image.
                    m_Timer_WarningBlinker.SynchronizingObject = this;
                    m_Timer_WarningBlinker.Elapsed += new System.Timers.ElapsedEventHandler(m_WarningBlinkTimer_Elapsed);
                    if (m_bmpWarning == null)
                    {
                        m_bmpWarning = SyriRen.Evrotec.ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.WarningHS.png");
                    }
                    if (m_bmpWarningMono == null)
                    {
                        m_bmpWarningMono = SyriRen.Evrotec.ResourceLoader.Current.TryLoadLocalizedBitmapResource("SyriRen.Evrotec.Images.WarningHS_Mono.png");
                    }
                }
                m_Timer_WarningBlinker.Enabled = true;
                m_ToolTip.SetToolTip(m_Button_EmailSetup, SchedulerResources.Tooltip_EmailSetupNotComplete_ClickToSetup);
            }
            else
            {
                rVal = true;
                if (m_Timer_WarningBlinker != null)
                {
                    m_Timer_WarningBlinker.Enabled = false;
                }
                m_Button_EmailSetup.Image = null;
                m_ToolTip.SetToolTip(m_Button_EmailSetup, SchedulerResources.Tooltip_ClickToViewOrEditEmailSetup);
            }

            return rVal;
        }

        /// <summary>
        /// Swaps the color and mono bitmaps on each 400 ms tick, so one full blink takes 800 ms;
        /// the first tick finds no image set and shows the color one.
        /// </summary>
        private void m_WarningBlinkTimer_Elapsed (object sender, ElapsedEventArgs e)
        {
            if (m_Button_EmailSetup.Image == m_bmpWarning)
            {
                m_Button_EmailSetup.Image = m_bmpWarningMono;
            }
            else
            {
                m_Button_EmailSetup.Image = m_bmpWarning;
            }
        }

        /// <summary>
        /// Email state changes made in this dialog reach the button through the validation event,
        /// not through a return value here.
        /// </summary>
        private void m_Button_EmailSetup_Click (object sender, System.EventArgs e)
        {
            using (var form = new EmailConfigurationForm())
            {
                form.ShowFormRequest(this);
            }
        }

        private void m_Button_Arm_Click(object sender, System.EventArgs e)
        {
            // The chosen minutes become the main form's exit delay only on Arm, e.g. 5 becomes a
            // five-minute TimeSpan; Cancel leaves it unchanged.
            SyriRen.Evrotec.G.MainForm.AlertArmExitDelay = TimeSpan.FromMinutes((double)m_NumericUpDown_ExitDelay.Value);

            this.DialogResult = DialogResult.OK;
            Close();
        }

        private void m_Button_Cancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            Close();
        }


        private void EventArmEarlyProperties_Activated(object sender, EventArgs e)
        {
            // Makes this dialog the target for help requests whenever it gains focus.
            G.MainForm.FormForHelp = this;
        }

        private void EventArmEarlyProperties_FormClosing (object sender, FormClosingEventArgs e)
        {
            // A new delegate removes the earlier one because delegates compare equal by target and
            // method; this stops the global objects from calling into a closed form.
            SyriRen.Evrotec.G.Password.PasswordAuthorizationExpired -= new EventHandler(PasswordAuthorizationExpired);
            SyriRen.Evrotec.G.Mail.OnEmailValidationStateChanged -= new System.EventHandler(Mail_OnEmailValidationStateChanged);
            if (m_Timer_WarningBlinker != null)
            {
                // Stops further ticks so Elapsed no longer changes the button after closing.
                m_Timer_WarningBlinker.Enabled = false;
            }
        }


		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// The components container owns the image list and tooltip created in
			// InitializeComponent.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        /// <summary>
        /// Most sizes, text and positions come from the form's resources through ApplyResources.
        /// Arm is the AcceptButton and Cancel the CancelButton, and each button also carries a
        /// matching DialogResult. The exit-delay control's Maximum is 60.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EventArmEarlyProperties));
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.m_Button_Cancel = new System.Windows.Forms.Button();
            this.m_ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.m_Button_Arm = new System.Windows.Forms.Button();
            this.m_Button_EmailSetup = new System.Windows.Forms.Button();
            this.m_Label_Min = new System.Windows.Forms.Label();
            this.m_Label_EventNameLabel = new System.Windows.Forms.Label();
            this.m_Label_ExitDelay = new System.Windows.Forms.Label();
            this.m_NumericUpDown_ExitDelay = new System.Windows.Forms.NumericUpDown();
            this.m_Label_Schedule = new System.Windows.Forms.Label();
            this.m_Label_OriginalStartLabel = new System.Windows.Forms.Label();
            this.m_Label_EndLabel = new System.Windows.Forms.Label();
            this.m_Label_EventTypeLabel = new System.Windows.Forms.Label();
            this.m_Label_EventType = new System.Windows.Forms.Label();
            this.m_Label_EventName = new System.Windows.Forms.Label();
            this.m_Label_End = new System.Windows.Forms.Label();
            this.m_Label_OriginalStart = new System.Windows.Forms.Label();
            this.m_tableLayoutPanel_EventName = new System.Windows.Forms.TableLayoutPanel();
            this.m_tableLayoutPanel_Schedule = new System.Windows.Forms.TableLayoutPanel();
            this.m_TableLayoutPanel_BottomButtons = new System.Windows.Forms.TableLayoutPanel();
            this.m_divider_middle = new SyriRen.Controls.Divider();
            this.m_divider_bottom = new SyriRen.Controls.Divider();
            this.m_divider_top = new SyriRen.Controls.Divider();
            this.m_ListView = new SyriRen.Evrotec.Controls.DoubleBufferedListView();
            this.m_ColumnHeader_Camera = new System.Windows.Forms.ColumnHeader();
            this.m_ColumnHeader_Send = new System.Windows.Forms.ColumnHeader();
            this.m_ColumnHeader_Filter = new System.Windows.Forms.ColumnHeader();
            this.m_ColumnHeader_Frequency = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_ExitDelay)).BeginInit();
            this.m_tableLayoutPanel_EventName.SuspendLayout();
            this.m_tableLayoutPanel_Schedule.SuspendLayout();
            this.m_TableLayoutPanel_BottomButtons.SuspendLayout();
            this.SuspendLayout();
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            resources.ApplyResources(this.imageList1, "imageList1");
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // m_Button_Cancel
            // 
            resources.ApplyResources(this.m_Button_Cancel, "m_Button_Cancel");
            this.m_Button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Button_Cancel.Name = "m_Button_Cancel";
            this.m_Button_Cancel.UseVisualStyleBackColor = true;
            this.m_Button_Cancel.Click += new System.EventHandler(this.m_Button_Cancel_Click);
            // 
            // m_Button_Arm
            // 
            resources.ApplyResources(this.m_Button_Arm, "m_Button_Arm");
            this.m_Button_Arm.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_Button_Arm.Name = "m_Button_Arm";
            this.m_Button_Arm.UseVisualStyleBackColor = true;
            this.m_Button_Arm.Click += new System.EventHandler(this.m_Button_Arm_Click);
            // 
            // m_Button_EmailSetup
            // 
            resources.ApplyResources(this.m_Button_EmailSetup, "m_Button_EmailSetup");
            this.m_Button_EmailSetup.Name = "m_Button_EmailSetup";
            this.m_Button_EmailSetup.UseVisualStyleBackColor = true;
            this.m_Button_EmailSetup.Click += new System.EventHandler(this.m_Button_EmailSetup_Click);
            // 
            // m_Label_Min
            // 
            resources.ApplyResources(this.m_Label_Min, "m_Label_Min");
            this.m_Label_Min.Name = "m_Label_Min";
            // 
            // m_Label_EventNameLabel
            // 
            resources.ApplyResources(this.m_Label_EventNameLabel, "m_Label_EventNameLabel");
            this.m_Label_EventNameLabel.Name = "m_Label_EventNameLabel";
            // 
            // m_Label_ExitDelay
            // 
            resources.ApplyResources(this.m_Label_ExitDelay, "m_Label_ExitDelay");
            this.m_Label_ExitDelay.Name = "m_Label_ExitDelay";
            // 
            // m_NumericUpDown_ExitDelay
            // 
            resources.ApplyResources(this.m_NumericUpDown_ExitDelay, "m_NumericUpDown_ExitDelay");
            this.m_NumericUpDown_ExitDelay.Maximum = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.m_NumericUpDown_ExitDelay.Name = "m_NumericUpDown_ExitDelay";
            // 
            // m_Label_Schedule
            // 
            resources.ApplyResources(this.m_Label_Schedule, "m_Label_Schedule");
            this.m_Label_Schedule.Name = "m_Label_Schedule";
            // 
            // m_Label_OriginalStartLabel
            // 
            resources.ApplyResources(this.m_Label_OriginalStartLabel, "m_Label_OriginalStartLabel");
            this.m_Label_OriginalStartLabel.Name = "m_Label_OriginalStartLabel";
            // 
            // m_Label_EndLabel
            // 
            resources.ApplyResources(this.m_Label_EndLabel, "m_Label_EndLabel");
            this.m_Label_EndLabel.Name = "m_Label_EndLabel";
            // 
            // m_Label_EventTypeLabel
            // 
            resources.ApplyResources(this.m_Label_EventTypeLabel, "m_Label_EventTypeLabel");
            this.m_Label_EventTypeLabel.Name = "m_Label_EventTypeLabel";
            // 
            // m_Label_EventType
            // 
            resources.ApplyResources(this.m_Label_EventType, "m_Label_EventType");
            this.m_Label_EventType.Name = "m_Label_EventType";
            // 
            // m_Label_EventName
            // 
            resources.ApplyResources(this.m_Label_EventName, "m_Label_EventName");
            this.m_Label_EventName.Name = "m_Label_EventName";
            // 
            // m_Label_End
            // 
            resources.ApplyResources(this.m_Label_End, "m_Label_End");
            this.m_Label_End.Name = "m_Label_End";
            // 
            // m_Label_OriginalStart
            // 
            resources.ApplyResources(this.m_Label_OriginalStart, "m_Label_OriginalStart");
            this.m_Label_OriginalStart.Name = "m_Label_OriginalStart";
            // 
            // m_tableLayoutPanel_EventName
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_EventName, "m_tableLayoutPanel_EventName");
            this.m_tableLayoutPanel_EventName.Controls.Add(this.m_Label_EventNameLabel, 0, 0);
            this.m_tableLayoutPanel_EventName.Controls.Add(this.m_Label_EventName, 1, 0);
            this.m_tableLayoutPanel_EventName.Name = "m_tableLayoutPanel_EventName";
            // 
            // m_tableLayoutPanel_Schedule
            // 
            resources.ApplyResources(this.m_tableLayoutPanel_Schedule, "m_tableLayoutPanel_Schedule");
            this.m_tableLayoutPanel_Schedule.Controls.Add(this.m_Label_EventType, 5, 0);
            this.m_tableLayoutPanel_Schedule.Controls.Add(this.m_Label_EventTypeLabel, 4, 0);
            this.m_tableLayoutPanel_Schedule.Controls.Add(this.m_Label_Schedule, 0, 0);
            this.m_tableLayoutPanel_Schedule.Controls.Add(this.m_Label_End, 2, 1);
            this.m_tableLayoutPanel_Schedule.Controls.Add(this.m_Label_OriginalStart, 2, 0);
            this.m_tableLayoutPanel_Schedule.Controls.Add(this.m_Label_EndLabel, 1, 1);
            this.m_tableLayoutPanel_Schedule.Controls.Add(this.m_Label_OriginalStartLabel, 1, 0);
            this.m_tableLayoutPanel_Schedule.Name = "m_tableLayoutPanel_Schedule";
            // 
            // m_TableLayoutPanel_BottomButtons
            // 
            resources.ApplyResources(this.m_TableLayoutPanel_BottomButtons, "m_TableLayoutPanel_BottomButtons");
            this.m_TableLayoutPanel_BottomButtons.Controls.Add(this.m_Button_EmailSetup, 0, 0);
            this.m_TableLayoutPanel_BottomButtons.Controls.Add(this.m_Label_ExitDelay, 2, 0);
            this.m_TableLayoutPanel_BottomButtons.Controls.Add(this.m_NumericUpDown_ExitDelay, 3, 0);
            this.m_TableLayoutPanel_BottomButtons.Controls.Add(this.m_Button_Arm, 6, 0);
            this.m_TableLayoutPanel_BottomButtons.Controls.Add(this.m_Button_Cancel, 7, 0);
            this.m_TableLayoutPanel_BottomButtons.Controls.Add(this.m_Label_Min, 4, 0);
            this.m_TableLayoutPanel_BottomButtons.Name = "m_TableLayoutPanel_BottomButtons";
            // 
            // m_divider_middle
            // 
            resources.ApplyResources(this.m_divider_middle, "m_divider_middle");
            this.m_divider_middle.Name = "m_divider_middle";
            // 
            // m_divider_bottom
            // 
            resources.ApplyResources(this.m_divider_bottom, "m_divider_bottom");
            this.m_divider_bottom.Name = "m_divider_bottom";
            // 
            // m_divider_top
            // 
            resources.ApplyResources(this.m_divider_top, "m_divider_top");
            this.m_divider_top.Name = "m_divider_top";
            // 
            // m_ListView
            // 
            this.m_ListView.Activation = System.Windows.Forms.ItemActivation.OneClick;
            resources.ApplyResources(this.m_ListView, "m_ListView");
            this.m_ListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_ListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.m_ColumnHeader_Camera,
            this.m_ColumnHeader_Send,
            this.m_ColumnHeader_Filter,
            this.m_ColumnHeader_Frequency});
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
            this.m_ListView.ShowItemToolTips = true;
            this.m_ListView.SmallImageList = this.imageList1;
            this.m_ListView.UseCompatibleStateImageBehavior = false;
            this.m_ListView.View = System.Windows.Forms.View.Details;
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
            // EventArmEarlyProperties
            // 
            this.AcceptButton = this.m_Button_Arm;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_Button_Cancel;
            this.Controls.Add(this.m_tableLayoutPanel_Schedule);
            this.Controls.Add(this.m_TableLayoutPanel_BottomButtons);
            this.Controls.Add(this.m_tableLayoutPanel_EventName);
            this.Controls.Add(this.m_divider_middle);
            this.Controls.Add(this.m_divider_bottom);
            this.Controls.Add(this.m_divider_top);
            this.Controls.Add(this.m_ListView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EventArmEarlyProperties";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Activated += new System.EventHandler(this.EventArmEarlyProperties_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.EventArmEarlyProperties_FormClosing);
            this.Load += new System.EventHandler(this.Scheduler_EventArmEarlyProperties_Load);
            ((System.ComponentModel.ISupportInitialize)(this.m_NumericUpDown_ExitDelay)).EndInit();
            this.m_tableLayoutPanel_EventName.ResumeLayout(false);
            this.m_tableLayoutPanel_EventName.PerformLayout();
            this.m_tableLayoutPanel_Schedule.ResumeLayout(false);
            this.m_tableLayoutPanel_Schedule.PerformLayout();
            this.m_TableLayoutPanel_BottomButtons.ResumeLayout(false);
            this.m_TableLayoutPanel_BottomButtons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

		#endregion

    }
}

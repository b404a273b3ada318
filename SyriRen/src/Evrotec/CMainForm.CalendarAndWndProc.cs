/*
 * Runs the main form's borderless window chrome, its date-picking calendar, its date/time panel
 * and its raw window messages. A date picked on the visible calendar flows from
 * m_MonthCalendar_DateChanged into the timeline and camera playback. It then calls
 * MonthCalendar_SetBoldDates, which scans the cameras' video segments on a background thread and
 * posts the days that have video back to the UI thread for bolding. WndProc lets the client area
 * drag the window and passes session-end queries to G.SystemEventsHandler. It also decodes media
 * and browser keys into OnAppCommand, whose actions depend on whether the form is in Search or
 * LiveView mode.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Security.Permissions;
using System.Threading;
using System.Windows.Forms;
using SyriRen.Interop;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.RecordedVideo;
using User32 = SyriRen.Interop.User32;


namespace SyriRen.Evrotec
{
    public partial class CMainForm : Form, IMessageFilter
    {
        /// <summary>
        /// Switches between the full form and a compact view showing only the video area plus the
        /// restore button. It does this by replacing the form's Region, which clips both drawing
        /// and hit-testing to a rounded rectangle, so controls outside the region vanish without
        /// being hidden one by one. Which way it goes depends only on whether
        /// m_Button_RestoreEvrotecGui is currently visible.
        /// </summary>
        private void ToggleHiddenControlsMode()
        {
            // Invoke is synchronous, so a caller on another thread waits until the region has been
            // changed on the UI thread.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(ToggleHiddenControlsMode), null);
                return;
            }

            int h;
            int w;
            GraphicsPath gr;
            // A visible restore button means the compact view is active, so this branch restores
            // the rounded region to the whole form's size and brings the form to the front.
            if (m_Button_RestoreEvrotecGui.Visible)
            {
                h = Height;
                w = Width;
                m_Button_RestoreEvrotecGui.Hide();
                gr = G.GetGraphicsPathForRoundedRegion(w, h, 10);
                Region = new Region(gr);
                Activate();
                return;
            }

            // The compact region is the video container plus a fixed margin of 14 pixels in width
            // and 20 in height. For example, a 640x480 container gives a 654x500 region anchored
            // at the form's top-left corner.
            h = VideoWindowContainer.Height + 20;
            w = VideoWindowContainer.Width + 14;
            m_Button_RestoreEvrotecGui.Show();
            gr = G.GetGraphicsPathForRoundedRegion(w, h, 10);
            Region = new Region(gr);
        }

        /// <summary>
        /// Minimizing is refused, with the reason shown in an information box, whenever
        /// AllowExitOrHide returns false. Nothing else changes in that case.
        /// </summary>
        private void m_Button_Collapse_Click(object sender, EventArgs e)
        {
            string Err;
            bool bRequestAuthorized = AllowExitOrHide(out Err);
            if (!bRequestAuthorized)
            {
                MessageBox.Show(this, Err, Resources.CannotHideCommandCenter, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            WindowState = FormWindowState.Minimized;
        }

        /// <summary>
        /// Full screen is requested through the window manager's layout mode rather than by
        /// changing this form's WindowState.
        /// </summary>
        private void m_Button_FullScreen_Click(object sender, EventArgs e)
        {
            G.WindowMgr.ActiveWindowLayoutMode = WindowLayoutMode.FullScreen;
        }

        private void m_Button_Close_Click(object sender, EventArgs e)
        {
            UserRequestedHide();
        }

        /// <summary>
        /// Each of these paint handlers draws its button's normal-state bitmap unscaled at
        /// m_PointZero over whatever the control painted, so the bitmap's own size decides what is
        /// covered.
        /// </summary>
        private void m_Button_InfoButton_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            graphics.DrawImageUnscaled(m_Bitmap_Button_Info_Normal, m_PointZero);
        }

        private void m_Button_Collapse_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            graphics.DrawImageUnscaled(m_Bitmap_Button_Collapse_Normal, m_PointZero);
        }

        private void m_Button_FullScreen_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            graphics.DrawImageUnscaled(m_Bitmap_Button_FullScreen_Normal, m_PointZero);
        }

        private void m_Button_Close_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            graphics.DrawImageUnscaled(m_Bitmap_Button_Close_Normal, m_PointZero);
        }

        public Panel InfoPanel
        {
            get
            {
                return m_Panel_Info;
            }
        }

        #region Month Calendar Functions
        /// <summary>
        /// Attaches the shared calendar to this form, keeps it hidden and limited to a single
        /// selected day, and positions it above the info panel. It also wires its events and caches
        /// its date limits as file times. m_dtMonthYearForBoldedDates is reset to DateTime.MinValue
        /// so that the first MonthCalendar_SetBoldDates call sees a different month and computes
        /// bold dates.
        /// </summary>
        private void MonthCalendar_Init()
        {
            Controls.Add(m_MonthCalendar);
            m_MonthCalendar.ScrollChange = 1;
            m_MonthCalendar.Visible = false;
            m_MonthCalendar.MaxSelectionCount = 1;
            m_dtMonthYearForBoldedDates = DateTime.MinValue;
            m_MonthCalendar.Parent = this;
            Point loc = m_Panel_Info.Location;
            // Centres the calendar horizontally over the info panel and vertically in the free gap
            // between _dividerBelowAlertsModeButtonBottom and the panel top. For example, with
            // panel top 500, divider 300 and calendar height 160, the gap is 40 and y = 500 - 160
            // - 20 = 320, leaving 20 pixels above and 20 below. The same formula is repeated in
            // m_MonthCalendar_SizeChanged.
            loc.Offset((m_Panel_Info.Size.Width - m_MonthCalendar.Size.Width) / 2, -1 * m_MonthCalendar.Size.Height - (m_Panel_Info.Top - _dividerBelowAlertsModeButtonBottom - m_MonthCalendar.Size.Height) / 2);
            m_MonthCalendar.Location = loc;

            m_ToolTip.SetToolTip(m_MonthCalendar, Resources.MainForm_CalendarTooltip_SelectDateBoldDatesHaveVideo);

            m_MonthCalendar.KeyDown += new KeyEventHandler(m_MonthCalendar_KeyDown);
            m_MonthCalendar.DateChanged += new DateRangeEventHandler(m_MonthCalendar_DateChanged);
            m_MonthCalendar.SizeChanged += m_MonthCalendar_SizeChanged;
            m_MonthCalendar.BackColor = Color.Silver;
            m_MonthCalendar.ForeColor = Color.Black;
            m_MonthCalendar.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Pixel);
            m_MonthCalendar.TitleBackColor = Color.DimGray;

            // The limits are captured once here, so Playback_EnsureValidFileTimeForCalendar clamps
            // against whatever MinDate and MaxDate were at initialization.
            m_CalendarMinDate = Calendar.MinDate.ToFileTime();
            m_CalendarMaxDate = Calendar.MaxDate.ToFileTime();
        }

        public CDateSelector Calendar
        {
            get
            {
                return m_MonthCalendar;
            }
        }

        /// <summary>
        /// Selects dtNew on the calendar unless the current selection already falls on the same
        /// calendar day. The time of day is ignored, so 09:00 and 17:30 on the same date count as
        /// equal and no SetDate call is made.
        /// </summary>
        public void Calendar_SetDate(DateTime dtNew)
        {
            // BeginInvoke queues the call and returns at once, so a caller on another thread does
            // not wait for the calendar to change.
            if (InvokeRequired)
            {
                var occ = new Delegate_DateTime(Calendar_SetDate);
                object[] args = new object[1] { dtNew };
                BeginInvoke(occ, args);
                return;
            }

            try
            {
                var dtExisting = Calendar.SelectionRange.Start;
                if (dtExisting.Year == dtNew.Year && dtExisting.Month == dtNew.Month && dtExisting.Day == dtNew.Day)
                {
                    return;
                }
                Calendar.SetDate(dtNew);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Clamps a file time in place to the inclusive range cached in MonthCalendar_Init. Values
        /// already inside the range are left untouched.
        /// </summary>
        public void Playback_EnsureValidFileTimeForCalendar(ref long fileTime)
        {
            if (fileTime < m_CalendarMinDate)
            {
                fileTime = m_CalendarMinDate;
            }
            if (fileTime > m_CalendarMaxDate)
            {
                fileTime = m_CalendarMaxDate;
            }
        }

        /// <summary>
        /// Starts recomputing which days of the selected month have recorded video, but only when
        /// the selection's month or year differs from the one last computed. Picking another day in
        /// the same month therefore does no work. The month is recorded before the thread starts,
        /// so a second call for the same month while the first is still running is also skipped.
        /// </summary>
        public void MonthCalendar_SetBoldDates()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(MonthCalendar_SetBoldDates));
                return;
            }

            DateTime dtMonthBeforeUserAction = m_MonthCalendar.SelectionRange.Start;
            if (dtMonthBeforeUserAction.Year == m_dtMonthYearForBoldedDates.Year && dtMonthBeforeUserAction.Month == m_dtMonthYearForBoldedDates.Month)
            {
                return;
            }
            m_dtMonthYearForBoldedDates = dtMonthBeforeUserAction;

            // A background thread keeps the per-day segment search off the UI thread and does not
            // keep the process alive at exit.
            var thrParent = new Thread(ComputeBoldedDates_WorkerThread);
            thrParent.IsBackground = true;
            thrParent.Name = "ComputeBoldedDates_WorkerThread";
            lock (G.Lock_ThreadCreation)
            {
                thrParent.Start(dtMonthBeforeUserAction);
            }
        }
        /// <summary>
        /// For each camera number from 1 to C.s8MaxSyriRenCams that has a camera with video
        /// segments, it checks every day of the month. A day is bold when the earliest segment
        /// starting at or after that day's midnight starts before the day ends. Example: if the
        /// only segment starts at 14:00 on the 3rd, the search for the 2nd finds it, but it starts
        /// after the 2nd ends, so only the 3rd is bolded.
        /// </summary>
        private void ComputeBoldedDates_WorkerThread(object o)
        {
            var dtMonthBeforeUserAction = (DateTime)o;
            var newlyBoldedDates = new List<DateTime>();
            // The month is rebuilt from its first day so that the time and day of the passed
            // selection do not affect the scan.
            var dt = new DateTime(dtMonthBeforeUserAction.Year, dtMonthBeforeUserAction.Month, 1);
            var dtLastDayOfMonth = dt.AddMonths(1); dtLastDayOfMonth.AddTicks(-1);
            int iYear = dt.Year;
            int iMonth = dt.Month;
            int iDaysInMonth = DateTime.DaysInMonth(iYear, iMonth);
            // Indexed by day number 1 to iDaysInMonth, with slot 0 unused. A day marked here by
            // one camera is skipped for every later camera, so each day is searched only until
            // some camera is found with video on it.
            var arDaysWithFound = new int[iDaysInMonth + 1];
            for (byte iRecCameraNum = 1; iRecCameraNum <= C.s8MaxSyriRenCams; iRecCameraNum++)
            {
                var cam = G.CameraMgr.CameraNumber2Camera((sbyte)iRecCameraNum);
                if (cam == null) continue;
                if (cam.VideoSegments == null) continue;
                for (int iDay = 1; iDay <= iDaysInMonth; iDay++)
                {
                    if (arDaysWithFound[iDay] == 1) continue;// already found; skip
                    var dtLeft = new DateTime(iYear, iMonth, iDay);
                    // dtRight is the last tick of the day, so a segment starting exactly at the
                    // next midnight belongs to the next day.
                    var dtRight = dtLeft.AddDays(1).AddTicks(-1);
                    var vidSegEarliestOnOrAfter = cam.VideoSegments.FindEarliestOnOrAfter(dtLeft);
                    if (vidSegEarliestOnOrAfter != null)
                    {
                        if (vidSegEarliestOnOrAfter.StartTime < dtRight)
                        {
                            if (false == newlyBoldedDates.Contains(dtLeft))
                            {
                                newlyBoldedDates.Add(dtLeft);
                                arDaysWithFound[iDay] = 1;// Found; Now done with this one
                            }
                        }
                    }
                }
            }
            // The list holds each bolded day once, ordered by day within each camera. Across
            // cameras it may be out of order, which the GUI update does not depend on.
            ComputeBoldedDates_UpdateGui(newlyBoldedDates);
        }

        /// <summary>
        /// Replaces the calendar's bolded dates with the worker's result on the UI thread. Existing
        /// bold dates are cleared first. The result is discarded if its month no longer matches the
        /// selected month, which happens when the user moves to another month while the worker is
        /// still running.
        /// </summary>
        private void ComputeBoldedDates_UpdateGui(List<DateTime> newBoldedDates)
        {
            if (InvokeRequired)
            {
                var occ = new Delegate_ComputeBoldedDates_UpdateGui(ComputeBoldedDates_UpdateGui);
                object[] args = new object[1] { newBoldedDates };
                BeginInvoke(occ, args);
                return;
            }

            // Nothing is bolded now and nothing is to be bolded, so there is no need to touch or
            // repaint the calendar.
            if ((m_MonthCalendar.BoldedDates.GetLength(0) == 0) && (newBoldedDates.Count == 0)) return;
            if (m_MonthCalendar.BoldedDates.GetLength(0) > 0) m_MonthCalendar.RemoveAllBoldedDates();
            if (newBoldedDates.Count == 0) return;
            var dtMonthToBeBolded = newBoldedDates[0];
            // Only the month number is compared. Every date in the list comes from the same month,
            // so the first one stands for all.
            if (dtMonthToBeBolded.Month != m_MonthCalendar.SelectionStart.Month) return;
            foreach (var dt in newBoldedDates)
            {
                m_MonthCalendar.AddBoldedDate(dt);
            }
            // The added dates are shown only after this call.
            m_MonthCalendar.UpdateBoldedDates();
        }

        void m_MonthCalendar_KeyDown(object sender, KeyEventArgs e)
        {
            var ke = e;
            switch (ke.KeyValue)
            {
                case (int)Keys.Left:
                    break;
                case (int)Keys.Up:
                    break;
                case (int)Keys.Right:
                    break;
                case (int)Keys.Down:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Responds to a date picked on the visible calendar. If the picked day differs from the
        /// timeline cursor's day, it stops playback and zooms the timeline to its maximum scale
        /// factor. It then starts the chart at the picked day and places the cursor there. Bold
        /// dates are refreshed in every visible case, because the pick may have moved to another
        /// month.
        /// </summary>
        private void m_MonthCalendar_DateChanged(object sender, DateRangeEventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new DateRangeEventHandler(m_MonthCalendar_DateChanged), sender, e);
                return;
            }

            // Date changes made while the calendar is hidden, including programmatic ones, are
            // ignored.
            if (m_MonthCalendar.Visible == false) return;

            DateTime dtX = e.Start;
            // The selection is collapsed to a single day. e.Start is read before this, so it keeps
            // the start of the original range.
            if (m_MonthCalendar.SelectionEnd != m_MonthCalendar.SelectionStart)
            {
                m_MonthCalendar.SelectionEnd = m_MonthCalendar.SelectionStart;
            }

            DateTime dtCursor = DateTime.FromFileTime(G.TimeLine.s64CursorTime);
            // Same day of year and same year means the same calendar date, so the timeline is left
            // alone.
            if (dtX.DayOfYear != dtCursor.DayOfYear || dtX.Year != dtCursor.Year)
            {
                // The picked date is converted as local time to a file time and clamped into the
                // calendar's range before it drives the timeline.
                long filetime = dtX.ToFileTime();
                Playback_EnsureValidFileTimeForCalendar(ref filetime);
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Executing date change, " +
                    "Calendar date {0} {1}, TimeLine date {2} {3}",
                    dtX.ToShortDateString(), dtX.ToShortTimeString(),
                    dtCursor.ToShortDateString(), dtCursor.ToShortTimeString()), false);

                // Playback is stopped before the chart and cursor move, so cameras do not keep
                // playing from the old position.
                G.MainForm.PlaybackControlState = CMainForm.PlaybackControlStates.Stopped;
                G.CameraMgr.Playback_StopAllCameras();
                G.TimeLine.ChangeChartZoom(G.TimeLine.u8MaxScaleFactor, false, false);
                G.TimeLine.SetChartStartTime(filetime);
                G.TimeLine.InvalidateTimelines();

                // The cursor goes to the first segment starting at or after the picked midnight,
                // but only if that segment starts within one day (C.s64_100NS_Per_Day in
                // 100-nanosecond units). For example, picking the 5th with the next segment at
                // 08:00 on the 5th puts the cursor at 08:00. If the next segment is on the 7th,
                // the cursor stays at midnight on the 5th.
                VideoSegment vidseg = null;
                G.CameraMgr.Playback_GetNextSegmentStartingAfter(filetime, out vidseg);
                long cursorTime = filetime;
                if (vidseg != null)
                {
                    long bumpLimit = filetime + C.s64_100NS_Per_Day;
                    if ((vidseg.StartFileTime >= filetime) && vidseg.StartFileTime < bumpLimit) cursorTime = vidseg.StartFileTime;
                }
                G.CameraMgr.Playback_SetToTime(cursorTime);
                G.TimeLine.UpdateRedCursorAndRedrawRegion(cursorTime, true);
            }
            MonthCalendar_SetBoldDates();
        }

        /// <summary>
        /// Sends a left-button down and then a left-button up (window messages 513 and 514)
        /// straight to the control's window procedure, bypassing the mouse and input queue. A null
        /// control does nothing. Reading control.Handle creates the handle if it does not exist
        /// yet.
        /// </summary>
        public static void SimulateMouseClickOnControl(Control control, Point location)
        {
            if (control != null)
            {
                const int clickmsg = 513;
                const int unclickmsg = 514;
                // The point is packed with Y in the high word and X in the low word. For example,
                // (10, 3) becomes 3 * 65536 + 10 = 196618. Negative coordinates are not masked to
                // 16 bits.
                User32.SendMessage(control.Handle, clickmsg, IntPtr.Zero, (IntPtr)(location.Y * 65536 + location.X));
                User32.SendMessage(control.Handle, unclickmsg, IntPtr.Zero, (IntPtr)(location.Y * 65536 + location.X));
            }
        }

        /// <summary>
        /// Keeps the calendar centred over the info panel when its size changes, using the same
        /// placement as MonthCalendar_Init.
        /// </summary>
        private void m_MonthCalendar_SizeChanged(object sender, EventArgs e)
        {
            Point loc = m_Panel_Info.Location;
            loc.Offset((m_Panel_Info.Size.Width - m_MonthCalendar.Size.Width) / 2, -1 * m_MonthCalendar.Size.Height - (m_Panel_Info.Top - _dividerBelowAlertsModeButtonBottom - m_MonthCalendar.Size.Height) / 2);
            m_MonthCalendar.Location = loc;
        }
        #endregion

        /// <summary>
        /// In LiveView it shows the current wall-clock day name, date and time, centred in the
        /// panel. Otherwise it shows the timeline cursor's date and time on an analog clock face
        /// whose background and hand colour switch between a daylight and a night image.
        /// </summary>
        private void m_Panel_DateTime_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;
            string strDate = null;
            string strTime = null;
            SizeF sizeText;
            float x;
            float y;

            if (DvssMode == DvssModes.LiveView)
            {
                DateTime dtNow = DateTime.Now;
                // The day name and patterns come from m_DateTimeFormatInfo, while formatting uses
                // CultureInfo.CurrentCulture. The two are combined explicitly rather than using a
                // single long-date pattern.
                string dayName = m_DateTimeFormatInfo.DayNames[(int)dtNow.DayOfWeek];
                string datePattern = m_DateTimeFormatInfo.ShortDatePattern;
                strDate = dayName + "  " + dtNow.ToString(datePattern, CultureInfo.CurrentCulture);
                sizeText = graphics.MeasureString(strDate, m_Font_DateTimePanel);
                x = (m_Panel_DateTime.Width - sizeText.Width) / 2f;
                y = 13f;
                graphics.DrawString(strDate, m_Font_DateTimePanel, m_Brush_PanelText, new PointF(x, y));

                strTime = dtNow.ToString(m_DateTimeFormatInfo.LongTimePattern, CultureInfo.CurrentCulture);
                sizeText = graphics.MeasureString(strTime, m_Font_DateTimePanel);
                x = (m_Panel_DateTime.Width - sizeText.Width) / 2f;
                y = 35f;
                graphics.DrawString(strTime, m_Font_DateTimePanel, m_Brush_PanelText, new PointF(x, y));
                return;
            }

            // The clock cannot be drawn without a pen, so nothing at all is drawn until
            // m_PenForHands has been created.
            if (m_PenForHands == null) return;

            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            DateTime dtCursor = DateTime.FromFileTime(G.TimeLine.s64CursorTime);
            float fMinutes = dtCursor.Minute;
            float fHours = dtCursor.Hour;
            // Converts to a 12-hour dial. Hour 12 stays 12 and hour 0 stays 0, which point to the
            // same position.
            if (fHours > 12f) fHours -= 12f;

            DayOrNight dayOrNight;
            // Hours 6 through 17 count as daylight, and everything else counts as night.
            if (dtCursor.Hour >= 6 && dtCursor.Hour < 18)
            {
                dayOrNight = DayOrNight.Is_Daylight;
            }
            else
            {
                dayOrNight = DayOrNight.Is_NightTime;
            }
            // The pen, background and tooltip are replaced only when the band changes, so normal
            // repaints do not allocate a new pen. The old pen is disposed before being replaced.
            if (dayOrNight != m_DayOrNight_Old)
            {
                m_DayOrNight_Old = dayOrNight;
                m_PenForHands.Dispose();
                if (dayOrNight == DayOrNight.Is_Daylight)
                {
                    m_Panel_DateTime.BackgroundImage = MyBitmaps.Panel_DigitalClock_Tall_Clock_Daylight;
                    m_PenForHands = new Pen(Color.Black, 1f);
                    m_ToolTip.SetToolTip(m_Panel_DateTime, Resources.MainForm_PlaybackTimeDaytime);
                }
                else
                {
                    m_Panel_DateTime.BackgroundImage = MyBitmaps.Panel_DigitalClock_Tall_Clock;
                    m_PenForHands = new Pen(Color.Silver, 1f);
                    m_ToolTip.SetToolTip(m_Panel_DateTime, Resources.MainForm_PlaybackTimeNighttime);
                }
            }

            // Angles are measured counter-clockwise from 3 o'clock. Each minute is 6 degrees
            // clockwise from 12, so 90 - minutes * 6 gives the dial angle in degrees. It is scaled
            // by m_fPiOver180 because Math.Cos and Math.Sin take radians. For example, 15 minutes
            // gives 0 degrees, which points to 3 o'clock.
            float fAngleMinute = (90f - fMinutes * 6f) * m_fPiOver180;
            float xEnd = m_ptfCenter.X + m_fRadius_MinuteHand * (float)Math.Cos(fAngleMinute);
            // Y is subtracted because screen Y grows downward, while the angle follows the usual
            // counter-clockwise convention.
            float yEnd = m_ptfCenter.Y - m_fRadius_MinuteHand * (float)Math.Sin(fAngleMinute);
            PointF ptfEnd = new PointF(xEnd, yEnd);
            graphics.DrawLine(m_PenForHands, m_ptfCenter, ptfEnd);

            // Fractional hours make the hour hand move between marks. At 3:30, hours become 3.5,
            // and 90 - 3.5 * 30 = -15 degrees, just below 3 o'clock.
            fHours += fMinutes / 60f;
            float fAngleHour = (90f - fHours * 30f) * m_fPiOver180;
            xEnd = m_ptfCenter.X + m_fRadius_HourHand * (float)Math.Cos(fAngleHour);
            yEnd = m_ptfCenter.Y - m_fRadius_HourHand * (float)Math.Sin(fAngleHour);
            ptfEnd = new PointF(xEnd, yEnd);
            graphics.DrawLine(m_PenForHands, m_ptfCenter, ptfEnd);

            string cursorDayName = m_DateTimeFormatInfo.DayNames[(int)dtCursor.DayOfWeek];
            string cursorDatePattern = m_DateTimeFormatInfo.ShortDatePattern;
            strDate = cursorDayName + "  " + dtCursor.ToString(cursorDatePattern, CultureInfo.CurrentCulture);
            // In this mode the text is centred on a point 62% across the panel rather than on the
            // panel's middle.
            float xTextCenter = m_Panel_DateTime.Width * 0.62f;
            sizeText = graphics.MeasureString(strDate, m_Font_DateTimePanel);
            x = xTextCenter - sizeText.Width / 2f;
            y = 13f;
            graphics.DrawString(strDate, m_Font_DateTimePanel, m_Brush_PanelText, new PointF(x, y));

            strTime = dtCursor.ToString(m_DateTimeFormatInfo.LongTimePattern, CultureInfo.CurrentCulture);
            sizeText = graphics.MeasureString(strTime, m_Font_DateTimePanel);
            x = xTextCenter - sizeText.Width / 2f;
            y = 35f;
            graphics.DrawString(strTime, m_Font_DateTimePanel, m_Brush_PanelText, new PointF(x, y));
        }

        /// <summary>
        /// Answers WM_QUERYENDSESSION by asking G.SystemEventsHandler whether logoff or shutdown
        /// may proceed. A result of 1 lets the session end, and 0 asks the system to hold it. The
        /// message is always marked handled, so the default window procedure never answers it.
        /// </summary>
        protected void OnQueryEndSession(ref Message message, ref bool handled)
        {
            // Bit 0x80000000 of lParam is the logoff flag. When it is clear, the request is
            // treated as a system shutdown.
            bool isLogoff = (message.LParam.ToInt64() & 0x80000000L) != 0;
            SessionEndReasons reason = isLogoff ? SessionEndReasons.Logoff : SessionEndReasons.SystemShutdown;
            bool bAllowEnd = G.SystemEventsHandler.QueryEndSession(this, reason);
            if (bAllowEnd)
            {
                message.Result = (IntPtr)1;
                handled = true;
                return;
            }
            message.Result = IntPtr.Zero;
            handled = true;
        }

        /// <summary>
        /// Passes WM_ENDSESSION on to G.SystemEventsHandler. wParam is nonzero when the session
        /// really is ending, and zero when an earlier query was cancelled. The message is not
        /// marked handled, so the base window procedure still processes it.
        /// </summary>
        protected void OnEndSession(ref Message message, ref bool handled)
        {
            bool endingSession = message.WParam.ToInt32() != 0;
            bool isLogoff = (message.LParam.ToInt64() & 0x80000000L) != 0;
            SessionEndReasons reason = isLogoff ? SessionEndReasons.Logoff : SessionEndReasons.SystemShutdown;
            G.SystemEventsHandler.EndSession(endingSession, reason);
        }

        /// <summary>
        /// Overrides handling of selected window messages. Any message that no case marks as
        /// handled falls through to base.WndProc at the end.
        /// </summary>
        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message message)
        {
            const int WM_NCHITTEST = 0x0084;
            const int WM_NCLBUTTONDBLCLK = 0x00A3;
            const int WM_SYSCOMMAND = 0x0112;
            const int WM_INITMENUPOPUP = 0x0117;
            const int WM_APPCOMMAND = 0x0319;
            const int HTCLIENT = 1;
            const int HTCAPTION = 2;
            const uint SC_CLOSE = 0xF060;

            bool handled = false;
            switch (message.Msg)
            {
                case WM_QUERYENDSESSION:
                    OnQueryEndSession(ref message, ref handled);
                    break;
                case WM_ENDSESSION:
                    OnEndSession(ref message, ref handled);
                    break;
                // The hit test is first computed normally. A hit on the client area is then
                // reported as the caption, so dragging anywhere on the borderless form's
                // background moves the window, while hits on child controls are unaffected.
                case WM_NCHITTEST:
                    base.WndProc(ref message);
                    if (message.Result.ToInt32() == HTCLIENT)
                    {
                        message.Result = (IntPtr)HTCAPTION;
                    }
                    handled = true;
                    break;
                // A double-click on the caption is swallowed. Since the client area now reports
                // itself as caption, this stops double-clicks on the background from maximizing or
                // restoring the form.
                case WM_NCLBUTTONDBLCLK:
                    handled = true;
                    message.Result = IntPtr.Zero;
                    break;
                case WM_SYSCOMMAND:
                    // The low four bits of a system command's wParam are reserved for the system,
                    // so they are masked off before the command is matched.
                    SysCommand_Command sysCommand = (SysCommand_Command)(message.WParam.ToInt32() & 0xFFF0);
                    handled = OnSysCommand(sysCommand, message.LParam.ToInt32());
                    if (handled)
                    {
                        message.Result = IntPtr.Zero;
                    }
                    break;
                case WM_INITMENUPOPUP:
                    // A nonzero high word of lParam marks the window's own system menu, as opposed
                    // to a popup menu.
                    bool isSystemMenu = (0xFFFF0000L & message.LParam.ToInt32()) != 0L;
                    if (isSystemMenu)
                    {
                        IntPtr hMenu = message.WParam;
                        User32.EnableMenuItem(hMenu, SC_CLOSE, User32.MenuItemFlags.MF_INSERT);
                    }
                    break;
                case WM_APPCOMMAND:
                    // The high word of lParam carries the command in its low 12 bits and the input
                    // device in its top 4 bits. The low word carries the modifier keys and mouse
                    // buttons held down.
                    uint lParam = (uint)message.LParam.ToInt64();
                    ushort hiWord = (ushort)(lParam >> 16);
                    AppCommand_Command command = (AppCommand_Command)(ushort)(hiWord & ~0xF000);
                    AppCommand_Device device = (AppCommand_Device)(ushort)(hiWord & 0xF000);
                    AppCommand_Keys keys = (AppCommand_Keys)(int)(lParam & 0xFFFF);
                    handled = OnAppCommand(message.WParam, command, device, keys);
                    if (handled)
                    {
                        // Returning 1 for a handled app command tells the system not to pass it on
                        // to parent windows or the default handler.
                        message.Result = (IntPtr)1;
                    }
                    break;
            }
            if (!handled)
            {
                base.WndProc(ref message);
            }
        }

        /// <summary>
        /// Maps media and browser keys to playback and view actions, with a separate map for each
        /// of the two modes. It returns true when a command was consumed. Commands outside the
        /// maps, or any command while in another mode, return false so that WndProc passes them to
        /// the base window procedure.
        /// </summary>
        private bool OnAppCommand(IntPtr window, AppCommand_Command command, AppCommand_Device device, AppCommand_Keys keys)
        {
            if (m_DvssMode == DvssModes.Search)
            {
                switch (command)
                {
                    // Back and previous-track both stop all cameras and move back to the start of
                    // the previous segment.
                    case AppCommand_Command.APPCOMMAND_BROWSER_BACKWARD:
                        G.CameraMgr.Playback_StopAllCameras();
                        G.CameraMgr.Playback_BackupToPrevSegmentStart();
                        return true;
                    case AppCommand_Command.APPCOMMAND_BROWSER_FORWARD:
                        G.CameraMgr.Playback_AutoSkipToNextClip();
                        return true;
                    case AppCommand_Command.APPCOMMAND_BROWSER_HOME:
                        G.TimeLine.m_Button_Now_Click(null, null);
                        return true;
                    case AppCommand_Command.APPCOMMAND_BROWSER_REFRESH:
                        long pbTime = Interop.CDxCam.GetCurrentPbTime();
                        G.TimeLine.SetChartStartToPutCursorAtPercent(pbTime, 50f);
                        return true;
                    case AppCommand_Command.APPCOMMAND_BROWSER_SEARCH:
                        DvssMode = DvssModes.LiveView;
                        return true;
                    // Stop and media stop reset the jog wheel to 0 and pause. They pause only if
                    // not already paused forward, so repeated presses do not re-pause.
                    case AppCommand_Command.APPCOMMAND_BROWSER_STOP:
                        SetJogWheel(0);
                        if (PlaybackControlState != PlaybackControlStates.Paused_Fwd)
                        {
                            PlaybackControlState = PlaybackControlStates.Paused_Fwd;
                            Interop.CDxCam.PausePlayback();
                        }
                        return true;
                    case AppCommand_Command.APPCOMMAND_CLOSE:
                        HideEvrotec();
                        return true;
                    case AppCommand_Command.APPCOMMAND_FIND:
                        DvssMode = DvssModes.LiveView;
                        return true;
                    case AppCommand_Command.APPCOMMAND_HELP:
                        SendKeys.Send("{F1}");
                        return true;
                    // Channel down moves the selection one day later and channel up one day
                    // earlier. Any exception from SetDate leaves the selection unchanged, and the
                    // calendar is repainted either way.
                    case AppCommand_Command.APPCOMMAND_MEDIA_CHANNEL_DOWN:
                        try
                        {
                            DateTime dtNext = Calendar.SelectionStart;
                            dtNext = dtNext.AddDays(1);
                            Calendar.SetDate(dtNext);
                        }
                        catch (Exception)
                        {
                        }
                        Calendar.Invalidate();
                        return true;
                    case AppCommand_Command.APPCOMMAND_MEDIA_CHANNEL_UP:
                        try
                        {
                            DateTime dtPrev = Calendar.SelectionStart;
                            dtPrev = dtPrev.AddDays(-1);
                            Calendar.SetDate(dtPrev);
                        }
                        catch (Exception)
                        {
                        }
                        Calendar.Invalidate();
                        return true;
                    // Fast-forward nudges the jog wheel by +1 and rewind by -1. Both then make
                    // sure forward playback is running, so the jog value, not the play direction,
                    // sets the speed or direction.
                    case AppCommand_Command.APPCOMMAND_MEDIA_FAST_FORWARD:
                        BumpJogWheel(1);
                        if (PlaybackControlState != PlaybackControlStates.Play_Fwd)
                        {
                            PlaybackControlState = PlaybackControlStates.Play_Fwd;
                            G.CameraMgr.Playback_PlayAllCameras();
                        }
                        return true;
                    case AppCommand_Command.APPCOMMAND_MEDIA_NEXTTRACK:
                        G.CameraMgr.Playback_AutoSkipToNextClip();
                        return true;
                    case AppCommand_Command.APPCOMMAND_MEDIA_PAUSE:
                        if (PlaybackControlState != PlaybackControlStates.Paused_Fwd)
                        {
                            PlaybackControlState = PlaybackControlStates.Paused_Fwd;
                            Interop.CDxCam.PausePlayback();
                        }
                        return true;
                    case AppCommand_Command.APPCOMMAND_MEDIA_PLAY:
                        if (PlaybackControlState != PlaybackControlStates.Play_Fwd)
                        {
                            PlaybackControlState = PlaybackControlStates.Play_Fwd;
                            G.CameraMgr.Playback_PlayAllCameras();
                        }
                        return true;
                    case AppCommand_Command.APPCOMMAND_MEDIA_PLAY_PAUSE:
                        m_Button_Jog_PlayFwd_MouseDown(null, null);
                        return true;
                    case AppCommand_Command.APPCOMMAND_MEDIA_PREVIOUSTRACK:
                        G.CameraMgr.Playback_StopAllCameras();
                        G.CameraMgr.Playback_BackupToPrevSegmentStart();
                        return true;
                    case AppCommand_Command.APPCOMMAND_MEDIA_RECORD:
                        DvssMode = DvssModes.LiveView;
                        return true;
                    case AppCommand_Command.APPCOMMAND_MEDIA_REWIND:
                        BumpJogWheel(-1);
                        if (PlaybackControlState != PlaybackControlStates.Play_Fwd)
                        {
                            PlaybackControlState = PlaybackControlStates.Play_Fwd;
                            G.CameraMgr.Playback_PlayAllCameras();
                        }
                        return true;
                    case AppCommand_Command.APPCOMMAND_MEDIA_STOP:
                        SetJogWheel(0);
                        if (PlaybackControlState != PlaybackControlStates.Paused_Fwd)
                        {
                            PlaybackControlState = PlaybackControlStates.Paused_Fwd;
                            Interop.CDxCam.PausePlayback();
                        }
                        return true;
                    // Print, save and send-mail are consumed with no action, so they never reach
                    // the default handling.
                    case AppCommand_Command.APPCOMMAND_PRINT:
                        return true;
                    case AppCommand_Command.APPCOMMAND_SAVE:
                        return true;
                    case AppCommand_Command.APPCOMMAND_SEND_MAIL:
                        return true;
                    // Volume keys are reused to change the timeline zoom, with the two flags
                    // choosing the direction.
                    case AppCommand_Command.APPCOMMAND_VOLUME_DOWN:
                        G.TimeLine.ChangeChartZoom(0, true, false);
                        return true;
                    case AppCommand_Command.APPCOMMAND_VOLUME_UP:
                        G.TimeLine.ChangeChartZoom(0, false, true);
                        return true;
                    default:
                        return false;
                }
            }

            if (m_DvssMode == DvssModes.LiveView)
            {
                switch (command)
                {
                    case AppCommand_Command.APPCOMMAND_BROWSER_REFRESH:
                        Refresh();
                        return true;
                    case AppCommand_Command.APPCOMMAND_BROWSER_SEARCH:
                        DvssMode = DvssModes.Search;
                        return true;
                    case AppCommand_Command.APPCOMMAND_HELP:
                        SendKeys.Send("{F1}");
                        return true;
                    case AppCommand_Command.APPCOMMAND_FIND:
                        DvssMode = DvssModes.Search;
                        return true;
                    // Close in LiveView minimizes and hides both the form and the system tray
                    // icon, unlike Search mode, which calls HideEvrotec.
                    case AppCommand_Command.APPCOMMAND_CLOSE:
                        WindowState = FormWindowState.Minimized;
                        Hide();
                        G.SystemTray.Hide();
                        return true;
                    case AppCommand_Command.APPCOMMAND_SAVE:
                        return true;
                    case AppCommand_Command.APPCOMMAND_PRINT:
                        return true;
                    case AppCommand_Command.APPCOMMAND_MEDIA_RECORD:
                        DvssMode = DvssModes.Search;
                        return true;
                    case AppCommand_Command.APPCOMMAND_SEND_MAIL:
                        return true;
                    default:
                        return false;
                }
            }
            // Reached in any mode other than Search and LiveView, so no app command is consumed
            // there.
            return false;
        }
    }
}

/*
 * Handles keyboard, mouse-button and system-menu input for the main form, plus the jog and
 * playback controls. PreFilterMessage is installed as an application message filter during
 * initialization and sends each message to ProcessKey. ProcessKey resets the password
 * auto-authenticate timer on key and button presses and ignores keys while focus is outside the
 * form. It then dispatches the global hotkeys, followed by Search-mode playback and timeline
 * shortcuts. TextToInfoPanel collects status text on the UI thread, and m_Panel_Info_Paint draws
 * it. The jog section builds button regions and timers, and PlaybackControlState keeps the
 * player's play state, the play button and its tooltip in step.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Management;
using System.Diagnostics;
using System.Globalization;
using System.Security.Permissions;

using Microsoft.Win32;

using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.Interop;

using Thread = System.Threading.Thread;

namespace SyriRen.Evrotec
{
    public partial class CMainForm : Form, IMessageFilter
    {
        /// <summary>
        /// Returning true tells the caller the command was consumed. Close hides the window instead
        /// of closing it. Maximize and Size are swallowed, so the window cannot be resized from the
        /// system menu. Every other command returns false for default handling.
        /// </summary>
        private bool OnSysCommand(SysCommand_Command command, int lParam)
        {
            switch (command)
            {
                case SysCommand_Command.SC_CLOSE:
                    // the user pressed the "Close" control box menu item
                    UserRequestedHide();
                    return true;

                case SysCommand_Command.SC_MAXIMIZE:
                    return true;

                case SysCommand_Command.SC_SIZE:
                    return true;

                case SysCommand_Command.SC_CONTEXTHELP:
                case SysCommand_Command.SC_DEFAULT:
                case SysCommand_Command.SC_HOTKEY:
                case SysCommand_Command.SC_HSCROLL:
                case SysCommand_Command.SC_KEYMENU:
                case SysCommand_Command.SC_MINIMIZE:
                case SysCommand_Command.SC_MONITORPOWER:
                case SysCommand_Command.SC_MOUSEMENU:
                case SysCommand_Command.SC_MOVE:
                case SysCommand_Command.SC_NEXTWINDOW:
                case SysCommand_Command.SC_PREVWINDOW:
                case SysCommand_Command.SC_SCREENSAVE:
                case SysCommand_Command.SC_VSCROLL:
                case SysCommand_Command.SC_RESTORE:
                case SysCommand_Command.SC_ARRANGE:
                case SysCommand_Command.SC_TASKLIST:
                default:
                    return false;
            }
        }
        /// <summary>
        /// Only Search mode reacts. A positive delta uses the same ChangeChartZoom arguments as the
        /// minus key, and a negative delta uses those of the plus key.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if (m_DvssMode == DvssModes.Search)
            {
                if (e.Delta > 0)
                    G.TimeLine.ChangeChartZoom(0, false, true);
                else
                    G.TimeLine.ChangeChartZoom(0, true, false);
            }
        }
        /// <summary>
        /// A true result removes the message before it is dispatched to any window.
        /// </summary>
        public bool PreFilterMessage(ref Message m)
        {
            return ProcessKey(ref m);
        }
        /// <summary>
        /// KeyData carries only the virtual key code. Modifiers are read live from
        /// Control.ModifierKeys, which has to be written in full because the local ModifierKeys
        /// (Ctrl+Shift) hides the inherited property.
        /// </summary>
        private bool ProcessKey(ref Message m)
        {
            const int WM_LBUTTONDOWN = 0x0201;
            const int WM_RBUTTONDOWN = 0x0204;

            // The low 16 bits of wParam are the key code, e.g. Ctrl+Shift+W arrives as 0x57, which
            // is Keys.W; the modifier state is not part of this value.
            Keys KeyData = (Keys)((int)m.WParam & 0xFFFF);
            bool bHandled = false;
            Keys ModifierKeys = Keys.Control | Keys.Shift;

            if (m.Msg == WM_KEYDOWN)
            {
                // This key handling might go off to some extern non-owned window, so
                // reset the password access control  timeout counter.
                G.Password.AccessControlObject.AutoAuthenticateTimer_ResetTimerIfActive();

                // If this window doesn't have focus, and any of his children do not have focus, exit and let someone else handle the key
                var hWindowWithFocus = SyriRen.Interop.User32.GetFocus();
                // Returns before any hotkey runs, so another application's window with focus
                // receives its keys untouched.
                if (!Focused && !SyriRen.Interop.User32.IsChild(Handle, hWindowWithFocus))
                    return false;

                // Requires all three modifiers. The Search-mode Keys.C case below demands exactly
                // Ctrl+Shift, so the two never both fire on one press.
                if (KeyData == Keys.C)
                {
                    // Control+Shift+Alt+C: Resynchronize the clocks of all cameras
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control &&
                        (Control.ModifierKeys & Keys.Shift) == Keys.Shift &&
                        (Control.ModifierKeys & Keys.Alt) == Keys.Alt)
                    {
                        try
                        {
                            // Walks 0-based camera indexes from 0 to C.s8MaxSyriRenCams - 1; empty
                            // slots return null and are skipped.
                            for (SByte s8b = 0; s8b < C.s8MaxSyriRenCams; ++s8b)
                            {
                                CCamera oCam = G.CameraMgr.CameraIndex2Camera(s8b);
                                if (oCam != null)
                                {
                                    // Only cameras that UPnP has detected, whether enabled or not,
                                    // get their clock set.
                                    if (oCam.UPnPState ==
                                        CCamera._UPnPState.DetectedAndReady ||
                                        oCam.UPnPState ==
                                        CCamera._UPnPState.DetectedButDisabled)
                                    {
                                        // The per-camera try means one failing camera is logged
                                        // and the loop moves on. The outer empty catch drops any
                                        // other exception, including one from the info panel.
                                        try
                                        {
                                            oCam.SetClockInCamera();
                                        }
                                        catch (Exception Ex)
                                        {
                                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Exception in setting camera clock, {0}", Ex), true);
                                        }
                                    }
                                }
                            }
                            // The confirmation shows for 10 seconds, even if some cameras failed.
                            TextToInfoPanel(Resources.MainForm_ResynchronizedAllCameraClocks, false, 10);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                else if (KeyData == Keys.F1)
                {
                    // Mono raises HelpRequested on the focused control alone, never on the window around it
                    OnHelpRequested(new HelpEventArgs(Control.MousePosition));
                    // Marked handled so F1 is not also delivered to the focused control.
                    bHandled = true;
                }
                else if (KeyData == Keys.F5)
                {
                    Refresh();
                    // Don't set bHandled to true, since we want the browser to get a chance to refresh too.
                }
                else if (KeyData == Keys.F11)
                {
                    // Shift alone toggles hidden-controls mode, and no modifier toggles
                    // fullscreen. Any other combination does nothing. Any layout mode other than
                    // Normal switches to Normal.
                    if ((Control.ModifierKeys & Keys.Control) != Keys.Control &&
                        (Control.ModifierKeys & Keys.Shift) == Keys.Shift &&
                        (Control.ModifierKeys & Keys.Alt) != Keys.Alt)
                    {
                        ToggleHiddenControlsMode();
                        bHandled = true;
                    }
                    else if ((Control.ModifierKeys & Keys.Control) == Keys.Control ||
                        (Control.ModifierKeys & Keys.Shift) == Keys.Shift ||
                        (Control.ModifierKeys & Keys.Alt) == Keys.Alt)
                    {
                    }
                    else
                    {
                        // No modifier key.  Toggle screen mode.
                        if (G.WindowMgr.ActiveWindowLayoutMode == WindowLayoutMode.Normal)
                            G.WindowMgr.ActiveWindowLayoutMode = WindowLayoutMode.FullScreen;
                        else
                            G.WindowMgr.ActiveWindowLayoutMode = WindowLayoutMode.Normal;
                        bHandled = true;
                    }
                }
                else if (KeyData == Keys.F12)
                {
                    // Ctrl+Shift+Alt must be tested first because it also satisfies the two later
                    // tests. Ctrl+Alt crashes a native worker, and Ctrl+Shift writes a minidump
                    // with the Continue option. None of these sets bHandled.
                    if ((Control.ModifierKeys & Keys.Control) == Keys.Control &&
                        (Control.ModifierKeys & Keys.Shift) == Keys.Shift &&
                        (Control.ModifierKeys & Keys.Alt) == Keys.Alt)
                    {
                        CrashApplicationOnDotNetWorkerThread_Managed();
                    }
                    else if ((Control.ModifierKeys & Keys.Control) == Keys.Control &&
                             (Control.ModifierKeys & Keys.Alt) == Keys.Alt)
                    {
                        CrashApplicationOnDotNetWorkerThread_Native();
                    }
                    else if ((Control.ModifierKeys & Keys.Control) == Keys.Control &&
                        (Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                    {
                        // For debugging help
                        SyriRen.Evrotec.Interop.ReportCrash.GenerateMiniDump(SyriRen.Evrotec.Interop.ReportCrash.Options.Continue | SyriRen.Evrotec.Interop.ReportCrash.Options.NoUI | SyriRen.Evrotec.Interop.ReportCrash.Options.WriteMiniDump,
                                                                          SyriRen.Evrotec.Interop.ReportCrash.MiniDumpType.MiniDumpWithDataSegs | SyriRen.Evrotec.Interop.ReportCrash.MiniDumpType.MiniDumpWithIndirectlyReferencedMemory | SyriRen.Evrotec.Interop.ReportCrash.MiniDumpType.MiniDumpWithThreadInfo);
                    }
                }
                else if (KeyData == Keys.W)
                {
                    // An exact comparison, so adding Alt to Ctrl+Shift+W does nothing.
                    if (Control.ModifierKeys == ModifierKeys) // Control+Shift+W
                        SetDefaultWindowPositions();
                }
                else if (KeyData == Keys.U)
                {
                    if (Control.ModifierKeys == ModifierKeys) // Control+Shift+U
                        WiUPnPInterface.WiRescan(1, 100, 0);
                }
                else if (KeyData == Keys.I)
                {
                    if (Control.ModifierKeys == (Keys.Shift | Keys.Control | Keys.Alt)) // Control+Shift+Alt+I
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Reset Intellon USB MME from hotkey command"),false);
                        CCamMaint.ResetIntellon_LocalDevice();            
                    }                  
                }
                else if (KeyData == Keys.H)
                {
                    if (Control.ModifierKeys == ModifierKeys) // Control+Shift+H
                    {
                        UserRequestedHide();
                    }
                }
                else if (KeyData == Keys.R)
                {
                    if (Control.ModifierKeys == ModifierKeys)   // Control+Shift+R
                    {
                        // Add 30 seconds to panic record mode countdown
                        G.CameraMgr.PanicRecordMode_AddTime(30);
                    }
                    else if (Control.ModifierKeys == (Keys.Shift | Keys.Control | Keys.Alt))   // Control+Shift+Alt+R
                    {
                        // Stop panic record mode
                        G.CameraMgr.PanicRecordMode_Stop();
                    }
                }
                else if (KeyData == Keys.Insert)
                {
                    // ShowDialog blocks until the form closes, so bBandwidthTestActive is true for
                    // the dialog's whole lifetime. The finally block clears it even when showing
                    // the form throws.
                    if (Control.ModifierKeys == (Keys.Control | Keys.Shift))
                    {
                        m_bBandwidthTestActive = true;
                        try
                        {
                            using (var frm = new BandwidthTestForm())
                            {
                                if (frm != null)
                                    frm.ShowDialog(this);
                            }
                        }
                        catch (Exception Ex)
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Exception in showing BandwidthTestForm, {0}", Ex), true);
                        }
                        finally
                        {
                            m_bBandwidthTestActive = false;
                        }
                    }
                }

                // Ctrl+Shift+M enters Search and then clears KeyData. Without the clear, the
                // Search switch below would see M with the same modifiers and switch straight back
                // to LiveView.
                if (DvssMode == DvssModes.LiveView)
                {
                    if (KeyData == Keys.M)
                    {
                        if (Control.ModifierKeys == ModifierKeys)
                        {
                            DvssMode = DvssModes.Search;
                            KeyData = Keys.None;
                        }
                    }
                }

                // This block runs in the same call as the one above, after any mode change it
                // made.
                if (DvssMode == DvssModes.Search)
                {
                    switch (KeyData)
                    {
                        // Page Down moves the calendar one day forward. The key is marked handled
                        // only when the calendar has focus; otherwise it also reaches the focused
                        // control. Exceptions from SetDate, such as a date outside the calendar's
                        // range, are dropped.
                        case Keys.Next:
                            if (Calendar.ContainsFocus)
                                bHandled = true;
                            try
                            {
                                DateTime dtSels = Calendar.SelectionStart.AddDays(1);
                                Calendar.SetDate(dtSels);
                            }
                            catch (Exception) { }
                            Calendar.Invalidate();
                            break;
                        case Keys.Prior:
                            if (Calendar.ContainsFocus)
                                bHandled = true;
                            try
                            {
                                DateTime dtSels = Calendar.SelectionStart.AddDays(-1);
                                Calendar.SetDate(dtSels);
                            }
                            catch (Exception) { }
                            Calendar.Invalidate();
                            break;
                        // Home and End do nothing here; they are only withheld from the calendar
                        // while it has focus.
                        case Keys.End:
                        case Keys.Home:
                            if (Calendar.ContainsFocus)
                                bHandled = true;
                            break;
                        case Keys.C:
                            if (Control.ModifierKeys == ModifierKeys)
                            {
                                // Ctrl-Shift-C: Move the visible window so the playback cursor sits in the middle
                                long lnPlaybackPosition = CDxCam.GetCurrentPbTime();
                                G.TimeLine.SetChartStartToPutCursorAtPercent(lnPlaybackPosition, 50f);
                            }
                            break;
                        case Keys.P:
                            if (Control.ModifierKeys == ModifierKeys)
                                m_Button_Jog_PlayFwd_MouseDown(null, null);
                            break;
                        // Ctrl+Shift+S pauses only while playing forward; in any other state it is
                        // ignored.
                        case Keys.S:
                            if (Control.ModifierKeys == ModifierKeys)
                            {
                                if (PlaybackControlState ==
                                    PlaybackControlStates.Play_Fwd)
                                {
                                    PlaybackControlState =
                                        PlaybackControlStates.Paused_Fwd;
                                    CDxCam.PausePlayback();
                                }
                            }
                            break;
                        case Keys.M:
                            if (Control.ModifierKeys == ModifierKeys)
                                DvssMode = DvssModes.LiveView;
                            break;
                        // Shift scrolls a little earlier. Ctrl alone or no modifier stops all
                        // cameras and backs up to the previous segment start. Ctrl+Shift moves one
                        // screen earlier, and combinations with Alt do nothing. bHandled stays
                        // false, so the arrow also reaches the focused control.
                        case Keys.Left:
                            if (!Calendar.ContainsFocus)
                            {
                                if (Control.ModifierKeys == Keys.Shift)
                                {
                                    // Shift-Left arrow: Move slightly backwards in time
                                    G.TimeLine.m_Button_ScrollEarlier_MouseDown(null, null);
                                }
                                else if (Control.ModifierKeys == Keys.Control)
                                {
                                    // Ctrl-Left arrow:  Normally got to beginning of previous clip
                                    G.CameraMgr.Playback_StopAllCameras();
                                    G.CameraMgr.Playback_BackupToPrevSegmentStart();
                                }
                                else if (Control.ModifierKeys == Keys.None)
                                {
                                    G.CameraMgr.Playback_StopAllCameras();
                                    G.CameraMgr.Playback_BackupToPrevSegmentStart();
                                }
                                else if (Control.ModifierKeys == (Keys.Shift | Keys.Control))
                                {
                                    // Shift-Ctrl-Left arrow:  Move timeline back one screen
                                    G.TimeLine.m_Button_ScreenEarlier_MouseDown(null, null);
                                }
                            }
                            break;
                        case Keys.B:
                            if (Control.ModifierKeys == ModifierKeys)
                            {
                                G.CameraMgr.Playback_StopAllCameras();
                                G.CameraMgr.Playback_BackupToPrevSegmentStart();
                            }
                            break;
                        // Down presses the scroll-earlier button; the matching key-up below
                        // releases it.
                        case Keys.Down:
                            if (!Calendar.ContainsFocus)
                                G.TimeLine.m_Button_ScrollEarlier_MouseDown(null, null);
                            break;
                        case Keys.Right:
                            if (!Calendar.ContainsFocus)
                            {
                                if (Control.ModifierKeys == Keys.Shift)
                                {
                                    // Shift-Right arrow: Move slightly forwards in time
                                    G.TimeLine.m_Button_ScrollLater_MouseDown(null, null);
                                }
                                else if (Control.ModifierKeys == Keys.Control)
                                {
                                    // Ctrl-Right arrow:  Normally got to beginning of next clip
                                    G.CameraMgr.Playback_AutoSkipToNextClip();
                                }
                                else if (Control.ModifierKeys == Keys.None)
                                {
                                    G.CameraMgr.Playback_AutoSkipToNextClip();
                                }                                
                                else if (Control.ModifierKeys == (Keys.Shift | Keys.Control))
                                {
                                    // Shift-Ctrl-Right arrow: Move timeline forwards one screen
                                    G.TimeLine.m_Button_ScreenLater_MouseDown(null, null);
                                }                                
                            }
                            break;
                        case Keys.F:
                            if (Control.ModifierKeys == ModifierKeys)
                                G.CameraMgr.Playback_AutoSkipToNextClip();
                            break;
                        case Keys.Up:
                            {
                                if (!Calendar.ContainsFocus)
                                    G.TimeLine.m_Button_ScrollLater_MouseDown(null, null);
                            }
                            break;
                        case Keys.N:
                            if (Control.ModifierKeys == ModifierKeys)
                                G.TimeLine.m_Button_Now_Click(null, null);
                            break;
                        // Main-row and keypad digits 1–6 with Ctrl+Shift toggle playback for
                        // cameras by 1-based number.
                        case Keys.NumPad1:
                        case Keys.D1:
                            if (Control.ModifierKeys == ModifierKeys)
                                ToggleCameraEnabled_Playback(1);
                            break;
                        case Keys.NumPad2:
                        case Keys.D2:
                            if (Control.ModifierKeys == ModifierKeys)
                                ToggleCameraEnabled_Playback(2);
                            break;
                        case Keys.NumPad3:
                        case Keys.D3:
                            if (Control.ModifierKeys == ModifierKeys)
                                ToggleCameraEnabled_Playback(3);
                            break;
                        case Keys.NumPad4:
                        case Keys.D4:
                            if (Control.ModifierKeys == ModifierKeys)
                                ToggleCameraEnabled_Playback(4);
                            break;
                        case Keys.NumPad5:
                        case Keys.D5:
                            if (Control.ModifierKeys == ModifierKeys)
                                ToggleCameraEnabled_Playback(5);
                            break;
                        case Keys.NumPad6:
                        case Keys.D6:
                            if (Control.ModifierKeys == ModifierKeys)
                                ToggleCameraEnabled_Playback(6);
                            break;
                        // Ctrl alone nudges the jog wheel by one step. Any other modifier state,
                        // including none, zooms the chart.
                        case Keys.Oemplus:
                        case Keys.Add:
                            if (Control.ModifierKeys == Keys.Control)
                                BumpJogWheel(1);
                            else
                                G.TimeLine.ChangeChartZoom(0, true, false);
                            break;
                        case Keys.OemMinus:
                        case Keys.Subtract:
                            if (Control.ModifierKeys == Keys.Control)
                                BumpJogWheel(-1);
                            else
                                G.TimeLine.ChangeChartZoom(0, false, true);
                            break;
                        default:
                            break;
                    }
                }
            }
            else if (m.Msg == WM_KEYUP)
            {
                // Key-up skips the focus and mode checks, so a scroll started by a key-down ends
                // even if focus or mode changed while the key was held.
                switch (KeyData)
                {
                    case Keys.Left:
                        G.TimeLine.m_Button_ScrollEarlier_MouseUp(null, null);
                        break;
                    case Keys.Right:
                        G.TimeLine.m_Button_ScrollLater_MouseUp(null, null);
                        break;
                    case Keys.Down:
                        G.TimeLine.m_Button_ScrollEarlier_MouseUp(null, null);
                        break;
                    case Keys.Up:
                        G.TimeLine.m_Button_ScrollLater_MouseUp(null, null);
                        break;
                    default:
                        break;
                }
            }
            else if(m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN)
            {
                // Mouse presses also keep the password auto-authenticate timer from expiring.
                G.Password.AccessControlObject.AutoAuthenticateTimer_ResetTimerIfActive();
            }
            // Only F1, the F11 variants and calendar navigation while the calendar has focus
            // return true.
            return bHandled;
        }
        /// <summary>
        /// Sets the main form at the origin, puts setup controls in the bottom-right corner and the
        /// disk usage form to their left, with 10 px gaps. For a 1024x768 form and 300x200 setup
        /// controls, setup lands at (714, 558). A 250x150 disk usage form then goes to (454, 608).
        /// </summary>
        private void SetDefaultWindowPositions()
        {
            const int s32Gap = 10;

            G.MainForm.Location = new Point(0, 0);
            int ax = G.MainForm.Size.Width - G.SetupControls.Width - s32Gap;
            int ay = G.MainForm.Size.Height - G.SetupControls.Height - s32Gap;

            G.SetupControls.Location = new Point(ax, ay);

            int x = ax - G.DiskUsageForm.Width - s32Gap;
            int y = (G.MainForm.Size.Height - G.DiskUsageForm.Height) - s32Gap;
            G.DiskUsageForm.Location = new Point(x,y);

            G.Scheduler.SetLocationAndSize(new Point(0, 0), new Size(700, 670));
        }
        /// <summary>
        /// Looks up the camera by 1-based number, not index; an unknown number is ignored.
        /// </summary>
        private void ToggleCameraEnabled_Playback(SByte s8CamNum)
        {
            CCamera oCam = G.CameraMgr.CameraNumber2Camera(s8CamNum);
            if (oCam != null)
            {
                if (oCam.bEnabled_Playback)
                    oCam.bEnabled_Playback = false;
                else
                    oCam.bEnabled_Playback = true;
            }
        }
        /// <summary>
        /// The worker is a background thread and is started under the shared thread-creation lock,
        /// like the other thread starts.
        /// </summary>
        private void CrashApplicationOnDotNetWorkerThread_Managed()
        {
            Thread oThread = new Thread(CrashApplicationOnDotNetWorkerThread_Managed_NewThread);
            oThread.IsBackground = true;
            oThread.Name = "CrashApplicationOnDotNetWorkerThread_Managed_NewThread";

            lock (G.Lock_ThreadCreation)
                oThread.Start();
        }
        private void CrashApplicationOnDotNetWorkerThread_Managed_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();

            int a = 0;
            int b = 10;
            // Dividing by the zero variable throws DivideByZeroException, which is unhandled on
            // this worker thread.
            int c = b / a;      // exception: divide by zero
            Trace.WriteLine(c);
        }

        private void CrashApplicationOnDotNetWorkerThread_Native()
        {
            Thread oThread = new Thread(CrashApplicationOnDotNetWorkerThread_Native_NewThread);
            oThread.IsBackground = true;
            oThread.Name = "CrashApplicationOnDotNetWorkerThread_Native_NewThread";

            lock (G.Lock_ThreadCreation)
                oThread.Start();
        }
        private void CrashApplicationOnDotNetWorkerThread_Native_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();

            SyriRen.Evrotec.Interop.ReportCrash.TestCrash(SyriRen.Evrotec.Interop.ReportCrash.TestTypes.DereferenceNull);
        }
        /// <summary>
        /// Off the UI thread, the call is re-posted with BeginInvoke, and dropped while the
        /// application is terminating. In Search mode, any text is discarded and the panel is
        /// cleared instead.
        /// </summary>
        public void TextToInfoPanel(string text, bool bClear, SByte s8SecondsToLive)
        {
            if (this.InvokeRequired)
            {
                object[] args = new object[3];
                args[0] = text;
                args[1] = bClear;
                args[2] = s8SecondsToLive;
                if (!G.bAppTerminating)
                    BeginInvoke(new Delegate_String_Bool_SByte(TextToInfoPanel), args);
            }
            else
            {
                if (m_DvssMode == DvssModes.Search)
                {
                    m_strInfoPanelText = "";
                    m_Panel_Info.Refresh();
                }
                else
                {
                    // The comparison is with the whole accumulated text, so a line that matches
                    // only the last appended row is still appended.
                    if (text == m_strInfoPanelText)
                        return;

                    if (bClear || m_strInfoPanelText.Length == 0)
                        m_strInfoPanelText = text; // Clear old text or start from the beginning
                    else
                        m_strInfoPanelText = m_strInfoPanelText + "\n" + text; // Append subsequent rows

                    // The clear deadline only moves later. If it is 12:00:20 and a 10-second
                    // message arrives at 12:00:05, the new time 12:00:15 is earlier, so 12:00:20
                    // stays.
                    var dtNewClearTime = DateTime.Now.AddSeconds(s8SecondsToLive);
                    if (dtNewClearTime > m_dtTimeForStatusMsgClear)
                        m_dtTimeForStatusMsgClear = dtNewClearTime;

                    m_Panel_Info.Refresh();
                }
            }
        }

        /// <summary>
        /// Draws inside a rectangle inset 5 px on each side and 7 px from the top. LineLimit keeps
        /// partly visible lines from being drawn, and word trimming cuts at word boundaries.
        /// </summary>
        private void m_Panel_Info_Paint(object sender, PaintEventArgs e)
        {
            if (m_strInfoPanelText.Length == 0)
                return;

            Graphics g = e.Graphics;

            const float xStart = 5f;
            const float yStart = 7f;

            using (StringFormat sf = new StringFormat())
            {
                sf.Trimming = StringTrimming.Word;
                sf.FormatFlags = StringFormatFlags.LineLimit;
                var rect = new RectangleF(new PointF(xStart, yStart), new SizeF(m_Panel_Info.Width - xStart*2, m_Panel_Info.Height - yStart));
                g.DrawString(m_strInfoPanelText, m_Font_DateTimePanel, m_Brush_PanelText, rect, sf);
            }
        }

        //
        // Jog controls
        //
        public void JogControls_Init()
        {
            // Resets every pressed-button flag and the playback state, so re-running init leaves
            // no button drawn as pressed.
            m_bMouseDownOnButton_PrevSeg = false;
            m_bMouseDownOnButton_FrameLeft = false;
            m_bMouseDownOnButton_RightPlay = false;
            m_bMouseDownOnButton_FrameRight = false;
            m_bMouseDownOnButton_NextSeg = false;
            m_bMouseDownOnButton_ShuttleWheel = false;
            m_bBumpJogWheelTimerActive = false;
            m_PlaybackControlsState = PlaybackControlStates.Stopped;

            // Each control's region is built from its bitmap so the buttons take the shape of
            // their images. FinalizeInitialization calls this before cutting the skin.
            CBitmapRegion.CreateControlRegion(m_Panel_JogBackground, m_Bitmap_Jog_Background, null);
            CBitmapRegion.CreateControlRegion(m_Button_Jog_Wheel, m_Bitmap_Jog_ShuttleWheel, null);
            CBitmapRegion.CreateControlRegion(m_Button_Jog_PlayFwd, m_Bitmap_Jog_RightPlay, null);
            CBitmapRegion.CreateControlRegion(m_Button_Jog_PrevSeg, m_Bitmap_Jog_PrevSeg, null);
            CBitmapRegion.CreateControlRegion(m_Button_Jog_NextSeg, m_Bitmap_Jog_NextSeg, null);
            CBitmapRegion.CreateControlRegion(m_Button_Jog_FrameLeft, m_Bitmap_Jog_FrameLeft, null);
            CBitmapRegion.CreateControlRegion(m_Button_Jog_FrameRight, m_Bitmap_Jog_FrameRight, null);

            Size wheelSize = m_Button_Jog_Wheel.Size;
            // The wheel centre is in the button's own coordinates, e.g. 121x121 gives (60.5,
            // 60.5).
            m_JogWheelCenter = new PointF(wheelSize.Width / 2.0f, wheelSize.Height / 2.0f);

            // The timer is added to components, so it is disposed along with the form's other
            // components. Its first interval is the initial bump delay.
            m_Timer_BumpFrame = new Timer(components);
            m_Timer_BumpFrame.Enabled = false;
            m_Timer_BumpFrame.Interval = m_s32BumpFrameDelay_FirstTime;
            m_Timer_BumpFrame.Tick += new EventHandler(m_Timer_BumpFrame_Tick);
            m_ffRate = 1.0;
            m_s8AngleBin = 0;
            // 8^0.1 is about 1.2311, so ten steps multiply the rate by 8.
            m_ffStep = Math.Pow(8.0, 0.1);

            // The jog-bump timer ticks once per second and is not added to components.
            m_Timer_BumpJogWheel = new Timer();
            m_Timer_BumpJogWheel.Tick += new EventHandler(Timer_BumpJogWheel_Tick);
            m_Timer_BumpJogWheel.Enabled = false;
            m_Timer_BumpJogWheel.Interval = 1000;
        }
        public void ShowJogControls(bool bShow)
        {
            m_Panel_JogBackground.Visible = bShow;
            m_Button_Jog_Wheel.Visible = bShow;
            m_Button_Jog_PlayFwd.Visible = bShow;
            m_Button_Jog_FrameLeft.Visible = bShow;
            m_Button_Jog_PrevSeg.Visible = bShow;
            m_Button_Jog_FrameRight.Visible = bShow;
            m_Button_Jog_NextSeg.Visible = bShow;
        }
        /// <summary>
        /// Acts only on a real change. Play_Fwd starts the player and checks for auto skip, and any
        /// other state stops it. The play button is then repainted and its tooltip switched.
        /// </summary>
        public PlaybackControlStates PlaybackControlState
        {
            get
            {
                return m_PlaybackControlsState;
            }
            set
            {
                if (m_PlaybackControlsState != value)
                {
                    m_PlaybackControlsState = value;
                    if (value == PlaybackControlStates.Play_Fwd)
                    {
                        CDxCam.SetPlayState(true);
                        G.CameraMgr.Playback_CheckForAutoSkip();
                    }
                    else
                        CDxCam.SetPlayState(false);

                    m_Button_Jog_PlayFwd.Invalidate();
                    UpdatePlayPauseToolTips();
                }
            }
        }
        /// <summary>
        /// Marshals to the UI thread, because state changes can arrive from other threads.
        /// </summary>
        public void UpdatePlayPauseToolTips()
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new NullParameterDelegate(UpdatePlayPauseToolTips));
            }
            else
            {
                if (m_PlaybackControlsState == PlaybackControlStates.Play_Fwd)
                    m_ToolTip.SetToolTip(m_Button_Jog_PlayFwd, Resources.MainForm_Tooltip_Pause);
                else
                    m_ToolTip.SetToolTip(m_Button_Jog_PlayFwd, Resources.MainForm_Tooltip_Play);
            }
        }
        /// <summary>
        /// The pressed flag is set and the button repainted before playback is paused and moved
        /// back to the previous segment start. The mouse-up handler clears the flag.
        /// </summary>
        private void m_Button_Jog_PrevSeg_MouseDown(object sender, MouseEventArgs e)
        {
            m_bMouseDownOnButton_PrevSeg = true;
            m_Button_Jog_PrevSeg.Invalidate();
            PlaybackControlState = PlaybackControlStates.Paused_Fwd;
            CDxCam.PausePlayback();
            G.CameraMgr.Playback_BackupToPrevSegmentStart();
        }
        private void m_Button_Jog_PrevSeg_MouseUp(object sender, MouseEventArgs e)
        {
            m_bMouseDownOnButton_PrevSeg = false;
            m_Button_Jog_PrevSeg.Invalidate();
        }
    }
}

using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Imaging;

using SyriRen.Logging;
using SyriRen.Interop;
using SyriRen.Evrotec;


using Syriren.Core.Types.RemoteViewing;

using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.XMPP;
using SyriRen.Evrotec.Alerts;
using System.Collections.Generic;

namespace SyriRen.Evrotec
{
	/// <summary>
	/// Summary description for SystemTray.
	/// </summary>
	public class CSystemTray : System.Windows.Forms.Form
	{
        #region "Public Enums"

        public enum IconChoices
        {
            Undefined = -1,
            Gray_Gray_Gray = 0,     // no camera or remote view activity
            Green_Gray_Gray = 1,    // bottom cam, no rv activity
            Gray_Green_Gray = 2,    // middle cam, no rv activity
            Gray_Gray_Green = 3,    // top cam, no rv activity
            Green_Green_Gray = 4,   // bottom cam, middle cam, no rv activity
            Green_Green_Red = 5,
            Gray_Green_Green = 6,
            Green_Gray_Green = 7,
            Green_Green_Green = 8,
            Red_Gray_Gray = 9,
            Gray_Red_Gray = 10,
            Gray_Gray_Red = 11,
            Red_Red_Gray = 12,
            Gray_Red_Red = 13,
            Red_Gray_Red = 14,
            Red_Red_Red = 15,       // cam's recording, rv is on client viewing video
            Gray_Green_Red = 16,
            Gray_Red_Green = 17,
            Green_Gray_Red = 18,
            Green_Red_Gray = 19,
            Green_Red_Green = 20,
            Green_Red_Red = 21,
            Red_Green_Gray = 22,
            Red_Gray_Green = 23,
            Red_Green_Green = 24,
            Red_Green_Red = 25,
            Red_Red_Green = 26,     //, cam's recording, rv is on, no clients viewing video
            Gray_Gray_Gray_Dim = 27
        }

        public enum LedColors
        {
            Gray = 1,
            Green = 2,
            Red = 3
        }
        public enum LedIdent
        {
            Top = 1,
            Middle = 2,
            Bottom = 3
        }

        #endregion

        #region Private member data

        private System.ComponentModel.IContainer components;
		private System.Windows.Forms.NotifyIcon m_NotifyIcon;
		private System.Windows.Forms.ContextMenu m_NotifyIconMenu;
		private System.Windows.Forms.MenuItem[] m_MenuItems;

		private System.Windows.Forms.Timer m_Timer_LeftClickContextMenu;

		private System.Windows.Forms.ImageList m_imageList_SysTrayBitmaps;

		private LedColors m_LedColor_Top;
		private LedColors m_LedColor_Middle;
		private LedColors m_LedColor_Bottom;

		private IconChoices m_CurrentIconIndex;

        private bool m_bIconInGrayedState;
        private bool m_bIconBlinkingMode;
		private System.Windows.Forms.Timer m_Timer_BlinkIcon;

		private bool m_bDoubleClickOnIcon;

        private bool m_askingToExitApplication;

		private MouseButtons m_bLastMouseButtonUp;


        #endregion

        #region Constructors and Initialization

        public CSystemTray()
        {
            if (G.bWantSplashScreen)
            {
                G.EvrotecSplashScreen.ChangeProgressText(Resources.SplashScreenMsg_InitSystemTray);
                G.EvrotecSplashScreen.UpdateProgress(G.s32InitProgress++, 18);
            }

            InitializeComponent();

            m_imageList_SysTrayBitmaps.Images.Clear();
            m_imageList_SysTrayBitmaps.Images.AddStrip(MyBitmaps.SysTrayIcons);

            Icon = MyBitmaps.CommandCenterIcon;


            AutoScaleMode = AutoScaleMode.None;

            TransparencyKey = Color.FromArgb(0xFF, 0, 0xFF);

            m_LedColor_Top = LedColors.Gray;
            m_LedColor_Middle = LedColors.Gray;
            m_LedColor_Bottom = LedColors.Green;

            InitializeNotifyIcon();

            m_bIconInGrayedState = false;
            m_bIconBlinkingMode = false;
            m_bDoubleClickOnIcon = false;
            m_askingToExitApplication = false;

            m_NotifyIcon.Icon = GetIconFromImageList(IconChoices.Gray_Gray_Green);

            // the handle is made at once, so that the camera events that come on pool threads before the message
            // loop runs can be posted to this form's thread
            CreateHandle();
        }
        #endregion

        #region Designer stuff

        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CSystemTray));
			this.m_NotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.m_Timer_LeftClickContextMenu = new System.Windows.Forms.Timer(this.components);
			this.m_imageList_SysTrayBitmaps = new System.Windows.Forms.ImageList(this.components);
			this.m_Timer_BlinkIcon = new System.Windows.Forms.Timer(this.components);
			this.SuspendLayout();
			// 
			// m_NotifyIcon
			// 
			resources.ApplyResources(this.m_NotifyIcon, "m_NotifyIcon");
			this.m_NotifyIcon.Click += new System.EventHandler(this.m_NotifyIcon_Click);
			this.m_NotifyIcon.DoubleClick += new System.EventHandler(this.m_NotifyIcon_DoubleClick);
			this.m_NotifyIcon.MouseUp += new System.Windows.Forms.MouseEventHandler(this.m_NotifyIcon_MouseUp);
			// 
			// m_Timer_LeftClickContextMenu
			// 
			this.m_Timer_LeftClickContextMenu.Tick += new System.EventHandler(this.m_Timer_LeftClickContextMenu_Tick);
			// 
			// m_imageList_SysTrayBitmaps
			// 
			this.m_imageList_SysTrayBitmaps.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
			resources.ApplyResources(this.m_imageList_SysTrayBitmaps, "m_imageList_SysTrayBitmaps");
			this.m_imageList_SysTrayBitmaps.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// m_Timer_BlinkIcon
			// 
			this.m_Timer_BlinkIcon.Interval = 1000;
			this.m_Timer_BlinkIcon.Tick += new System.EventHandler(this.m_Timer_BlinkIcon_Tick);
			// 
			// CSystemTray
			// 
            AccessibleRole = System.Windows.Forms.AccessibleRole.None;
			resources.ApplyResources(this, "$this");
            ControlBox = false;
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CSystemTray";
            ShowInTaskbar = false;
            WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Load += new System.EventHandler(this.CSystemTray_Load);
			this.Shown += new System.EventHandler(this.CSystemTray_Shown);
			this.Activated += new System.EventHandler(this.CSystemTray_Activated);
			this.ResumeLayout(false);

		}
        #endregion

        #region Destructors

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    try
                    {
                        m_NotifyIcon.Visible = false;
                        m_NotifyIcon.Dispose();
                    }
                    catch (Exception exc)
                    {
                        G.MsgToEventLog(string.Format(
                           CultureInfo.InvariantCulture,
                           "Exception disposing system tray icon in SystemTray.Dispose: {0}",
                           exc
                           ),
                           true);
                    }

                    if (components != null)
                        components.Dispose();
                }
                base.Dispose(disposing);
            }
            catch (Exception exc)
            {
                G.MsgToEventLog(string.Format(
                    CultureInfo.InvariantCulture,
                    "Exception disposing system tray object: {0}",
                    exc
                    ),
                    true);
            }
        }
        #endregion


        public void RegisterForEventNotifications()
        {
            if( G.RemoteViewing != null )
            {
                G.RemoteViewing.OnRVLoginStatusChanged += new EventHandler(RemoteViewing_LoginStatusChanged);
                G.RemoteViewing.OnRVStreamingStatusChanged += new EventHandler<StreamingStatusEventArgs>(RemoteViewing_StreamingStatusChanged);

                G.CameraMgr.OnAnyCameraDiscoveryStatusChanged   += new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnCameraStatusChanged);
                G.CameraMgr.OnAnyCameraStreamingStatusChanged   += new CCameraMgr.AnyCameraStreamingStatusChangedEvent(CameraMgr_OnCameraStatusChanged);
                G.CameraMgr.OnAnyCameraRecordingStatusChanged   += new CCameraMgr.AnyCameraRecordingStatusChangedEvent(CameraMgr_OnCameraStatusChanged);
                G.CameraMgr.OnSustainedLiveVideoOverloadChanged += new CCameraMgr.SustainedLiveVideoOverloadEvent(OnSustainedLiveVideoOverloadChanged);

                G.Password.AccessControlChanged += new EventHandler(Password_AccessControlChanged);

                G.MainForm.VisibleChanged += new EventHandler(MainForm_VisibleChanged);
            }
        }

        public void UnregisterForEventNotifications()
        {
            if (G.RemoteViewing != null)
            {
                G.RemoteViewing.OnRVLoginStatusChanged -= new EventHandler(RemoteViewing_LoginStatusChanged);
                G.RemoteViewing.OnRVStreamingStatusChanged -= new EventHandler<StreamingStatusEventArgs>(RemoteViewing_StreamingStatusChanged);

                G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -= new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnCameraStatusChanged);
                G.CameraMgr.OnAnyCameraStreamingStatusChanged -= new CCameraMgr.AnyCameraStreamingStatusChangedEvent(CameraMgr_OnCameraStatusChanged);
                G.CameraMgr.OnAnyCameraRecordingStatusChanged -= new CCameraMgr.AnyCameraRecordingStatusChangedEvent(CameraMgr_OnCameraStatusChanged);
                G.CameraMgr.OnSustainedLiveVideoOverloadChanged -= new CCameraMgr.SustainedLiveVideoOverloadEvent(OnSustainedLiveVideoOverloadChanged);

                G.Password.AccessControlChanged -= new EventHandler(Password_AccessControlChanged);

                G.MainForm.VisibleChanged -= new EventHandler(MainForm_VisibleChanged);
            }
        }


        private void MainForm_VisibleChanged(object sender, EventArgs e)
        {
            SetNotifyIconTooltip();
        }


        #region Overrides/handlers, Form, menu items, etc.

        // Load's Hide is undone by the showing that follows Load: the form is hidden once it is shown, and under a
        // window manager, which maps it only after that, once more when the manager gives it the focus
        private void CSystemTray_Shown(object sender, System.EventArgs e)
        {
            this.Hide();
        }

        private void CSystemTray_Activated(object sender, System.EventArgs e)
        {
            if (!this.Visible)
            {
                this.Show();
                this.Hide();
            }
        }

        private void CSystemTray_Load(object sender, System.EventArgs e)
        {
            if (G.MainForm != null)
            {
                //
                // Show the main window during start-up, unless we've been directed otherwise...
                //
                if (!G.MainForm.bKeepHidden)
                {
                    G.MainForm.UserRequestedShow();
                }

                SetNotifyIconTooltip();

                // hide the system tray form (bug 14253), but we need this form for custom icon image at this up to now...
                this.Hide();
            }
        }

        private void Password_AccessControlChanged(object sender, System.EventArgs e)
        {
            //
            // Refresh the enable/disable state of the menu items...
            //
            SetNotifyIconTooltip();
        }

        // handlers for main system tray menu...
        private void ShowMainForm(object sender, System.EventArgs e)
        {
            if (G.MainForm != null)
            {
                if (G.WindowMgr != null && G.WindowMgr.ActiveWindowLayoutMode == WindowLayoutMode.FullScreen &&
                    G.WindowMgr.IsVideoWindowAreaVisible)
                {
                    if (G.WindowMgr.ActiveWindowLayout != null &&
                        G.WindowMgr.ActiveWindowLayout.ContainerWindow != null)
                    {
                        Form f = G.WindowMgr.ActiveWindowLayout.ContainerWindow.TopLevelControl as Form;
                        if (f != null)
                        {
                            f.BringToFront();
                            f.Activate();
                            return;
                        }
                    }
                }
                else
                {
                    G.MainForm.UserRequestedShow();
                }
            }
        }

        private void HideMainForm(object sender, System.EventArgs e)
        {
            if (G.MainForm != null)
            {
                if (G.WindowMgr != null && G.WindowMgr.ActiveWindowLayoutMode == WindowLayoutMode.FullScreen)
                {
                    G.WindowMgr.ActiveWindowLayoutMode = WindowLayoutMode.Normal;
                }
                G.MainForm.UserRequestedHide();
            }
        }


        public void ExitApplication(object sender, System.EventArgs e)
        {
            if( m_askingToExitApplication )
            {
                //
                // We're already asking the user if s/he really wants to close Command Center,
                // but the user is have has the nerve to try to close (shut down) Command center
                // again (probably with another right-click on the system tray icon)...
                //

                bool    bAlreadyLookingAtPrompt = false;
                Type    t;


                //
                // Make sure the user sees the exit/shutdown prompt(s) by activating
                // the top (latest) prompt dialog...
                //
                foreach(Form f in G.MainForm.OwnedForms)
                {
                    t = f.GetType();
                    if( (t == typeof(CTextEntryDialog)) ||
                        (t == typeof(CDoNotShowAgainDialog))
                      )
                    {
                        bAlreadyLookingAtPrompt = true;
                        f.Activate();
                        break;
                    }
                }

                if( !bAlreadyLookingAtPrompt )
                {
                    //
                    // If a prompt's not up for some reason, force a prompt up by
                    // activating the main form...
                    //
                    G.MainForm.Activate();
                }
                return;
            }


            if (G.MainForm.Visible && (G.MainForm.WindowState == FormWindowState.Normal))
            {
                string warningMsg;
                if (!G.MainForm.AllowExitOrHide( out warningMsg))
                {
                    System.Windows.Forms.MessageBox.Show(this,
                        string.Format(
                            CultureInfo.CurrentCulture,
                            "{0}",
                            warningMsg),
                        Resources.CommandCenterExitWarningTitle,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Asterisk,
                        MessageBoxDefaultButton.Button2);

                    return;
                }
            }

            //
            // if this is an attempt to exit the application and the user request password protection
            // for exiting the application, then query for the password
            // ( bug 10863:  If you have access control protecting ability to sweep out and exit commandcenter,
            //               and go through the password question, the commandcenter icon's context menu
            //               mysteriously comes back in the middle of the dialogue.  Hitting cancel gets it out
            //               but annoying ).
            //
            bool bPromptUserAgain = false;
            do
            {
                bool bRetryExit = false;

                if( G.Password.bUsingPrivatePassword && G.Password.AccessControlObject.ProtectExitCommandCenter )
                {
                    m_askingToExitApplication = true;

                    CPassword.PwdAuthenticateResult result = G.Password.AuthenticatePassword(
                        Resources.PasswordAuthenticationReason_ExitCommandCenter,
                        false
                    );

                    if (result == CPassword.PwdAuthenticateResult.CorrectPwd)
                    {
                        bRetryExit = true;
                    }
                    else if (result == CPassword.PwdAuthenticateResult.Cancel)
                    {
                        bPromptUserAgain = true;
                    }

                    m_askingToExitApplication = false;
                }
                else if(G.MainForm.bShowUserExitWarning)
                {
                    m_askingToExitApplication = true;


                    bool           bDoNotShowAgainChecked = false;
                    DialogResult   result;

                    result = CDoNotShowAgainDialog.CreateAndShowDialog(
                        G.MainForm,
                        SystemIcons.Warning,
                        Resources.CommandCenterExitWarningTitle,
                        Resources.ExitWarning_RecordingWillStop,
                        true,
                        ref bDoNotShowAgainChecked,
                        true,   // auto-reject on timeout = true
                        60, // timeout in seconds
                        true,   // don't reset the timeout is the mouse passes over the dialog
                        true    // play a CentralStation sound for the dialog
                        );

                    m_askingToExitApplication = false;

                    if (result == DialogResult.Cancel && !CDoNotShowAgainDialog.AutoCloseTimeout)
                    {
                        // Cancel, don't exit
                        bPromptUserAgain = true;
                    }
                    else
                    {
                        if (bDoNotShowAgainChecked)
                        {
                            G.MainForm.bShowUserExitWarning = false;
                        }

                        bRetryExit = true;
                    }
                }
                else
                {
                    bRetryExit = true;
                }

                if (bRetryExit)
                {
                    if (G.SetupControls != null && G.SetupControls.Visible)
                        G.SetupControls.Hide();

                    if (G.DiskUsageForm != null && G.DiskUsageForm.Visible)
                        G.DiskUsageForm.Hide();

                    if (G.MainForm != null)
                    {
                        // not a shutdown-restart
                        G.MainForm.bRestartRequest = false;
                        G.MainForm.ShutDown(true);
                    }

                    // when the app terminates, this SystemTray object will get disposed in
                    // WIMain, so we should never return from this function, but I suspect that
                    // Visual Studio is not sequencing things correctly.  If we do return and attempt
                    // to touch the app's GUI I'll probably crash, so let's put an exit in there just in case...

                    return;
                }
            } while (!bPromptUserAgain);

        }

        private void NotifyIconMenu_Popup(object sender, System.EventArgs e)
        {
            m_NotifyIconMenu.MenuItems[0].Visible = true;
            m_NotifyIconMenu.MenuItems[1].Visible = true;

            //
            // Refresh the enable/disable state of the menu items...
            //
            string warningMsg;
            if (G.MainForm != null && G.WindowMgr != null)
            {
                m_NotifyIconMenu.MenuItems[0].Enabled = !G.MainForm.bKeepHidden;
                m_NotifyIconMenu.MenuItems[1].Enabled = (G.WindowMgr.IsVideoWindowAreaVisible && G.MainForm.AllowExitOrHide( out warningMsg));
            }


            // Update the beginning up-coming scheduler event items
            List<CMainForm.DropDownMenuItemInfo> upComingEventList = G.MainForm.GetSchedulerDropDownInfo_Local();
            // these are hardcoded to show 3 items at menu indexes 3 to 5
            if (upComingEventList.Count > 0)
            {
                m_MenuItems[3].Text = upComingEventList[0].Text;
                m_MenuItems[3].Enabled = upComingEventList[0].Enabled;
                m_MenuItems[3].Tag = upComingEventList[0].Tag;
            }
            if (upComingEventList.Count > 1)
            {
                m_MenuItems[4].Text = upComingEventList[1].Text;
                m_MenuItems[4].Enabled = upComingEventList[1].Enabled;
                m_MenuItems[4].Tag = upComingEventList[1].Tag;
            }
            if (upComingEventList.Count > 2)
            {
                m_MenuItems[5].Text = upComingEventList[2].Text;
                m_MenuItems[5].Enabled = upComingEventList[2].Enabled;
                m_MenuItems[5].Tag = upComingEventList[2].Tag;
            }

            // Refresh the system tray notification icons items
            bool enableAlerts = AlertsManager.IsDesktopAlertsEnabled;
            m_MenuItems[6].Visible = enableAlerts;

            m_MenuItems[7].Checked = AlertsManager.DisableAllNotificationWindows;
            m_MenuItems[7].Enabled = enableAlerts;
            m_MenuItems[7].Visible = enableAlerts;

            m_MenuItems[8].Checked = AlertsManager.MuteAllSounds;
            m_MenuItems[8].Enabled = enableAlerts;
            m_MenuItems[8].Visible = enableAlerts;
        }
        #endregion

        #region public and private methods

        private void InitializeNotifyIcon()
        {
            m_NotifyIcon.Text = Resources.SystemTray_Tooltip_SyriRenVideoSecuritySystem;
            m_NotifyIcon.Icon = MyBitmaps.CommandCenterIcon;

            m_MenuItems = new MenuItem[11];

            var task = string.Format(CultureInfo.InvariantCulture, "dummy");

            m_MenuItems[0] =  new MenuItem(Resources.SystemTray_MenuItem_ShowCommandCenter, new System.EventHandler(ShowMainForm));
            m_MenuItems[0].DefaultItem = true;
            m_MenuItems[1] =  new MenuItem(Resources.SystemTray_MenuItem_HideCommandCenter, new System.EventHandler(HideMainForm));
            m_MenuItems[2] =  new MenuItem(string.Format(CultureInfo.InvariantCulture, "-"));

            // The following specific menu items will be updated if/when the system tray
            // context menu is opened to match the items and items count that are tagged
            // as global up-coming events.
            m_MenuItems[3] =  new MenuItem(task, new System.EventHandler(this.Alerts_MenuItem1_Clicked));
            m_MenuItems[4] =  new MenuItem(task, new System.EventHandler(this.Alerts_MenuItem2_Clicked));
            m_MenuItems[5] =  new MenuItem(task, new System.EventHandler(this.Alerts_MenuItem3_Clicked));

            m_MenuItems[6] = new MenuItem(string.Format(CultureInfo.InvariantCulture, "-"));

            m_MenuItems[7] = new MenuItem(Resources.SystemTray_MenuItem_DisableAllNotificationWindows, new System.EventHandler(this.DisableAllNotificationWindows_Clicked));
            m_MenuItems[8] = new MenuItem(Resources.SystemTray_MenuItem_MuteAllSounds, new System.EventHandler(this.MuteAllSounds_Clicked));

            m_MenuItems[9] = new MenuItem(string.Format(CultureInfo.InvariantCulture, "-"));
            m_MenuItems[10] = new MenuItem(Resources.SystemTray_MenuItem_Exit, new System.EventHandler(ExitApplication));

            m_NotifyIconMenu = new ContextMenu(m_MenuItems);
            m_NotifyIcon.ContextMenu = m_NotifyIconMenu;
            m_NotifyIconMenu.Popup += new System.EventHandler(NotifyIconMenu_Popup);
        }

        //
        // set up to distinguish between mouse up() and click() events (which occur opposite of how they expect)
        //
        private void m_NotifyIcon_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
			m_bLastMouseButtonUp = e.Button;
		}

        public void SetIconLedColor(LedIdent Led, LedColors NewColor)
        {
            // the icon is changed on this form's thread alone: the camera manager passes streaming and recording
            // status on on pool threads, several at once, and Mono's NotifyIcon disposes the previous image on each change
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(delegate { SetIconLedColor(Led, NewColor); }));
                return;
            }

            if (Led == LedIdent.Top)
            {
                if (m_LedColor_Top == NewColor)
                    return;

                m_LedColor_Top = NewColor;
            }
            else if (Led == LedIdent.Middle)
            {
                if (m_LedColor_Middle == NewColor)
                    return;

                m_LedColor_Middle = NewColor;
            }
            else if (Led == LedIdent.Bottom)
            {
                if (m_LedColor_Bottom == NewColor)
                    return;

                m_LedColor_Bottom = NewColor;
            }


            m_CurrentIconIndex = IconChoices.Gray_Gray_Gray;

            if (m_LedColor_Top == LedColors.Gray)
            {
                if (m_LedColor_Middle == LedColors.Gray)
                {
                    if (m_LedColor_Bottom == LedColors.Gray)
                        m_CurrentIconIndex = IconChoices.Gray_Gray_Gray;
                    else if (m_LedColor_Bottom == LedColors.Green)
                        m_CurrentIconIndex = IconChoices.Gray_Gray_Green;
                    else if (m_LedColor_Bottom == LedColors.Red)
                        m_CurrentIconIndex = IconChoices.Gray_Gray_Red;
                }
                else if (m_LedColor_Middle == LedColors.Green)
                {
                    if (m_LedColor_Bottom == LedColors.Gray)
                        m_CurrentIconIndex = IconChoices.Gray_Green_Gray;
                    else if (m_LedColor_Bottom == LedColors.Green)
                        m_CurrentIconIndex = IconChoices.Gray_Green_Green;
                    else if (m_LedColor_Bottom == LedColors.Red)
                        m_CurrentIconIndex = IconChoices.Gray_Green_Red;
                }
                else if (m_LedColor_Middle == LedColors.Red)
                {
                    if (m_LedColor_Bottom == LedColors.Gray)
                        m_CurrentIconIndex = IconChoices.Gray_Red_Gray;
                    else if (m_LedColor_Bottom == LedColors.Green)
                        m_CurrentIconIndex = IconChoices.Gray_Red_Green;
                    else if (m_LedColor_Bottom == LedColors.Red)
                        m_CurrentIconIndex = IconChoices.Gray_Red_Red;
                }
            }
            else if (m_LedColor_Top == LedColors.Green)
            {
                if (m_LedColor_Middle == LedColors.Gray)
                {
                    if (m_LedColor_Bottom == LedColors.Gray)
                        m_CurrentIconIndex = IconChoices.Green_Gray_Gray;
                    else if (m_LedColor_Bottom == LedColors.Green)
                        m_CurrentIconIndex = IconChoices.Green_Gray_Green;
                    else if (m_LedColor_Bottom == LedColors.Red)
                        m_CurrentIconIndex = IconChoices.Green_Gray_Red;
                }
                else if (m_LedColor_Middle == LedColors.Green)
                {
                    if (m_LedColor_Bottom == LedColors.Gray)
                        m_CurrentIconIndex = IconChoices.Green_Green_Gray;
                    else if (m_LedColor_Bottom == LedColors.Green)
                        m_CurrentIconIndex = IconChoices.Green_Green_Green;
                    else if (m_LedColor_Bottom == LedColors.Red)
                        m_CurrentIconIndex = IconChoices.Green_Green_Red;
                }
                else if (m_LedColor_Middle == LedColors.Red)
                {
                    if (m_LedColor_Bottom == LedColors.Gray)
                        m_CurrentIconIndex = IconChoices.Green_Red_Gray;
                    else if (m_LedColor_Bottom == LedColors.Green)
                        m_CurrentIconIndex = IconChoices.Green_Red_Green;
                    else if (m_LedColor_Bottom == LedColors.Red)
                        m_CurrentIconIndex = IconChoices.Green_Red_Red;
                }
            }
            else if (m_LedColor_Top == LedColors.Red)
            {
                if (m_LedColor_Middle == LedColors.Gray)
                {
                    if (m_LedColor_Bottom == LedColors.Gray)
                        m_CurrentIconIndex = IconChoices.Red_Gray_Gray;
                    else if (m_LedColor_Bottom == LedColors.Green)
                        m_CurrentIconIndex = IconChoices.Red_Gray_Green;
                    else if (m_LedColor_Bottom == LedColors.Red)
                        m_CurrentIconIndex = IconChoices.Red_Gray_Red;
                }
                else if (m_LedColor_Middle == LedColors.Green)
                {
                    if (m_LedColor_Bottom == LedColors.Gray)
                        m_CurrentIconIndex = IconChoices.Red_Green_Gray;
                    else if (m_LedColor_Bottom == LedColors.Green)
                        m_CurrentIconIndex = IconChoices.Red_Green_Green;
                    else if (m_LedColor_Bottom == LedColors.Red)
                        m_CurrentIconIndex = IconChoices.Red_Green_Red;
                }
                else if (m_LedColor_Middle == LedColors.Red)
                {
					if (m_LedColor_Bottom == LedColors.Gray)
						m_CurrentIconIndex = IconChoices.Red_Red_Gray;
                    else if (m_LedColor_Bottom == LedColors.Green)
						m_CurrentIconIndex = IconChoices.Red_Red_Green;
                    else if (m_LedColor_Bottom == LedColors.Red)
                        m_CurrentIconIndex = IconChoices.Red_Red_Red;
                }
            }

			SetTrayIcon(GetIconFromImageList(m_CurrentIconIndex));

            SetNotifyIconTooltip();
        }



		private void m_NotifyIcon_Click(object sender, System.EventArgs e)
		{
			//
			// every left click starts a timer, which pops the context menu if no double-click
			// ensues.
			// When we don't stop the timer, we can't do "first-chance focus" termination when
			// clicking elsewhere on the desktop (the system tray context menu never goes away.)
			//
			if( m_bLastMouseButtonUp == MouseButtons.Left )
			{
				if( m_Timer_LeftClickContextMenu.Enabled )
					m_Timer_LeftClickContextMenu.Stop();

				//
				// Pop the context menu at this time because we want the same functionality as
				// a right-click on the Tray icon, but not if a double-click is recognized...
				//
				m_Timer_LeftClickContextMenu.Interval = (int) SystemInformation.DoubleClickTime + 20;
				m_Timer_LeftClickContextMenu.Start();
			}
		}

		private void m_NotifyIcon_DoubleClick(object sender, System.EventArgs e)
		{
			m_bDoubleClickOnIcon = true;

            if (m_bIconBlinkingMode)
            {
                if (G.CameraMgr.bSustainedLiveVideoOverload)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Showing LiveVideo Overload Warning Dialog"), false);
                    COverloadManagementForm overloadForm = new COverloadManagementForm();
                    overloadForm.ShowDialog(G.MainForm);
                    overloadForm.Dispose();
                }
            }
            else if ( G.MainForm != null )
            {
                ShowMainForm( sender, e );
            }
		}

		private void m_Timer_LeftClickContextMenu_Tick(object sender, System.EventArgs e)
		{
			m_Timer_LeftClickContextMenu.Stop();


			if( m_bDoubleClickOnIcon )
			{
				//
				// Stray event...cancel this occurrence...
				//
				m_bDoubleClickOnIcon = false;
				return;
			}

            if (G.MainForm != null && !G.bAppTerminating)
            {
                //
                // MAJOR KLUDGE ALERT!
                // The ShowContextMenu function of NotifyIcon is a protected method, and because
                // CSystemTray is derived from Form (and not directly from NotifyIcon) there is no
                // way to fire off the menu *with* any user interaction.
                // But
                // They do provide a hook that allows this menu to be displayed...

                Type	t = m_NotifyIcon.GetType();

                // Mono's NotifyIcon has no such hook: there the menu is shown at the mouse position, owned by the icon's
                // own window as on a right click (a menu takes the mouse through its owner's form, and this form is kept
                // out of sight). A click that closes a menu elsewhere can reach the icon's window there too: it opens none.
                if (t.GetMethod("ShowContextMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance) == null)
                {
                    Control iconWindow = (Control) t.GetField("window", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(m_NotifyIcon);
                    Point at = iconWindow.PointToClient(Cursor.Position);
                    if (iconWindow.ClientRectangle.Contains(at))
                        m_NotifyIconMenu.Show(iconWindow, at);
                }
                else
                t.InvokeMember("ShowContextMenu",
                                System.Reflection.BindingFlags.NonPublic
                                    | System.Reflection.BindingFlags.Instance
                                    | System.Reflection.BindingFlags.InvokeMethod,
                                null,
                                m_NotifyIcon,
                                null,
                                CultureInfo.CurrentCulture);

                //
                // This pretty much ruins this being a system tray application :0-
                // but is eaiser than writing menu routines...
                //
            }
		}

		protected void RemoteViewing_LoginStatusChanged(object sender, EventArgs e)
		{
			if(G.RemoteViewing != null)
			{
                if (G.RemoteViewing.LoginStatus == LoginStatus.Connected)
                {
                    SetIconLedColor(LedIdent.Middle, LedColors.Green);
                }
                else
                {
                    SetIconLedColor(LedIdent.Middle, LedColors.Gray);
                }
			}
		}

		protected void RemoteViewing_StreamingStatusChanged(object sender, StreamingStatusEventArgs e)
		{
            if (G.RemoteViewing != null)
            {
                switch (G.RemoteViewing.StreamingStatus)
                {
                    case StreamType.None:
                        RemoteViewing_LoginStatusChanged(null, null);
                        break;

                    case StreamType.Camera:
                    case StreamType.Playback:
                        SetIconLedColor(LedIdent.Middle, LedColors.Red);
                        break;
                }
            }
		}


        private void CameraMgr_OnCameraStatusChanged(object sender, CCamera.CameraEventArgs e)
        {
            if (G.CameraMgr != null)
            {
                sbyte cStreaming, cRecording;

                G.CameraMgr.GetNumCamerasStreamingAndRecording(out cStreaming, out cRecording);
                if (cRecording > 0)
                {
                    SetIconLedColor(LedIdent.Top, LedColors.Red);
                }
                else if (cStreaming > 0)
                {
                    SetIconLedColor(LedIdent.Top, LedColors.Green);
                }
                else
                {
                    SetIconLedColor(LedIdent.Top, LedColors.Gray);
                }
            }
        }


        private void m_Timer_BlinkIcon_Tick(object sender, System.EventArgs e)
        {
            if (m_bIconInGrayedState)
            {
                m_bIconInGrayedState = false;
                SetTrayIcon(GetIconFromImageList(m_CurrentIconIndex));
            }
            else
            {
                m_bIconInGrayedState = true;
                SetTrayIcon(GetIconFromImageList(IconChoices.Gray_Gray_Gray_Dim));
            }
        }

        private void SetTrayIcon(Icon newIcon)
        {
            Icon oldIcon = m_NotifyIcon.Icon;
            m_NotifyIcon.Icon = newIcon;
            if (oldIcon != null)
                oldIcon.Dispose();
        }


        /// <summary>
        /// This funcion used to be public, but now is private because we should be able to compute all
        /// the conditions that this function uses to determine the tool tip text. ToolTip will get updated
        /// whenever any of those conditions change.
        /// ToolTip text gets updated during the following cases:
        //  1) AccessControlChanged event
        //  2) CMainForm.VisibleChanged event
        //  3) LedIndicatorChanged events
        //  4) OverloadDetectionTransitioned event
        /// </summary>
        private void SetNotifyIconTooltip()
        {
            StringBuilder tooltip = new StringBuilder();

            if( G.Password.AccessControlObject.ProtectShowCommandCenter && G.Password.bUsingPrivatePassword && !G.MainForm.Visible )
            {
                tooltip.Append(Resources.SyriRenCommandCenter);
            }
            else if( m_bIconBlinkingMode )
            {
                tooltip.Append( Resources.SystemTray_YourComputerIsOverloaded_DoubleClickForMoreInfo );
            }
            else
            {
                tooltip.Append(
                    string.Format(CultureInfo.InvariantCulture, "SyriRen"));
                tooltip.Append(Environment.NewLine);

                if (m_LedColor_Top == LedColors.Gray)
                {
                    tooltip.Append(Resources.SystemTray_NoCameraVideoActive);
                }
                else if (m_LedColor_Top == LedColors.Green)
                {
                    tooltip.Append(Resources.SystemTray_CameraVideoActive);
                }
                else if (m_LedColor_Top == LedColors.Red)
                {
                    tooltip.Append( Resources.SystemTray_VideoRecordingActive );
                }

                if (m_LedColor_Middle == LedColors.Gray)
                {
                    tooltip.Append( Resources.SystemTray_RemoteViewingOff );
                }
                else if (m_LedColor_Middle == LedColors.Green)
                {
                    tooltip.Append( Resources.SystemTray_RemoteViewingOn_NoClients );
                }
                else if (m_LedColor_Middle == LedColors.Red)
                {
                    tooltip.Append( Resources.SystemTray_RemoteClientViewingVideo );
                }
            }

            //
            // Windows chokes at this if > 63 characters...
            //
            try
            {
                if (tooltip.ToString().Length > 63)
                {
                    tooltip.Length = 63;
                }
                m_NotifyIcon.Text = tooltip.ToString();
            }
            catch (Exception)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Too many characters in notify icon tooltip"), true);

                m_NotifyIcon.Text = Resources.SystemTray_Tooltip_SyriRenVideoSecuritySystem;
            }
        }


        private void OnSustainedLiveVideoOverloadChanged(object sender, CCameraMgr.CameraMgrEventArgs e)
        {
            bool    bNewState = G.CameraMgr.bSustainedLiveVideoOverload;

            if (bNewState != m_bIconBlinkingMode)
            {
                m_bIconBlinkingMode = bNewState;

                if (bNewState)
                {
                    m_Timer_BlinkIcon.Start();
                    SetTrayIcon(GetIconFromImageList(IconChoices.Gray_Gray_Gray_Dim));
                    m_bIconInGrayedState = true;
                }
                else
                {
                    m_Timer_BlinkIcon.Stop();
                    SetTrayIcon(GetIconFromImageList(m_CurrentIconIndex));
                    m_bIconInGrayedState = false;
                }
                SetNotifyIconTooltip();
            }
        }

        private Icon GetIconFromImageList( IconChoices    iconChoice )
        {
            //
            // Copy the Icon we need to a new Icon object, then dispose of the original, as
            // we need to give up references to m_imageList_SysTrayBitmaps object so that it doesn't
            // become a floating disposable object.  Oddly enough, making a copy of the
            // original icon doesn't resolve the problem...
            System.Drawing.Bitmap	bm = (System.Drawing.Bitmap) (m_imageList_SysTrayBitmaps.Images[ (int) iconChoice ]);

            bm.MakeTransparent();

            System.IntPtr	hIcon = bm.GetHicon();

            System.Drawing.Icon		tempIcon = System.Drawing.Icon.FromHandle( hIcon );
            System.Drawing.Icon		returnIcon = (System.Drawing.Icon) tempIcon.Clone();

            User32.DestroyIcon( hIcon );


            tempIcon.Dispose();
            bm.Dispose();

            return returnIcon;
        }

        //
        //  Update the items in the alert notification menu and show if menu 1 and 2 besides the mute menu
        //

        private void Alerts_MenuItem1_Clicked(object sender, System.EventArgs e)
        {
            // Forward the menu event onto the CMainForm which holds the correct pointers to this dynamic menu item
            G.MainForm.m_ToolStripMenuItem_ManualArmAlerts_Click(sender, e);
        }

        private void Alerts_MenuItem2_Clicked(object sender, System.EventArgs e)
        {
            G.MainForm.m_ToolStripMenuItem_ArmNextEvent_Click(sender, e);
         }

        private void Alerts_MenuItem3_Clicked(object sender, System.EventArgs e)
        {
            G.MainForm.m_ToolStripMenuItem_DisarmNow_Click(sender, e);
        }




        private void DisableAllNotificationWindows_Clicked(object sender, System.EventArgs e)
        {
            if (sender is System.Windows.Forms.MenuItem)
            {
                System.Windows.Forms.MenuItem menuItem = sender as System.Windows.Forms.MenuItem;
                if (menuItem != null)
                {
                    SyriRen.Evrotec.Alerts.AlertsManager.DisableAllNotificationWindows = !menuItem.Checked;
                }
            }
        }

        private void MuteAllSounds_Clicked(object sender, System.EventArgs e)
        {
            if (sender is System.Windows.Forms.MenuItem)
            {
                System.Windows.Forms.MenuItem menuItem = sender as System.Windows.Forms.MenuItem;
                if (menuItem != null)
                {
                    SyriRen.Evrotec.Alerts.AlertsManager.MuteAllSounds = !menuItem.Checked;
                }
            }
        }


        private void DisableAllApplicationAlerts_Clicked(object sender, System.EventArgs e)
        {
            if (sender is System.Windows.Forms.MenuItem)
            {
                System.Windows.Forms.MenuItem menuItem = sender as System.Windows.Forms.MenuItem;
                if (menuItem != null)
                {
                    SyriRen.Evrotec.Alerts.AlertsManager.DisableAllApplicationAlerts = !menuItem.Checked;
                }
            }
        }
        #endregion
    }
}

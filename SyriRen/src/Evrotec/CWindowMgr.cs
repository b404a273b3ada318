using System;
using System.Globalization;
using System.Windows.Forms;

namespace SyriRen.Evrotec
{

    public class CWindowMgr
    {
        private CWindowLayout[] m_WindowLayouts;
        private CWindowLayout m_ActiveWindowLayout;
        private ImageLayoutStyle m_ActiveLayoutStyleEnum;
        private PersObj m_PersObj;
        private ImageLayoutStyle m_UserSelectedLayout_Live;
        private ImageLayoutStyle m_UserSelectedLayout_PB;
        private WindowLayoutMode m_activeWindowLayoutMode;
        private Control m_normalContainerWindow;
        private Control m_currentContainerWindow;
        private VideoWindowContainerForm m_fullScreenContainer;
        private object m_lock_ComputeWindowAssigments = new object();
        private volatile bool m_NeedToComputeNewWindowAssignments = true;

        //===========================================================================
        public CWindowMgr()
        {
            if (G.bWantSplashScreen)
            {
                G.EvrotecSplashScreen.ChangeProgressText(SyriRen.Evrotec.Properties.Resources.InitWindowManager);
                G.EvrotecSplashScreen.UpdateProgress(G.s32InitProgress++, 18);
            }
            G.WindowMgr = this;
            m_PersObj = PersObj.WindowMgr;

            // Create our CWindowLayouts
            m_WindowLayouts = new CWindowLayout[C.s8NumLayouts];
            if (C.s8NumLayouts > 0)
            {
                m_WindowLayouts[0] = new CWindowLayout(0, ImageLayoutStyle.OneImage);
            }
            if (C.s8NumLayouts > 1)
            {
                m_WindowLayouts[1] = new CWindowLayout(1, ImageLayoutStyle.FourImages);
            }
            if (C.s8NumLayouts > 2)
            {
                m_WindowLayouts[2] = new CWindowLayout(2, ImageLayoutStyle.SixImages);
            }
            if (C.s8NumLayouts > 3)
            {
                m_WindowLayouts[3] = new CWindowLayout(3, ImageLayoutStyle.NineImages);
            }

            // Assume that there is no selected layout style yet and start with
            // the first layout.
            m_ActiveLayoutStyleEnum = ImageLayoutStyle.Undefined;
            m_ActiveWindowLayout = m_WindowLayouts[0];

            m_UserSelectedLayout_Live = ImageLayoutStyle.Undefined;
            m_UserSelectedLayout_PB = ImageLayoutStyle.Undefined;
        }


        //---------------------------------------------------------------------------
        // We need periodic event notifications from the main form and the camera
        // manager so we can examine the state of other objects and respond
        // accordingly.  There are so few cases when CWindowMgr sees such events
        // that it doesn't make sense for it to poll for them but rather to simply
        // let the event wake us up.
        public void RegisterForEventNotifications()
        {
            if (G.MainForm != null)
            {
                G.MainForm.OnDvssModeChanged_Phase1
                    += new CMainForm.ModeChangeEvent_Phase1(OnDvssModeChanged);
            }

            if (G.CameraMgr != null)
            {
                G.CameraMgr.OnAnyCameraEnabledLiveChanged
                    += new CCameraMgr.AnyCameraEnabledLiveChangedEvent(OnAnyCameraEnabledLiveChanged);
                G.CameraMgr.OnAnyCameraEnabledSearchChanged
                    += new CCameraMgr.AnyCameraEnabledSearchChangedEvent(OnAnyCameraEnabledSearchChanged);
                G.CameraMgr.OnAnyCameraNumberChanged
                    += new CCameraMgr.AnyCameraNumberChangedEvent(OnAnyCameraNumberChanged);
            }
        }


        //-----------------------------------------------------------------------------
        // UpdateWindowLayout rejiggers everything on a DVSS mode change.
        public void OnDvssModeChanged(DvssModes NewMode)
        {

            // Live mode means we pick the new layout based on the number of Live-enabled cameras.
            // Playback mode means we pick the new layout based on the number of playback-enabled cameras.
            // In live mode, if the user selected a different layout, use it.
            // In playback mode, if the user selected a different layout, use it.
            if (NewMode == DvssModes.Search)
            {
                if (m_UserSelectedLayout_PB == ImageLayoutStyle.Undefined)
                {
                    PickBestWindowLayoutForNumberOfCameras();
                }
                else
                {
                    this.ActiveLayoutStyleEnum = m_UserSelectedLayout_PB;
                }
            }
            else
            {
                if (m_UserSelectedLayout_Live == ImageLayoutStyle.Undefined)
                {
                    PickBestWindowLayoutForNumberOfCameras();
                }
                else
                {
                    this.ActiveLayoutStyleEnum = m_UserSelectedLayout_Live;
                }
            }

            // Resetting "full view" mode could involve some window configuration
            // changes but we'll remap the windows when a new window layout is selected.
            if (m_ActiveWindowLayout.FullViewWindow != null)
            {
                m_ActiveWindowLayout.ClearFullViewMode();
            }

            // Must recompute camera-to-window assignments for either mode.
            ComputeWindowAssignmentsForActiveLayout();
            UpdateWindowState_AllWindows();
        }


        //-----------------------------------------------------------------------------
        // UpdateWindowLayout rejiggers everything on a Camera Number Change regardless
        // of mode since it might affect both Live and Playback modes.
        private void OnAnyCameraNumberChanged(object sender, CCamera.CameraEventArgs e)
        {
            // Resetting "full view" mode could involve some window configuration
            // changes but we'll remap the windows when a new window layout is selected.
            if (m_ActiveWindowLayout.FullViewWindow != null)
            {
                m_ActiveWindowLayout.ClearFullViewMode();
            }

            // Must recompute camera-to-window assignments for either mode.
            ComputeWindowAssignmentsForActiveLayout();
        }


        //-----------------------------------------------------------------------------
        // UpdateWindowLayout rejiggers everything on a Search-Mode Enable Change since
        // it might change the number of selectable layouts in Playback Mode.
        private void OnAnyCameraEnabledSearchChanged(object sender, CCamera.CameraEventArgs e)
        {
            // Resetting "full view" mode could involve some window configuration
            // changes but we'll remap the windows when a new window layout is selected.
            if (m_ActiveWindowLayout.FullViewWindow != null)
            {
                m_ActiveWindowLayout.ClearFullViewMode();
            }

            PickBestWindowLayoutForNumberOfCameras();

            // Must recompute camera-to-window assignments for either mode.
            ComputeWindowAssignmentsForActiveLayout();
        }


        //-----------------------------------------------------------------------------
        // UpdateWindowLayout rejiggers everything on a Live-Mode Enable Change since
        // it might change the number of selectable layouts in Live Mode.
        private void OnAnyCameraEnabledLiveChanged(object sender, CCamera.CameraEventArgs e)
        {

            // Resetting "full view" mode could involve some window configuration
            // changes but we'll remap the windows when a new window layout is selected.
            if (m_ActiveWindowLayout.FullViewWindow != null)
            {
                m_ActiveWindowLayout.ClearFullViewMode();
            }

            PickBestWindowLayoutForNumberOfCameras();

            // Must recompute camera-to-window assignments for either mode.
            ComputeWindowAssignmentsForActiveLayout();
        }


        //-----------------------------------------------------------------------------
        // The Window Manager needs a reference to the contrainer window because
        // it will want to place new windows into the container during layout changes.
        public void SetNormalWindowLayoutModeContainerWindow(Control container)
        {
            m_normalContainerWindow = container;
            this.ContainerWindow = m_normalContainerWindow;
        }


        //---------------------------------------------------------------------------
        // Container window can be in the normal GUI or in a separate full screen form.
        private Control ContainerWindow
        {
            get { return m_currentContainerWindow; }
            set
            {
                if (m_currentContainerWindow != value)
                {
                    if (value == null)
                        throw new ArgumentNullException("ContainerWindow");

                    // We have to let all the existing window layouts know about the change
                    m_currentContainerWindow = value;

                    m_currentContainerWindow.SuspendLayout();

                    CWindowLayout theWindowLayout;
                    for (sbyte I = 0; I < C.s8NumLayouts; I++)
                    {
                        theWindowLayout = m_WindowLayouts[(int)I];
                        if (theWindowLayout != null)
                        {
                            theWindowLayout.ContainerWindow = m_currentContainerWindow;
                        }
                    }
                    m_currentContainerWindow.ResumeLayout();

                    // Must recompute camera-to-window assignments at least once.
                    ComputeWindowAssignmentsForActiveLayout();

                    if (m_ActiveWindowLayout.FullViewWindow != null)
                    {
                        m_ActiveWindowLayout.ClearFullViewMode();
                    }
                    m_ActiveWindowLayout.ClearWindowState_AllWindows();
                    m_ActiveWindowLayout.SetSizeAndLocation_AllWindows();
                    m_ActiveWindowLayout.UpdateWindowState_AllWindows();
                }
                // else no change
            }
        }

        //---------------------------------------------------------------------------
        public CWindowLayout ActiveWindowLayout
        {
            get { return m_ActiveWindowLayout; }
        }


        //---------------------------------------------------------------------------
        public ImageLayoutStyle ActiveLayoutStyleEnum
        {
            get { return m_ActiveLayoutStyleEnum; }
            set
            {
                if ((m_ActiveLayoutStyleEnum != value) || (m_ActiveWindowLayout.FullViewWindow != null))
                {
                    m_ActiveLayoutStyleEnum = value;

                    // Fetching from the window layout list
                    CWindowLayout WindowLayoutPrevious = m_ActiveWindowLayout;
                    m_ActiveWindowLayout = m_WindowLayouts[(int)m_ActiveLayoutStyleEnum];

                    // Must recompute camera-to-window assignments for the new active layout
                    ComputeWindowAssignmentsForActiveLayout();

                    // Resetting "full view" mode could involve some window configuration
                    // changes but we'll remap the windows when a new window layout is selected.
                    if (m_ActiveWindowLayout.FullViewWindow != null)
                    {
                        m_ActiveWindowLayout.ClearFullViewMode();
                    }
                    m_ActiveWindowLayout.ClearWindowState_AllWindows();
                    m_ActiveWindowLayout.SetSizeAndLocation_AllWindows();
                    m_ActiveWindowLayout.UpdateWindowState_AllWindows();

                    if ((WindowLayoutPrevious != null) 
                        && (WindowLayoutPrevious != m_ActiveWindowLayout))
                    {
                        WindowLayoutPrevious.HideAllWindows();
                    }
                    G.MainForm.Buttons_LayoutSelect_UpdateGui();
                }
            }
        }


        //-----------------------------------------------------------------------------
        public WindowLayoutMode ActiveWindowLayoutMode
        {
            get { return m_activeWindowLayoutMode; }
            set
            {
                if (value != m_activeWindowLayoutMode)
                {
                    m_activeWindowLayoutMode = value;
                    switch (value)
                    {
                        case WindowLayoutMode.FullScreen:

                            // If there's already a full screen window container then close it.
                            // The system can't generate a new form with the same identifier until
                            // the other form has completely closed.
                            if (m_fullScreenContainer != null)
                            {
                                m_fullScreenContainer.Close();
                            }

                            Form theMainForm = G.MainForm;
                            m_fullScreenContainer = new VideoWindowContainerForm(theMainForm);

                            // locate it on the same screen/monitor as the main form
                            Screen theTargetScreen = Screen.FromControl(theMainForm);
                            m_fullScreenContainer.Bounds = theTargetScreen.Bounds;

                            theMainForm.Hide();

                            // Modify existing image windows in place by changing what their 
                            // container is, assumes that the new form will make its regions
                            // sized correctly relative to postion on monitor.
                            this.ContainerWindow = m_fullScreenContainer;

                            // The main form is the owner of the full screen form.
                            m_fullScreenContainer.Show(theMainForm);

                            m_fullScreenContainer.FormClosed +=
                                new FormClosedEventHandler(FullScreenContainer_FormClosed);

                            break;

                        case WindowLayoutMode.Normal:
                            this.ContainerWindow = m_normalContainerWindow;

                            // If there's already a full screen window container then close it.
                            // The system can't generate a new form with the same identifier until
                            // the other form has completely closed.
                            if (m_fullScreenContainer != null)
                            {
                                m_fullScreenContainer.Close();
                            }
                            break;
                    }
                }
                // else do nothing
            }
        }


        //---------------------------------------------------------------------------
        public bool IsVideoWindowAreaVisible
        {
            get
            {
                if ((m_currentContainerWindow != null) && (m_currentContainerWindow.Visible == true))
                {
                    Form ContainerForm = m_currentContainerWindow.TopLevelControl as Form;
                    return (ContainerForm == null
                            || (ContainerForm.WindowState != FormWindowState.Minimized));
                }

                return false;
            }
        }


        //---------------------------------------------------------------------------
        public sbyte s8NumWindows
        {
            get { return m_ActiveWindowLayout.s8NumWindows; }
        }


        //---------------------------------------------------------------------------
        // When the full screen form closes, go back to the normal layout mode.
        private void FullScreenContainer_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form closedForm = sender as Form;
            if (closedForm != null)
            {
                closedForm.FormClosed -= new FormClosedEventHandler(FullScreenContainer_FormClosed);
            }
            m_fullScreenContainer = null;
            this.ActiveWindowLayoutMode = WindowLayoutMode.Normal;
        }



        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        // These are objects whose purpose is to contain the GDI output for a
        // CCamera object in that window.  The current implementation produces one
        // form/window for each monitor image and the images are never resized.

        public class VideoWindowContainerForm : Form
        {
            // Use only for WM_KEYDOWN (everything else needs to be checked to see if
            // it properly responds to the "absolute coordinate system" of the screen,
            // rather than the relative coordinate system of the form.
            protected const int WM_KEYDOWN = 0x0100;
            protected Form m_mainForm = null;
            #region Windows Form Designer generated code

            private System.ComponentModel.IContainer components = null;

            public VideoWindowContainerForm()
            {
                // Required for Windows Form Designer support
                InitializeComponent();
            }

            public VideoWindowContainerForm(Form mainForm)
            {
                // Required for Windows Form Designer support
                InitializeComponent();

                m_mainForm = mainForm;
                this.Icon = m_mainForm.Icon;
            }


            protected override bool ProcessKeyPreview(ref Message m)
            {
                if (m.Msg == WM_KEYDOWN)
                {
                    Keys TheKeyValue = (Keys)(((int)m.WParam) & 0xFFFF);
                    switch (TheKeyValue)
                    {
                        // enter
                        case Keys.Enter:
                        // esc
                        case Keys.Escape:
                        // spacebar
                        case Keys.Space:
                        // f11
                        case Keys.F11:

                            this.Close();
                            return true;
                    }
                }
                return base.ProcessKeyPreview(ref m);
            }

            private void VideoWindowContainerForm_KeyDown(object sender, KeyEventArgs e)
            {
                switch (e.KeyCode)
                {
                    // enter
                    case Keys.Enter:
                    // esc
                    case Keys.Escape:
                    // spacebar
                    case Keys.Space:
                    // f11
                    case Keys.F11:

                        this.Close();
                        break;
                }

            }

            protected override void OnFormClosed(FormClosedEventArgs e)
            {
                // Keeping in the same tradition, should be no need to process
                // the event since the base form class does all of the work.
                base.OnFormClosed(e);

                // When we close this form we should show the main form
                // because showing the main form is what the user expects.
                if (m_mainForm != null)
                {
                    if (m_mainForm.Visible)
                    {
                        m_mainForm.BringToFront();
                        m_mainForm.Activate();
                    }
                    else
                    {
                        m_mainForm.Show();
                    }

                    // Setting to null should keep double-closes from occuring.
                    m_mainForm = null;
                }
            }

            /// <summary>
            /// Clean up any resources being used.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }

            #region Windows Form Designer generated code
            /// <summary>
            /// Required method for Designer support - do not modify
            /// the contents of this method with the code editor.
            /// </summary>
            private void InitializeComponent()
            {
                this.SuspendLayout();
                // 
                // VideoWindowContainerForm
                // 
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
                this.BackColor = System.Drawing.Color.Black;
                this.ClientSize = new System.Drawing.Size(640, 480);
                this.ControlBox = false;
                this.ForeColor = System.Drawing.Color.White;
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "VideoWindowContainerForm";
                this.ShowInTaskbar = false;
                this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
                this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
                this.Text = SyriRen.Evrotec.Properties.Resources.SyriRenCommandCenter;
                this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.VideoWindowContainerForm_KeyDown);

                this.ResumeLayout(false);

            }
            #endregion
            #endregion
        }


        //---------------------------------------------------------------------------
        private enum PersSubObj
        {
            SelectedLayoutStyle
        }


        //---------------------------------------------------------------------------
        // User asked for a new window type in the Layout Selection
        public void SetUserSelectedLayout(ImageLayoutStyle style, DvssModes mode)
        {
            if (mode == DvssModes.Search)
            {
                m_UserSelectedLayout_PB = style;
            }
            else
            {
                m_UserSelectedLayout_Live = style;
            }
        }

        //---------------------------------------------------------------------------
        // Determine the best layout to switch to.  NOTE that this function needs to be
        // called every time the camera number changes, secondary camera changes,
        // live setting along with live/playback mode.
        public void PickBestWindowLayoutForNumberOfCameras()
        {
            byte CDesiredCameraCount = 0;
            if (G.MainForm.DvssMode == DvssModes.Live)
            {
                CDesiredCameraCount = G.CameraMgr.u8NumActiveCameras_Live;
            }
            else
            {
                CDesiredCameraCount = G.CameraMgr.u8NumActiveCameras_Playback;
            }

            // Potentially switch to a bigger window mode to display more cams
            if (m_ActiveWindowLayout.s8NumWindows < CDesiredCameraCount)
            {
                if (CDesiredCameraCount <= 1)
                {
                    this.ActiveLayoutStyleEnum
                        = ImageLayoutStyle.OneImage;
                }
                else if (CDesiredCameraCount <= 4)
                {
                    this.ActiveLayoutStyleEnum
                        = ImageLayoutStyle.FourImages;
                }
                else if (CDesiredCameraCount <= 6)
                {
                    this.ActiveLayoutStyleEnum
                        = ImageLayoutStyle.SixImages;
                }
                else
                {
                    this.ActiveLayoutStyleEnum
                        = ImageLayoutStyle.NineImages;
                }
            }
        }


        //---------------------------------------------------------------------------
        // If the window index in question isn't bring used, then we'll return a null value.
        public CCamera WinIndex2Camera(sbyte s8WinIndex)
        {
            CImageWindow TheCImageWindow = WindowIndex2Window(s8WinIndex);
            if (TheCImageWindow != null)
            {
                return TheCImageWindow.MyCamera;
            }
            return null;
        }

        //---------------------------------------------------------------------------
        //Updates the state of all windows in the active layout
        public void UpdateWindowState_AllWindows()
        {
            m_ActiveWindowLayout.UpdateWindowState_AllWindows();
        }


        //---------------------------------------------------------------------------
        public void SaveState(System.IO.StreamWriter sw)
        {
            string s;

            // Save which layout the user selects
            byte SelectedLayoutStyle = (byte)m_ActiveLayoutStyleEnum;
            if (SelectedLayoutStyle > 2)    // Ticket 11119 ...
                SelectedLayoutStyle = 0;    // ... don't save window mode as nine windows

            s = string.Format(CultureInfo.InvariantCulture,
                                "{0}:{1}:{2}:{3}"
                                , m_PersObj
                                , 1
                                , PersSubObj.SelectedLayoutStyle
                                , SelectedLayoutStyle);

            sw.WriteLine(s);
            sw.WriteLine("/");

            if (C.s8NumLayouts < 1)
                return;
            m_WindowLayouts[0].SaveState(sw);
            sw.WriteLine("/");

            if (C.s8NumLayouts < 2)
                return;
            m_WindowLayouts[1].SaveState(sw);
            sw.WriteLine("/");

            if (C.s8NumLayouts < 3)
                return;
            m_WindowLayouts[2].SaveState(sw);
            sw.WriteLine("/");

            if (C.s8NumLayouts < 4)
                return;
            m_WindowLayouts[3].SaveState(sw);
            sw.WriteLine("/");
        }

        //---------------------------------------------------------------------------
        public void RestoreState(System.IO.StreamReader sr)
        {
            string sObjName, sObjLevel, sObjSubLevel, sRest;

            // Read in which layout the user selected (one, four or six windows)
            byte SelectedLayoutStyle = 0;

            //Shown previously in save function
            if (CPers.GetParamsFromNextLine(sr,
                                            out sObjName,
                                            out sObjLevel,
                                            out sObjSubLevel, 
                                            out sRest))
            {
                try
                {
                    SelectedLayoutStyle
                        = Convert.ToByte(sRest, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                }
            }

            if (C.s8NumLayouts > 0)
                m_WindowLayouts[0].RestoreState(sr);
            if (C.s8NumLayouts > 1)
                m_WindowLayouts[1].RestoreState(sr);
            if (C.s8NumLayouts > 2)
                m_WindowLayouts[2].RestoreState(sr);
            if (C.s8NumLayouts > 3)
                m_WindowLayouts[3].RestoreState(sr);

            if (SelectedLayoutStyle <= 2)   // Covers bugs when we don't save correctly, previously
                this.ActiveLayoutStyleEnum = (ImageLayoutStyle)SelectedLayoutStyle;
            else
            { // #29125 should always come up with one window when started
                this.ActiveLayoutStyleEnum = ImageLayoutStyle.OneImage;
            }
        }


        //-----------------------------------------------------------------------------
        // If the window index in question isn't bring used, then we'll return a null value.
        public CImageWindow WindowIndex2Window(sbyte s8WinIndex)
        {
            return this.ActiveWindowLayout.WindowIndex2Window(s8WinIndex);
        }


        //---------------------------------------------------------------------------
        // Camera2Window returns a window index which is different because the UI needs it this way.
        public sbyte Camera2WindowIndex(CCamera aCamera)
        {
            for (sbyte s8Index = 0; s8Index < m_ActiveWindowLayout.s8NumWindows; s8Index++)
            {
                CImageWindow imageWindow
                    = this.ActiveWindowLayout.WindowIndex2Window(s8Index);
                if (imageWindow != null && imageWindow.MyCamera == aCamera)
                {
                    return s8Index;
                }
            }
            return -1;
        }

        public CImageWindow Camera2Window(CCamera aCamera)
        {
            CImageWindow theWindow = null;
            for(sbyte Index = 0; Index < m_ActiveWindowLayout.s8NumWindows; Index++)
            {
                theWindow = m_ActiveWindowLayout.WindowIndex2Window(Index);
                if (theWindow != null && theWindow.MyCamera == aCamera)
                {
                    return theWindow;
                }
            }
            return null;
        }



        //---------------------------------------------------------------------------
        // GetWindowSize returns the size of window
        public System.Drawing.Size GetWindowSize(sbyte s8WinIndex)
        {
            if (s8WinIndex < m_ActiveWindowLayout.s8NumWindows)
            {
                return m_ActiveWindowLayout.WindowIndex2Window(s8WinIndex).WindowSize;
            }
            return new System.Drawing.Size(0,0);           
        }


        //---------------------------------------------------------------------------
        // Gives back first window without a camera; typically used when a camera
        // is brought online (enabled) and given a spot in the layout
        public sbyte GetAvailableWindowIndex()
        {
            CImageWindow currImageWindow = null;
            for (sbyte Index = 0; Index < m_ActiveWindowLayout.s8NumWindows; Index++)
            {
                currImageWindow = m_ActiveWindowLayout.WindowIndex2Window(Index);
                if (currImageWindow != null && currImageWindow.MyCamera == null)
                {
                    return Index;
                }
            }
            return -1;
        }


        //---------------------------------------------------------------------------
        // Called by the main timer to update the cameras and windows
        public void Timer_Update(DateTime dtNow, byte u8TicksThisMinute)
        {
            if (m_ActiveWindowLayout == null)
            {
                return;
            }

            sbyte WinIndex;
            sbyte NumWinToUpdate = m_ActiveWindowLayout.s8NumWindows;
            for (WinIndex = 0; WinIndex < NumWinToUpdate; WinIndex++)
            {
                ActiveWindowLayout.WindowIndex2Window(WinIndex).Timer_Update(dtNow, u8TicksThisMinute);
            }
        }

        // ***********************************************************************
        //
        public void SetLiveViewInAllWindows()
        {
            // Update all of the cameras and their windows
            G.WindowMgr.UpdateWindowState_AllWindows();

            // Set all windows to live mode.  This sets all of the cameras to be played live.
            {
                for (sbyte WinIndex = 0; WinIndex < G.WindowMgr.s8NumWindows; WinIndex++)
                {
                    CImageWindow imageWindow = G.WindowMgr.WindowIndex2Window(WinIndex);
                    if (imageWindow != null)
                    {
                        CCamera camera = imageWindow.MyCamera;
                        if (camera != null)
                        {
                            // Ticket #32399
                            SyriRen.Evrotec.Interop.GraphState theCamPlaybackGraphState
                                = Interop.CDxCam.GetGraphState(
                                camera.s8Index,
                                SyriRen.Evrotec.Interop.GraphID.Playback);
                            if (theCamPlaybackGraphState !=
                                Interop.GraphState.GS_Init)
                            {
                                // Ticket #32399.
                                camera.ReleaseAndInit_PB();
                            }
                        }
                        imageWindow.UpdateWindowState();
                    }
                }
            }
        }

        // ***********************************************************************
        //
        // ***********************************************************************
        // THE MAIN CAMERA - WINDOW RESPONSIBLE ASSIGNMENT FUNCTION
        public void ComputeWindowAssignmentsForActiveLayout()
        {
            // Local short form pointers, read at each pass below.
            CWindowLayout WindowLayout;
            DvssModes TheCurrentDvssMode;

            CCamera TheCamera = null;
            CImageWindow TheImageWindow = null;
            int iAssignmentCounter = 0;

            // When called from a Show() event the mutual exclusion section could be
            // executed more than once by the same thread.

            m_NeedToComputeNewWindowAssignments = true;
            if (System.Threading.Monitor.TryEnter(m_lock_ComputeWindowAssigments))
            {
                try
                {
                    // Eliminate redundant calls in single thread (or dispatch)
                    while (m_NeedToComputeNewWindowAssignments)
                    {
                        m_NeedToComputeNewWindowAssignments = false;
                        // a pass made for another call sees the layout and mode that call would have seen
                        WindowLayout = G.WindowMgr.ActiveWindowLayout;
                        TheCurrentDvssMode = G.MainForm.DvssMode;

                        if (WindowLayout != null)
                        {
                            // Each window needs to be unassigned if it had a camera.
                            sbyte WindowIndex;
                            for (WindowIndex = 0; WindowIndex < WindowLayout.s8NumWindows;
                                WindowIndex++)
                            {
                                TheImageWindow = WindowLayout.WindowIndex2Window(WindowIndex);
                                if (TheImageWindow != null)
                                {
                                    if (TheImageWindow.MyCamera != null)
                                    {
                                        TheCamera = TheImageWindow.MyCamera;
                                        if (TheCamera != null)
                                        {
                                            TheCamera.MyWindow = null;
                                        }
                                        TheImageWindow.MyCamera = null;
                                    }
                                }
                            }

                        // Try to give a window to each enabled camera for viewing.
                            WindowIndex = 0;
                            iAssignmentCounter = 0;
                        for (sbyte CameraNumber = 1; CameraNumber <= C.s8MaxSyriRenCams;
                            CameraNumber++)
                        {
                            TheCamera = G.CameraMgr.CameraNumber2Camera(CameraNumber);
                            if (TheCamera != null)
                            {
                                if (TheCurrentDvssMode == DvssModes.Live)
                                {
                                        if ((TheCamera.bEnabled_Live == true)
                                            && (TheCamera.UPnPState
                                                == CCamera._UPnPState.DetectedAndReady))
                                        {
                                            TheImageWindow = WindowIndex2Window(WindowIndex++);
                                            if (TheImageWindow != null)
                                            {
                                                TheImageWindow.MyCamera = TheCamera;
                                            }
                                            TheCamera.MyWindow = TheImageWindow;
                                            iAssignmentCounter++;
                                            if (WindowIndex >= WindowLayout.s8NumWindows)
                                            break;
                                    }
                                }
                                else    // Playback
                                {
                                    if (TheCamera.bEnabledAndNotCorrupt_Playback == true)
                                    {
                                            TheImageWindow = WindowIndex2Window(WindowIndex++);
                                            if (TheImageWindow != null)
                                            {
                                                TheImageWindow.MyCamera = TheCamera;
                                            }
                                            TheCamera.MyWindow = TheImageWindow;
                                            iAssignmentCounter++;
                                            if (WindowIndex >= WindowLayout.s8NumWindows)
                                        break;
                                }
                            }
                        }
                    }
                    }
                    }

                    G.MsgToEventLog(
                        string.Format(CultureInfo.InvariantCulture,
                        "ComputeWindowAssignmentsForActiveLayout exiting, {0} assignments",
                        iAssignmentCounter),
                        false);

                    G.WindowMgr.UpdateWindowState_AllWindows();
                }
                catch (Exception exc)
                {
                    G.MsgToEventLog(
                        string.Format(CultureInfo.InvariantCulture,
                        "Unexpected exception in ComputeWindowAssignmentsForActiveLayout, {0}",
                        exc),
                        true);
                }

                finally
                {
                    // Always called when lock is held.
                    System.Threading.Monitor.Exit(m_lock_ComputeWindowAssigments);
                }
                // a call that found the lock held after the last pass above is made now
                if (m_NeedToComputeNewWindowAssignments) ComputeWindowAssignmentsForActiveLayout();
            }
        }

    }
}

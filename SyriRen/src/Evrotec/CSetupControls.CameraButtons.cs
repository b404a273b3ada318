/*
 * Draws and handles the six camera buttons and fills the camera tab of the setup form. Each
 * button's Tag holds a camera number that the paint, click, right-click and tooltip code convert
 * and pass to G.CameraMgr.CameraNumber2Camera, so a button shows whichever camera holds that
 * number when it is drawn. A click that changes cameras first calls
 * PromptToSaveChangesForCurrentPage, then sets SelectedCamera.
 * UpdateValues_SelectedCamera_TabPage_Camera fills the tab in three states: no camera, undetected
 * camera and detected camera. Brightness and contrast are 0-to-255 CSliderControl instances whose
 * values go to the selected camera on mouse-up.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using Syriren.Core;
using Syriren.Core.Attributes;
using SyriRen.Evrotec.Properties;
using System.Xml.Schema;

namespace SyriRen.Evrotec
{
//* ***************************************************************************
public partial class CSetupControls: Form
{
    //* ************************************************************
    //* void SetupControlsInit_CamButtons ()
    //* ************************************************************
    private void SetupControlsInit_CamButtons ()
    {
    }

    //* ************************************************************
    //* m_Button_Camera_Paint (...)
    //* ************************************************************
    private void m_Button_Camera_Paint (object sender, PaintEventArgs e)
    {
        //* ----------------------------------------------------
        var     gra = e.Graphics;
        // One brush is made per paint, picked by camera state, and disposed at the end along with
        // the string format.
        Brush   br;
        //* ----------------------------------------------------
        Control     ctrl     = (Control)sender;
        // The Tag must convert to an sbyte camera number. CameraNumber2Camera may return null,
        // which is drawn as an unassigned camera.
        sbyte       s8SCamNum= Convert.ToSByte (ctrl.Tag, CultureInfo.InvariantCulture);
        CCamera     Camera   = G.CameraMgr.CameraNumber2Camera (s8SCamNum);
        //* ----------------------------------------------------
        var     rctb         = new Rectangle (0, 0, ctrl.Width, ctrl.Height);
        // Only the selected state moves the number text 2 px lower.
        bool    bSelected    = false;
        //* ----------------------------------------------------
        if (Camera == null)
            {
            //  This camera has not been assigned yet.
            //
            gra.DrawImage (MyBitmaps.Button_Camera_NotSelected, rctb);
            // Unassigned numbers get light-gray text.
            br = new SolidBrush (Color.LightGray);
            }
        else if (Camera == m_SelectedCamera)
            {
            //  This camera has been selected to be configured
            //
            bSelected = true;
            gra.DrawImage (MyBitmaps.Button_Camera_Selected, rctb);
            br = new SolidBrush (Color.Black);
            }
        else if (Camera.bIsDetected_UPnP)
            {
            //  This camera has been detected
            //
            gra.DrawImage (MyBitmaps.Button_Camera_NotSelected, rctb);
            // Detected and undetected cameras paint the same way here; only
            // CamButton_UpdateToolTip tells them apart.
            br = new SolidBrush (Color.White);
            }
        else
            {
            //  This camera has NOT been detected
            //
            gra.DrawImage (MyBitmaps.Button_Camera_NotSelected, rctb);
            br = new SolidBrush (Color.White);
            }

        // LineLimit draws only whole lines that fit, the text is centred both ways, and
        // EllipsisCharacter cuts an overlong name with an ellipsis.
        var stf = new StringFormat (StringFormatFlags.LineLimit);
        stf.Alignment       = StringAlignment.Center;
        stf.LineAlignment   = StringAlignment.Center;
        stf.Trimming        = StringTrimming.EllipsisCharacter;

        Rectangle rcctrl = ctrl.ClientRectangle;
        int s32Width     = rcctrl.Width;
        int s32HalfOfWidth = s32Width / 2;

        //  Display the camera number
        //
        string strCamNum = string.Format (CultureInfo.CurrentCulture, Resources.LongCameraNameFromCameraNumber, s8SCamNum);
        // With centred alignment, the point overload centres the text on (x, y). For a measured
        // height of 14, y = 5 + 7 = 12, so the text's top sits at 5, or at 7 when selected.
        SizeF szfCamNum  = gra.MeasureString (strCamNum, Font);
        float s32X = s32HalfOfWidth;
        float s32Y = 5 + szfCamNum.Height / 2;
        if (bSelected)
            s32Y += 2;
        gra.DrawString (strCamNum, Font, br, s32X, s32Y, stf);

        //  Draw line
        //
        s32Y += 2 + szfCamNum.Height / 2;

        // y has moved to the number's bottom plus 2 (12 + 2 + 7 = 21 in that example). There a 40
        // by 1 rule is filled from 20 px left of centre to 20 px right of it.
        gra.FillRectangle(   br, s32X-20, s32Y, 40, 1);

        //  Display the camera's assigned name
        //
        string strName = null;
        // Unassigned numbers show the not-applicable text in place of a name.
        if (Camera != null)
            strName = Camera.strAssignedName;
        else
            strName = Resources.CameraNetworkIinfoForm_NA_NotApplicable;

        SizeF szfName = gra.MeasureString (strName, Font);
        // The name box starts 5 px below the rule, leaves 3 px at each side and is two measured
        // lines tall, so with LineLimit a long name takes at most two lines. A 100 px button gives
        // a 94 px wide box.
        s32Y += 5;
        int s32Margin = 3;
        RectangleF rc = new RectangleF (s32Margin, s32Y, s32Width - 2 * s32Margin, szfName.Height*2);
        gra.DrawString (strName, Font, br, rc, stf);

        br.Dispose ();
        stf.Dispose ();
    } //  End of m_Button_Camera_Paint (...)
    //* ************************************************************
    //* m_Button_Camera_Click (...)
    //* ************************************************************
    private void m_Button_Camera_Click (object sender, EventArgs e)
    {
        //* ----------------------------------------------------
        Control     ctrl        = (Control)sender;
        sbyte       s8CamNum    = Convert.ToSByte (ctrl.Tag, CultureInfo.InvariantCulture);
        CCamera     Camera      = G.CameraMgr.CameraNumber2Camera (s8CamNum);
        //* ----------------------------------------------------
        if (Camera == null)
            return;

        // A click on the already selected camera, or on a number no camera holds (which returned
        // above), changes nothing.
        if (Camera != SelectedCamera)
            {
            // The selection changes only when PromptToSaveChangesForCurrentPage returns true for
            // the apply-before-switching prompt.
            bool bReady = PromptToSaveChangesForCurrentPage (true, Resources.SetupControls_ApplyChangesBeforeSelectingADifferentCamera);
            if (bReady)
                {
                // The equality test needs Ctrl alone, so Ctrl+Shift does not show the
                // bandwidth-test button. The button's label names the clicked camera, which
                // becomes the SelectedCamera below; DoBandwidthTest works on m_SelectedCamera.
                if (ModifierKeys == Keys.Control)
                    {
                    m_Button_TomsButton.Text = string.Format (CultureInfo.InvariantCulture, "Perform BW Test on Cam {0}", Camera.s8CameraNumber);
                    m_Button_TomsButton.Show ();
                    }
                else
                    {
                    m_Button_TomsButton.Hide ();
                    }
                // The clicked button takes focus before the new camera is assigned through the
                // SelectedCamera property.
                ctrl.Focus ();
                SelectedCamera = Camera;
                }
            }
    } //  End of m_Button_Camera_Click (...)
    //* ************************************************************
    //* void CamButtons_InvalidateAll ()
    //* ************************************************************
    public void CamButtons_InvalidateAll ()
    {
        // Repaints all six buttons through m_Button_Camera_Paint; the set is fixed at six, as in
        // CamButton_GetButton.
        m_Button_Camera1.Invalidate ();
        m_Button_Camera2.Invalidate ();
        m_Button_Camera3.Invalidate ();
        m_Button_Camera4.Invalidate ();
        m_Button_Camera5.Invalidate ();
        m_Button_Camera6.Invalidate ();
    } //  End of CamButtons_InvalidateAll ()
    //* ************************************************************
    //* private Control CamButton_GetButton (CCamera aCamera)
    //* ************************************************************
    private Control CamButton_GetButton (CCamera aCamera)
    {
        // A null camera gives null, as does any number outside 1 to 6 in the overload below.
        if (aCamera != null)
            return CamButton_GetButton (aCamera.s8CameraNumber);

        return null;
    } //  End of CamButton_GetButton (CCamera aCamera)
    //* ************************************************************
    //* private Control CamButton_GetButton (sbyte s8CamNum)
    //* ************************************************************
    private Control CamButton_GetButton (sbyte s8CamNum)
    {
        //* ----------------------------------------------------
        Control ctrl = null;
        //* ----------------------------------------------------
        switch (s8CamNum)
            {
        // Numbers 1 to 6 map to the six buttons; any other number, such as 0 or 7, leaves ctrl
        // null.
        case 1: ctrl = m_Button_Camera1;    break;
        case 2: ctrl = m_Button_Camera2;    break;
        case 3: ctrl = m_Button_Camera3;    break;
        case 4: ctrl = m_Button_Camera4;    break;
        case 5: ctrl = m_Button_Camera5;    break;
        case 6: ctrl = m_Button_Camera6;    break;
            }
        return ctrl;
    } //  End of CamButton_GetButton (sbyte s8CamNum)
    //* ************************************************************
    //* CamButtons_UpdateAllTooltips ()
    //* ************************************************************
    private void CamButtons_UpdateAllTooltips ()
    {
        // Covers numbers 1 through C.s8MaxSyriRenCams inclusive, whether or not a camera holds
        // them.
        for (sbyte s8CamNum = 1; s8CamNum <= C.s8MaxSyriRenCams; s8CamNum++)
            {
            CamButton_UpdateToolTip (s8CamNum);
            }

    } //  End of CamButtons_UpdateAllTooltips ()
    //* ************************************************************
    //* void CamButton_Invalidate (CCamera aCamera)
    //* ************************************************************
    private void CamButton_Invalidate (CCamera aCamera)
    {
        //* ----------------------------------------------------
        Control ctrl;
        //* ----------------------------------------------------
        ctrl = CamButton_GetButton (aCamera);
        // Nothing is invalidated for a null camera or for a number without a button.
        if (ctrl != null)
            ctrl.Invalidate ();
    } //  End of CamButton_Invalidate (CCamera aCamera)
    //* ************************************************************
    //* public void CamButton_UpdateToolTip (CCamera aCamera)
    //* ************************************************************
    public void CamButton_UpdateToolTip (CCamera aCamera)
    {
        // Off the UI thread, BeginInvoke queues this same call with the camera on the form's
        // thread and returns at once. The tooltip therefore changes later, not before this call
        // returns.
        if (InvokeRequired)
            {
            Object[] aobj = new Object [] { aCamera };
            BeginInvoke (new Delegate_CamButton_UpdateToolTip_1 (CamButton_UpdateToolTip), aobj);
            return;
            }
        //* ----------------------------------------------------
        string          str;
        //* ----------------------------------------------------
        str  = "";
        //* ----------------------------------------------------
        if (aCamera != null)
            {
            // Only a camera whose number has a button gets a tooltip. The text depends on whether
            // the camera is selected and whether UPnP has detected it, giving four cases in all.
            Control ctrl = CamButton_GetButton (aCamera);
            if (ctrl != null)
                {
                //* ------------------------------------
                string  strName;
                //* ------------------------------------
                strName = aCamera.strAssignedName;
                if (aCamera == m_SelectedCamera)
                {
                        if (!aCamera.bIsDetected_UPnP)
                            str = Resources.SetupControls_Tooltip_CurrentlySelected_NotDetected;
                        else
                            str = Resources.SetupControls_Tooltip_CurrentlySelected_Detected;
                    }
                    else
                    {
                        if (!aCamera.bIsDetected_UPnP)
                            str = Resources.SetupControls_Tooltip_SelectCamera_NotDetected;
                        else
                            str = Resources.SetupControls_Tooltip_SelectCamera_Detected;
                    }
                    m_ToolTip.SetToolTip (ctrl, str);
                }
            }
    } //  End of CamButton_UpdateToolTip (CCamera aCamera)
    //* ************************************************************
    //* void CamButton_UpdateToolTip (sbyte s8CamNum)
    //* ************************************************************
    public void CamButton_UpdateToolTip (sbyte s8CamNum)
    {
        // This uses the same marshaling as the camera overload, with the number boxed in the
        // argument array.
        if (InvokeRequired)
            {
            Object[] aobj = new Object [] { s8CamNum };
            BeginInvoke (new Delegate_CamButton_UpdateToolTip_2 (CamButton_UpdateToolTip), aobj);
            return;
            }
        //* ----------------------------------------------------
        CCamera     aCamera;
        //* ----------------------------------------------------
        aCamera = G.CameraMgr.CameraNumber2Camera (s8CamNum);
        // A number held by a camera goes to the camera overload, which picks among the four
        // selected/detected texts.
        if (aCamera != null)
            {
            CamButton_UpdateToolTip (aCamera);
            return;
            }
        //* ----------------------------------------------------
        Control     ctrl;
        //* ----------------------------------------------------
        ctrl = CamButton_GetButton (s8CamNum);
        // An unused number with a button gets the unused text formatted with that number. Only a
        // number with neither camera nor button reaches the log entry below.
        if (ctrl != null)
            {
            m_ToolTip.SetToolTip (ctrl, string.Format (CultureInfo.CurrentCulture, Resources.SetupControls_Tooltip_Camera_0_Unused, s8CamNum));
            return;
            }
        //* ----------------------------------------------------
        G.MsgToEventLog (string.Format (CultureInfo.InvariantCulture, "Tooltip not assigned, null CamButton for camera number {0}", s8CamNum), true);
    } //  End of CamButton_UpdateToolTip (sbyte s8CamNum)
    //* ************************************************************
    //* m_Button_Camera_MouseDown (...)
    //* ************************************************************
    private void m_Button_Camera_MouseDown (object sender, MouseEventArgs e)
    {
        // Only the right button opens a menu: a CRightClickMenu for the Tag's camera number is
        // shown at the click point. e.X and e.Y are in the button's own coordinates, which is what
        // Show(ctrl, pt) takes, so the menu opens at the pointer. Nothing is shown while the form
        // is hidden.
        if (e.Button == MouseButtons.Right)
            {
            var pt      = new Point (e.X, e.Y);
            Control ctrl= (Control)sender;
            int s32CamNum = Convert.ToInt32 (ctrl.Tag, CultureInfo.InvariantCulture);
            CRightClickMenu rcm = new CRightClickMenu (s32CamNum);
            var rcmenu  = rcm.RCMenu;

            if (Visible)
                rcmenu.Show (ctrl, pt);
            }
    } //  End of m_Button_Camera_MouseDown (...)

    //* ---------------------------------------------------------------------------
    //*  Setup Controls - Camera Sliders
    //* ---------------------------------------------------------------------------
    //* ************************************************************
    //* void SetupControlsInit_CameraSliders ()
    //* ************************************************************
    public void SetupControlsInit_CameraSliders ()
    {
        // The gray and blue slider bitmaps are kept as copies in fields. Each slider panel passes
        // its own fresh copy of the blue bitmap to CBitmapRegion.CreateControlRegion.
        m_Bitmap_CamAdjSlider_Gray = new Bitmap (MyBitmaps.Ball_MotDetSlider_Gray);
        m_Bitmap_CamAdjSlider_Blue = new Bitmap (MyBitmaps.Ball_CamAdjSlider_Blue);
        CBitmapRegion.CreateControlRegion (m_Panel_BrightnessSlider, new Bitmap (MyBitmaps.Ball_CamAdjSlider_Blue), null);
        CBitmapRegion.CreateControlRegion (m_Panel_ContrastSlider, new Bitmap (MyBitmaps.Ball_CamAdjSlider_Blue), null);

        //  Definitions required to use CSliderControl
        //
        m_s32SliderPos_CamTab_XMin  = m_Panel_BrightnessSliderBackground.Location.X;
        // The knob's left edge can travel from the background's left X to that X plus the
        // background width minus the knob width, which keeps the knob inside. For a background at
        // X 100, 200 wide, and a 20 px knob, the range is 100 to 280. Contrast uses the same
        // range, taken from the brightness controls.
        m_s32SliderPos_CamTab_XMax  = m_s32SliderPos_CamTab_XMin + m_Panel_BrightnessSliderBackground.Width - m_Panel_BrightnessSlider.Width;
        // Both knobs are moved 2 px down from their designer positions.
        m_Panel_BrightnessSlider.Location = new Point (
            m_Panel_BrightnessSlider.Location.X,
            m_Panel_BrightnessSlider.Location.Y + 2);
        m_Panel_ContrastSlider.Location = new Point (
            m_Panel_ContrastSlider.Location.X,
            m_Panel_ContrastSlider.Location.Y + 2);

        // Each CSliderControl ties a knob panel and its text box to the pixel range above and to
        // the value range 0 to 255.
        m_Slider_Brightness = new CSliderControl (m_Panel_BrightnessSlider, m_Text_Brightness, 
                m_s32SliderPos_CamTab_XMin, m_s32SliderPos_CamTab_XMax, 0, 255);
        m_Slider_Contrast   = new CSliderControl (m_Panel_ContrastSlider, m_Text_Contrast, 
                m_s32SliderPos_CamTab_XMin, m_s32SliderPos_CamTab_XMax, 0, 255);

        //  Hook up the MouseUp event and call CSliderControl.Panel_Slider_MouseMove to process the event.
        //
        m_Panel_BrightnessSlider.MouseUp += new MouseEventHandler (m_Panel_BrightnessSlider_MouseUp);
        // Move and down events go straight to the slider objects. Mouse-up goes through the form's
        // handlers, which also write the value to the selected camera.
        m_Panel_BrightnessSlider.MouseMove += new MouseEventHandler (m_Slider_Brightness.m_Panel_Slider_MouseMove);
        m_Panel_BrightnessSlider.MouseDown += new MouseEventHandler (m_Slider_Brightness.m_Panel_Slider_MouseDown);
        m_Panel_ContrastSlider.MouseUp += new MouseEventHandler (m_Panel_ContrastSlider_MouseUp);
        m_Panel_ContrastSlider.MouseMove += new MouseEventHandler (m_Slider_Contrast.m_Panel_Slider_MouseMove);
        m_Panel_ContrastSlider.MouseDown += new MouseEventHandler (m_Slider_Contrast.m_Panel_Slider_MouseDown);

    } //  End of SetupControlsInit_CameraSliders ()
    //* ************************************************************
    //* void UpdateAutoBrightnessSlider ()
    //* ************************************************************
    public void UpdateAutoBrightnessSlider ()
    {
        //* ----------------------------------------------------
        if (m_SelectedCamera == null)
            return;
        //* ----------------------------------------------------
        ushort u16Brightness = m_SelectedCamera.u16CameraBrightness;
        // The text shows the camera's raw value, but the slider gets it clamped to 255: a value of
        // 300 shows as 300 with the knob at the end.
        m_Text_Brightness.Text = u16Brightness.ToString (CultureInfo.CurrentCulture);

        if (u16Brightness > 255)
            u16Brightness = 255;

        // SetSliderValue_Brightness also clears the slider's Modified flag.
        SetSliderValue_Brightness (u16Brightness);
        m_Text_Brightness.Invalidate ();
    } //  End of UpdateAutoBrightnessSlider ()
    //* ************************************************************
    //* int GetSliderValue_Brightness ()
    //* ************************************************************
    public int GetSliderValue_Brightness ()
    {
        return m_Slider_Brightness.GetSliderValue ();
    } //  End of GetSliderValue_Brightness ()
    //* ************************************************************
    //* void SetSliderValue_Brightness (int s32Value)
    //* ************************************************************
    public void SetSliderValue_Brightness (int s32Value)
    {
        m_Slider_Brightness.SetSliderValue (s32Value);
        // A value set by code leaves the slider marked unmodified.
        m_Slider_Brightness.Modified  = false;
    } //  End of SetSliderValue_Brightness (int s32Value)
    //* ************************************************************
    //* int GetSliderValue_Contrast ()
    //* ************************************************************
    public int GetSliderValue_Contrast ()
    {
        return m_Slider_Contrast.GetSliderValue ();
    } //  End of GetSliderValue_Contrast ()
    //* ************************************************************
    //* void SetSliderValue_Contrast (int s32Value)
    //* ************************************************************
    public void SetSliderValue_Contrast (int s32Value)
    {
        m_Slider_Contrast.SetSliderValue (s32Value);
        // As for brightness, a value set by code leaves the slider unmodified.
        m_Slider_Contrast.Modified  = false;
    } //  End of SetSliderValue_Contrast (int s32Value)
    //* ************************************************************
    //* m_Panel_BrightnessSlider_MouseUp (...)
    //* ************************************************************
    private void m_Panel_BrightnessSlider_MouseUp (object sender, MouseEventArgs e)
    {
        // On release, the slider value is cast to ushort and written straight to the selected
        // camera's brightness; with no camera, only the drag state is reset. Both the normal and
        // the exception path clear m_bMouseDownOnSlider and call MouseIsUp, so later refreshes
        // move the sliders again.
        try
            {
            //* ----------------------------------------------------
            if (m_SelectedCamera != null)
                {
                m_SelectedCamera.u16CameraBrightness = (ushort)m_Slider_Brightness.GetSliderValue ();
                }

            m_bMouseDownOnSlider = false;
            m_Slider_Brightness.MouseIsUp ();
            }
            catch (Exception E)
            {
            // Only the exception's message is logged, not its stack.
            G.MsgToEventLog (string.Format (CultureInfo.InvariantCulture, "m_Panel_BrightnessSlider_MouseUp, {0}", E.Message), true);
            m_bMouseDownOnSlider = false;
            m_Slider_Brightness.MouseIsUp ();
            }
    } //  End of m_Panel_BrightnessSlider_MouseUp (...)
    //* ************************************************************
    //* m_Panel_ContrastSlider_MouseUp (...)
    //* ************************************************************
    private void m_Panel_ContrastSlider_MouseUp (object sender, MouseEventArgs e)
    {
        // Release is handled as for brightness, but the value goes to u16CameraContrast.
        try
            {
            //* ----------------------------------------------------
            if (m_SelectedCamera != null)
                {
                m_SelectedCamera.u16CameraContrast = (ushort)m_Slider_Contrast.GetSliderValue ();
                }

            m_bMouseDownOnSlider = false;
            m_Slider_Contrast.MouseIsUp ();
            }
            catch (Exception E)
            {
            G.MsgToEventLog (string.Format (CultureInfo.InvariantCulture, "m_Panel_ContrastSlider_MouseUp, {0}", E.Message), true);
            m_bMouseDownOnSlider = false;
            m_Slider_Contrast.MouseIsUp ();
            }
    } //  End of m_Panel_ContrastSlider_MouseUp (...)
    //* ---------------------------------------------------------------------------
    //*  Setup Controls - Camera
    //* ---------------------------------------------------------------------------
    //* ************************************************************
    //* void SetupControlsInit_Camera ()
    //* ************************************************************
    public void SetupControlsInit_Camera ()
    {
        m_TabPage_Camera.BackgroundImage = MyBitmaps.Bkgd_TabPage_Main;
        // The name box is limited to C.s8MaxLenCameraName characters.
        m_TextBox_CameraName.MaxLength = C.s8MaxLenCameraName;

        //  Create Color object for use with the color dialog
        //
        m_ColorDialog       = new ColorDialog ();

        //  Create list of bit rates
        //
        UpdateBitRateChoices ();

        //  Create list of resolutions
        //
        m_ComboBox_Resolution.Items.Clear ();
        // Resolution items are ResolutionComboBoxItemData objects pairing display text with a
        // CamRes value, QVGA first and then VGA. The list is cleared first, as is the frame-rate
        // list, so repeat calls do not duplicate entries.
        ResolutionComboBoxItemData aResolution = new ResolutionComboBoxItemData ();
        aResolution.DisplayString   = Resources.CamRes_QVGA_320x240_Description;
        aResolution.Resolution      = CamRes.QVGA_320x240;
        m_ComboBox_Resolution.Items.Add (aResolution);
        aResolution = new ResolutionComboBoxItemData ();
        aResolution.DisplayString   = Resources.CamRes_VGA_640x480_Description;
        aResolution.Resolution      = CamRes.VGA_640x480;
        m_ComboBox_Resolution.Items.Add (aResolution);

        //  Create list of frame rates
        //
        m_ComboBox_FrameRate.Items.Clear ();
        FrameRateComboBoxItemData aFrameRateData = new FrameRateComboBoxItemData ();
        aFrameRateData.DisplayString    = Resources.SetupContols_FrameRate_15FPS;
        // Frame rates are stored in tenths of a frame per second: 150 is the 15 FPS entry, 100 is
        // 10 and 50 is 5.
        aFrameRateData.FrameRateX10     = 150;
        m_ComboBox_FrameRate.Items.Add (aFrameRateData);
        aFrameRateData = new FrameRateComboBoxItemData ();
        aFrameRateData.DisplayString    = Resources.SetupControls_Frame_Rate_10FPS;
        aFrameRateData.FrameRateX10     = 100;
        m_ComboBox_FrameRate.Items.Add (aFrameRateData);
        aFrameRateData = new FrameRateComboBoxItemData ();
        aFrameRateData.DisplayString    = Resources.SetupControls_FrameRate_5FPS;
        aFrameRateData.FrameRateX10     = 50;
        m_ComboBox_FrameRate.Items.Add (aFrameRateData);

        //  Create list of illumination modes
        //
        string strIllumMode = EnumAttributeHelper.GetDescription (CCamera.Illumination.Auto, Resources.ResourceManager);
        m_ComboBox_IlluminationMode.Items.Add (strIllumMode);
        strIllumMode = EnumAttributeHelper.GetDescription (CCamera.Illumination.ForceDayMode, Resources.ResourceManager);
        m_ComboBox_IlluminationMode.Items.Add (strIllumMode);
        strIllumMode = EnumAttributeHelper.GetDescription (CCamera.Illumination.ForceNightMode, Resources.ResourceManager);
        m_ComboBox_IlluminationMode.Items.Add (strIllumMode);
    }//  End of SetupControlsInit_Camera ()
    //* ************************************************************
    //* private void InitializeValues_TabPage_Camera ()
    //* ************************************************************
    private void InitializeValues_TabPage_Camera ()
    {
        // Camera-dependent values are filled before the others.
        UpdateValues_SelectedCamera_TabPage_Camera ();
        UpdateValues_NonCamera_TabPage_Camera ();
    } //  End of InitializeValues_TabPage_Camera ()
    //* ************************************************************
    //* private void UpdateValues_SelectedCamera_TabPage_Camera ()
    //* ************************************************************
    private void UpdateValues_SelectedCamera_TabPage_Camera ()
    {
        //* ----------------------------------------------------
        bool    bEnableSliders;
        //* ----------------------------------------------------
        Color   color;
        //* ----------------------------------------------------
        if (m_SelectedCamera == null)
            {
            //  All of these controls will be disabled/cleared to indicate that the currently selected
            //  camera has never been detected and is not being managed
            //
            m_TextBox_CameraName.Text = "";
            m_TextBox_CameraName.Enabled = false;
            m_TextBox_CameraName.Modified = false;

            // With no camera, both sliders go to 0 through SetSliderValue, which leaves them
            // unmodified, and their texts read 0.
            SetSliderValue_Brightness (0);
            SetSliderValue_Contrast (0);
            m_Text_Brightness.Text = string.Format (CultureInfo.CurrentCulture, "{0}", 0);
            m_Text_Contrast.Text = string.Format (CultureInfo.CurrentCulture, "{0}", 0);

            m_Panel_TextLocation.Enabled = false;
            m_Button_TextColor.Enabled = false;
            // The overlay alignment falls back to TopLeft.
            m_OverlayTextAlign = TextAlign.TopLeft;

            m_CheckBox_AutoBrightness.Enabled = false;
            m_CheckBox_FlipImage.Enabled = false;
            m_CheckBox_MirrorImage.Enabled = false;

            m_CheckBox_FlipImage.Checked = false;
            m_CheckBox_MirrorImage.Checked = false;
            m_CheckBox_AutoBrightness.Checked = false;

            // The auto-brightness box was just disabled, so this is false and both slider panels
            // are disabled. The same formula enables the panels only for a detected camera with
            // auto brightness off.
            bEnableSliders = m_CheckBox_AutoBrightness.Enabled && (!m_CheckBox_AutoBrightness.Checked);
            m_Panel_BrightnessSlider.Enabled = bEnableSliders;
            m_Panel_ContrastSlider.Enabled = bEnableSliders;
            // Slider images are refreshed after their panels' Enabled state is set.
            m_Panel_BrightnessSlider_UpdateSliderImage ();
            m_Panel_ContrastSlider_UpdateSliderImage ();

            // The combo boxes show the not-applicable text and are disabled.
            m_ComboBox_Resolution.Text = Resources.CameraNetworkIinfoForm_NA_NotApplicable;
            m_ComboBox_FrameRate.Text  = Resources.CameraNetworkIinfoForm_NA_NotApplicable;
            m_ComboBox_BitRate.Text    = Resources.CameraNetworkIinfoForm_NA_NotApplicable;
            m_ComboBox_IlluminationMode.Text = Resources.CameraNetworkIinfoForm_NA_NotApplicable;

            m_ComboBox_Resolution.Enabled = false;
            m_ComboBox_FrameRate.Enabled = false;
            m_ComboBox_IlluminationMode.Enabled = false;
            m_ComboBox_BitRate.Enabled = false;

            m_CheckBox_EnableStatusLEDs.Checked = false;
            // The status-LED box stays visible but unchecked and disabled, with its explanation
            // label hidden.
            m_CheckBox_EnableStatusLEDs.Visible = true;
            m_CheckBox_EnableStatusLEDs.Enabled = false;
            m_Label_WhyStatusLEDsDisabled.Visible = false;

            m_CheckBox_EnableMotionLED.Checked = false;
            m_CheckBox_EnableMotionLED.Enabled = false;

            m_Button_ApplyCameraChanges.Enabled = false;
            m_Button_RemoveCamera.Enabled = false;

            // Camera information stays available even with no camera selected.
            m_Button_CameraInformation.Enabled = true;

            m_CheckBox_EnableMotionLED.Text = Resources.SetupControls_EnableMotionLED;
            return;
            }
        //* ----------------------------------------------------
        m_TextBox_CameraName.Text = m_SelectedCamera.strAssignedName;
        m_TextBox_CameraName.Enabled = true;
        m_TextBox_CameraName.Modified = false;

        // The overlay text color decides the button's text color: GetBrightness above 0.3 gives
        // black, otherwise white. Yellow (brightness 0.5) gets black text; navy (about 0.25) gets
        // white.
        if (m_SelectedCamera.OverlayTextColor.GetBrightness () > 0.3F)
            color = Color.Black;
        else
            color = Color.White;

        m_Button_TextColor.BackColor = m_SelectedCamera.OverlayTextColor;
        m_Button_TextColor.ForeColor = color;
        m_OverlayTextAlign = m_SelectedCamera.OverlayTextAlign;
        m_Panel_TextLocation.Invalidate ();

        // The camera's most recent VGA and QVGA bit rates are copied into form fields.
        m_u16MostRecentVGABitRate_GUI = m_SelectedCamera.u16MostRecentVGABitRate;
        m_u16MostRecentQVGABitRate_GUI = m_SelectedCamera.u16MostRecentQVGABitRate;

        m_Button_CameraInformation.Enabled = true;

        //* ----------------------------------------------------
        Version versFirmware = m_SelectedCamera.GetFwVersion ();
        // The device-type update runs for detected and undetected cameras alike, before either
        // branch below.
        UpdateControlsDependingOnCameraType (m_SelectedCamera.DeviceType, versFirmware);

        // This branch zeroes and disables the same setting controls as the no-camera case, then
        // returns before any camera setting is read.
        if (!m_SelectedCamera.bIsDetected_UPnP)
            {
            //  The camera settings for this camera are not currently known, this means
            //  that the following controls need to be disabled
            //
            SetSliderValue_Brightness (0);
            SetSliderValue_Contrast (0);
            m_Text_Brightness.Text = string.Format (CultureInfo.InvariantCulture, "{0}", 0);
            m_Text_Contrast.Text = string.Format (CultureInfo.InvariantCulture, "{0}", 0);

            m_CheckBox_AutoBrightness.Enabled = false;
            m_CheckBox_FlipImage.Enabled = false;
            m_CheckBox_MirrorImage.Enabled = false;

            m_CheckBox_FlipImage.Checked = false;
            m_CheckBox_MirrorImage.Checked = false;
            m_CheckBox_AutoBrightness.Checked = false;

            bEnableSliders = m_CheckBox_AutoBrightness.Enabled && (!m_CheckBox_AutoBrightness.Checked);
            m_Panel_BrightnessSlider.Enabled = bEnableSliders;
            m_Panel_ContrastSlider.Enabled = bEnableSliders;
            m_Panel_BrightnessSlider_UpdateSliderImage ();
            m_Panel_ContrastSlider_UpdateSliderImage ();

            m_ComboBox_Resolution.Text = Resources.CameraNetworkIinfoForm_NA_NotApplicable;
            m_ComboBox_FrameRate.Text  = Resources.CameraNetworkIinfoForm_NA_NotApplicable;
            m_ComboBox_BitRate.Text    = Resources.CameraNetworkIinfoForm_NA_NotApplicable;
            m_ComboBox_IlluminationMode.Text = Resources.CameraNetworkIinfoForm_NA_NotApplicable;

            m_ComboBox_Resolution.Enabled = false;
            m_ComboBox_FrameRate.Enabled = false;
            m_ComboBox_BitRate.Enabled = false;
            m_ComboBox_IlluminationMode.Enabled = false;

            m_CheckBox_EnableStatusLEDs.Checked = false;
            m_CheckBox_EnableStatusLEDs.Visible = true;
            m_CheckBox_EnableStatusLEDs.Enabled = false;
            m_Label_WhyStatusLEDsDisabled.Visible = false;

            m_CheckBox_EnableMotionLED.Checked = false;
            m_CheckBox_EnableMotionLED.Enabled = false;

            m_Button_ApplyCameraChanges.Enabled = false;
            // Remove stays enabled for an undetected camera, and its text is formatted with the
            // camera number.
            m_Button_RemoveCamera.Enabled = true;
            m_Button_RemoveCamera.Text = string.Format (CultureInfo.CurrentCulture, Resources.SetupControls_RemoveCamera0_Format, m_SelectedCamera.s8CameraNumber);
            return;
            }

        //  The camera settings for this camera are currently known, this means
        //  that the following controls need to be enabled and set to match the Camera's settings
        //
        m_Panel_TextLocation.Enabled = true;
        m_Button_TextColor.Enabled = true;
        m_CheckBox_AutoBrightness.Enabled = true;
        m_CheckBox_FlipImage.Enabled = true;
        m_CheckBox_MirrorImage.Enabled = true;

        m_Panel_BrightnessSlider_UpdateSliderImage ();
        m_Panel_ContrastSlider_UpdateSliderImage ();

        m_ComboBox_Resolution.Enabled = true;
        m_ComboBox_FrameRate.Enabled = true;
        m_ComboBox_BitRate.Enabled = true;
        m_ComboBox_IlluminationMode.Enabled = true;
        m_CheckBox_EnableMotionLED.Enabled = true;

        // With auto brightness on, bEnableSliders is true && !true = false and the sliders lock;
        // with it off, they are enabled.
        m_CheckBox_AutoBrightness.Checked = m_SelectedCamera.bAutoBrightness;
        bEnableSliders = m_CheckBox_AutoBrightness.Enabled && (!m_CheckBox_AutoBrightness.Checked);
        m_Panel_BrightnessSlider.Enabled = bEnableSliders;
        m_Panel_ContrastSlider.Enabled = bEnableSliders;
        m_CheckBox_FlipImage.Checked = m_SelectedCamera.bImageFlip;
        m_CheckBox_MirrorImage.Checked = m_SelectedCamera.bImageMirror;

        //  Don't update slider values if mouse button is down on slider
        //
        ushort u16VectorValue;
        // While the user drags, neither the slider nor its text is overwritten; the dragged value
        // reaches the camera on mouse-up.
        if (!m_bMouseDownOnSlider)
            {
            u16VectorValue = m_SelectedCamera.u16CameraBrightness;
            SetSliderValue_Brightness (u16VectorValue);
            m_Text_Brightness.Text  = u16VectorValue.ToString (CultureInfo.CurrentCulture);

            u16VectorValue  = m_SelectedCamera.u16CameraContrast;
            SetSliderValue_Contrast (u16VectorValue);
            m_Text_Contrast.Text    = u16VectorValue.ToString (CultureInfo.CurrentCulture);
            }

        // Each combo box is set from the camera's value by its own helper; the frame rate is
        // passed in tenths.
        SetComboBox_Resolution   (m_SelectedCamera.CamResolution);
        SetComboBox_FrameRate    (m_SelectedCamera.u16FrameRateX10);
        SetComboBox_BitRate      (m_SelectedCamera.u16TargetBitrateKbps);
        SetComboBox_IlluminationMode  (m_SelectedCamera.IlluminationMode);

        // Apply is enabled only when ApplyIsNeeded_CameraTab returns true.
        m_Button_ApplyCameraChanges.Enabled = ApplyIsNeeded_CameraTab ();
        m_Button_RemoveCamera.Enabled = true;
        m_Button_RemoveCamera.Text = string.Format (CultureInfo.CurrentCulture, Resources.SetupControls_RemoveCamera0_Format, m_SelectedCamera.s8CameraNumber);
    } //  End of UpdateValues_SelectedCamera_TabPage_Camera ()

} //  End of class CSetupControls
} //  End of namespace SyriRen.Evrotec

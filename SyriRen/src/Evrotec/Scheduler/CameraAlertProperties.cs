/*
 * Edits the per-camera alert settings in a dictionary the caller passes in, showing one camera at
 * a time. Load fills the camera list and shows the starting camera. After that, every change of
 * camera, whether from the list or the arrow buttons, goes through the SelectedCamera setter. That
 * setter writes the on-screen values into the previous camera's settings object before it loads
 * the next camera. OK writes the current camera's values the same way, so every visited camera's
 * edits end up in objects the caller still holds. The dialog listens for setup access expiring
 * from Load until it closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using SyriRen.Evrotec.Properties;
using SyriRen.Controls;

namespace SyriRen.Evrotec.Scheduler
{
    public partial class CameraAlertProperties : Form
    {
        #region CameraComboBoxData struct

        /// <summary>
        /// Wraps a camera as a list item so the combo box can display it through ToString. Because
        /// it is a struct, items are tested with is and unboxed before camera is read.
        /// </summary>
        private struct CameraComboBoxData
        {
            /// <summary>
            /// Builds the displayed text from the camera number and assigned name using a resource
            /// format string; an item without a camera shows as empty text.
            /// </summary>
            public override string ToString()
            {
                if (null != camera)
                {
                    return string.Format(CultureInfo.CurrentCulture,
                        Resources.SetupControls_0Dash1_Format,
                        camera.s8CameraNumber, camera.strAssignedName);
                }
                return string.Empty;
            }
            public CCamera camera;
        }
        #endregion

        #region private fields
        /// <summary>
        /// Camera whose settings the controls show. The setter saves into this camera's entry
        /// before replacing it, so this field must always be the camera the controls currently
        /// describe.
        /// </summary>
        CCamera m_SelectedCamera;
        /// <summary>
        /// Owned by the caller and edited in place: entries are never copied, only the settings
        /// objects looked up by camera are written to.
        /// </summary>
        Dictionary<CCamera, PerCameraAlertSettings> m_PerCameraAlertSettingsCollection;
        /// <summary>
        /// Largest camera number found in Load and the wrap target of the arrow buttons; it stays 0
        /// if no camera exists.
        /// </summary>
        sbyte m_s8HighestCamNum;
        #endregion

        #region constructor
        public CameraAlertProperties(CCamera camera, Dictionary<CCamera, PerCameraAlertSettings> settingsCollection)
		{
			InitializeComponent();
            this.Icon = MyBitmaps.CommandCenterIcon;
            m_SelectedCamera = camera;
            m_PerCameraAlertSettingsCollection = settingsCollection;
            m_s8HighestCamNum = 0;
		}
        #endregion

        #region event handlers
        private void CameraAlertProperties_Load(object sender, EventArgs e)
        {
            m_ComboBox_Camera.Items.Clear();
            // Numbers without a camera are skipped, so list positions and camera numbers differ:
            // with cameras 1, 2 and 5, camera 5 sits at index 2.
            for(sbyte camNum = 1; camNum <= C.s8MaxSyriRenCams; ++camNum)
            {
                CCamera cam = G.CameraMgr.CameraNumber2Camera(camNum);
                if(null != cam)
                {
                    m_ComboBox_Camera.Items.Add(new CameraComboBoxData() { camera = cam });
                    if (cam.s8CameraNumber > m_s8HighestCamNum) { m_s8HighestCamNum = cam.s8CameraNumber; }
                }
            }
            // Setting the selected index here raises SelectedIndexChanged. The setter's inequality
            // check makes that call do nothing when it receives the camera already held.
            SetGuiProperties(m_SelectedCamera);
            G.Password.PasswordAuthorizationExpired += new EventHandler(PasswordAuthorizationExpired);
        }

        private void PasswordAuthorizationExpired(object sender, EventArgs e)
        {
            // Expiry closes the dialog only while setup options are protected; otherwise editing
            // continues.
            if (G.Password.AccessControlObject.ProtectSetupOptions) { Close(); }
        }

        private void SetGuiProperties(CCamera camera)
        {
            if (camera != null)
            {
                // A camera that is not in the list gives -1, which clears the selection.
                int index = CamNum2ComboBoxIndex(camera.s8CameraNumber);
                m_ComboBox_Camera.SelectedIndex = index;

                PerCameraAlertSettings pcas;
                if(m_PerCameraAlertSettingsCollection.TryGetValue(camera, out pcas))
                {
                    SetGuiProperties(pcas);
                }
            }
        }

        private void SetGuiProperties(PerCameraAlertSettings pcas)
        {
            if (pcas != null)
            {
                // An alert action outside these four cases leaves the previously checked radio
                // button as it was.
                switch (pcas.AlertAction)
                {
                    case CCamera.AlertActions.DoNothing:
                        m_RadioButton_DoNothing.Checked = true;
                        break;
                    case CCamera.AlertActions.SendTextMsg:
                        m_RadioButton_SendTextOnly.Checked = true;
                        break;
                    case CCamera.AlertActions.SendVideoFrame:
                        m_RadioButton_SendSnapShot.Checked = true;
                        break;
                    case CCamera.AlertActions.SendVideoSegment:
                        m_RadioButton_SendVideoClip.Checked = true;
                        break;
                }

                // NumericUpDown.Value throws when given a number outside Minimum to Maximum, so
                // stored values are clamped first: with Maximum 99, a stored 150 seconds becomes
                // 99. The clamped value is written back into pcas, so the shared settings change
                // even if the dialog is later cancelled.
                if ((int)pcas.MinMotion.TotalSeconds < (int)m_NumericUpDown_MinMotion.Minimum)
                {
                    pcas.MinMotion = TimeSpan.FromSeconds((double)m_NumericUpDown_MinMotion.Minimum);
                }
                else if ((int)pcas.MinMotion.TotalSeconds > (int)m_NumericUpDown_MinMotion.Maximum)
                {
                    pcas.MinMotion = TimeSpan.FromSeconds((double)m_NumericUpDown_MinMotion.Maximum);
                }

                // The cast drops fractions, so 90.7 seconds shows as 90.
                m_NumericUpDown_MinMotion.Value = (int)pcas.MinMotion.TotalSeconds;
                
                // Same clamp, in whole minutes, for the gap between alerts.
                if ((int)pcas.MaxFreq.TotalMinutes < (int)m_NumericUpDown_MaxFreq.Minimum)
                {
                    pcas.MaxFreq = TimeSpan.FromMinutes((double)m_NumericUpDown_MaxFreq.Minimum);
                }
                else if ((int)pcas.MaxFreq.TotalMinutes > (int)m_NumericUpDown_MaxFreq.Maximum)
                {
                    pcas.MaxFreq = TimeSpan.FromMinutes((double)m_NumericUpDown_MaxFreq.Maximum);
                }

                m_NumericUpDown_MaxFreq.Value = (int)pcas.MaxFreq.TotalMinutes;
            }
        }

        private int CamNum2ComboBoxIndex(sbyte s8CamNum)
        {
            // Linear search by camera number that returns the first match, or -1 when there is
            // none; callers pass the result straight to SelectedIndex.
            for (int index = 0; index < m_ComboBox_Camera.Items.Count; ++index)
            {
                if (m_ComboBox_Camera.Items[index] is CameraComboBoxData)
                {
                    if(((CameraComboBoxData)m_ComboBox_Camera.Items[index]).camera.s8CameraNumber == s8CamNum)
                    {
                        return index;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns null when nothing is selected.
        /// </summary>
        private CCamera ComboBoxIndex2Camera()
        {
            if (m_ComboBox_Camera.SelectedItem is CameraComboBoxData)
            {
                return ((CameraComboBoxData)m_ComboBox_Camera.SelectedItem).camera;
            }
            return null;
        }

        private void m_Button_OK_Click(object sender, EventArgs e)
        {
            PerCameraAlertSettings pcas;
            // Only the camera on screen is saved here, because the SelectedCamera setter already
            // saved each earlier camera when the user switched away from it.
            if ((m_SelectedCamera != null) && m_PerCameraAlertSettingsCollection.TryGetValue(m_SelectedCamera, out pcas))
            {
                pcas.AlertAction = GuiValue_AlertAction;
                pcas.MinMotion = GuiValue_MinMotion;
                pcas.MaxFreq = GuiValue_MaxFreq;
            }
            // Setting DialogResult on a modal form closes it, so no Close call is needed.
            DialogResult = DialogResult.OK;
        }

        private void m_Button_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void m_Button_LeftArrow_Click(object sender, EventArgs e)
        {
            if (m_ComboBox_Camera.SelectedItem is CameraComboBoxData)
            {
                CameraComboBoxData data = (CameraComboBoxData)(m_ComboBox_Camera.SelectedItem);
                sbyte camNum = data.camera.s8CameraNumber;
                do
                {
                    --camNum;       // Decrement by 1.
                    // Wraps from camera 1 to the highest number: with cameras 1, 2 and 5, left from 1
                    // goes to 5.
                    if (camNum < 1) { camNum = m_s8HighestCamNum; }
                } while (CamNum2ComboBoxIndex(camNum) < 0);
                SelectedCamera = G.CameraMgr.CameraNumber2Camera(camNum);
                m_ComboBox_Camera.SelectedIndex = CamNum2ComboBoxIndex(camNum);
            }
        }

        private void m_Button_RightArrow_Click(object sender, EventArgs e)
        {
            if (m_ComboBox_Camera.SelectedItem is CameraComboBoxData)
            {
                CameraComboBoxData data = (CameraComboBoxData)(m_ComboBox_Camera.SelectedItem);
                sbyte camNum = data.camera.s8CameraNumber;
                do
                {
                    ++camNum;       // Increment by 1.
                    // Wraps past the highest number back to 1: with cameras 1, 2 and 5, right from 5
                    // goes to 1.
                    if (camNum > m_s8HighestCamNum) { camNum = 1; }
                } while (CamNum2ComboBoxIndex(camNum) < 0);
                // The setter saves the current values and loads the new camera's. The index change
                // that follows re-enters the setter, which does nothing when handed the camera
                // just set.
                SelectedCamera = G.CameraMgr.CameraNumber2Camera(camNum);
                m_ComboBox_Camera.SelectedIndex = CamNum2ComboBoxIndex(camNum);
            }
        }
        #endregion

        #region private properties
        private CCamera SelectedCamera
        {
            set
            {
                // The order matters: save the on-screen values into the outgoing camera, then
                // switch, then load. Switching first would write the old camera's values into the
                // new camera's settings.
                if (m_SelectedCamera != value)
                {
                    PerCameraAlertSettings pcas;
                    if((m_SelectedCamera != null) &&
                        m_PerCameraAlertSettingsCollection.TryGetValue(m_SelectedCamera, out pcas))
                    {
                        pcas.AlertAction = GuiValue_AlertAction;
                        pcas.MinMotion = GuiValue_MinMotion;
                        pcas.MaxFreq = GuiValue_MaxFreq;
                    }
                    m_SelectedCamera = value;
                    if (m_PerCameraAlertSettingsCollection.TryGetValue(m_SelectedCamera, out pcas))
                    {
                        SetGuiProperties(pcas);
                    }
                    else
                    {
                        // A camera with no entry is only logged, and the controls are not
                        // refreshed for it.
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Failed to find PCAS in CameraAlertProperties form"), true);
                    }
                }
            }
        }
        /// <summary>
        /// Looks up a camera's settings, creating and adding a new entry when none exists, so the
        /// caller's dictionary can grow.
        /// </summary>
        private PerCameraAlertSettings GetPerCameraAlertSettings(CCamera camera)
        {
            PerCameraAlertSettings pcas;
            if (m_PerCameraAlertSettingsCollection.TryGetValue(camera, out pcas))
            {
                return pcas;
            }
            pcas = new PerCameraAlertSettings(camera);
            m_PerCameraAlertSettingsCollection.Add(camera, pcas);
            return pcas;
        }
        private void m_ComboBox_Camera_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Every list change, whether by the user or by code setting SelectedIndex, is routed
            // through the setter.
            SelectedCamera = ComboBoxIndex2Camera();
        }
        private CCamera.AlertActions GuiValue_AlertAction
        {
            get
            {
                // Buttons are checked in this order, with DoNothing as the result when none is
                // checked.
                if(m_RadioButton_SendSnapShot.Checked)
                {
                    return CCamera.AlertActions.SendVideoFrame;
                }
                else if(m_RadioButton_SendTextOnly.Checked)
                {
                    return CCamera.AlertActions.SendTextMsg;
                }
                else if (m_RadioButton_SendVideoClip.Checked)
                {
                    return CCamera.AlertActions.SendVideoSegment;
                }
                else
                {
                    return CCamera.AlertActions.DoNothing;
                }
            }
        }
        private TimeSpan GuiValue_MinMotion
        {
            get
            {
                // Whole seconds from the spinner, giving the minimum motion duration.
                return TimeSpan.FromSeconds(((int)m_NumericUpDown_MinMotion.Value));
            }
        }
        private TimeSpan GuiValue_MaxFreq
        {
            get
            {
                // Whole minutes from the spinner, giving the minimum time between alerts.
                return TimeSpan.FromMinutes(((int)m_NumericUpDown_MaxFreq.Value));
            }
        }
        #endregion
        private void CameraAlertProperties_Activated(object sender, EventArgs e)
        {
            G.MainForm.FormForHelp = this;
        }
        private void CameraAlertProperties_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Pairs with the subscription in Load, so the password object stops referencing and
            // calling this form once it closes.
            G.Password.PasswordAuthorizationExpired -= PasswordAuthorizationExpired;
        }
    }
}

/*
 * A PTZ camera selector button that shows a camera number and has three visual states: no camera
 * assigned or not detected, detected but unable to control PTZ, and ready. SetCameraAndUpdateState
 * stores the camera and picks the state. It writes the enabled flag, the five state outline colors
 * of the rounded base button, the tool tip, and a private flag. DrawImageUnscaled reads that flag
 * to swap in the old-firmware image. A click reaches the owner's edit and preview control only
 * when the button is enabled and has a camera.
 */
using System;
using System.Drawing;
using System.Globalization;

namespace SyriRen.Evrotec.PanTiltZoom
{
    public class PtzWindowlessCameraButton : PtzWindowlessRoundedOutlineCheckButton
    {
        #region Members

        /// <summary>
        /// Null until SetCameraAndUpdateState is called. OnClick checks it before forwarding the
        /// selection.
        /// </summary>
        private CCamera m_camera;
        private sbyte m_cameraNumber;
        private Bitmap m_imageFirmwareTooOld;
        /// <summary>
        /// Set only in the detected-but-cannot-control branch and cleared in every other branch.
        /// DrawImageUnscaled uses it to choose the image.
        /// </summary>
        private bool m_firmwareTooOld;
        private readonly Color _outlineNotDetectedColor = Color.FromArgb(136, 136, 136);
        private readonly Color _outlineNeedsNewerFirmwareColor = Color.FromArgb(207, 1, 1);
        private readonly Color _outlineDetectedAndReadyColor = Color.FromArgb(107, 177, 204);

        #endregion

        /// <summary>
        /// The number is shown right-aligned. In the base Paint, a right alignment puts the text in
        /// a square of side Height-2 at the right end of the button, so the number occupies a
        /// compact end cap.
        /// </summary>
        public PtzWindowlessCameraButton(PtzControls owner, sbyte cameraNumber)
            : base(owner)
        {
            m_cameraNumber = cameraNumber;
            this.Text = cameraNumber.ToString(CultureInfo.CurrentCulture);
            this.TextAlign = ContentAlignment.MiddleRight;
            this.ImageAlign = ContentAlignment.MiddleLeft;
        }

        #region Properties

        public CCamera Camera
        {
            get { return m_camera; }
        }

        public sbyte CameraNumber
        {
            get { return m_cameraNumber; }
        }
        
        public Bitmap ImageFirmwareTooOld
        {
            get { return m_imageFirmwareTooOld; }
            set { m_imageFirmwareTooOld = value; }
        }

        #endregion

        /// <summary>
        /// The branches are checked in order, and each returns after a full state reset: null
        /// camera, then not detected, then cannot control PTZ, then ready. All five outline colors
        /// get the same value, so only the disabled outline or this single color shows.
        /// </summary>
        public void SetCameraAndUpdateState(CCamera camera, sbyte cameraNumber)
        {
            m_camera = camera;
            m_cameraNumber = cameraNumber;

            if (camera == null)
            {
                //Not assigned.
                this.Enabled = false;
                m_firmwareTooOld = false;
                this.OutlineCheckedColor = this.OutlineDisabledColor;
                this.OutlineCheckedHotColor = this.OutlineDisabledColor;
                this.OutlineHotColor = this.OutlineDisabledColor;
                this.OutlineNormalColor = this.OutlineDisabledColor;
                this.OutlinePressedColor = this.OutlineDisabledColor;
                return;
            }

            // Read before the branches but used only in the two tool tip formats below.
            string cameraName = camera.strCamNameNotNullOrEmpty;
            if (!camera.bIsDetected_UPnP)
            {
                //Not detected.
                this.Enabled = false;
                m_firmwareTooOld = false;
                this.OutlineCheckedColor = _outlineNotDetectedColor;
                this.OutlineCheckedHotColor = _outlineNotDetectedColor;
                this.OutlineHotColor = _outlineNotDetectedColor;
                this.OutlineNormalColor = _outlineNotDetectedColor;
                this.OutlinePressedColor = _outlineNotDetectedColor;
                this.ToolTipText = null;
                return;
            }
            
            if (!camera.CanControlPtz)
            {
                //Detected but incompatible firmware version.
                this.Enabled = true;
                // The button stays enabled in this state, so clicking still selects the camera.
                // Only the outline, image and tool tip signal the firmware problem.
                m_firmwareTooOld = true;
                this.OutlineCheckedColor = _outlineNeedsNewerFirmwareColor;
                this.OutlineCheckedHotColor = _outlineNeedsNewerFirmwareColor;
                this.OutlineHotColor = _outlineNeedsNewerFirmwareColor;
                this.OutlineNormalColor = _outlineNeedsNewerFirmwareColor;
                this.OutlinePressedColor = _outlineNeedsNewerFirmwareColor;
                this.ToolTipText = string.Format(CultureInfo.CurrentCulture, PtzControlResources.PtzToolTip_CameraButtonOldFirmwareFormat, cameraName);
                return;
            }

            //Detected.
            this.Enabled = true;
            m_firmwareTooOld = false;
            this.OutlineCheckedColor = _outlineDetectedAndReadyColor;
            this.OutlineCheckedHotColor = _outlineDetectedAndReadyColor;
            this.OutlineHotColor = _outlineDetectedAndReadyColor;
            this.OutlineNormalColor = _outlineDetectedAndReadyColor;
            this.OutlinePressedColor = _outlineDetectedAndReadyColor;
            this.ToolTipText = string.Format(CultureInfo.CurrentCulture, PtzControlResources.PtzToolTip_CameraButtonFormat, cameraName);
        }

        public override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (this.Enabled && m_camera != null)
            {
                Owner.PtzEditAndPreviewControl.SelectCameraForPtzControl(this);
            }
        }

        protected override void DrawImageUnscaled(Graphics graphics, Image image)
        {
            // The substitute image is used only while the button is enabled, flagged, and has an
            // image assigned. Otherwise the image chosen by the base class is drawn.
            if (m_firmwareTooOld && m_imageFirmwareTooOld != null && this.Enabled)
            {
                base.DrawImageUnscaled(graphics, m_imageFirmwareTooOld);
                return;
            }
            base.DrawImageUnscaled(graphics, image);
        }

        protected override Point GetDrawImageLocation(Image image)
        {
            // The image is placed 3 pixels in from the left edge and centered vertically. For
            // example, Top 10, Height 24 and an image 16 high gives y = 10 + 4 = 14.
            return new Point(this.Left + 3, this.Top + (this.Height - image.Height) / 2);
        }
    }
}

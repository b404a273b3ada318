/*
 * Keeps a scaled preview of a camera's pan-tilt-zoom view rectangle inside the full frame and lets
 * the user move or resize it by dragging, mouse wheel, keys and button actions. The result is sent
 * to the camera after a short delay. Every edit goes through SetPtzPositionForPreview, which clips
 * the rectangle with ClipPtzPosition, maps it into preview pixels by the integer scale factor and
 * raises PtzPositionForPreviewChanged. Edit actions then start a one-shot commit timer whose
 * handler, on a timer thread, sends m_currentPtzPosition and the queued transition time to the
 * selected camera. A second one-shot timer grabs a video frame, shrinks it to the outline
 * rectangle and stores it under a lock for Paint. Selecting a camera button sets the zoom limits,
 * scale factor and zoom step that all later arithmetic relies on.
 */
#region Using directives

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.Windows.Forms;

using SyriRen;
using SyriRen.Interop;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Utilities;

using SyriRen.Evrotec;
using SyriRen.Evrotec.Properties;
using System.Threading;
using System.Timers;

#endregion

namespace SyriRen.Evrotec.PanTiltZoom
{
	#region PtzWindowlessPtzEditAndPreview

	/// <summary>
	/// UI element that shows a live thumbnail of the videoclip and allows a new Ptz location to be specified
	///  by dragging.
	/// </summary>
	public class PtzWindowlessPtzEditAndPreview : PtzWindowlessControl
	{
		public PtzWindowlessPtzEditAndPreview(PtzControls owner)
			: base(owner)
		{
            // The commit timer fires once, 150 ms after it is started, so a run of button actions
            // that each stop and restart it ends in a single call to the camera rather than one
            // per step.
            m_ptzCommitNewPtzTimer = new System.Timers.Timer();
            m_ptzCommitNewPtzTimer.SynchronizingObject = null;         // MUST be null to ensure QueueCommitNewPtz triggers on wrong thread since the Stop/Start calls are always in the same thread
            m_ptzCommitNewPtzTimer.Interval = 150d;
            m_ptzCommitNewPtzTimer.AutoReset = false;
            m_ptzCommitNewPtzTimer.Elapsed += m_ptzCommitNewPtzTimer_Elapsed;
            // The thumbnail timer is also one-shot; its interval is not set here but by each
            // QueueUpdateThumbnail call.
            m_ptzUpdateThumbnailTimer = new System.Timers.Timer();
            m_ptzUpdateThumbnailTimer.SynchronizingObject = null;      // MUST be null to ensure QueueUpdateThumbnail triggers on wrong thread
            m_ptzUpdateThumbnailTimer.AutoReset = false;
            m_ptzUpdateThumbnailTimer.Elapsed += m_ptzUpdateThumbnailTimer_Elapsed;

            m_selectedPtzCameraButton = null;
		}

        /// <summary>
        /// Setting this runs the full selection path, including the optional password prompt and
        /// firmware check, so the stored button may be unchanged after a set.
        /// </summary>
        public PtzWindowlessCameraButton SelectedPtzCameraButton
        {
            get
            {
                Debug.Assert(G.IsInPtzControlsOptionsThread());

                return (m_selectedPtzCameraButton);
            }
            set
            {
                Debug.Assert(G.IsInPtzControlsOptionsThread());

                SelectCameraForPtzControl(value);
            }
        }

        /// <summary>
        /// Position in full-frame camera coordinates after clipping, not in preview pixels.
        /// </summary>
        public Rectangle CurrentPtzPosition
        {
            get
            {
                Debug.Assert(G.IsInPtzControlsOptionsThread());

                return (m_currentPtzPosition);
            }
        }
		public Rectangle MaxZoomOutPtz
		{
            get
            {
                Debug.Assert(G.IsInPtzControlsOptionsThread());

                return (m_maxZoomOutPtz);
            }
		}
        public Size MaxZoomInPtzSize
        {
            get
            {
                Debug.Assert(G.IsInPtzControlsOptionsThread());

                return (m_maxZoomInPtzSize);
            }
        }
        /// <summary>
        /// The four nudge checks compare edges of the current rectangle with the zoom-out bounds;
        /// with the default 640x480 bounds and a full-size view all four are false.
        /// </summary>
        public bool CanNudgeLeft
        {
            get
            {
                Debug.Assert(G.IsInPtzControlsOptionsThread());

                return (m_currentPtzPosition.Left > m_maxZoomOutPtz.Left);
            }
        }
        public bool CanNudgeRight
        {
            get
            {
                Debug.Assert(G.IsInPtzControlsOptionsThread());

                return (m_currentPtzPosition.Right < m_maxZoomOutPtz.Right);
            }
        }
        public bool CanNudgeUp
        {
            get
            {
                Debug.Assert(G.IsInPtzControlsOptionsThread());

                return (m_currentPtzPosition.Top > m_maxZoomOutPtz.Top);
            }
        }
        public bool CanNudgeDown
        {
            get
            {
                Debug.Assert(G.IsInPtzControlsOptionsThread());

                return (m_currentPtzPosition.Bottom < m_maxZoomOutPtz.Bottom);
            }
        }
        /// <summary>
        /// Zoom limits are judged on width only; with the default 160 pixel minimum, a 176 wide
        /// view can still zoom in and a 160 wide one cannot.
        /// </summary>
        public bool CanZoomIn
        {
            get
            {
                Debug.Assert(G.IsInPtzControlsOptionsThread());

                return (m_currentPtzPosition.Width > m_maxZoomInPtzSize.Width);
            }
        }
        public bool CanZoomOut
        {
            get
            {
                Debug.Assert(G.IsInPtzControlsOptionsThread());

                return (m_currentPtzPosition.Width < m_maxZoomOutPtz.Width);
            }
        }
		/// <summary>
		/// Must be paired with UnregisterForExternalEvents, since the camera manager's events hold
		/// a reference to this object through these handlers.
		/// </summary>
		public void RegisterForExternalEvents()
		{
			G.CameraMgr.OnAnyCameraPtzPositionChanged += CameraMgr_OnAnyCameraPtzPositionChanged;
            G.CameraMgr.OnAnyCameraLiveVideoFramePtzPositionChanged += CameraMgr_OnAnyCameraLiveVideoFramePtzPositionChanged;
		}
        private void CameraMgr_OnAnyCameraLiveVideoFramePtzPositionChanged(object sender, CCamera.PtzPositionEventArgs e)
        {
            // Waits 700 ms (1000 less the 300 ms fetch allowance) before grabbing a frame; each
            // new event restarts that wait.
            QueueUpdateThumbnail(1000 - 300);   // 300ms to retrieve the thumbnail
        }
        public void UnregisterForExternalEvents()
		{
			G.CameraMgr.OnAnyCameraPtzPositionChanged -= CameraMgr_OnAnyCameraPtzPositionChanged;
            G.CameraMgr.OnAnyCameraLiveVideoFramePtzPositionChanged -= CameraMgr_OnAnyCameraLiveVideoFramePtzPositionChanged;
		}
        /// <summary>
        /// Can run on the thumbnail timer thread, so the image is swapped under the same lock Paint
        /// uses and the repaint is posted to the owner's UI thread rather than done here.
        /// </summary>
        public void ClearPreviewImage()
        {
            lock (m_currentPtzPreviewImageLock)
            {
                if (m_currentPtzPreviewImage != null)
                {
                    m_currentPtzPreviewImage.Dispose();
                }
                m_currentPtzPreviewImage = null;

                // BeginInvoke needs a live window handle, so the repaint request is skipped before
                // the handle exists or after disposal.
                if ((Owner != null) && (!Owner.IsDisposed) && (Owner.IsHandleCreated))
                {
                    Owner.BeginInvoke((MethodInvoker)(Invalidate));
                }
            }
        }
        /// <summary>
        /// Stores a copy of the image, so the caller keeps ownership of the one it passed and may
        /// dispose it at once; imageRect is where Paint draws it, in owner coordinates.
        /// </summary>
        public void SetPreviewImage(Image image, Rectangle imageRect)
        {
            lock (m_currentPtzPreviewImageLock)
            {

                if (m_currentPtzPreviewImage != null)
                {
                    m_currentPtzPreviewImage.Dispose();
                }
                m_currentPtzPreviewImage = new Bitmap(image);
                m_currentPtzPreviewImageRect = imageRect;

                // Showing when the control isn't active is not very exciting
                // However the first issue we saw, resulted in not seeing the image when tab page became active
                // Need to cause the image to be drawn when the Owner (tab page) becomes active
                //
                if ((Owner != null) && (!Owner.IsDisposed) && (Owner.IsHandleCreated))
                {
                    Owner.BeginInvoke((MethodInvoker)(Invalidate));
                }
            }
        }
        /// <summary>
        /// Stops the commit timer so a queued camera move is dropped; the Perform methods call this
        /// first, so their later Start begins a fresh 150 ms wait.
        /// </summary>
        public void CancelPendingCommitNewPtz()
        {
            Debug.Assert(G.IsInPtzControlsOptionsThread());

            m_ptzCommitNewPtzTimer.Stop();
        }
        /// <summary>
        /// Starts the commit countdown and records the transition time the handler passes to the
        /// camera; the handler resets the stored value to zero after use.
        /// </summary>
        public void QueueCommitNewPtz(int commitTransitionMs)
        {
            Debug.Assert(G.IsInPtzControlsOptionsThread());

            m_ptzCommitNewPtzTimer.Start();
            Interlocked.Exchange(ref m_ptzCommitNextTransitionMs, commitTransitionMs);
        }
        /// <summary>
        /// Stop, new interval, then Start restarts the countdown, so a burst of calls yields one
        /// thumbnail grab after the last call's delay.
        /// </summary>
        public void QueueUpdateThumbnail(int updateTimeout)
        {
            Debug.Assert(G.IsInPtzControlsOptionsThread());

            m_ptzUpdateThumbnailTimer.Stop();
            m_ptzUpdateThumbnailTimer.Interval = (double)updateTimeout;
            m_ptzUpdateThumbnailTimer.Start();
        }
        public void SelectCameraForPtzControl(PtzWindowlessCameraButton ptzCameraButton)
        {
            Debug.Assert(G.IsInPtzControlsOptionsThread());

            // When a private password protects pan-tilt-zoom, choosing any camera asks for it
            // first; anything but a correct entry returns before the tooltip, selection or event
            // change. Clearing the selection with null never prompts.
            if ((G.Password != null) && (ptzCameraButton != null) && G.MainForm.bInitComplete && (G.Password.bUsingPrivatePassword) && (G.Password.AccessControlObject.ProtectPanTiltZoom))
            {
                CPassword.PwdAuthenticateResult authenticateResult = G.Password.AuthenticatePassword(Resources.PasswordAuthenticationReason_ControlDigitalPanTiltZoomFeatures, true);
                if (authenticateResult != CPassword.PwdAuthenticateResult.CorrectPwd)
                {
                    return;
                }
            }

            // With no camera the tooltip explains the control is inactive; with one, the tooltip
            // is removed.
            if (ptzCameraButton == null)
            {
                this.ToolTipText = PtzControlResources.PtzToolTip_EditAndPreview_NotActive;
            }
            else
            {
                this.ToolTipText = null;
            }

            // First, only allow cams if they have the newer firmware that supports the DigitalPTZ.
            // For any cam that does not have this firmware, have a dialog offer that the user can
            // click on if they want to activate the firmware update form.
            //
            if ((ptzCameraButton != null) && (ptzCameraButton.Camera != null) &&
                (!ptzCameraButton.Camera.CanControlPtz) && (ptzCameraButton.Camera.bIsDetected_UPnP))
            {
                DialogResult updateResult;

                updateResult = MessageBox.Show(Owner,
                    PtzControlResources.PtzNeedNewerFirmwareMessage,
                    PtzControlResources.PtzNeedNewerFirmwareCaption,
                    MessageBoxButtons.OKCancel,
                    MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1);

                // The update form opens only when the user confirms and no update form is already
                // active; either way the current selection is left as it was.
                if ((updateResult == DialogResult.OK) && (!CFirmwareUpdateCheck.bUpdateFormActive))
                {
                    using (FirmwareUpdateForm_All dlg = new FirmwareUpdateForm_All())
                    {
                        dlg.ShowDialog();
                    }
                }
            }

            else if ((object)m_selectedPtzCameraButton != (object)ptzCameraButton)
            {
                // Runs only when a different button is chosen. The preview is cleared and the old
                // button unchecked first, so a frame from the previous camera is not drawn over
                // the new camera's outline.
                ClearPreviewImage();
                if (m_selectedPtzCameraButton != null)
                {
                    m_selectedPtzCameraButton.Checked = false;
                }
                m_selectedPtzCameraButton = null;
                CCamera selectedCamera = null;
                // The new button becomes selected only if both this control and the button are
                // enabled; otherwise the selection ends up empty.
                if ((Enabled) && (ptzCameraButton != null) && (ptzCameraButton.Enabled))
                {
                    m_selectedPtzCameraButton = ptzCameraButton;
                    m_selectedPtzCameraButton.Checked = true;
                    selectedCamera = ptzCameraButton.Camera;
                }

                // Passing null here resets the limits to the 640x480 defaults.
                SelectCameraForPtzControl(selectedCamera);

                // The event carries the requested button even when it was not selected because it
                // or this control is disabled.
                EventHelper.FireEventSync(SelectedCameraForPtzControlChanged,
                    this, new SelectedCameraForPtzControlChangedEventArgs(ptzCameraButton),
                    G.EvrotecEventLog);
            }
        }
        /// <summary>
        /// Sets the frame bounds and derived scale values, then moves the preview to the camera's
        /// current position; the order matters because clipping and scaling read the new limits.
        /// </summary>
        protected void SelectCameraForPtzControl(CCamera camera)
        {
            Debug.Assert(G.IsInPtzControlsOptionsThread());

            if (camera != null)
            {
                m_maxZoomOutPtz = new Rectangle(Point.Empty, camera.PtzZoomOutMaxSize);
                m_maxZoomInPtzSize = camera.PtzZoomInMaxSize;
                // Integer scale from camera pixels to preview pixels: a 640 wide frame over the
                // 128 wide preview gives 5, and the zoom step becomes 640/(8*5)=16 by 480/40=12.
                m_ptzScaleFactor = m_maxZoomOutPtz.Width / _maxZoomOutPtzScaled.Width;
                m_ptzZoomStep = new Size(m_maxZoomOutPtz.Width / (8 * m_ptzScaleFactor), m_maxZoomOutPtz.Height / (8 * m_ptzScaleFactor));
                SetPtzPositionForPreview(camera.PtzPosition);

                // A 10 ms delay grabs a thumbnail almost at once for the newly selected camera.
                QueueUpdateThumbnail(10);
            }
            else
            {
                // With no camera the defaults give the same scale of 5 and step of 16x12, and the
                // minimum zoom-in size equals the full frame, so CanZoomIn is false.
                m_maxZoomOutPtz = new Rectangle(0, 0, 640, 480);
                m_maxZoomInPtzSize = m_maxZoomOutPtz.Size;
                m_ptzScaleFactor = m_maxZoomOutPtz.Width / _maxZoomOutPtzScaled.Width;
                m_ptzZoomStep = new Size(m_maxZoomOutPtz.Width / (8 * m_ptzScaleFactor), m_maxZoomOutPtz.Height / (8 * m_ptzScaleFactor));
                SetPtzPositionForPreview(m_maxZoomOutPtz);
            }

            Invalidate();
        }
        /// <summary>
        /// Returns true only when the clipped rectangle differs from the current one; an unchanged
        /// proposal, or one that clips back to the current rectangle, repaints nothing and fires no
        /// event.
        /// </summary>
        public bool SetPtzPositionForPreview(Rectangle propsedPtz)
        {
            Debug.Assert(G.IsInPtzControlsOptionsThread());

            bool bSetOk = false;

            if (m_currentPtzPosition != propsedPtz)
            {
                Rectangle clippedPtz = ClipPtzPosition(propsedPtz);
                if (m_currentPtzPosition != clippedPtz)
                {
                    bSetOk = true;
                    m_currentPtzPosition = clippedPtz;
                    // Each value is divided by the scale factor and offset by the client origin,
                    // e.g. (320,240,160,120) at factor 5 with the client at (1,1) becomes
                    // (65,49,32,24).
                    m_currentPtzScaledAndPositioned = new Rectangle(m_clientRect.Left + m_currentPtzPosition.X / m_ptzScaleFactor,
                        m_clientRect.Top + m_currentPtzPosition.Y / m_ptzScaleFactor,
                        m_currentPtzPosition.Width / m_ptzScaleFactor,
                        m_currentPtzPosition.Height / m_ptzScaleFactor);

                    Invalidate();

                    // Handlers run synchronously here, before the caller goes on to queue any
                    // commit.
                    EventHelper.FireEventSync(PtzPositionForPreviewChanged,
                        this, new PtzPositionForPreviewChangedEventArgs(m_currentPtzPosition),
                        G.EvrotecEventLog);
                }
            }

            return (bSetOk);
        }
        /// <summary>
        /// Forces the size into the zoom range, then slides the rectangle back inside the frame
        /// without resizing it, and finally intersects with the frame as a last bound.
        /// </summary>
        Rectangle ClipPtzPosition(Rectangle proposedPtzPosition)
        {
            Debug.Assert(G.IsInPtzControlsOptionsThread());

            Rectangle clippedPtzPosition = proposedPtzPosition;

            // A proposal over the frame size in either dimension snaps to the whole frame at
            // (0,0), even if the other dimension is smaller.
            if ((clippedPtzPosition.Size.Width > m_maxZoomOutPtz.Width) ||
                (clippedPtzPosition.Size.Height > m_maxZoomOutPtz.Height))
            {
                // Zoomed all the way out, center the full size
                clippedPtzPosition.Location = new Point(0, 0);
                clippedPtzPosition.Size = m_maxZoomOutPtz.Size;
            }
            else if ((clippedPtzPosition.Size.Width < m_maxZoomInPtzSize.Width) ||
                (clippedPtzPosition.Size.Height < m_maxZoomInPtzSize.Height))
            {
                // Zoomed all the way in, center this range and make it the minimum
                clippedPtzPosition.Offset((clippedPtzPosition.Size.Width - m_maxZoomInPtzSize.Width) / 2,
                    (clippedPtzPosition.Size.Height - m_maxZoomInPtzSize.Height) / 2);
                // For a 150x110 proposal at (100,100) with a 160x120 minimum, the offset is
                // (-5,-5), giving (95,95,160,120) around the same centre.
                clippedPtzPosition.Size = m_maxZoomInPtzSize;
            }

            // Clip to left, if needed
            if (clippedPtzPosition.Left < m_maxZoomOutPtz.Left)
            {
                // A left edge of -20 is shifted right by 20 to 0.
                clippedPtzPosition.Offset(m_maxZoomOutPtz.Left - clippedPtzPosition.Left, 0);
            }
            // Clip to right, if needed
            if (clippedPtzPosition.Right > m_maxZoomOutPtz.Right)
            {
                // A 160x120 view at x=600 in a 640 frame has Right 760, so it shifts by -120 to
                // x=480.
                clippedPtzPosition.Offset((m_maxZoomOutPtz.Right - clippedPtzPosition.Right), 0);
            }
            // Clip to top, if needed
            if (clippedPtzPosition.Top < m_maxZoomOutPtz.Top)
            {
                clippedPtzPosition.Offset(0, m_maxZoomOutPtz.Top - clippedPtzPosition.Top);
            }
            // Clip to bottom, if needed
            if (clippedPtzPosition.Bottom > m_maxZoomOutPtz.Bottom)
            {
                clippedPtzPosition.Offset(0, m_maxZoomOutPtz.Bottom - clippedPtzPosition.Bottom);
            }

            // clipp to outer size
            clippedPtzPosition.Intersect(m_maxZoomOutPtz);

            return (clippedPtzPosition);
        }
        /// <summary>
        /// Sends the preset straight to the camera with a 1000 ms transition instead of going
        /// through the preview and commit timer; the preview rectangle is not changed here. Presets
        /// narrower than the minimum zoom-in width fall back to the full frame, and the thumbnail
        /// is refreshed after 1000 ms.
        /// </summary>
        public void JumpToPtzPresetPosition(PtzPreset ptzPreset)
        {
            Debug.Assert(G.IsInPtzControlsOptionsThread());

            if ((ptzPreset != null) && (m_selectedPtzCameraButton != null) && (m_selectedPtzCameraButton.Camera != null))
            {
                Rectangle ptzPositionToUse = m_maxZoomOutPtz;

                if (ptzPreset.PtzPosition.Width >= m_maxZoomInPtzSize.Width)
                {
                    ptzPositionToUse = ptzPreset.PtzPosition;
                }

                m_selectedPtzCameraButton.Camera.SetPtzPosition(ptzPositionToUse, _ptzCommitTransitionJumpToPreset);
                QueueUpdateThumbnail(_ptzUpdateThumbnailReposition);
            }
        }
        /// <summary>
        /// The button's offset is in preview pixels and is multiplied by the scale factor, so an
        /// offset of 1 moves the view 5 camera pixels at the default scale; clipping keeps it
        /// inside the frame.
        /// </summary>
        public void PerformPtzRepositionButtonAction(PtzWindowlessRepositionButton repositionButton)
        {
            Debug.Assert(G.IsInPtzControlsOptionsThread());

            CancelPendingCommitNewPtz();

            if ((m_selectedPtzCameraButton != null) && (m_selectedPtzCameraButton.Camera != null) &&
                (repositionButton != null))
            {
                Size repositionOffsetUnscaled = repositionButton.RepositionOffsetUnscaled;
                Rectangle newPtzPositionForPreview = new Rectangle(new Point(m_currentPtzPosition.Left + repositionOffsetUnscaled.Width * m_ptzScaleFactor,
                    m_currentPtzPosition.Top + repositionOffsetUnscaled.Height * m_ptzScaleFactor),
                    m_currentPtzPosition.Size);

                SetPtzPositionForPreview(newPtzPositionForPreview);
                // Nudges commit with a 10 ms transition.
                QueueCommitNewPtz(_ptzCommitTransitionNudge);
            }
        }
        /// <summary>
        /// Moves the view to the frame edge in the given direction while keeping the other
        /// coordinate and the size.
        /// </summary>
        public void PerformPtzRepositionMaxAction(ArrowDirection direction)
        {
            Debug.Assert(G.IsInPtzControlsOptionsThread());

            CancelPendingCommitNewPtz();

            if ((m_selectedPtzCameraButton != null) && (m_selectedPtzCameraButton.Camera != null))
            {
                Point locationToUse = new Point(0, 0);

                switch (direction)
                {
                    case ArrowDirection.Left:
                        locationToUse = new Point(0, m_currentPtzPosition.Top);
                        break;
                    case ArrowDirection.Right:
                        // Right and Down put the far edge on the frame edge: a 160 wide view in a
                        // 640 frame goes to x=480.
                        locationToUse = new Point(m_maxZoomOutPtz.Right - m_currentPtzPosition.Width, m_currentPtzPosition.Top);
                        break;
                    case ArrowDirection.Up:
                        locationToUse = new Point(m_currentPtzPosition.Left, 0);
                        break;
                    case ArrowDirection.Down:
                        locationToUse = new Point(m_currentPtzPosition.Left, m_maxZoomOutPtz.Bottom - m_currentPtzPosition.Height);
                        break;
                }


                Rectangle newPtzPositionForPreview = new Rectangle(locationToUse, m_currentPtzPosition.Size);

                SetPtzPositionForPreview(newPtzPositionForPreview);
                QueueCommitNewPtz(_ptzCommitTransitionNudge);
            }
        }
        /// <summary>
        /// Inflating by minus half the step on each side shrinks by one full step, 16x12 at the
        /// default scale; clipping holds the result at the minimum size.
        /// </summary>
        public void PerformPtzZoomInStep()
        {
            Debug.Assert(G.IsInPtzControlsOptionsThread());

            CancelPendingCommitNewPtz();

            if ((m_selectedPtzCameraButton != null) && (m_selectedPtzCameraButton.Camera != null))
            {
                Rectangle newPtzPositionForPreview = Rectangle.Inflate(m_currentPtzPosition,
                    -m_ptzZoomStep.Width/2, -m_ptzZoomStep.Height/2);

                SetPtzPositionForPreview(newPtzPositionForPreview);
                QueueCommitNewPtz(_ptzCommitTransitionZoom);
            }
        }
        public void PerformPtzZoomOutStep()
        {
            Debug.Assert(G.IsInPtzControlsOptionsThread());

            CancelPendingCommitNewPtz();

            if ((m_selectedPtzCameraButton != null) && (m_selectedPtzCameraButton.Camera != null))
            {
                Rectangle newPtzPositionForPreview = Rectangle.Inflate(m_currentPtzPosition,
                    +m_ptzZoomStep.Width/2, +m_ptzZoomStep.Height/2);

                SetPtzPositionForPreview(newPtzPositionForPreview);
                QueueCommitNewPtz(_ptzCommitTransitionZoom);
            }
        }
        /// <summary>
        /// zoomRangePercent is a fraction: 0 gives the full frame width and 1 the minimum width.
        /// With a 640 frame and 160 minimum, 0.5 gives 640-480*0.5=400 and height 480*400/640=300;
        /// the view is inflated about its centre to that size.
        /// </summary>
        public void PerformPtzSetZoomRangePercent(float zoomRangePercent)
        {
            Debug.Assert(G.IsInPtzControlsOptionsThread());

            CancelPendingCommitNewPtz();

            if ((m_selectedPtzCameraButton != null) && (m_selectedPtzCameraButton.Camera != null))
            {
                int newWidth = (int)Math.Round(m_maxZoomOutPtz.Width * 1.0d - ((m_maxZoomOutPtz.Width - m_maxZoomInPtzSize.Width) * zoomRangePercent * 1.0d));
                // Clearing the low bit makes the width even, so the half-difference inflate below
                // is exact when the current width is even too.
                newWidth = ((newWidth >> 1) << 1);      // Make an even number
                int newHeight = m_maxZoomOutPtz.Height * newWidth / m_maxZoomOutPtz.Width;
                Debug.Assert(newHeight % 2 == 0);

                Rectangle newPtzPositionForPreview = Rectangle.Inflate(m_currentPtzPosition,
                    (newWidth - m_currentPtzPosition.Width) / 2, (newHeight - m_currentPtzPosition.Height) / 2);

                SetPtzPositionForPreview(newPtzPositionForPreview);
                QueueCommitNewPtz(_ptzCommitTransitionZoom);
            }
        }
        /// <summary>
        /// Draws a gray fill with a one-pixel border; SetBounds insets m_clientRect by that pixel.
        /// </summary>
        public override void PaintBackground(Graphics graphics)
        {
            if (this.Visible)
            {
                graphics.FillRectangle(Brushes.Gray, Bounds);
                Rectangle rectToUse = Bounds;
                graphics.DrawLine(Pens.Black, rectToUse.Left, rectToUse.Top, rectToUse.Right - 1, rectToUse.Top);
                graphics.DrawLine(Pens.White, rectToUse.Left, rectToUse.Top, rectToUse.Left, rectToUse.Bottom - 1);
                graphics.DrawLine(Pens.Black, rectToUse.Right - 1, rectToUse.Top, rectToUse.Right - 1, rectToUse.Bottom - 1);
                graphics.DrawLine(Pens.White, rectToUse.Left, rectToUse.Bottom - 1, rectToUse.Right - 1, rectToUse.Bottom - 1);
            }
        }
		/// <summary>
		/// Draws the thumbnail and then the outline of the current view; with no camera selected a
		/// centred hint replaces both.
		/// </summary>
		public override void Paint(Graphics graphics)
		{
			if (this.Visible && this.Enabled)
			{
                if (m_selectedPtzCameraButton != null)
                {
                    // The null test outside the lock avoids locking when there is nothing to draw;
                    // it is repeated inside because the timer thread can clear the image in
                    // between.
                    if ((m_currentPtzPreviewImage != null) && 
                        graphics.Clip.IsVisible(m_currentPtzPreviewImageRect))
                    {
                        lock (m_currentPtzPreviewImageLock)
                        {
                            if (m_currentPtzPreviewImage != null)
                            {
                                graphics.DrawImageUnscaledAndClipped(m_currentPtzPreviewImage, m_currentPtzPreviewImageRect);
                            }
                        }
                    }
                    // Width and height minus one keep the outline inside the rectangle, since
                    // DrawRectangle draws one pixel past the given size.
                    graphics.DrawRectangle(m_currentPtzOutlinePen,
                        m_currentPtzScaledAndPositioned.Left,
                        m_currentPtzScaledAndPositioned.Top,
                        m_currentPtzScaledAndPositioned.Width - 1,
                        m_currentPtzScaledAndPositioned.Height - 1);
                }
                else
                {
                    StringFormat stringFormatCurVid = new StringFormat(StringFormat.GenericDefault);
                    stringFormatCurVid.Alignment = StringAlignment.Center;
                    stringFormatCurVid.LineAlignment = StringAlignment.Center;
                    stringFormatCurVid.Trimming = StringTrimming.Word;

                    RectangleF rectToUse = RectangleF.FromLTRB(m_clientRect.Left + 2,
                        m_clientRect.Top + 2,
                        m_clientRect.Right - 2,
                        m_clientRect.Bottom - 2);
                    
                    graphics.DrawString(PtzControlResources.PtzPreviewNoCameraSelected, Owner.Font, SystemBrushes.Window, rectToUse, stringFormatCurVid);

                    stringFormatCurVid.Dispose();
                }
			}
		}
		
		public override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
		}
		/// <summary>
		/// Leaving the control ends any drag and queues its commit, as releasing the button does.
		/// </summary>
		public override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (m_draggingPtzPreview)
			{
				m_draggingPtzPreview = false;
				Owner.ReleaseCapture(this);
                QueueCommitNewPtz(_ptzCommitTransitionStopDrag);
			}
            Owner.Cursor = Cursors.Arrow;
        }
		/// <summary>
		/// A press outside the outline first centres the view on the click. With the client at
		/// (1,1), a 32x24 outline and a click at (70,50), that gives (53,37) preview pixels, or
		/// (265,185) in the frame at factor 5, before clipping. Any press then starts a drag from
		/// the possibly moved position.
		/// </summary>
		public override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
            if (m_selectedPtzCameraButton != null)
            {
                if (!m_currentPtzScaledAndPositioned.Contains(e.Location))
                {
                    Point newCurrentPtzPosition =
                        new Point(e.Location.X - m_clientRect.Left - m_currentPtzScaledAndPositioned.Width / 2,
                            e.Location.Y - m_clientRect.Top - m_currentPtzScaledAndPositioned.Height / 2);

                    SetPtzPositionForPreview(new Rectangle(new Point(
                        newCurrentPtzPosition.X * m_ptzScaleFactor,
                        newCurrentPtzPosition.Y * m_ptzScaleFactor),
                    	m_currentPtzPosition.Size));
                    // This commit is queued before the drag begins.
                    QueueCommitNewPtz(_ptzCommitTransitionStopDrag);
                }

                m_draggingPtzPreview = true;
                // The start rectangle and mouse point are kept so moves are computed from them,
                // and Escape can restore the start.
                m_dragStartPtz = m_currentPtzPosition;
                m_dragStartPtzPoint = e.Location;

                Owner.Cursor = Cursors.SizeAll;
                Owner.SetCapture(this);
            }
		}
		/// <summary>
		/// Releasing ends the drag and queues a commit with a 1000 ms transition.
		/// </summary>
		public override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (m_draggingPtzPreview)
			{
				m_draggingPtzPreview = false;
				Owner.ReleaseCapture(this);
                QueueCommitNewPtz(_ptzCommitTransitionStopDrag);
			}		
		}
        /// <summary>
        /// The cursor shows the state: arrow with no camera, move cursor over the outline, and hand
        /// elsewhere, where a press recentres the view.
        /// </summary>
        public override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (m_selectedPtzCameraButton == null)
            {
                Owner.Cursor = Cursors.Arrow;
            }
            else if (m_draggingPtzPreview)
            {
				// The new left edge is the start edge plus the mouse travel times the scale
				// factor: 10 pixels right from x=100 gives x=150. Moves only update the preview;
				// the camera gets the result when the drag ends.
				SetPtzPositionForPreview(new Rectangle(
                    new Point(m_dragStartPtz.Left + (e.Location.X - m_dragStartPtzPoint.X) * m_ptzScaleFactor,
                        m_dragStartPtz.Top + (e.Location.Y - m_dragStartPtzPoint.Y) * m_ptzScaleFactor),
				    m_dragStartPtz.Size));
            }
            else if (Owner.RectangleToScreen(m_currentPtzScaledAndPositioned).Contains(Cursor.Position))
            {
                Owner.Cursor = Cursors.SizeAll;
            }
            else
            {
                Owner.Cursor = Cursors.Hand;
            }
        }
		/// <summary>
		/// If capture is lost while dragging, the drag ends and its commit is queued, then the
		/// cursor is chosen from where the pointer now is.
		/// </summary>
		public override void OnMouseCaptureChanged(EventArgs e)
		{
			base.OnMouseCaptureChanged(e);
			if (m_draggingPtzPreview)
			{
				m_draggingPtzPreview = false;
				QueueCommitNewPtz(_ptzCommitTransitionStopDrag);
				Rectangle positionRectScreen = Owner.RectangleToScreen(m_currentPtzScaledAndPositioned);

                if (positionRectScreen.Contains(Cursor.Position))
                {
                    Owner.Cursor = Cursors.SizeAll;
                }
                else if (Owner.RectangleToScreen(m_clientRect).Contains(Cursor.Position))
                {
                    Owner.Cursor = Cursors.Hand;
                }
                else
                {
                    Owner.Cursor = Cursors.Arrow;
                }
			}
		}
        /// <summary>
        /// A positive wheel delta zooms in one step, and a zero or negative one zooms out, each
        /// only while the limit allows.
        /// </summary>
        public override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            if ((m_selectedPtzCameraButton != null) && (m_selectedPtzCameraButton.Camera != null))
            {
                if (e.Delta > 0)
                {
                    if (CanZoomIn)
                    {
                        PerformPtzZoomInStep();
                    }
                }
                else if (CanZoomOut)
                {
                    PerformPtzZoomOutStep();
                }
            }
        }
        /// <summary>
        /// Escape cancels a drag by restoring and committing the start rectangle; plus and minus
        /// step the zoom; multiply and divide jump to the minimum and full-frame sizes.
        /// </summary>
        public override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            switch (e.KeyCode)
            {
                case Keys.Escape:
                    if (m_draggingPtzPreview)
                    {
                        m_draggingPtzPreview = false;
                        Owner.ReleaseCapture(this);
                        SetPtzPositionForPreview(m_dragStartPtz);
                        QueueCommitNewPtz(_ptzCommitTransitionStopDrag);

                        Rectangle positionRectScreen = Owner.RectangleToScreen(m_currentPtzScaledAndPositioned);

                        if (positionRectScreen.Contains(Cursor.Position))
                        {
                            Owner.Cursor = Cursors.SizeAll;
                        }
                        else if (Owner.RectangleToScreen(m_clientRect).Contains(Cursor.Position))
                        {
                            Owner.Cursor = Cursors.Hand;
                        }
                        else
                        {
                            Owner.Cursor = Cursors.Arrow;
                        }
                    }
                    break;
                case Keys.Add:
                case Keys.Oemplus:
                    if ((m_selectedPtzCameraButton != null) && (m_selectedPtzCameraButton.Camera != null)
                        && (CanZoomIn))
                    {
                        PerformPtzZoomInStep();
                    }
                    break;
                case Keys.Subtract:
                case Keys.OemMinus:
                    if ((m_selectedPtzCameraButton != null) && (m_selectedPtzCameraButton.Camera != null)
                        && (CanZoomOut))
                    {
                        PerformPtzZoomOutStep();
                    }
                    break;
                case Keys.Multiply:
                    if ((m_selectedPtzCameraButton != null) && (m_selectedPtzCameraButton.Camera != null)
                        && (CanZoomIn))
                    {
                        PerformPtzSetZoomRangePercent(1.0f);
                    }
                    break;
                case Keys.Divide:
                    if ((m_selectedPtzCameraButton != null) && (m_selectedPtzCameraButton.Camera != null)
                        && (CanZoomOut))
                    {
                        PerformPtzSetZoomRangePercent(0.0f);
                    }
                    break;
            }
        }
        /// <summary>
        /// The client area is the bounds inset by the one-pixel border, and the outline is
        /// recomputed because it is stored in owner coordinates.
        /// </summary>
        protected override void SetBounds(Rectangle value)
        {
            base.SetBounds(value);
            m_clientRect = Rectangle.FromLTRB(value.Left + 1, value.Top + 1, value.Right - 1, value.Bottom - 1);

            m_currentPtzScaledAndPositioned = new Rectangle(m_clientRect.Left + m_currentPtzPosition.X / m_ptzScaleFactor,
				m_clientRect.Top + m_currentPtzPosition.Y / m_ptzScaleFactor,
				m_currentPtzPosition.Width / m_ptzScaleFactor,
				m_currentPtzPosition.Height / m_ptzScaleFactor);            
        }

        /// <summary>
        /// Runs on a thread-pool thread; sends the preview rectangle to the camera with the queued
        /// transition time, then resets that time to zero.
        /// </summary>
        private void m_ptzCommitNewPtzTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            SyriRenCultureManager.SetThreadCulture();

            if ((m_selectedPtzCameraButton != null) && (m_selectedPtzCameraButton.Camera != null))
            {
                Debug.Assert(dgSDK.Ptz.IsPtzOperationInProgressForCamera(m_selectedPtzCameraButton.Camera.s8Index) == false);

                m_selectedPtzCameraButton.Camera.SetPtzPosition(m_currentPtzPosition,
                           m_ptzCommitNextTransitionMs);

                Interlocked.Exchange(ref m_ptzCommitNextTransitionMs, 0);
            }
        }
        /// <summary>
        /// Grabs a frame only in live view: first the displayed video image, then a key frame if
        /// none is displayed; with neither, the preview is cleared.
        /// </summary>
        private void m_ptzUpdateThumbnailTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            SyriRenCultureManager.SetThreadCulture();

            if (m_selectedPtzCameraButton != null)
            {
                CCamera cameraToUse = m_selectedPtzCameraButton.Camera;
                if ((cameraToUse != null) && (G.MainForm.DvssMode == DvssModes.LiveView))
                {
                    IntPtr hBitmapInt = CDxCam.VMR_GetCurrentImage_AsBitmap(cameraToUse.s8Index, G.MainForm.DvssMode);        // can return null if user not in live mode or camera has no video yet
                    if (hBitmapInt == IntPtr.Zero)
                    {
                        hBitmapInt = CDxCam.GetCurrentKeyFrameImageFromBaseGraph(cameraToUse.s8Index);                  // if no video visible then this will give us an iFrame or nullptr
                    }
                    if (hBitmapInt != IntPtr.Zero)
                    {
                        // FromHbitmap makes a GDI+ copy, so the GDI handle is deleted below
                        // whether or not a copy was made.
                        Bitmap videoImage = Bitmap.FromHbitmap(hBitmapInt);
                        if (videoImage != null)
                        {
                            Bitmap videoClipBmp = videoImage;
                            // The thumbnail matches the outline's size, so Paint can draw it
                            // unscaled at the outline position.
                            Image image = videoClipBmp.GetThumbnailImage(m_currentPtzScaledAndPositioned.Width,
                                m_currentPtzScaledAndPositioned.Height, GetImageThumbnailCallback, IntPtr.Zero);

                            // SetPreviewImage keeps its own copy, so this one is disposed straight
                            // after.
                            SetPreviewImage(image, m_currentPtzScaledAndPositioned);
                            image.Dispose();

                            videoImage.Dispose();
                        }
                        Gdi32.DeleteObject(hBitmapInt);
                        hBitmapInt = IntPtr.Zero;
                    }
                    else
                    {
                        ClearPreviewImage();
                    }
                }
            }
        }
        /// <summary>
        /// Ignores camera position reports while this control is disabled, dragging or waiting to
        /// commit, so a report of an older position cannot pull the preview away from the user's
        /// edit. Calls from other threads are re-posted to the owner's UI thread, where the same
        /// checks run again, and only the selected camera's report moves the preview.
        /// </summary>
        private void CameraMgr_OnAnyCameraPtzPositionChanged(object sender, CCamera.PtzPositionEventArgs e)
        {
            if (Enabled && (!m_draggingPtzPreview) && (!m_ptzCommitNewPtzTimer.Enabled))
            {
                if (Owner.InvokeRequired)
                {
                    Owner.BeginInvoke(new EventHandler<CCamera.PtzPositionEventArgs>(CameraMgr_OnAnyCameraPtzPositionChanged), 
                        sender, e);
                }
                else
                {
                    CCamera camera = sender as CCamera;

                    if ((m_selectedPtzCameraButton != null) && (m_selectedPtzCameraButton.Camera != null) 
                        && (object)m_selectedPtzCameraButton.Camera == (object)camera)
                    {
                        SetPtzPositionForPreview(camera.PtzPosition);
                    }
                }

            }
        }

        /// <summary>
        /// Transition times in milliseconds passed to the camera with each commit, followed by
        /// thumbnail delays.
        /// </summary>
        private const int _ptzCommitTransitionStopDrag = 1000;
        private const int _ptzCommitTransitionNudge = 10;
        private const int _ptzCommitTransitionRecenter = 1000;
        private const int _ptzCommitTransitionJumpToPreset = 1000;
        private const int _ptzCommitTransitionZoom = 500;
        private const int _ptzUpdateThumbnailReposition = 1000;
        private const int _ptzUpdateThumbnailSelectCamera = 10;

        /// <summary>
        /// Preview box size in preview pixels; the frame width divided by its width gives the
        /// integer scale factor.
        /// </summary>
        private readonly Rectangle _maxZoomOutPtzScaled = new Rectangle(0, 0, 128, 96);     // Approximately 0.2 scale factor 640x480->128x96
        private Rectangle m_clientRect = new Rectangle(0, 0, 0, 0);
        private bool m_draggingPtzPreview = false;
        private Rectangle m_dragStartPtz = Rectangle.Empty;
        private Point m_dragStartPtzPoint = new Point(-1, -1);
        private Pen m_currentPtzOutlinePen = new Pen(C.Color_CorporateDarkGreen);
        /// <summary>
        /// Guarded by m_currentPtzPreviewImageLock, since it is written from the thumbnail timer
        /// thread and read by Paint.
        /// </summary>
        private Bitmap m_currentPtzPreviewImage = null;
        /// <summary>
        /// Current view in frame coordinates; m_currentPtzScaledAndPositioned is the same rectangle
        /// in owner coordinates, derived by the scale factor and client origin.
        /// </summary>
        private Rectangle m_currentPtzPosition = new Rectangle(0, 0, 640, 480);
        private Rectangle m_currentPtzScaledAndPositioned = new Rectangle(0, 0, 128, 96);
        private Rectangle m_maxZoomOutPtz = new Rectangle(0, 0, 640, 480);
        private Size m_maxZoomInPtzSize = new Size(160, 120);
        private int m_ptzScaleFactor = 5;
        private Size m_ptzZoomStep = new Size(16, 12);
        /// <summary>
        /// Written with Interlocked because the queue call and the timer handler run on different
        /// threads.
        /// </summary>
        private int m_ptzCommitNextTransitionMs = 0;
        private object m_currentPtzPreviewImageLock = new object();
        private System.Timers.Timer m_ptzCommitNewPtzTimer = null;
        private System.Timers.Timer m_ptzUpdateThumbnailTimer = null;
        private Rectangle m_currentPtzPreviewImageRect = new Rectangle(0, 0, 128, 96);
        private PtzWindowlessCameraButton m_selectedPtzCameraButton = null;

        /// <summary>
        /// Carries the button the user asked to select, which may differ from the button actually
        /// selected.
        /// </summary>
        public class SelectedCameraForPtzControlChangedEventArgs : EventArgs
        {
            PtzWindowlessCameraButton m_ptzCameraButton;

            public SelectedCameraForPtzControlChangedEventArgs(PtzWindowlessCameraButton ptzCameraButton)
            {
                m_ptzCameraButton = ptzCameraButton;
            }

            public PtzWindowlessCameraButton PtzCameraButton
            {
                get
                {
                    return (m_ptzCameraButton);
                }
            }
        }
        public event EventHandler<SelectedCameraForPtzControlChangedEventArgs> SelectedCameraForPtzControlChanged;

        /// <summary>
        /// Carries the clipped position in frame coordinates.
        /// </summary>
        public class PtzPositionForPreviewChangedEventArgs : EventArgs
        {
            Rectangle m_newPtzPosition;

            public PtzPositionForPreviewChangedEventArgs(Rectangle newPtzPosition)
            {
                m_newPtzPosition = newPtzPosition;
            }

            public Rectangle NewPtzPosition
            {
                get
                {
                    return (m_newPtzPosition);
                }
            }
        }
        public event EventHandler<PtzPositionForPreviewChangedEventArgs> PtzPositionForPreviewChanged;

        /// <summary>
        /// GetThumbnailImage requires an abort delegate; this one never aborts.
        /// </summary>
        static Image.GetThumbnailImageAbort GetImageThumbnailCallback = new Image.GetThumbnailImageAbort(ThumbnailCallback);
        private static bool ThumbnailCallback() { return false; }
	}

	#endregion
}

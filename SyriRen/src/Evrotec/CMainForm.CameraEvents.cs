/*
 * Keeps the main form's per-camera status buttons and tooltips in step with camera and
 * camera-manager events, and also builds the form's initial state. Each event handler first checks
 * InvokeRequired and, when called off the UI thread, re-posts itself with BeginInvoke so that
 * every control update runs on the UI thread. The per-camera update methods read flags and the
 * UPnP state from a CCamera and choose a bitmap and tooltip for one slot numbered from 1. Events
 * that can move cameras between slots refresh every slot up to C.s8MaxSyriRenCams. The constructor
 * sets fields, calls InitializeComponent, skins child controls from the main skin bitmap, starts a
 * background watchdog thread and hooks SizeChanged, which stops or restarts live video graphs as
 * the window is hidden or shown.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Globalization;    // CultureInfo
using System.Linq;

using Syriren.Core.Attributes;
using SyriRen.Interop;
using SyriRen.Logging;

namespace SyriRen.Evrotec
{
   public partial class CMainForm : System.Windows.Forms.Form, System.Windows.Forms.IMessageFilter
   {
      public event ModeChangeEvent_Phase1 OnDvssModeChanged_Phase1;
      public event ModeChangeEvent_Phase2 OnDvssModeChanged_Phase2;

      /// <summary>
      /// Handle cursor event from time line.
      /// </summary>
      private void TimeLine_OnCursorTimeChange()
      {
         // Invalidate only marks the panel for repainting, so the new cursor time appears on the
         // next paint rather than at once.
         m_Panel_DateTime.Invalidate();
      }
      /// <summary>
      /// Called when main form should update calendar when time line cursor
      /// day changes.
      /// </summary>
      private void TimeLine_OnCursorDateChange()
      {
         // The time line may not exist yet; s64CursorTime is a Windows file time, and FromFileTime
         // turns it into a local DateTime for the calendar.
         if (G.TimeLine != null)
         {
            Calendar_SetDate(DateTime.FromFileTime(G.TimeLine.s64CursorTime));
            Calendar.Invalidate();
         }
      }
      /// <summary>
      /// Discovery changes affect both the detected button and the enabled-live button, because the
      /// enabled button's hover text also depends on UPnPState.
      /// </summary>
      private void OnCameraDiscoveryStatusChanged(object sender, CCamera.CameraEventArgs e)
      {
         // Off the UI thread, the same handler is queued with the same arguments and this call
         // returns; the queued call comes back on the UI thread, where InvokeRequired is false.
         // BeginInvoke does not wait, so the raising thread is not blocked.
         if (InvokeRequired)
         {
            CCameraMgr.AnyCameraDiscoveryStatusChangedEvent d = new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(OnCameraDiscoveryStatusChanged);
            BeginInvoke(d, new object[] { sender, e });
            return;
         }

         // A direct cast throws if sender is some other type; a null sender passes the cast and is
         // filtered by the check below.
         CCamera Camera = (CCamera)sender;

         if (Camera != null)
         {
            UpdateDetectedButtonAndTooltips(Camera, Camera.s8CameraNumber);
            UpdateCamEnabledButtonAndTooltips(Camera, Camera.s8CameraNumber);
         }
      }
      /// <summary>
      /// Refreshes the detected button for every slot from 1 to C.s8MaxSyriRenCams; when
      /// CameraNumber2Camera gives null for a slot, that slot gets the not-detected bitmap and the
      /// no-camera tooltip.
      /// </summary>
      public void UpdateAllDetectedButtonsAndTooltips()
      {
         if (InvokeRequired)
         {
            this.BeginInvoke((MethodInvoker)UpdateAllDetectedButtonsAndTooltips);
            return;
         }

         for (sbyte s8Cam = 1; s8Cam <= C.s8MaxSyriRenCams; s8Cam++)
         {
            CCamera Camera = G.CameraMgr.CameraNumber2Camera(s8Cam);
            UpdateDetectedButtonAndTooltips(Camera, s8Cam);
         }
      }
      /// <summary>
      /// Picks one of three bitmaps per slot (not detected, detected with alerts armed, detected
      /// with alerts disarmed) and sets the tooltip. Slot numbers above 6 match no switch case, so
      /// BitmapToUse stays null and the button's image is cleared.
      /// </summary>
      public void UpdateDetectedButtonAndTooltips(CCamera aCamera, sbyte s8CamNum)
      {
         // Update the camera is enabled and detected button at the bottom of this form:
         if (s8CamNum < 1)
            return; // invalid range

         // These defaults give the not-detected look when aCamera is null; for a camera that
         // exists but is not detected, the tooltip text stays null.
         bool bCamDetected = false;
         string strToolTipText = null;
         CCamera._UPnPState UPnPState = CCamera._UPnPState.NotDetected;

         if (aCamera != null)
         {
            // A deleted camera returns before anything is changed, so its button keeps whatever it
            // showed last.
            if (aCamera.bIsDeleted)
               return; // the camera has been deleted, so this button doesn't exist anymore

            UPnPState = aCamera.UPnPState;

            // Four states count as detected, including DetectedButDisabled and the in-progress
            // states; any other state, such as NotDetected, leaves bCamDetected false.
            if ((UPnPState == CCamera._UPnPState.DetectedAndReady)
            || (UPnPState == CCamera._UPnPState.InitInProgress)
            || (UPnPState == CCamera._UPnPState.AddSinkReceived)
            || (UPnPState == CCamera._UPnPState.DetectedButDisabled))
            {
               bCamDetected = true;
            }
         }
         else
         {
            strToolTipText = Evrotec.Properties.Resources.MainForm_NoCamera;
         }

         // At the end of this if/then/else, assign one of the following bitmaps to the camera's UPNP detected state button:
         // m_Bitmap_NotDet_C1, _C2, _C3, _C4, _C5, _C6
         // m_Bitmap_Det_AlertsEnabled_C1, _C2, _C3, _C4, _C5, _C6
         // m_Bitmap_Det_AlertsDisabled_C1, _C2, _C3, _C4, _C5, _C6

         bool bAlertsEnabled = false;
         if (bCamDetected == true)
         {
            // The scheduler and armed status are updated first, so the AlertsArmedStatus and
            // bAlertsAreArmed reads below see current values.
            aCamera.UpdateSchedulerState_Alerts();
            aCamera.UpdateAlertsAreArmedStatus();
            CCamera.AlertsArmed AlertsArmedStatus = aCamera.AlertsArmedStatus;
            // The tooltip is the localized description attached to the AlertsArmed enum value,
            // looked up through the form's resource manager.
            strToolTipText = EnumAttributeHelper.GetDescription(aCamera.AlertsArmedStatus, Evrotec.Properties.Resources.ResourceManager);
            bAlertsEnabled = aCamera.bAlertsAreArmed;
         }

         Bitmap BitmapToUse = null;

         // Example: slot 3, camera detected, alerts not armed gives bCamDetected true and
         // bAlertsEnabled false, so m_Bitmap_Det_AlertsDisabled_C3 is chosen.
         switch (s8CamNum)
         {
            case 1:
               if (bCamDetected == false) { BitmapToUse = this.m_Bitmap_NotDet_C1; }
               else if (bAlertsEnabled == true) { BitmapToUse = m_Bitmap_Det_AlertsEnabled_C1; }
               else { BitmapToUse = m_Bitmap_Det_AlertsDisabled_C1; }
               break;
            case 2:
               if (bCamDetected == false) { BitmapToUse = this.m_Bitmap_NotDet_C2; }
               else if (bAlertsEnabled == true) { BitmapToUse = m_Bitmap_Det_AlertsEnabled_C2; }
               else { BitmapToUse = m_Bitmap_Det_AlertsDisabled_C2; }
               break;
            case 3:
               if (bCamDetected == false) { BitmapToUse = this.m_Bitmap_NotDet_C3; }
               else if (bAlertsEnabled == true) { BitmapToUse = m_Bitmap_Det_AlertsEnabled_C3; }
               else { BitmapToUse = m_Bitmap_Det_AlertsDisabled_C3; }
               break;
            case 4:
               if (bCamDetected == false) { BitmapToUse = this.m_Bitmap_NotDet_C4; }
               else if (bAlertsEnabled == true) { BitmapToUse = m_Bitmap_Det_AlertsEnabled_C4; }
               else { BitmapToUse = m_Bitmap_Det_AlertsDisabled_C4; }
               break;
            case 5:
               if (bCamDetected == false) { BitmapToUse = this.m_Bitmap_NotDet_C5; }
               else if (bAlertsEnabled == true) { BitmapToUse = m_Bitmap_Det_AlertsEnabled_C5; }
               else { BitmapToUse = m_Bitmap_Det_AlertsDisabled_C5; }
               break;
            case 6:
               if (bCamDetected == false) { BitmapToUse = this.m_Bitmap_NotDet_C6; }
               else if (bAlertsEnabled == true) { BitmapToUse = m_Bitmap_Det_AlertsEnabled_C6; }
               else { BitmapToUse = m_Bitmap_Det_AlertsDisabled_C6; }
               break;
         }

         Panel ButtonToUpdate = GetButton_CamDetected(s8CamNum);
         ButtonToUpdate.BackgroundImage = BitmapToUse;

         // String != compares text, so SetToolTip runs only when the wording actually changes and
         // an unchanged tooltip is not reset.
         if (m_ToolTip.GetToolTip(ButtonToUpdate) != strToolTipText)
         {   // only update if the tooltip has changed
            m_ToolTip.SetToolTip(ButtonToUpdate, strToolTipText);
         }
      }
      /// <summary>
      /// Both LEDs are refreshed because the recording LED also depends on the streaming flag.
      /// </summary>
      private void OnCameraStreamingStatusChanged(object sender, CCamera.CameraEventArgs e)
      {
         if (InvokeRequired)
         {
            CCamera.CameraStreamingStatusChangedEvent d = new CCamera.CameraStreamingStatusChangedEvent(OnCameraStreamingStatusChanged);
            BeginInvoke(d, new object[] { sender, e });
            return;
         }

         CCamera Camera = (CCamera)sender;

         if (Camera != null)
         {
            UpdateStreamingButtonAndTooltips(Camera, Camera.s8CameraNumber);
            UpdateRecordingButtonAndTooltips(Camera, Camera.s8CameraNumber);
         }
      }
      /// <summary>
      /// Sets the green LED and its tooltip from bStreamingActive; a null camera shows the LED off
      /// with the inactive tooltip.
      /// </summary>
      public void UpdateStreamingButtonAndTooltips(CCamera aCamera, sbyte s8CamNum)
      {
         if (s8CamNum < 1)
            return; // invalid range

         // The button is fetched before the deleted check, but a deleted camera still returns
         // without changing it.
         Panel LedButton = GetButton_StreamingLed(s8CamNum);

         bool bStreamingActive = false;

         if (aCamera != null)
         {
            if (aCamera.bIsDeleted)
               return; // the camera has been deleted, so this button doesn't exist anymore

            bStreamingActive = aCamera.bStreamingActive;
         }

         if (bStreamingActive == true) { LedButton.BackgroundImage = m_Bitmap_LED_Green_On; }
         else { LedButton.BackgroundImage = m_Bitmap_LED_Green_Off; }

         string strTooltip = null;
         if (bStreamingActive == false)
            strTooltip = Evrotec.Properties.Resources.MainForm_VideoInactive;
         else
            strTooltip = Evrotec.Properties.Resources.MainForm_VideoActive;

         // The same compare-then-set pattern as the detected button keeps SetToolTip calls to real
         // changes.
         if (m_ToolTip.GetToolTip(LedButton) != strTooltip)
         {
            m_ToolTip.SetToolTip(LedButton, strTooltip);
         }
      }
      private void OnCameraRecordingStatusChanged(object sender, CCamera.CameraEventArgs e)
      {
         if (InvokeRequired)
         {
            CCamera.CameraRecordingStatusChangedEvent d = new CCamera.CameraRecordingStatusChangedEvent(OnCameraRecordingStatusChanged);
            BeginInvoke(d, new object[] { sender, e });
            return;
         }

         CCamera Camera = (CCamera)sender;

         if (Camera != null)
         {
            UpdateRecordingButtonAndTooltips(Camera, Camera.s8CameraNumber);
         }
      }
      /// <summary>
      /// Sets the red recording LED and tooltip for one slot; a null camera shows it off.
      /// </summary>
      public void UpdateRecordingButtonAndTooltips(CCamera aCamera, sbyte s8CamNum)
      {
         if (s8CamNum < 1)
            return; // invalid range

         Panel LedButton = GetButton_RecordingLed(s8CamNum);

         bool bRecordingActive = false;

         if (aCamera != null)
         {
            if (aCamera.bIsDeleted)
               return; // the camera has been deleted, so this button doesn't exist anymore

            // Recording counts only while streaming too: with bRecordingActive true and
            // bStreamingActive false, the LED is off and the tooltip says not recording.
            bRecordingActive = aCamera.bRecordingActive && aCamera.bStreamingActive;
         }

         if (bRecordingActive == true) { LedButton.BackgroundImage = m_Bitmap_LED_Red_On; }
         else { LedButton.BackgroundImage = m_Bitmap_LED_Red_Off; }

         string strTooltip = null;
         if (bRecordingActive == false)
            strTooltip = Evrotec.Properties.Resources.MainForm_NotRecording;
         else
            strTooltip = Evrotec.Properties.Resources.MainForm_Recording;

         if (m_ToolTip.GetToolTip(LedButton) != strTooltip)
         {
            m_ToolTip.SetToolTip(LedButton, strTooltip);
         }
      }
      private void OnCameraEnabledLiveChanged(object sender, CCamera.CameraEventArgs e)
      {
         if (InvokeRequired)
         {
            CCameraMgr.AnyCameraEnabledLiveChangedEvent d = new CCameraMgr.AnyCameraEnabledLiveChangedEvent(OnCameraEnabledLiveChanged);
            BeginInvoke(d, new object[] { sender, e });
            return;
         }

         CCamera Camera = (CCamera)sender;

         if (Camera != null)
         {
            UpdateCamEnabledButtonAndTooltips(Camera, Camera.s8CameraNumber);
         }
      }
      /// <summary>
      /// Uses two ToolTip objects on the same panel: m_Tooltip_CamEnabledButton_Disabled holds a
      /// per-camera message only while the camera is disabled for live view, and
      /// m_Tooltip_CamEnabledButton_Normal holds the on/off hint built below.
      /// </summary>
      public void UpdateCamEnabledButtonAndTooltips(CCamera aCamera, sbyte s8CamNum)
      {
         if (s8CamNum < 1)
            return; // invalid range

         Panel IndicatorButton = GetButton_CamEnabled_Live(s8CamNum);

         bool bIsEnabled = false;

         if (aCamera != null)
         {
            if (aCamera.bIsDeleted)
               return; // the camera has been deleted, so this button doesn't exist anymore

            bIsEnabled = aCamera.bEnabled_Live;
         }

         // Set popup ToolTip for hover when disabled:
         if (aCamera == null)
         {
            // With no camera, the disabled-message tooltip is cleared and the neutral bitmap is
            // shown.
            m_Tooltip_CamEnabledButton_Disabled.SetToolTip(IndicatorButton, null);
            IndicatorButton.BackgroundImage = m_Bitmap_CamEnabled_None;
         }
         else if (bIsEnabled == true)
         {
            m_Tooltip_CamEnabledButton_Disabled.SetToolTip(IndicatorButton, null);

            if (aCamera.UPnPState != CCamera._UPnPState.DetectedAndReady)
               IndicatorButton.BackgroundImage = m_Bitmap_CamEnabled_On_Active;
            else
               IndicatorButton.BackgroundImage = m_Bitmap_CamEnabled_On_Active;
         }
         else
         {   // bIsEnabled == false
            // The localized format text receives the camera number under the current culture, so
            // the message names the camera that was turned off.
            m_Tooltip_CamEnabledButton_Disabled.SetToolTip(IndicatorButton,
                                                   string.Format(CultureInfo.CurrentCulture,
                                                                 Evrotec.Properties.Resources.MainForm_CamEnabledButtonTooltip_Camera0HasBeenDisabledForLiveView_Format,
                                                                 aCamera.s8CameraNumber));

            IndicatorButton.BackgroundImage = m_Bitmap_CamEnabled_Off;
         }

         string strToolTip = G.CameraMgr.GetToolTipString(s8CamNum);

         // Set normal ToolTip for hover + ctrl key:
         string strToolTip_HoverCtrl = null;

         // Hint choice: disabled with DetectedAndReady or DetectedButDisabled gives
         // OffClickToTurnOn, disabled in any other state gives OffCameraNotDetected; enabled
         // follows the same split with the On texts; a null camera gives MainForm_NoCamera either
         // way.
         if (bIsEnabled == false)
         {
            if (aCamera != null)
            {
               CCamera._UPnPState UPnPState = aCamera.UPnPState;
               if (UPnPState == CCamera._UPnPState.DetectedAndReady)
                  strToolTip_HoverCtrl = Evrotec.Properties.Resources.MainForm_CamEnabledButtonTooltip_OffClickToTurnOn;
               else if (UPnPState == CCamera._UPnPState.DetectedButDisabled)
                  strToolTip_HoverCtrl = Evrotec.Properties.Resources.MainForm_CamEnabledButtonTooltip_OffClickToTurnOn;
               else
                  strToolTip_HoverCtrl = Evrotec.Properties.Resources.MainForm_CamEnabledButtonTooltip_OffCameraNotDetected;
            }
            else
               strToolTip_HoverCtrl = Evrotec.Properties.Resources.MainForm_NoCamera;
         }
         else
         {   // is enabled
            if (aCamera != null)
            {
               if (aCamera.UPnPState == CCamera._UPnPState.DetectedAndReady)
                  strToolTip_HoverCtrl = Evrotec.Properties.Resources.MainForm_CamEnabledButtonTooltip_OnClickToTurnOff;
               else if (aCamera.UPnPState == CCamera._UPnPState.DetectedButDisabled)
                  strToolTip_HoverCtrl = Evrotec.Properties.Resources.MainForm_CamEnabledButtonTooltip_OnClickToTurnOff;
               else
                  strToolTip_HoverCtrl = Evrotec.Properties.Resources.MainForm_CamEnabledButtonTooltip_OnCameraNotDetected;
            }
            else
               strToolTip_HoverCtrl = Evrotec.Properties.Resources.MainForm_NoCamera;
         }

         // only update if the tooltip has changed:
         if (m_Tooltip_CamEnabledButton_Normal.GetToolTip(IndicatorButton) != strToolTip_HoverCtrl)
         {
            // Compared against the current text first, as with the other buttons.
            m_Tooltip_CamEnabledButton_Normal.SetToolTip(IndicatorButton, strToolTip_HoverCtrl);
         }
      }
      /// <summary>
      /// A camera number change can move a camera to another slot's buttons, so every slot is
      /// refreshed rather than only the sender's.
      /// </summary>
      private void OnAnyCameraNumberChanged(object sender, CCamera.CameraEventArgs e)
      {
         if (InvokeRequired)
         {
            CCameraMgr.AnyCameraNumberChangedEvent d = new CCameraMgr.AnyCameraNumberChangedEvent(OnAnyCameraNumberChanged);
            BeginInvoke(d, new object[] { sender, e });
            return;
         }

         // Update all buttons on main form:
         for (sbyte s8Cam = 1; s8Cam <= C.s8MaxSyriRenCams; s8Cam++)
         {
            UpdateAllCameraButtons(s8Cam);
         }
      }
      /// <summary>
      /// A new camera object can fill a slot that showed no camera, so all slots are refreshed.
      /// </summary>
      private void OnCameraObjectCreated(object sender, CCameraMgr.CameraMgrEventArgs e)
      {
         if (InvokeRequired)
         {
            CCameraMgr.CameraObjectCreatedEvent d = new CCameraMgr.CameraObjectCreatedEvent(OnCameraObjectCreated);
            BeginInvoke(d, new object[] { sender, e });
            return;
         }

         // Update all buttons on main form:
         for (sbyte s8Cam = 1; s8Cam <= C.s8MaxSyriRenCams; s8Cam++)
         {
            UpdateAllCameraButtons(s8Cam);
         }
      }

      /// <summary> (thread safe)
      /// Called by static camera manager from RemoveCamera when all camera objects and
      /// references to a camera have been destroyed and the camera object finalizer (destructor)
      /// has run.
      /// </summary>
      private void OnCameraObjectDestroyed(object sender, CCameraMgr.CameraMgrEventArgs e)
      {
         // Refreshing every slot after destruction lets the freed slot fall back to its no-camera
         // look.
         if (InvokeRequired)
         {
            CCameraMgr.CameraObjectDestroyedEvent d = new CCameraMgr.CameraObjectDestroyedEvent(OnCameraObjectDestroyed);
            BeginInvoke(d, new object[] { sender, e });
            return;
         }

         // Update all buttons on main form:
         for (sbyte s8Cam = 1; s8Cam <= C.s8MaxSyriRenCams; s8Cam++)
         {
            UpdateAllCameraButtons(s8Cam);
         }
      }
      /// <summary> (thread safe)
      /// Called by static camera manager from RemoveCamera when the camera has been removed from
      /// the list of cameras and the associated data file has been scheduled for deletion.
      /// </summary>
      private void OnAnyCameraRemoved(object sender, CCameraMgr.CameraRemovedEventArgs e)
      {
         // Same full refresh as the other manager events, run on the UI thread after re-posting.
         if (InvokeRequired)
         {
            CCameraMgr.CameraRemovedEvent d = new CCameraMgr.CameraRemovedEvent(OnAnyCameraRemoved);
            BeginInvoke(d, new object[] { sender, e });
            return;
         }

         // Update all buttons on main form:
         for (sbyte s8Cam = 1; s8Cam <= C.s8MaxSyriRenCams; s8Cam++)
         {
            UpdateAllCameraButtons(s8Cam);
         }
      }

      /// <summary> (thread safe)
      /// Called by the video file manager when the free space left on the video drive
      /// is low compared to the disk quota. Unless all cameras are being converted, a
      /// warning is shown, and the disk usage form is opened if the user confirms.
      /// 
      /// This function is to be called from a random thread, so we need to Invoke if necessary.
      /// </summary>
      private void VideoFileManager_LowAvailableFreeSpaceSinceQuotaChange(object sender, EventArgs e)
      {
         if (InvokeRequired)
         {
            EventHandler d = new EventHandler(VideoFileManager_LowAvailableFreeSpaceSinceQuotaChange);
            BeginInvoke(d, new object[] { sender, e });
            return;
         }

         // When all cameras are being converted, the handler does nothing: no drive query and no
         // message box.
         if (!G.bConvertingAllCameras)
         {
            // Get available free space in the Root video directory drive:
            Int64 s64AvailableFreeBytes = 0;
            // If the root video directory is not valid, or the drive lookup throws, the message
            // shows this text and 0 free bytes.
            string strVideoDriveLetter = "(invalid)";
            if (G.VideoFileManager.IsRootVideoDirectoryValid)
            {
               try
               {
                  // Any failure in creating DriveInfo or reading its values is caught below, so
                  // the warning is still shown.
                  DriveInfo Drive = new DriveInfo(G.VideoFileManager.RootVideoDirectory);
                  s64AvailableFreeBytes = Drive.AvailableFreeSpace;
                  strVideoDriveLetter = Drive.Name;
               }
               catch (Exception Exc)
               {
                  // The log entry names the current method through reflection and includes the
                  // full exception text.
                  G.EvrotecEventLog.Write(LogLevel.Error, string.Format(CultureInfo.InvariantCulture,
                                                                      "Unexpected exception in {0} trying to determine available free space and drive letter:\r\n{1}",
                                                                      MethodBase.GetCurrentMethod().Name, Exc));
               }
            }

            // Throw up a message box:
            string strMsg = string.Format(CultureInfo.CurrentCulture,
                                          Evrotec.Properties.Resources.VideoFileManager_VideoDriveRunningLowOnFreeDiskSpace,
                                          strVideoDriveLetter,
                                          Shlwapi.StrFormatByteSize(s64AvailableFreeBytes),
                                          Shlwapi.StrFormatByteSize(G.VideoFileManager.DiskQuotaBytes));

            // OK opens the disk usage form; Cancel or closing the box does nothing more.
            DialogResult Result = ShowModalMessageBox(strMsg, Evrotec.Properties.Resources.VideoFileManager_LowDiskSpaceWarning,
                                                      MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);

            if (Result == DialogResult.OK)
            {
               // Show the "Disk usage is near quota" form:
               G.DiskUsageForm.ShowFormRequest();
            }
         }
      }

      private DateTime m_lastTimeShown = DateTime.Now;

      // Jog / shuttle control bitmaps:
      private Bitmap m_Bitmap_Jog_ShuttleWheel = new Bitmap(MyBitmaps.Jog_ShuttleWheel);
      /// <summary>
      /// Each new Bitmap(...) makes a separate copy of the resource image, so these bitmaps belong
      /// to the form; the _Down variants hold the pressed look of the same jog/shuttle controls.
      /// </summary>
      private Bitmap m_Bitmap_Jog_PrevSeg = new Bitmap(MyBitmaps.Jog_PrevSeg);
      private Bitmap m_Bitmap_Jog_PrevSeg_Down = new Bitmap(MyBitmaps.Jog_PrevSeg_Down);
      private Bitmap m_Bitmap_Jog_NextSeg = new Bitmap(MyBitmaps.Jog_NextSeg);
      private Bitmap m_Bitmap_Jog_NextSeg_Down = new Bitmap(MyBitmaps.Jog_NextSeg_Down);
      private Bitmap m_Bitmap_Jog_FrameLeft = new Bitmap(MyBitmaps.Jog_FrameLeft);
      private Bitmap m_Bitmap_Jog_FrameLeft_Down = new Bitmap(MyBitmaps.Jog_FrameLeft_Down);
      private Bitmap m_Bitmap_Jog_FrameRight = new Bitmap(MyBitmaps.Jog_FrameRight);
      private Bitmap m_Bitmap_Jog_FrameRight_Down = new Bitmap(MyBitmaps.Jog_FrameRight_Down);
      private Bitmap m_Bitmap_Jog_RightPlay = new Bitmap(MyBitmaps.Jog_Play);
      private Bitmap m_Bitmap_Jog_RightPlay_Down = new Bitmap(MyBitmaps.Jog_Play_Down);
      private Bitmap m_Bitmap_Jog_RightPause = new Bitmap(MyBitmaps.Jog_Pause);
      private Bitmap m_Bitmap_Jog_RightPause_Down = new Bitmap(MyBitmaps.Jog_Pause_Down);
      private Bitmap m_Bitmap_Jog_Background = new Bitmap(MyBitmaps.Jog_Background);

      /// <summary>
      /// Delays for frame bumping: a longer first delay followed by a shorter repeat delay, 750
      /// against 150, five times as long.
      /// </summary>
      private int m_s32BumpFrameDelay_FirstTime = 750;
      private int m_s32BumpFrameDelay_Repeat = 150;
      private bool m_bAllowAutoAdjustWarning = true;
      /// <summary>
      /// DateTime.MinValue is earlier than any real time, so any later comparison treats these as
      /// not yet set.
      /// </summary>
      private DateTime m_settingsFileLastSaveTime = DateTime.MinValue;
      private DateTime m_settingsFileLastSaveTimeOriginal = DateTime.MinValue;
      private DateTime m_dtTimeOfLastWebServerUpdate = new DateTime(2004, 1, 1);
      private string m_lastAlertStatusText = string.Empty;
      /// <summary>
      /// A private object serves as the lock, so outside code cannot take the same lock by
      /// accident.
      /// </summary>
      private object m_Lock_UpdateSchedulerGui = new object();

      /// <summary>
      /// Order matters: non-designer objects such as the NTP checker and month calendar are created
      /// first, designer controls exist only after InitializeComponent, and the SizeChanged hook is
      /// added last.
      /// </summary>
      public CMainForm()
      {
         m_DateTimeFormatInfo = SyriRenCultureManager.FormatCulture.DateTimeFormat;

         if (G.bWantSplashScreen)
         {
            G.EvrotecSplashScreen.ChangeProgressText(Evrotec.Properties.Resources.SplashScreenMsg_InitMainForm);
            // The post-increment passes the current progress value and then advances the shared
            // counter for the next start-up step.
            G.EvrotecSplashScreen.UpdateProgress(G.s32InitProgress++, 18);
         }

         m_NTPTimeChecker = new NTPTimeChecker();
         m_NTPTimeCheckInfo = new NTPTimeChecker.PcTimeCheckInfo();
         // Called right after the checker is created, because UpdateNTPTimeChecker does nothing
         // while m_NTPTimeChecker is null.
         UpdateNTPTimeChecker();

         m_MonthCalendar = new CDateSelector();
         // The calendar cannot go back before the earliest file time the program accepts.
         m_MonthCalendar.MinDate = DateTime.FromFileTime(C.s64EarliestLegalFileTime);

         // Degrees-to-radians factor, about 3.14159265 / 180; for example 90 degrees times it
         // gives about 1.5708 radians.
         m_fPiOver180 = 0.017453292f;

         CEncrypt.SetMinMaxPwdLen(C.s16PwdLen_Min, C.s16PwdLen_Max);

         InitializeComponent();

         m_Panel_Info.BackgroundImage = MyBitmaps.Panel_Info;
         m_Panel_DateTime.BackgroundImage = MyBitmaps.Panel_DigitalClock_Tall;
         m_helpProvider.HelpNamespace = SyriRenCultureManager.FindHelpFileFullPath();
         Icon = MyBitmaps.CommandCenterIcon;

         // Round the corners of the form:
         GraphicsPath RoundedPath = G.GetGraphicsPathForRoundedRegion(this.Width, this.Height, 10);
         // The region clips the window to a rounded outline built from the size the form has just
         // after InitializeComponent.
         this.Region = new Region(RoundedPath);
         this.Enabled = true;

         // GraphicsUnit.Pixel makes the 12 a pixel height, independent of the screen DPI setting.
         m_Font_DateTimePanel = new Font("Tahoma", 12f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
         m_Brush_PanelText = new SolidBrush(Color.DarkGreen);
         m_strInfoPanelText = "";

         MonthCalendar_Init();

         // The update timer stays off here; 1000.0 is the interval in milliseconds, so each tick
         // is one second apart once it is started.
         m_Timer_Update.Enabled = false;
         m_Timer_Update.Interval = 1000.0;
         m_s8TimerHoldoffCount = 5;
         m_u8TicksThisMinute = 0;
         // 255 can never equal a real minute from 0 to 59, so the first timer tick always sees a
         // minute change.
         m_u8PreviousTimerMinute = 255;

         m_bRestoreCompleted = false;
         m_PersObj = PersObj.MainForm;
         m_u8InstanceNum = 1;

         m_bShowSystemShutdownWarning = true;
         m_bShowUserExitWarning = true;
         m_bShowCloseWarning = true;
         m_bShowStandbyPowerWarning = true;
         m_bShowDiagnosticsTestWarning = true;

         m_Button_RestoreEvrotecGui.Hide();

         m_NetworkConnectionType = NetworkConnectionTypes.Undefined;
         m_Network_Password_Config = Network_Password_Configs.Undefined;
         m_DvssMode = DvssModes.Undefined;
         m_bAnalogClock_ForceUpdate = true;

         // Start the watchdog thread:
         m_WatchdogThread = new Thread(new ThreadStart(StartWatchdog));
         // A background thread does not keep the process alive when the form's foreground threads
         // end.
         m_WatchdogThread.IsBackground = true;
         // Starting the thread under G.Lock_ThreadCreation serializes it with any other code that
         // starts threads under the same lock.
         lock (G.Lock_ThreadCreation)
         {
            m_WatchdogThread.Start();
         }

         m_bNonWindowsFirewallTestActive = false;
         m_bInitComplete = false;
         m_bAppIsMinimized = false;
         m_bKeepHidden = false;
         m_DayOrNight_Old = DayOrNight.Undefined;
         m_bRestartRequest = false;
         m_bRestartInProgress = false;
         m_bCameraMaintenanceMode = false;
         m_bStartUpHidden = false;
         m_bStartUpFullscreen = false;
         m_bFirstRunWizardActive = false;
         m_bFirstRunWizardComplete = false;
         m_s32EmailVideoFrameDelay_Msec = 1500;
         m_preferredRenderer = "VMR7-CustomAllocatorPresenter";

         // ShowAlways makes these tooltips appear even when the form is not the active window.
         m_Tooltip_CamEnabledButton_Normal.ShowAlways = true;
         m_Tooltip_CamEnabledButton_CtrlKey.ShowAlways = true;

         m_s32TipOfTheDay_NextTipToShow = 1;
         m_TipOfTheDay_Mode = TipOfTheDayMode.ShowAtStartup;
         m_TipOfTheDayForm = null;
         m_rcHelpMenu = null;

         m_RecordingQueueDepth = 2;
         m_PbRenderOverloadAction = PbRenderOverloadAction.KeyFrameOnly;

         // Alerts tool strip:
         m_ToolStripMenuItem_DisarmNow.Image = MyBitmaps.AlertsMode_Disarmed_16;
         m_ToolStripMenuItem_ArmNextEvent.Image = MyBitmaps.AlertsMode_Armed_16;
         System.Drawing.Icon SearchIcon = ResourceLoader.Current.TryLoadLocalizedIconResource("SyriRen.Evrotec.Icons.Search.ico");
         // FromHicon converts the icon handle into a Bitmap so it can serve as a menu item image.
         m_ToolStripMenuItem_ViewSchedule.Image = Bitmap.FromHicon(SearchIcon.Handle);
         m_ToolStrip_Alerts.Renderer = new ToolStripAlertsModeRenderer();
         m_ToolStripButton_AlertStatus.Image = MyBitmaps.AlertsMode_Disarmed_32;

         // The using block disposes the skin after both cutouts are drawn; each cutout is a new
         // bitmap, so it stays valid after the skin is disposed.
         using (Bitmap MainSkin = new Bitmap(MyBitmaps.MainSkin_Evrotec))
         {
            ApplyMainSkinCutoutAsBackgroundImage(MainSkin, m_ToolStrip_Alerts);
            ApplyMainSkinCutoutAsBackgroundImage(MainSkin, PanTiltZoomControls);
         }

         m_bAttemptingUserRequestedShow = false;
         // Delay before manual alert arming takes effect: five minutes.
         m_AlertArmExitDelay = TimeSpan.FromMinutes(5.0);
         m_bCountdownToManualAlertArmingActive = false;
         m_bCountdownToEarlyEventFiringActive = false;
         m_bBandwidthTestActive = false;
         m_bAutoRestartEnabled = false;
         m_dtAutoRestartTime = new DateTime(2008, 1, 24, 3, 10, 0);

         // Subscribing last means size and state changes made during construction do not reach
         // CMainForm_SizeChanged.
         this.SizeChanged += new EventHandler(CMainForm_SizeChanged);
      }

      /// <summary>
      /// Cuts the area covered by the child control out of the main skin and uses it
      /// as the child control's background image.
      /// </summary>
      private void ApplyMainSkinCutoutAsBackgroundImage(Bitmap mainSkinForCreatingBackgrounds, Control childControl)
      {
         // The control's Location and Size, in form coordinates, select the matching area of the
         // skin. Example: a control at (100, 20) sized 200x30 copies skin pixels x 100 to 299 and
         // y 20 to 49 to (0, 0) of the new bitmap, which the control keeps as its background.
         Bitmap Background = new Bitmap(childControl.Width, childControl.Height);
         Rectangle SourceRect = new Rectangle(childControl.Location, childControl.Size);

         using (Graphics Gfx = Graphics.FromImage(Background))
         {
            Gfx.DrawImage(mainSkinForCreatingBackgrounds, 0, 0, SourceRect, GraphicsUnit.Pixel);
         }

         childControl.BackgroundImage = Background;
      }

      /// <summary>
      /// Blocks minimizing when AllowExitOrHide refuses and show protection is off or the password
      /// is still the default; after start-up it stops live graphs while hidden or minimized and
      /// restarts them otherwise.
      /// </summary>
      private void CMainForm_SizeChanged(object sender, EventArgs e)
      {
         string strReason = "";
         // AllowExitOrHide fills strReason, which becomes the message text when minimizing is
         // refused.
         if (!AllowExitOrHide(out strReason) && WindowState == FormWindowState.Minimized)
         {
            if (!G.Password.AccessControlObject.ProtectShowCommandCenter || G.Password.bPasswordIsDefault)
            {
               // Setting WindowState can raise SizeChanged again, so this handler may run nested
               // with the restored state before the message box appears.
               WindowState = FormWindowState.Normal;
               MessageBox.Show(this, strReason, Evrotec.Properties.Resources.CannotHideCommandCenter,
                               MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
         }

         if (m_bInitComplete)
         {
            // Live graphs are handled only after m_bInitComplete is set, so size changes during
            // start-up do not stop or restart them.
            if (WindowState == FormWindowState.Minimized || !this.Visible)
            {
               G.MsgToEventLog("Hiding or minimizing Command Center", false);
               G.CameraMgr.Live_StopAllCameraLiveGraphs();
               return;
            }

            G.MsgToEventLog("Restoring Command Center from being hidden or minimized", false);
            G.CameraMgr.Live_RestartAllCameraLiveGraphs(false);
         }
      }

      /// <summary>
      /// The PC time check runs asynchronously: the handler is subscribed first, GetPcTimeInfo
      /// starts the check, and the result comes back through ntpts_OnPcTimeInfoReady; the start
      /// time is stored in m_dtTimeOfLastPcTimeCheck.
      /// </summary>
      public void UpdateNTPTimeChecker()
      {
         if (m_NTPTimeChecker != null)
         {
            m_NTPTimeChecker.OnPcTimeInfoReady += new NTPTimeChecker.PcTimeInfoEvent(ntpts_OnPcTimeInfoReady);
            m_NTPTimeChecker.GetPcTimeInfo();
            m_dtTimeOfLastPcTimeCheck = DateTime.Now;
         }
      }
   }
}

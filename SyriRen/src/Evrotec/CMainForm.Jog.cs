/*
 * Runs the jog panel of the main form: owner-drawn playback buttons and a shuttle wheel that sets
 * playback speed, plus read-only accessors for the settings-file save time and time zone. Each
 * mouse-down sets a per-button pressed flag and invalidates, so the matching paint handler picks
 * the "down" bitmap. The frame-step buttons also start m_Timer_BumpFrame, which repeats the step
 * while the button is held. The wheel position is kept as an integer bin in m_s8AngleBin.
 * RotateJogWheel (mouse drag) and BumpJogWheel (automatic slowdown) both feed SetJogWheel, which
 * turns the bin into a rate, sends it to CDxCam and refreshes the tooltip and label.
 */
using System;
using System.Drawing;
using System.IO.Ports;
using System.Security.Principal;
using System.Windows.Forms;
using System.Xml;
using System.Web;
using Syriren.Core;

using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Properties;
using System.Security.Cryptography;
using SyriRen.Evrotec.XMPP;
using System.Globalization;

namespace SyriRen.Evrotec
{
    public partial class CMainForm : Form, IMessageFilter
    {
        #region Events
        /// <summary>
        /// Sets the Paused_Fwd state and pauses CDxCam before asking the camera manager to jump to
        /// the next segment start.
        /// </summary>
        private void m_Button_Jog_NextSeg_MouseDown  (object sender, MouseEventArgs e) { m_bMouseDownOnButton_NextSeg      = true ;  m_Button_Jog_NextSeg     .Invalidate();  PlaybackControlState = PlaybackControlStates.Paused_Fwd;  CDxCam.PausePlayback();  G.CameraMgr.Playback_AdvanceToNextSegmentStart();  }
        private void m_Button_Jog_NextSeg_MouseUp    (object sender, MouseEventArgs e) { m_bMouseDownOnButton_NextSeg      = false;  m_Button_Jog_NextSeg     .Invalidate();                                                                      }
                                                                                 
        /// <summary>
        /// Toggles between Play_Fwd and Paused_Fwd. A null sender allows the toggle to be triggered
        /// from code without drawing the pressed image.
        /// </summary>
        private void m_Button_Jog_PlayFwd_MouseDown  (object sender, MouseEventArgs e) { if (sender != null) m_bMouseDownOnButton_RightPlay = true ;  PlaybackControlState = (PlaybackControlState == PlaybackControlStates.Play_Fwd) ? PlaybackControlStates.Paused_Fwd: PlaybackControlStates.Play_Fwd;  if (PlaybackControlState == PlaybackControlStates.Play_Fwd) { G.CameraMgr.Playback_PlayAllCameras();   } else { CDxCam.PausePlayback(); } }
        private void m_Button_Jog_PlayFwd_MouseUp    (object sender, MouseEventArgs e) { m_bMouseDownOnButton_RightPlay = false;  m_Button_Jog_PlayFwd   .Invalidate();                                            }
                                                                                 
        /// <summary>
        /// Steps forward one frame at once and enables the repeat timer. While the button is held,
        /// its first tick comes after the first-time delay that mouse-up restores.
        /// </summary>
        private void m_Button_Jog_FrameRight_MouseDown(object sender, MouseEventArgs e) { m_bMouseDownOnButton_FrameRight   = true ;  m_Button_Jog_FrameRight  .Invalidate(); if (PlaybackControlState == PlaybackControlStates.Play_Fwd) PlaybackControlState = PlaybackControlStates.Paused_Fwd;  m_Timer_BumpFrame.Enabled = true ;  CDxCam.IncrementOneFrame();  }
        private void m_Button_Jog_FrameRight_MouseUp  (object sender, MouseEventArgs e)
        {
            m_bMouseDownOnButton_FrameRight = false;
            m_Button_Jog_FrameRight.Invalidate();
            m_Timer_BumpFrame.Enabled = false;
            // The tick handler switches the timer to the shorter repeat delay, so this reset makes
            // the next press wait the longer initial delay again.
            m_Timer_BumpFrame.Interval = m_s32BumpFrameDelay_FirstTime;
        }

        /// <summary>
        /// Same pattern as FrameRight, but the immediate step goes back one key frame, not one
        /// frame.
        /// </summary>
        private void m_Button_Jog_FrameLeft_MouseDown(object sender, MouseEventArgs e) { m_bMouseDownOnButton_FrameLeft = true ;  m_Button_Jog_FrameLeft .Invalidate(); if (PlaybackControlState == PlaybackControlStates.Play_Fwd) PlaybackControlState = PlaybackControlStates.Paused_Fwd;   m_Timer_BumpFrame.Enabled = true ;  CDxCam.BackupOneKeyFrame();  }
        private void m_Button_Jog_FrameLeft_MouseUp  (object sender, MouseEventArgs e)
        {
            m_bMouseDownOnButton_FrameLeft = false;
            m_Button_Jog_FrameLeft.Invalidate();                  
            m_Timer_BumpFrame.Enabled = false;  
            m_Timer_BumpFrame.Interval = m_s32BumpFrameDelay_FirstTime; 
        }

        /// <summary>
        /// From the first tick on, the interval becomes the repeat delay. If both pressed flags
        /// were set, the forward step wins because it is checked first.
        /// </summary>
        private void m_Timer_BumpFrame_Tick(object sender, EventArgs e) 
        {
            m_Timer_BumpFrame.Interval = m_s32BumpFrameDelay_Repeat;
            if      (m_bMouseDownOnButton_FrameRight) { CDxCam.IncrementOneFrame();  }
            else if (m_bMouseDownOnButton_FrameLeft ) { CDxCam.BackupOneKeyFrame();  }
        }

        /// <summary>
        /// Clears the wheel tooltip while dragging. The wheel paint handler puts it back once it
        /// finds the tooltip empty.
        /// </summary>
        private void     m_Button_Jog_Wheel_MouseDown  (object sender, MouseEventArgs e) { m_bMouseDownOnButton_ShuttleWheel = true ;  m_ToolTip.SetToolTip((Panel)sender, string.Empty);  RotateJogWheel(e.X, e.Y);                     }
        private void     m_Button_Jog_Wheel_MouseMove  (object sender, MouseEventArgs e) { if (m_bMouseDownOnButton_ShuttleWheel) RotateJogWheel(e.X, e.Y);                                                                                              }
        /// <summary>
        /// Maps a mouse point on the wheel to a signed bin of 7 units. The angle is Atan2(y, x)
        /// scaled by R2D, plus 90, so a point straight above the centre gives 0, left is negative
        /// and right positive. Angles beyond ±75 are ignored, so bins run from -10 to 10. The sbyte
        /// cast truncates toward zero: 30 gives 4.28 and bin 4, -20 gives -2.85 and bin -2.
        /// </summary>
        private void RotateJogWheel(int MouseX, int MouseY) 
        {
            double x = MouseX - m_JogWheelCenter.X;
            double y = MouseY - m_JogWheelCenter.Y;
 
            // Screen y grows downward, so points level with or below the centre are ignored and
            // only the upper half of the wheel responds.
            if (y         >=  0.0) return;
            double degrees = 90.0 + (Math.Atan2(y, x) * R2D);
            if (degrees   >  75.0) return;
            if (degrees   < -75.0) return;
            sbyte s8Delta = (sbyte)(degrees / 7.0);
            SetJogWheel(s8Delta);
        }//RotateJogWheel()

        /// <summary>
        /// Shifts the wheel by the bin delta passed in o, which is converted with Convert.ToSByte.
        /// The one-shot timer is used only as a flag: after Start it stays Enabled for 3000 ms, and
        /// calls in that window just report holdoff status for camera 0 and return. Both paths end
        /// with that same holdoff report.
        /// </summary>
        public void AutoAdjustPlaybackSpeed(object o)
        {
            if (m_Timer_PlaybackSpeedAutoAdjustHoldoff == null)
            {
                // Created lazily on first call. AutoReset false means Enabled drops back to false
                // by itself after a single interval.
                m_Timer_PlaybackSpeedAutoAdjustHoldoff = new System.Timers.Timer();
                m_Timer_PlaybackSpeedAutoAdjustHoldoff.AutoReset = false;
                m_Timer_PlaybackSpeedAutoAdjustHoldoff.Interval = 3000;
            }
            
            if (m_Timer_PlaybackSpeedAutoAdjustHoldoff.Enabled)
            {
                CDxCam.SetHoldoffStatusForCamera(0, false /*not in prebuffer mode*/, false /*not in playback mode*/, true /*yes, handling the holdoff*/);
                return;// block this function for 3 seconds
            }

            m_Timer_PlaybackSpeedAutoAdjustHoldoff.Start();

            sbyte s32Delta = Convert.ToSByte(o, CultureInfo.InvariantCulture);
            BumpJogWheel(s32Delta);
            // Logs m_ffRate after BumpJogWheel, so it shows the new rate. If the bin did not
            // change, it shows the unchanged rate.
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Playback speed automatically reduced to {0:f1}", m_ffRate), false);
            // Shows the warning once, then stays silent until SetJogWheel moves the bin upward and
            // re-arms the flag.
            if (m_bAllowAutoAdjustWarning)
            {
                m_bAllowAutoAdjustWarning = false;
                string tip = SyriRen.Evrotec.Properties.Resources.MainForm_YourPlaybackSpeedSettingHasBeenReducedToMatchYourComputerSProcessingSpeed;
                SetBalloonTooltip_ThreadSafe(this, tip);
            }

            CDxCam.SetHoldoffStatusForCamera(0, false /*not in prebuffer mode*/, false /*not in playback mode*/, true /*yes, handling the holdoff*/);
        }// \AutoAdjustPlaybackSpeed()

        /// <summary>
        /// When called off the UI thread, it re-queues itself with BeginInvoke and returns before
        /// the balloon appears. The balloon is placed at the wheel's horizontal centre, 30 pixels
        /// down, and the second Show keeps it up for 4000 ms.
        /// </summary>
        private void SetBalloonTooltip_ThreadSafe(Control control, string tip)
        {
            if (this.InvokeRequired) //this runs on a different thread
            {
                this.BeginInvoke(new Delegate_Control_String(SetBalloonTooltip_ThreadSafe), control, tip);
                return;
            }

            m_Tooltip_Balloon.Show(tip, m_Button_Jog_Wheel, (m_Button_Jog_Wheel.Width / 2), 30, 1);
            m_Tooltip_Balloon.Show(tip, m_Button_Jog_Wheel, (m_Button_Jog_Wheel.Width / 2), 30, 4000);
        }

        /// <summary>
        /// Adds the delta to the current bin and clamps to -10..10. For example, bin 8 with delta
        /// +3 gives 11, so 10. Bin -4 with delta -2 gives -6. Starting m_Timer_BumpJogWheel with
        /// the flag set keeps the speed label visible until the timer's tick clears it.
        /// </summary>
        private void BumpJogWheel(sbyte s8Delta)
        {
            sbyte s8AngleNew = 0;          

            if (s8Delta >= 0)
            {
                if (s8Delta + m_s8AngleBin > 9)  s8AngleNew =  10;
                else                             s8AngleNew = (sbyte)(s8Delta + m_s8AngleBin);
            }
            else
            {
                if (m_s8AngleBin + s8Delta < -9) s8AngleNew = -10;
                else                             s8AngleNew = (sbyte)(m_s8AngleBin + s8Delta);
            }

            m_bBumpJogWheelTimerActive = true;
            m_Timer_BumpJogWheel.Start();
            SetJogWheel(s8AngleNew);

        }//BumpJogWheel()

        /// <summary>
        /// Every rate change goes through here. An unchanged bin returns early, so no rate, tooltip
        /// or repaint update happens.
        /// </summary>
        private void SetJogWheel(sbyte s8AngleBin)
        {
            if (s8AngleBin == m_s8AngleBin) return;

            if (s8AngleBin > m_s8AngleBin)
            {
                //Want to limit how often this warning appears, but want somewhat regular updates
                m_bAllowAutoAdjustWarning = true;
            }

            // The bin is stored even when the rate below gets clamped, so the painted wheel angle
            // can go past the point where the rate stops changing.
            m_s8AngleBin = s8AngleBin;

            // The rate is m_ffStep raised to the bin, so bin 0 always gives 1.0. Positive bins
            // speed up and negative bins slow down when m_ffStep is above 1. The result is clamped
            // to 0.1..8.0.
            m_ffRate = Math.Pow(m_ffStep, s8AngleBin);
            if      (m_ffRate > 8.0d) m_ffRate = 8.0d;
            else if (m_ffRate < 0.1d) m_ffRate = 0.1d;
            CDxCam.SetPlaybackRate(m_ffRate);
            string strTooltip; 
            // Rates of 1.0 and above use the "high" tooltip format; slower rates use the "low"
            // one.
            if      (m_ffRate >= 1.0d) strTooltip = string.Format(CultureInfo.CurrentCulture, SyriRen.Evrotec.Properties.Resources.MainForm_PlaybackSpeedTooltip_High_Format, m_ffRate);
            else                       strTooltip = string.Format(CultureInfo.CurrentCulture, SyriRen.Evrotec.Properties.Resources.MainForm_PlaybackSpeedTooltip_Low_Format , m_ffRate);
            SetToolTip_ThreadSafe(m_Button_Jog_Wheel, strTooltip);

            m_Button_Jog_Wheel.Invalidate();
        }//SetJogWheel()

        /// <summary>
        /// Same marshalling pattern as the balloon helper: off the UI thread, it posts itself back
        /// with BeginInvoke and exits.
        /// </summary>
        private void SetToolTip_ThreadSafe(Control control, string tip)
        {
            if (this.InvokeRequired) //this runs on a different thread
            {
                this.BeginInvoke(new Delegate_Control_String(SetToolTip_ThreadSafe), control, tip);
                return; 
            }
            m_ToolTip.SetToolTip(control, tip);
        }

        public double ffPlaybackRate { get { return m_ffRate; } }

        /// <summary>
        /// Acts as a one-shot. It stops itself and clears the flag so the next wheel paint hides
        /// the speed label.
        /// </summary>
        private void     Timer_BumpJogWheel_Tick(object sender, EventArgs e) 
        {
            m_Timer_BumpJogWheel.Stop();
            m_bBumpJogWheelTimerActive = false;//this member just controls whether the playback speed is displayed
            m_Button_Jog_Wheel.Invalidate();
        }

        /// <summary>
        /// Ends drag tracking. The repaint hides the speed label unless the bump timer is still
        /// active.
        /// </summary>
        private void     m_Button_Jog_Wheel_MouseUp    (object sender, MouseEventArgs e) { m_bMouseDownOnButton_ShuttleWheel = false; m_Button_Jog_Wheel.Invalidate();}

        /// <summary>
        /// Like every button paint here, the pressed flag chooses between the normal and "down"
        /// bitmap drawn at the origin.
        /// </summary>
        private void m_Button_Jog_PrevSeg_Paint(object sender, PaintEventArgs e)
        {
            if (m_bMouseDownOnButton_PrevSeg) e.Graphics.DrawImageUnscaled(m_Bitmap_Jog_PrevSeg_Down, m_PointZero);
            else                              e.Graphics.DrawImageUnscaled(m_Bitmap_Jog_PrevSeg     , m_PointZero);
        }

        private void m_Button_Jog_FrameLeft_Paint(object sender, PaintEventArgs e)
        {
            if (m_bMouseDownOnButton_FrameLeft) e.Graphics.DrawImageUnscaled(m_Bitmap_Jog_FrameLeft_Down, m_PointZero);
            else                                e.Graphics.DrawImageUnscaled(m_Bitmap_Jog_FrameLeft     , m_PointZero);
        }


        /// <summary>
        /// Rotates the wheel image about m_JogWheelCenter by bin × 7 degrees. This matches
        /// RotateJogWheel's 7-unit bins, so the drawn wheel snaps to bins rather than following the
        /// mouse exactly.
        /// </summary>
        private void m_Button_Jog_Wheel_Paint(object sender, PaintEventArgs e)
        {
            double degrees = m_s8AngleBin * 7;
            Graphics g = e.Graphics;
            // Translate, rotate, then translate back: this makes the rotation pivot on the wheel
            // centre instead of the panel's top-left corner.
            g.TranslateTransform(m_JogWheelCenter.X, m_JogWheelCenter.Y);
            g.RotateTransform   ((float)degrees);
            g.TranslateTransform(-m_JogWheelCenter.X, -m_JogWheelCenter.Y);
            g.DrawImageUnscaled (m_Bitmap_Jog_ShuttleWheel, m_PointZero);
            if (m_bMouseDownOnButton_ShuttleWheel || m_bBumpJogWheelTimerActive)
            {
                // Shows one decimal at 1.0 and above and two below it. For example, 2.0 shows
                // "2.0" and 0.5 shows "0.50".
                if (m_ffRate >= 1.0)  m_Label_PlaybackSpeed.Text = m_ffRate.ToString("f1", CultureInfo.CurrentCulture);
                else                  m_Label_PlaybackSpeed.Text = m_ffRate.ToString("f2", CultureInfo.CurrentCulture);

                m_Label_PlaybackSpeed.Show();
            }
            else
            {
                m_Label_PlaybackSpeed.Hide();
            }

            // Restores the tooltip that mouse-down cleared, using the same high/low format choice
            // as SetJogWheel.
            if (m_ToolTip.GetToolTip(m_Button_Jog_Wheel) == "")
            {
                if      (m_ffRate >= 1.0d) m_ToolTip.SetToolTip(m_Button_Jog_Wheel, string.Format(CultureInfo.CurrentCulture, SyriRen.Evrotec.Properties.Resources.MainForm_PlaybackSpeedTooltip_High_Format, m_ffRate));
                else                       m_ToolTip.SetToolTip(m_Button_Jog_Wheel, string.Format(CultureInfo.CurrentCulture, SyriRen.Evrotec.Properties.Resources.MainForm_PlaybackSpeedTooltip_Low_Format , m_ffRate));
            }

            // Repaints the play button on every wheel repaint, so its play/pause image keeps up
            // with playback state changes.
            m_Button_Jog_PlayFwd.Invalidate();
        }//m_Button_Jog_Wheel_Paint()

        /// <summary>
        /// While playing forward, the button shows a pause image, since pressing it pauses.
        /// Otherwise it shows play.
        /// </summary>
        private void m_Button_Jog_PlayFwd_Paint(object sender, PaintEventArgs e)
        {
            if (m_PlaybackControlsState == PlaybackControlStates.Play_Fwd)
            {
                //pause button showing
                if (m_bMouseDownOnButton_RightPlay) e.Graphics.DrawImageUnscaled(m_Bitmap_Jog_RightPause_Down, m_PointZero);
                else                                e.Graphics.DrawImageUnscaled(m_Bitmap_Jog_RightPause     , m_PointZero);
            }
            else
            {
                //play button showing
                if (m_bMouseDownOnButton_RightPlay) e.Graphics.DrawImageUnscaled(m_Bitmap_Jog_RightPlay_Down, m_PointZero);
                else                                e.Graphics.DrawImageUnscaled(m_Bitmap_Jog_RightPlay     , m_PointZero);
            }
        }

        private void m_Button_Jog_FrameRight_Paint(object sender, PaintEventArgs e)
        {
            if (m_bMouseDownOnButton_FrameRight) e.Graphics.DrawImageUnscaled(m_Bitmap_Jog_FrameRight_Down, m_PointZero);
            else                                 e.Graphics.DrawImageUnscaled(m_Bitmap_Jog_FrameRight     , m_PointZero);
        }

        private void m_Button_Jog_NextSeg_Paint(object sender, PaintEventArgs e)
        {
            if (m_bMouseDownOnButton_NextSeg) e.Graphics.DrawImageUnscaled(m_Bitmap_Jog_NextSeg_Down, m_PointZero);
            else                              e.Graphics.DrawImageUnscaled(m_Bitmap_Jog_NextSeg     , m_PointZero);
        }

        private void m_Panel_JogBackground_Paint(object sender, PaintEventArgs e)
        {
            e.Graphics.DrawImageUnscaled(m_Bitmap_Jog_Background, m_PointZero);
        }

        #endregion

        #region settings file

        /// <summary>
        /// These read-only accessors return fields that this class sets elsewhere; the "Original"
        /// variants are kept as separate fields.
        /// </summary>
        public DateTime SettingsFileLastSaveTime
        {
            get { return m_settingsFileLastSaveTime; }
        }

        public DateTime SettingsFileLastSaveTimeOriginal
        {
            get { return m_settingsFileLastSaveTimeOriginal; }
        }

        public string SettingsFileLastSaveTimeString
        {
            get { return m_settingsFileLastSaveTimeString; }
        }

        public string SettingsFileLastSaveTimeStringOriginal
        {
            get { return m_settingsFileLastSaveTimeStringOriginal; }
        }

        public string SettingsFileTimeZoneName
        {
            get { return m_settingsFileTimeZoneName; }
        }

        public string SettingsFileTimeZoneNameOriginal
        {
            get { return m_settingsFileTimeZoneNameOriginal; }
        }

        /// <summary>
        /// Local mode converts to local time and writes the local UTC offset into the string.
        /// ConvertSettingsFileSaveTimeToDateTime reads such a string back into local time.
        /// </summary>
        public string ConvertSettingsFileSaveTimeToString(DateTime saveTime)
        {
            return XmlConvert.ToString(saveTime, XmlDateTimeSerializationMode.Local);
        }

        public DateTime ConvertSettingsFileSaveTimeToDateTime(string saveTimeString)
        {
            return XmlConvert.ToDateTime(saveTimeString, XmlDateTimeSerializationMode.Local);
        }
        #endregion
    }//class

}//namespace

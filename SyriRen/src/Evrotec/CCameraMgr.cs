/*
 * Manages a fixed-size array of active camera objects, a parallel array of deleted ones that can
 * be brought back by MAC address, and two-way maps between array slot and user camera number.
 * Per-camera and per-segment events are relayed outward as "any camera" events. Handlers attach
 * when the camera-created event fires and detach when a slot is cleared. Timer_Update drives
 * powerline rate sampling, overload aging and the panic-record countdown, while the playback
 * methods move every camera to one shared time and step between segments. SaveState writes a fixed
 * line order that RestoreState reads back by position, and session, screen-saver and power events
 * stop or restart video.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Globalization;
using System.Threading;

using SyriRen.Logging;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Scheduler;
using SyriRen.Evrotec.RecordedVideo;
using SyriRen.Evrotec.Alerts;
using SyriRen.Evrotec.Utilities;

namespace SyriRen.Evrotec
{
    public class CCameraMgr
    {
        /// <summary>
        /// Event payload naming the camera a manager event concerns. It is passed to the created,
        /// created-first-time and destroyed events; the overload event passes null instead of an
        /// instance.
        /// </summary>
        public class CameraMgrEventArgs : EventArgs
        {
            protected CCamera m_Camera;
            protected VideoSegment m_Segment;

            public CameraMgrEventArgs(CCamera aCamera) : base()
            {
                m_Camera = aCamera;
            }

            public VideoSegment Segment
            {
                get { return m_Segment; }
            }

            public CCamera Camera
            {
                get { return m_Camera; }
            }

            public VideoSegment NewSegment
            {
                get { return m_Segment; }
            }
        }

        /// <summary>
        /// Active cameras indexed by slot, 0 to C.s8MaxSyriRenCams - 1. A slot index is also the
        /// index CDxCam uses for that camera's graphs, so an object must keep its slot while it is
        /// active.
        /// </summary>
        private CCamera[] m_Cameras;
        /// <summary>
        /// Cameras taken out of the active array, kept so that a camera reappearing with the same
        /// MAC gets its old object back through TryToUndeleteCamera. Slots here are not tied to
        /// active slot indexes, and the array is saved and restored with the manager state.
        /// </summary>
        private CCamera[] m_DeletedCameras;
        private PersObj m_PersObj;
        private bool m_bDisplayMotDetRects;
        private bool m_bNewMotDetRectExcludedAreaTranslucent;
        /// <summary>
        /// Camera number to slot index. It is sized C.s8MaxSyriRenCams + 1 so numbers 1 to max
        /// index it directly, and -1 marks a number with no camera.
        /// </summary>
        private sbyte[] m_s8CamNum2CamIndex;
        /// <summary>
        /// Slot index to camera number, -1 when the slot has none. SetCameraNumber,
        /// ClearCameraObject and InitializeCameraArrays keep it in step with m_s8CamNum2CamIndex.
        /// </summary>
        private sbyte[] m_s8CamIndex2CamNum;
        private byte m_u8NumCameras_Detected;
        private byte m_u8NumUsbCameras_Detected;
        /// <summary>
        /// Per-slot detected flags guarded by m_Lock_CamDetected. They let the detected counters
        /// move only once per real transition, however many times set or clear is called.
        /// </summary>
        private bool[] m_bCamDetected;
        private object m_Lock_CamDetected;
        /// <summary>
        /// Expected camera count. The property never lowers it below the detected count, and
        /// discovery raises it whenever more cameras are found than expected.
        /// </summary>
        private byte m_u8NumCamerasExpected;
        private bool m_bMotionDetection_TempDisableAll;
        private bool m_bLiveEnable_TemporaryDisableAll;
        /// <summary>
        /// Serializes the undelete-or-create step in GetOrAddCamera, so two callers never search
        /// the deleted and active arrays for a free slot at the same moment.
        /// </summary>
        private object m_Lock_NewCameraAssignment;
        private bool m_bSustainedLiveVideoOverload;
        private bool m_bClearCameraObjectsInProgress;
        private double m_dRecordTimeAfterMotion_Msec;
        private Dictionary<string, SyriRenCameraUPnPNotificationInfo> m_CameraNotificationInfo;
        /// <summary>
        /// Countdown of cameras whose UPnP detected clear is still pending during
        /// ClearCameraObjects. Reaching zero triggers the array reset and the completion event.
        /// </summary>
        private byte m_s8NumCamerasWaitingForClear;
        private bool m_bInhibitNewRecordings;
        private bool m_bPanicRecordModeActive;
        private bool m_bAbortWaitForPause;
        private bool[] m_bWaitingForCameraNum;
        private bool m_b_WaitForPause_Result;
        private short m_s16MaxOverloadIncidents;
        /// <summary>
        /// Tick times of recent live-video overload incidents, with 0 marking a free slot.
        /// TallyRTPSFOverloadEvent fills the first free slot and Timer_Update ages old entries back
        /// to 0.
        /// </summary>
        private long[] m_s64OverloadIncidentTimes;
        private object m_CamMgrLock = new object();
        private object m_Lock_Playback_SetToTime = new object();
        /// <summary>
        /// Latest playback time requested while Playback_SetToTime was busy on another thread; -1
        /// means nothing is parked. The thread holding the lock applies it after its current pass.
        /// </summary>
        private long m_s64Playback_SetToTime_OnDeckTime = -1;
        /// <summary>
        /// Held by the auto-skip thread for its whole run. A second skip started while one is
        /// running fails TryEnter and does nothing.
        /// </summary>
        private object m_LockAutoSkip = new object();

        public delegate void CameraObjectCreatedEvent(object sender, CameraMgrEventArgs e);
        public event CameraObjectCreatedEvent OnCameraObjectCreated;
        /// <summary>
        /// Subscribes the manager to every per-camera event and to the camera's segment-index
        /// events. It runs on each OnCameraObjectCreated raise, including cameras restored from the
        /// deleted array, whose handlers ClearCameraObject removed. UnsubscribeFromEvents must list
        /// the same set, or a camera keeps stale handlers or gets them twice after the next
        /// restore.
        /// </summary>
        private void CCameraMgr_OnCameraObjectCreated(object sender, CameraMgrEventArgs e)
        {
            CCamera aCamera = e.Camera;

            if (aCamera != null)
            {
                aCamera.OnCameraEnabledLiveChanged += new CCamera.CameraEnabledLiveChangedEvent(OnCameraEnabledLiveChanged);
                aCamera.OnCameraDiscoveryStatusChanged += new CCamera.CameraDiscoveryStatusChangedEvent(OnCameraDiscoveryStatusChanged);
                aCamera.OnCameraRecordingStatusChanged += new CCamera.CameraRecordingStatusChangedEvent(OnCameraRecordingStatusChanged);
                aCamera.OnCameraStreamingStatusChanged += new CCamera.CameraStreamingStatusChangedEvent(OnCameraStreamingStatusChanged);
                aCamera.OnCameraNewSegmentCreated += new CCamera.CameraNewSegmentCreatedEvent(OnCameraNewSegmentCreated);
                aCamera.OnCameraPtzPositionChanged += new EventHandler<CCamera.PtzPositionEventArgs>(OnCameraPtzPositionChanged);
                aCamera.OnCameraMinimumMotionDetectedForRecording += new EventHandler<CCamera.MotionDetectedEventArgs>(OnCameraMinimumMotionDetectedForRecording);
                aCamera.OnCameraEnabledSearchChanged += new CCamera.CameraEnabledSearchChangedEvent(OnCameraEnabledSearchChanged);
                aCamera.OnCameraNameChanged += new CCamera.CameraNameChangedEvent(OnCameraNameChanged);
                aCamera.OnCameraLiveVideoFramePtzPositionChanged += new CCamera.CameraLiveVideoFramePtzPositionChanged(aCamera_OnCameraLiveVideoFramePtzPositionChanged);
                aCamera.OnAlertActionChanged += new EventHandler(aCamera_OnAlertActionChanged);
                aCamera.OnAlertsAreArmedStatusChanged += new EventHandler(aCamera_OnAlertsArmedStatusChanged);

                // The segment index may be null. In that case only the camera events are wired,
                // and this camera's segment changes are never relayed.
                VideoSegmentsIndex SegmentList = aCamera.VideoSegments;
                if (SegmentList != null)
                {
                    SegmentList.VideoSegmentIsProtectedChanged += new EventHandler<VideoSegmentEventArgs>(SegmentsIndex_VideoSegmentIsProtectedChanged);
                    SegmentList.VideoSegmentIsUploadedOnlineChanged += new EventHandler<VideoSegmentEventArgs>(SegmentsIndex_VideoSegmentIsUploadedOnlineChanged);
                    SegmentList.VideoSegmentDeleted += new EventHandler<VideoSegmentEventArgs>(SegmentsIndex_VideoSegmentDeleted);
                    SegmentList.VideoSegmentDeleting += new EventHandler<VideoSegmentCancelEventArgs>(SegmentsIndex_VideoSegmentDeleting);
                }
            }
        }

        /// <summary>
        /// Relays a live-frame PTZ change through EventHelper.FireEventAsync, keeping the camera as
        /// sender so subscribers can tell which camera moved.
        /// </summary>
        private void aCamera_OnCameraLiveVideoFramePtzPositionChanged(object sender, CCamera.PtzPositionEventArgs e)
        {
            EventHelper.FireEventAsync<AnyCameraLiveVideoFramePtzPositionChanged, CCamera.PtzPositionEventArgs>(OnAnyCameraLiveVideoFramePtzPositionChanged, sender, e, G.EvrotecEventLog);
        }

        /// <summary>
        /// Both alert relays pass EventArgs.Empty instead of the incoming args and keep the camera
        /// as sender.
        /// </summary>
        private void aCamera_OnAlertsArmedStatusChanged(object sender, EventArgs e)
        {
            EventHelper.FireEventAsync(OnAnyCameraAlertsArmedStatusChanged, sender, EventArgs.Empty, G.EvrotecEventLog);
        }

        public event EventHandler OnAnyCameraAlertsArmedStatusChanged;

        private void aCamera_OnAlertActionChanged(object sender, EventArgs e)
        {
            EventHelper.FireEventAsync(OnAnyCameraAlertActionChanged, sender, EventArgs.Empty, G.EvrotecEventLog);
        }

        public event EventHandler OnAnyCameraAlertActionChanged;

        /// <summary>
        /// The cancel args instance from the segment index is handed on unchanged to
        /// OnAnySegmentDeleting subscribers.
        /// </summary>
        private void SegmentsIndex_VideoSegmentDeleting(object sender, VideoSegmentCancelEventArgs e)
        {
            EventHelper.FireEventAsync<AnySegmentDeletingEvent, VideoSegmentCancelEventArgs>(OnAnySegmentDeleting, sender, e, G.EvrotecEventLog);
        }

        private void SegmentsIndex_VideoSegmentDeleted(object sender, VideoSegmentEventArgs e)
        {
            EventHelper.FireEventAsync<AnySegmentDeletedEvent, VideoSegmentEventArgs>(OnAnySegmentDeleted, sender, e, G.EvrotecEventLog);
        }

        private void SegmentsIndex_VideoSegmentIsProtectedChanged(object sender, VideoSegmentEventArgs e)
        {
            EventHelper.FireEventAsync<AnySegmentProtectedStatusChangedEvent, VideoSegmentEventArgs>(OnAnySegmentProtectedStatusChanged, sender, e, G.EvrotecEventLog);
        }

        private void SegmentsIndex_VideoSegmentIsUploadedOnlineChanged(object sender, VideoSegmentEventArgs e)
        {
            EventHelper.FireEventAsync<AnySegmentUploadedStatusChangedEvent, VideoSegmentEventArgs>(OnAnySegmentUploadedStatusChanged, sender, e, G.EvrotecEventLog);
        }

        /// <summary>
        /// Mirror of CCameraMgr_OnCameraObjectCreated. Removing a freshly built delegate works
        /// because delegate equality compares target and method, not instance. It is called from
        /// ClearCameraObject while m_CamMgrLock is held.
        /// </summary>
        private void UnsubscribeFromEvents(CCamera aCamera)
        {
            if (aCamera != null)
            {
                aCamera.OnCameraEnabledLiveChanged -= new CCamera.CameraEnabledLiveChangedEvent(OnCameraEnabledLiveChanged);
                aCamera.OnCameraDiscoveryStatusChanged -= new CCamera.CameraDiscoveryStatusChangedEvent(OnCameraDiscoveryStatusChanged);
                aCamera.OnCameraRecordingStatusChanged -= new CCamera.CameraRecordingStatusChangedEvent(OnCameraRecordingStatusChanged);
                aCamera.OnCameraStreamingStatusChanged -= new CCamera.CameraStreamingStatusChangedEvent(OnCameraStreamingStatusChanged);
                aCamera.OnCameraNewSegmentCreated -= new CCamera.CameraNewSegmentCreatedEvent(OnCameraNewSegmentCreated);
                aCamera.OnCameraPtzPositionChanged -= new EventHandler<CCamera.PtzPositionEventArgs>(OnCameraPtzPositionChanged);
                aCamera.OnCameraMinimumMotionDetectedForRecording -= new EventHandler<CCamera.MotionDetectedEventArgs>(OnCameraMinimumMotionDetectedForRecording);
                aCamera.OnCameraEnabledSearchChanged -= new CCamera.CameraEnabledSearchChangedEvent(OnCameraEnabledSearchChanged);
                aCamera.OnCameraNameChanged -= new CCamera.CameraNameChangedEvent(OnCameraNameChanged);
                aCamera.OnAlertActionChanged -= new EventHandler(aCamera_OnAlertActionChanged);
                aCamera.OnAlertsAreArmedStatusChanged -= new EventHandler(aCamera_OnAlertsArmedStatusChanged);
                aCamera.OnCameraLiveVideoFramePtzPositionChanged -= new CCamera.CameraLiveVideoFramePtzPositionChanged(aCamera_OnCameraLiveVideoFramePtzPositionChanged);

                VideoSegmentsIndex SegmentList = aCamera.VideoSegments;
                if (SegmentList != null)
                {
                    SegmentList.VideoSegmentIsProtectedChanged -= new EventHandler<VideoSegmentEventArgs>(SegmentsIndex_VideoSegmentIsProtectedChanged);
                    SegmentList.VideoSegmentIsUploadedOnlineChanged -= new EventHandler<VideoSegmentEventArgs>(SegmentsIndex_VideoSegmentIsUploadedOnlineChanged);
                    SegmentList.VideoSegmentDeleted -= new EventHandler<VideoSegmentEventArgs>(SegmentsIndex_VideoSegmentDeleted);
                    SegmentList.VideoSegmentDeleting -= new EventHandler<VideoSegmentCancelEventArgs>(SegmentsIndex_VideoSegmentDeleting);
                }
            }
        }

        /// <summary>
        /// Relays inline with empty args, so subscribers run on the thread that raised the file
        /// event.
        /// </summary>
        private void aChain_OnFileDeleted(object sender, EventArgs e)
        {
            if (OnAnyFileDeleted != null)
            {
                OnAnyFileDeleted(sender, EventArgs.Empty);
            }
        }

        public event EventHandler OnAnyFileDeleted;

        public delegate void CameraObjectDestroyedEvent(object sender, CameraMgrEventArgs e);
        public event CameraObjectDestroyedEvent OnCameraObjectDestroyed;
        private void CCameraMgr_OnCameraObjectDestroyed(object sender, CameraMgrEventArgs e)
        {
        }

        public delegate void CameraObjectCreatedFirstTimeEvent(object sender, CameraMgrEventArgs e);
        public event CameraObjectCreatedFirstTimeEvent OnCameraObjectCreated_FirstTime;

        /// <summary>
        /// Pushes u8NumCamerasExpected up to the detected count, so a camera found beyond the
        /// expected number stays expected afterwards. Example: expected 2 and detected 3 gives
        /// expected 3, while expected 4 and detected 3 leaves 4. The property setter accepts the
        /// new value because it equals the detected count. The status change is then relayed
        /// asynchronously.
        /// </summary>
        private void OnCameraDiscoveryStatusChanged(object sender, CCamera.CameraEventArgs e)
        {
            // If we discover a camera we didn't know about, expect it forever.
            if (u8NumCamerasExpected < u8NumCameras_Detected)
            {
                u8NumCamerasExpected = u8NumCameras_Detected;
            }

            EventHelper.FireEventAsync<AnyCameraDiscoveryStatusChangedEvent, CCamera.CameraEventArgs>(OnAnyCameraDiscoveryStatusChanged, sender, e, G.EvrotecEventLog);
        }

        /// <summary>
        /// The streaming, recording, new-segment, live-enable and name relays below invoke their
        /// events inline. Subscribers therefore run on the thread that raised the camera event and
        /// can delay that camera's code.
        /// </summary>
        private void OnCameraStreamingStatusChanged(object sender, CCamera.CameraEventArgs e)
        {
            if (OnAnyCameraStreamingStatusChanged != null)
            {
                OnAnyCameraStreamingStatusChanged(sender, e);
            }
        }

        private void OnCameraRecordingStatusChanged(object sender, CCamera.CameraEventArgs e)
        {
            if (OnAnyCameraRecordingStatusChanged != null)
            {
                OnAnyCameraRecordingStatusChanged(sender, e);
            }
        }

        private void OnCameraNewSegmentCreated(object sender, CCamera.CameraEventArgs e)
        {
            if (OnAnyCameraNewSegmentCreated != null)
            {
                OnAnyCameraNewSegmentCreated(sender, e);
            }
        }

        /// <summary>
        /// The PTZ and motion relays go through EventHelper.FireEventAsync instead of inline
        /// invocation.
        /// </summary>
        private void OnCameraPtzPositionChanged(object sender, CCamera.PtzPositionEventArgs e)
        {
            EventHelper.FireEventAsync<EventHandler<CCamera.PtzPositionEventArgs>, CCamera.PtzPositionEventArgs>(OnAnyCameraPtzPositionChanged, sender, e, G.EvrotecEventLog);
        }

        private void OnCameraMinimumMotionDetectedForRecording(object sender, CCamera.MotionDetectedEventArgs e)
        {
            EventHelper.FireEventAsync<EventHandler<CCamera.MotionDetectedEventArgs>, CCamera.MotionDetectedEventArgs>(OnAnyCameraMinimumMotionDetectedForRecording, sender, e, G.EvrotecEventLog);
        }

        private void OnCameraEnabledLiveChanged(object sender, CCamera.CameraEventArgs e)
        {
            if (OnAnyCameraEnabledLiveChanged != null)
            {
                OnAnyCameraEnabledLiveChanged(sender, e);
            }
        }

        /// <summary>
        /// Relays inline, then rechecks auto-skip. A camera joining or leaving search playback can
        /// change whether any enabled camera is still playing at the current time.
        /// </summary>
        private void OnCameraEnabledSearchChanged(object sender, CCamera.CameraEventArgs e)
        {
            if (OnAnyCameraEnabledSearchChanged != null)
            {
                OnAnyCameraEnabledSearchChanged(sender, e);
            }

            Playback_CheckForAutoSkip();
        }

        private void OnCameraNameChanged(object sender, CCamera.CameraEventArgs e)
        {
            if (OnAnyCameraNameChanged != null)
            {
                OnAnyCameraNameChanged(sender, e);
            }
        }

        public delegate void AnyCameraDiscoveryStatusChangedEvent(object sender, CCamera.CameraEventArgs e);
        public event AnyCameraDiscoveryStatusChangedEvent OnAnyCameraDiscoveryStatusChanged;

        public delegate void AnyCameraStreamingStatusChangedEvent(object sender, CCamera.CameraEventArgs e);
        public event AnyCameraStreamingStatusChangedEvent OnAnyCameraStreamingStatusChanged;

        public delegate void AnyCameraRecordingStatusChangedEvent(object sender, CCamera.CameraEventArgs e);
        public event AnyCameraRecordingStatusChangedEvent OnAnyCameraRecordingStatusChanged;

        public delegate void AnyCameraEnabledLiveChangedEvent(object sender, CCamera.CameraEventArgs e);
        public event AnyCameraEnabledLiveChangedEvent OnAnyCameraEnabledLiveChanged;

        public delegate void AnyCameraEnabledSearchChangedEvent(object sender, CCamera.CameraEventArgs e);
        public event AnyCameraEnabledSearchChangedEvent OnAnyCameraEnabledSearchChanged;

        public delegate void AnyCameraEmailNotificationsEnabledChangedEvent(object sender, CCamera.CameraEventArgs e);

        public delegate void AnyCameraNameChangedEvent(object sender, CCamera.CameraEventArgs e);
        public event AnyCameraNameChangedEvent OnAnyCameraNameChanged;

        public delegate void AnyCameraNumberChangedEvent(object sender, CCamera.CameraEventArgs e);
        public event AnyCameraNumberChangedEvent OnAnyCameraNumberChanged;

        public delegate void AnyCameraNewSegmentCreatedEvent(object sender, CCamera.CameraEventArgs e);
        public event AnyCameraNewSegmentCreatedEvent OnAnyCameraNewSegmentCreated;

        public delegate void AnyCameraLiveVideoFramePtzPositionChanged(object sender, CCamera.PtzPositionEventArgs e);
        public event AnyCameraLiveVideoFramePtzPositionChanged OnAnyCameraLiveVideoFramePtzPositionChanged;

        public delegate void AnySegmentProtectedStatusChangedEvent(object sender, VideoSegmentEventArgs e);
        public event AnySegmentProtectedStatusChangedEvent OnAnySegmentProtectedStatusChanged;

        public delegate void AnySegmentUploadedStatusChangedEvent(object sender, VideoSegmentEventArgs e);
        public event AnySegmentUploadedStatusChangedEvent OnAnySegmentUploadedStatusChanged;

        public delegate void AnySegmentDeletingEvent(object sender, VideoSegmentCancelEventArgs e);
        public event AnySegmentDeletingEvent OnAnySegmentDeleting;

        public delegate void AnySegmentDeletedEvent(object sender, VideoSegmentEventArgs e);
        public event AnySegmentDeletedEvent OnAnySegmentDeleted;

        public event EventHandler<CCamera.MotionDetectedEventArgs> OnAnyCameraMinimumMotionDetectedForRecording;

        public event EventHandler<CCamera.PtzPositionEventArgs> OnAnyCameraPtzPositionChanged;

        public delegate void AnyCameraPowerLineRateWarning(object sender, PowerLineRateWarningEventArgs e);
        public event AnyCameraPowerLineRateWarning OnAnyCameraPowerLineRateWarning;

        /// <summary>
        /// Attached by the constructor to OnAnyCameraPowerLineRateWarning, which Timer_Update
        /// raises for each camera whose average rate is at or below its threshold. It builds one
        /// header line with the camera number, name, MAC, current date and time and the min,
        /// average and max, then rewrites the data file with bIsAbnormal true.
        /// </summary>
        private void CCameraMgr_OnAnyCameraPowerLineRateWarning(object sender, PowerLineRateWarningEventArgs e)
        {
            CCamera aCamera = e.aCamera;
            if (aCamera != null)
            {
                // dump the data
                DateTime now = DateTime.Now;
                string strWarning = String.Format(CultureInfo.InvariantCulture,
                    "Cam {0} ({1} {2}) powerline warning event, {3} {4}, Min {5:f1}, Ave {6:f1}, Max {7:f1}, /H{8}",
                    aCamera.s8CameraNumber, aCamera.strAssignedName, aCamera.strMacAddress_Camera,
                    now.ToShortDateString(), now.ToLongTimeString(), e.min, e.ave, e.max, aCamera.s8Index);

                UpdatePlDataFile(strWarning, true);
            }
        }

        /// <summary>
        /// Overwrites PLDATA.txt in the per-application settings folder (FileMode.Create truncates
        /// it) with HeaderText and each active camera's rate history, then logs a one-line summary.
        /// A failure while writing is logged and swallowed, and the summary and the abnormal header
        /// are still logged after the file is closed.
        /// </summary>
        public void UpdatePlDataFile(string HeaderText, bool bIsAbnormal)
        {
            FileStream fs = null;
            StreamWriter sw = null;
            String strOut = "PL Check (min/ave/max): ";
            try
            {
                string strFileName = Path.Combine(G.GetSettingsPerApplicationFolder(), "PLDATA.txt");
                fs = new FileStream(strFileName, FileMode.Create, FileAccess.Write);
                sw = new StreamWriter(fs);
                if (sw != null)
                {
                    sw.WriteLine(HeaderText);
                    sw.WriteLine("");
                    for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
                    {
                        // Slots are scanned directly and without m_CamMgrLock, so empty slots are
                        // skipped one by one.
                        CCamera aCamera = m_Cameras[s8Index];
                        if (aCamera != null)
                        {
                            bool bDumpAdded = false;
                            double[] hist = aCamera.PlRateTracker.GetHistoryDump();
                            if (hist != null && hist.Length > 0)
                            {
                                bDumpAdded = true;
                                // Asks for stats over up to 60 samples. GetRateStats takes the
                                // count by ref, and whatever value comes back is printed as the
                                // number of values.
                                int numSamples = 60;
                                double fMin, fAve, fMax;
                                aCamera.PlRateTracker.GetRateStats(ref numSamples, out fMin, out fAve, out fMax);
                                sw.WriteLine(String.Format(CultureInfo.InvariantCulture,
                                    "Cam {0} ({1}, Cam Mac {2}, PL Mac {3}) PL data, {4} values, Min {5:f1}, Ave {6:f1}, Max {7:f1}, /H{8}",
                                    aCamera.s8CameraNumber, aCamera.strAssignedName, aCamera.strMacAddress_Camera, aCamera.strMacAddress_Intellon,
                                    numSamples, fMin, fAve, fMax, aCamera.s8Index));
                                // Dumps the full history, one sample per line at one decimal
                                // place.
                                for (int n = 0; n < hist.Length; n++)
                                {
                                    sw.WriteLine(String.Format(CultureInfo.InvariantCulture, "    {0:f1}", hist[n]));
                                }
                                // Appends one entry per camera, for example "C2/H1: 4.0/5.5/7.2,
                                // ". The trailing separator is trimmed after the loop.
                                strOut += String.Format(CultureInfo.InvariantCulture,
                                    "C{0}/H{1}: {2:f1}/{3:f1}/{4:f1}, ", aCamera.s8CameraNumber, aCamera.s8Index, fMin, fAve, fMax);
                            }
                            // A camera with a null or empty history still gets a header line and a
                            // note, so every active camera appears in the file.
                            if (!bDumpAdded)
                            {
                                sw.WriteLine(String.Format(CultureInfo.InvariantCulture,
                                    "Cam {0} ({1}, {2}), /H{3}", aCamera.s8CameraNumber, aCamera.strAssignedName, aCamera.strMacAddress_Camera, aCamera.s8Index));
                                sw.WriteLine("    No PL history information...");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Dumping powerline data error:  {0}", ex), true);
            }
            finally
            {
                // Both writer and stream are flushed, then closed writer first, since the writer
                // wraps the stream. Each is nulled after closing.
                if (sw != null)
                {
                    sw.Flush();
                }
                if (fs != null)
                {
                    fs.Flush();
                }
                if (sw != null)
                {
                    sw.Close();
                    sw = null;
                }
                if (fs != null)
                {
                    fs.Close();
                    fs = null;
                }
            }
            
            // Only a warning-driven call sends its header to the event log, with the second
            // argument true.
            if (bIsAbnormal)
            {
                G.MsgToEventLog(HeaderText, true);
            }

            // TrimEnd drops any trailing commas and spaces. "PL Check (min/ave/max): C1/H0:
            // 1.0/2.0/3.0, " is logged without its tail, and with no camera history only the
            // prefix remains, minus its own trailing space.
            strOut = strOut.TrimEnd(new char[] { ',', ' ' });
            G.MsgToEventLog(strOut, false);
        }

        /// <summary>
        /// Allocates every table at C.s8MaxSyriRenCams, resets the mappings, and hooks session,
        /// power and mode events. The self-subscriptions at the end connect the manager to its own
        /// events, so every camera raised through OnCameraObjectCreated gets its per-camera
        /// handlers, and segment deletion and powerline warnings get their local handling.
        /// </summary>
        public CCameraMgr()
        {
            if (G.bWantSplashScreen)
            {
                G.EvrotecSplashScreen.ChangeProgressText(Evrotec.Properties.Resources.SplashScreenMsg_InitCameraMgr);
                G.EvrotecSplashScreen.UpdateProgress(G.s32InitProgress++, 18);
            }

            m_PersObj = PersObj.CameraMgr;

            m_InhibitCameraDiscovery_RefCount = 0;

            m_Cameras = new CCamera[C.s8MaxSyriRenCams];
            m_Lock_NewCameraAssignment = new object();
            m_DeletedCameras = new CCamera[C.s8MaxSyriRenCams];

            m_bDisplayMotDetRects = true;
            m_bNewMotDetRectExcludedAreaTranslucent = false;

            // One extra entry, matching the number-indexed tables.
            if (m_bWaitingForCameraNum == null)
            {
                m_bWaitingForCameraNum = new bool[C.s8MaxSyriRenCams + 1];
            }

            m_u8NumCameras_Detected = 0;
            m_u8NumUsbCameras_Detected = 0;
            m_Lock_CamDetected = new object();
            lock (m_Lock_CamDetected)
            {
                m_bCamDetected = new bool[C.s8MaxSyriRenCams];
                for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
                {
                    m_bCamDetected[s8Index] = false;
                }
            }

            // Both mapping arrays get one extra entry. Only the number-to-index array uses it, for
            // number C.s8MaxSyriRenCams.
            m_s8CamNum2CamIndex = new sbyte[C.s8MaxSyriRenCams + 1];
            m_s8CamIndex2CamNum = new sbyte[C.s8MaxSyriRenCams + 1];

            // Starts by expecting one camera until RestoreState or discovery changes the count.
            m_u8NumCamerasExpected = 1;

            m_dRecordTimeAfterMotion_Msec = C.dRecordTimeAfterMotion_MSec;

            // m_Cameras is still all null here, so each ClearCameraObject call only reinitializes
            // that slot's CDxCam graphs, and the mapping arrays end all -1.
            InitializeCameraArrays();

            // Register for System Events
            G.SystemEventsHandler.SessionLock += new CSystemEventsHandler.SessionEventHandler(SystemEventsHandler_SessionLock);
            G.SystemEventsHandler.SessionUnlock += new CSystemEventsHandler.SessionEventHandler(SystemEventsHandler_SessionUnlock);
            G.SystemEventsHandler.SessionConsoleConnect += new CSystemEventsHandler.SessionEventHandler(SystemEventsHandler_SessionConsoleConnect);
            G.SystemEventsHandler.SessionConsoleDisconnect += new CSystemEventsHandler.SessionEventHandler(SystemEventsHandler_SessionConsoleDisconnect);
            G.SystemEventsHandler.SessionRemoteConnect += new CSystemEventsHandler.SessionEventHandler(SystemEventsHandler_SessionRemoteConnect);
            G.SystemEventsHandler.SessionRemoteDisconnect += new CSystemEventsHandler.SessionEventHandler(SystemEventsHandler_SessionRemoteDisconnect);
            G.SystemEventsHandler.SessionStartScreenSaver += new CSystemEventsHandler.SessionEventHandler(SystemEventsHandler_SessionStartScreenSaver);
            G.SystemEventsHandler.SessionStopScreenSaver += new CSystemEventsHandler.SessionEventHandler(SystemEventsHandler_SessionStopScreenSaver);
            // Power events come straight from Microsoft.Win32.SystemEvents rather than from
            // G.SystemEventsHandler.
            Microsoft.Win32.SystemEvents.PowerModeChanged += new Microsoft.Win32.PowerModeChangedEventHandler(SystemEvents_PowerModeChanged);

            m_bMotionDetection_TempDisableAll = false;
            m_bLiveEnable_TemporaryDisableAll = false;

            m_bSustainedLiveVideoOverload = false;
            m_s16MaxOverloadIncidents = 20;
            // Twenty incident slots. Timer_Update reports sustained overload once five incidents
            // within the aging interval remain.
            m_s64OverloadIncidentTimes = new long[m_s16MaxOverloadIncidents];
            ClearOverloadEvents();

            // Mode changes reach OnDvssModeChanged only if the main form already exists when the
            // manager is built.
            if (G.MainForm != null)
            {
                G.MainForm.OnDvssModeChanged_Phase2 += OnDvssModeChanged;
            }

            OnCameraObjectCreated += CCameraMgr_OnCameraObjectCreated;
            OnCameraObjectDestroyed += CCameraMgr_OnCameraObjectDestroyed;
            OnAnyCameraPowerLineRateWarning += CCameraMgr_OnAnyCameraPowerLineRateWarning;

            m_CameraNotificationInfo = new Dictionary<string, SyriRenCameraUPnPNotificationInfo>();

            OnAnySegmentDeleted += CCameraMgr_OnAnySegmentDeleted;
        }

        /// <summary>
        /// In search mode, moves playback off a segment that was just deleted. If the deleted
        /// segment covered the current playback time and no active camera's playback segment still
        /// covers it, playback jumps to the next segment start. When there is no later segment, it
        /// backs up to the previous one instead. If some camera still has footage at that time,
        /// nothing moves.
        /// </summary>
        private void CCameraMgr_OnAnySegmentDeleted(object sender, VideoSegmentEventArgs e)
        {
            if (G.MainForm.DvssMode == DvssModes.Search && !G.bAppTerminating)
            {
                long s64DeviceTime = CDxCam.GetCurrentPbTime();
                if (e.Segment.ContainsTime(s64DeviceTime))
                {
                    for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
                    {
                        CCamera aCamera = m_Cameras[s8Index];
                        if (aCamera != null)
                        {
                            if (aCamera.PlaybackSegment != null && aCamera.PlaybackSegment.ContainsTime(s64DeviceTime))
                            {
                                return;
                            }
                        }
                    }

                    if (!G.CameraMgr.Playback_AdvanceToNextSegmentStart())
                    {
                        G.CameraMgr.Playback_BackupToPrevSegmentStart();
                    }
                }
            }
        }

        public bool bMotionDetection_TempDisableAll
        {
            get { return m_bMotionDetection_TempDisableAll; }
            set
            {
                m_bMotionDetection_TempDisableAll = value;
            }
        }

        /// <summary>
        /// Values below the current detected count are ignored. With 3 cameras detected, setting 2
        /// keeps the old value, while 3 or more is stored. RestoreState writes the field directly
        /// and bypasses this check.
        /// </summary>
        public byte u8NumCamerasExpected
        {
            get { return m_u8NumCamerasExpected; }
            set
            {
                // Only set it if it isn't below the number of detected cameras
                if (value >= m_u8NumCameras_Detected)
                {
                    m_u8NumCamerasExpected = value;
                }
            }
        }

        /// <summary>
        /// Counts non-null active slots on each read, without m_CamMgrLock. The count includes
        /// objects that are not yet detected.
        /// </summary>
        public byte u8NumCameraObjects
        {
            get
            {
                byte u8Cnt = 0;
                for (byte i = 0; i < C.s8MaxSyriRenCams; i++)
                {
                    if (m_Cameras[i] != null)
                    {
                        u8Cnt++;
                    }
                }
                return u8Cnt;
            }
        }

        public bool bClearCameraObjectsInProgress
        {
            get
            {
                return m_bClearCameraObjectsInProgress;
            }
        }

        /// <summary>
        /// Counts deleted entries whose MAC is not currently active. SaveState writes this count
        /// and then saves exactly the entries that pass the same test, so the count and the saved
        /// records match.
        /// </summary>
        public byte u8NumDeletedCameraObjects
        {
            get
            {
                byte u8Cnt = 0;
                for (byte i = 0; i < C.s8MaxSyriRenCams; i++)
                {
                    CCamera aCamera = m_DeletedCameras[i];
                    if (aCamera != null)
                    {
                        if (MacAddress2Camera(aCamera.strMacAddress_Camera) == null)
                        {
                            u8Cnt++;
                        }
                    }
                }
                return u8Cnt;
            }
        }
        /// <summary>
        /// Counts cameras that report bEnabledAndNotCorrupt_Playback, holding m_CamMgrLock so the
        /// array cannot change mid-scan.
        /// </summary>
        public byte u8NumActiveCameras_Playback
        {
            get
            {
                byte u8Cnt = 0;
                lock (m_CamMgrLock)
                {
                    for (byte i = 0; i < C.s8MaxSyriRenCams; i++)
                    {
                        CCamera aCamera = m_Cameras[i];
                        if (aCamera != null)
                        {
                            if (aCamera.bEnabledAndNotCorrupt_Playback)
                            {
                                u8Cnt++;
                            }
                        }
                    }
                }
                return u8Cnt;
            }
        }

        /// <summary>
        /// A camera counts only when it is both DetectedAndReady and enabled for live view.
        /// </summary>
        public byte u8NumActiveCameras_Live
        {
            get
            {
                CCamera aCamera = null;
                byte u8Cnt = 0;

                for (byte i = 0; i < C.s8MaxSyriRenCams; i++)
                {
                    aCamera = m_Cameras[i];
                    if (aCamera != null && aCamera.UPnPState == CCamera._UPnPState.DetectedAndReady && aCamera.bEnabled_Live)
                    {
                        u8Cnt++;
                    }
                }
                return u8Cnt;
            }
        }

        /// <summary>
        /// A camera that is both streaming and recording counts in both outputs.
        /// </summary>
        public void GetNumCamerasStreamingAndRecording(out sbyte s8Streaming, out sbyte s8Recording)
        {
            CCamera aCamera = null;
            s8Streaming = 0;
            s8Recording = 0;

            for (byte i = 0; i < C.s8MaxSyriRenCams; i++)
            {
                aCamera = m_Cameras[i];
                if (aCamera != null)
                {
                    if (aCamera.bStreamingActive)
                    {
                        s8Streaming++;
                    }

                    if (aCamera.bRecordingActive)
                    {
                        s8Recording++;
                    }
                }
            }
        }

        public byte u8NumCameras_Detected
        {
            get
            {
                return m_u8NumCameras_Detected;
            }
        }

        public byte u8NumUsbCameras_Detected
        {
            get
            {
                return m_u8NumUsbCameras_Detected;
            }
        }

        /// <summary>
        /// True once the detected count reaches the expected one. With the initial expected value
        /// of 1, any single detection satisfies it.
        /// </summary>
        public bool bAllExpectedCamerasFound
        {
            get
            {
                return (m_u8NumCameras_Detected >= m_u8NumCamerasExpected);
            }
        }

        public bool bNewMotDetRectExcludedAreaTranslucent
        {
            get { return m_bNewMotDetRectExcludedAreaTranslucent; }
            set { m_bNewMotDetRectExcludedAreaTranslucent = value; }
        }

        /// <summary>
        /// Marks a slot detected once. Repeat calls for the same slot return early, so counters are
        /// not double counted. The total is capped at C.s8MaxSyriRenCams, and the USB count moves
        /// only when the total does. The matching clear must pass the same bIsUsbCam, or the USB
        /// count drifts from the total.
        /// </summary>
        public void SetCameraDetected(sbyte s8CamIndex, bool bIsUsbCam)
        {
            lock (m_Lock_CamDetected)
            {
                if (m_bCamDetected[s8CamIndex])
                {
                    return;
                }
                m_bCamDetected[s8CamIndex] = true;
                if (m_u8NumCameras_Detected < C.s8MaxSyriRenCams)
                {
                    m_u8NumCameras_Detected++;
                    if (bIsUsbCam)
                    {
                        m_u8NumUsbCameras_Detected++;
                    }
                }
            }
        }

        /// <summary>
        /// Reverse of SetCameraDetected. A slot that is not marked detected is ignored, and the
        /// total never goes below zero.
        /// </summary>
        public void ClearCameraDetected(sbyte s8CamIndex, bool bIsUsbCam)
        {
            lock (m_Lock_CamDetected)
            {
                if (!m_bCamDetected[s8CamIndex])
                {
                    return;
                }
                m_bCamDetected[s8CamIndex] = false;
                if (m_u8NumCameras_Detected > 0)
                {
                    m_u8NumCameras_Detected--;
                    if (bIsUsbCam)
                    {
                        m_u8NumUsbCameras_Detected--;
                    }
                }
            }
        }

        /// <summary>
        /// Moves a camera to a number and keeps both maps one-to-one. Example: the camera in slot 2
        /// takes number 3 while slot 4 holds it. The first loop clears slot 4's number, the second
        /// clears any number pointing at slot 2, then slot 2 maps to 3 and 3 maps to slot 2. The
        /// displaced camera's own s8CameraNumber field is not touched, so callers such as
        /// ChangeCameraNumber must reassign it.
        /// </summary>
        public void SetCameraNumber(CCamera aCamera, sbyte s8NewCamNum)
        {
            // Numbers below 1 are rejected before anything changes, which also makes a restored
            // camera numbered -1 a no-op here.
            if (s8NewCamNum < 1)
            {
                return;
            }
            if (aCamera != null)
            {
                aCamera.s8CameraNumber = s8NewCamNum;
                for (sbyte i = 0; i < C.s8MaxSyriRenCams; i++)
                {
                    if (m_s8CamIndex2CamNum[i] == s8NewCamNum)
                    {
                        m_s8CamIndex2CamNum[i] = -1;
                    }
                }

                for (sbyte i = 1; i <= C.s8MaxSyriRenCams; i++)
                {
                    if (m_s8CamNum2CamIndex[i] == aCamera.s8Index)
                    {
                        m_s8CamNum2CamIndex[i] = -1;
                    }
                }
                m_s8CamIndex2CamNum[aCamera.s8Index] = s8NewCamNum;
                m_s8CamNum2CamIndex[s8NewCamNum] = aCamera.s8Index;
            }
        }
 
        /// <summary>
        /// Valid numbers run from 1 to C.s8MaxSyriRenCams, and a number is assigned when it maps to
        /// a slot.
        /// </summary>
        public bool CameraNumberIsAssigned(sbyte s8CameraNumber)
        {
            return (s8CameraNumber >= 1 && s8CameraNumber <= C.s8MaxSyriRenCams && m_s8CamNum2CamIndex[s8CameraNumber] >= 0);
        }

        /// <summary>
        /// Returns the lowest unassigned number, scanning from 1. It returns -1 when every number
        /// is taken.
        /// </summary>
        public sbyte GetNextAvailableCameraNumber()
        {
            for (sbyte s8CameraNumber = 1; s8CameraNumber <= C.s8MaxSyriRenCams; s8CameraNumber++)
            {
                if (!CameraNumberIsAssigned(s8CameraNumber))
                {
                    return s8CameraNumber;
                }
            }
            return -1;
        }

        /// <summary>
        /// On entering search mode: drops old overload incidents, resets the pause-wait flags,
        /// enables playback on every camera, clears any parked time, and stops playback. It then
        /// positions at the current time and backs up to the start of the latest segment before it,
        /// so search opens on the newest footage.
        /// </summary>
        public void OnDvssModeChanged(DvssModes NewMode)
        {
            if (NewMode == DvssModes.Search)
            {
                ClearOverloadEvents();

                m_bAbortWaitForPause = false;
                m_b_WaitForPause_Result = false;
                foreach (CCamera aCamera in m_Cameras)
                {
                    if (aCamera != null)
                    {
                        aCamera.bEnabled_Playback = true;
                    }
                }
                m_s64Playback_SetToTime_OnDeckTime = -1;
                Playback_StopAllCameras();
                Playback_SetToTime(DateTime.Now.ToFileTime());
                Playback_BackupToPrevSegmentStart();
            }
        }

        /// <summary>
        /// Timer_Update compares these against the tick time: powerline rates are sampled every 10
        /// seconds and checked every 5 minutes. The panic-record deadline starts as the
        /// construction time.
        /// </summary>
        private DateTime dtLastIntellonRateGrab = DateTime.Now;
        private DateTime dtLastIntellonRateCheck = DateTime.Now;
        private DateTime m_dtPanicRecordStopTime = DateTime.Now;

        /// <summary>
        /// Swaps numbers between two cameras. Example: A holds 2 and B holds 4, and A is asked for
        /// 4. A gets 4, B's mapping is cleared, then B gets A's old 2. If no camera held 4, the
        /// second call gets null and does nothing, leaving 2 free.
        /// </summary>
        public void ChangeCameraNumber(CCamera CameraToChange, sbyte s8NewCamNum)
        {
            if (s8NewCamNum == 0)
            {
                // A requested number of 0 means ask the user. The dialog's spin maximum is the
                // current count of camera objects.
                CChangeCameraNumberForm ChangeCameraNumberForm = new CChangeCameraNumberForm();
                ChangeCameraNumberForm.SetSpinMax(u8NumCameraObjects);
                ChangeCameraNumberForm.SetCameraToChange(CameraToChange);
                if (DialogResult.OK == ChangeCameraNumberForm.ShowDialog())
                {
                    s8NewCamNum = ChangeCameraNumberForm.GetNewCameraNumber();
                }
            }

            // Asking for the camera's current number changes nothing and raises no event.
            if (CameraToChange.s8CameraNumber == s8NewCamNum)
            {
                return;
            }

            // If the dialog was cancelled, the number stays 0. CameraNumber2Camera(0) is then null
            // and SetCameraNumber ignores numbers below 1, so neither mapping changes.
            sbyte s8OldCamNum = CameraToChange.s8CameraNumber;
            CCamera otherCamera = CameraNumber2Camera(s8NewCamNum);

            SetCameraNumber(CameraToChange, s8NewCamNum);

            SetCameraNumber(otherCamera, s8OldCamNum);

            if (OnAnyCameraNumberChanged != null)
            {
                OnAnyCameraNumberChanged(CameraToChange, null);
            }
        }

        /// <summary>
        /// Uses the default name unless a camera has this number and an assigned name that differs
        /// from it. In that case the number-and-name resource format is filled with both.
        /// </summary>
        public string GetToolTipString(sbyte s8CamNum)
        {
            CCamera aCamera = CameraNumber2Camera(s8CamNum);
            string strTip = GetDefaultCameraName(s8CamNum);
            if (aCamera != null)
            {
                string strName = aCamera.strAssignedName;
                if (strName != strTip)
                {
                    strTip = String.Format(CultureInfo.CurrentCulture, Evrotec.Properties.Resources.CameraMgr_CameraNumAndName_Format, s8CamNum, strName);
                }
            }
            return strTip;
        }

        public string GetDefaultCameraName(sbyte s8CamNum)
        {
            return "";
        }

        /// <summary>
        /// Passes bBase and bLive to each active camera's ReleaseAndInit, with true as the third
        /// argument.
        /// </summary>
        public void ReleaseAndInitAllCameras(bool bBase, bool bLive)
        {
            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                CCamera aCamera = m_Cameras[s8Index];
                if (aCamera != null)
                {
                    aCamera.ReleaseAndInit(bBase, bLive, true);
                }
            }
        }

        public event EventHandler OnClearCameraObjectsComplete;

        /// <summary>
        /// Clears every detected camera asynchronously. Each camera not in NotDetected state gets a
        /// completion handler and a UPnP detected clear, and the pending count rises. When the
        /// count is zero, here or in the completion handler, the arrays are reset and
        /// OnClearCameraObjectsComplete fires. bClearCameraObjectsInProgress stays true until that
        /// reset.
        /// </summary>
        public void ClearCameraObjects()
        {
            m_bClearCameraObjectsInProgress = true;

            m_s8NumCamerasWaitingForClear = 0;

            string camlist = "";

            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                CCamera aCamera = m_Cameras[s8Index];
                if (aCamera != null)
                {
                    if (aCamera.UPnPState != CCamera._UPnPState.NotDetected)
                    {
                        // The handler is attached before UPnPDetected_Clear is called, so a
                        // completion raised during the call is still counted.
                        aCamera.OnUPnPDetected_ClearComplete += new EventHandler(aCamera_OnUPnPDetected_ClearComplete);
                        m_s8NumCamerasWaitingForClear++;
                        camlist += aCamera.s8CameraNumber + ", ";
                        aCamera.UPnPDetected_Clear();
                    }
                }
            }

            // No camera needed clearing, so the reset and completion event happen immediately on
            // the calling thread.
            if (0 == m_s8NumCamerasWaitingForClear)
            {
                InitializeCameraArrays();
                if (OnClearCameraObjectsComplete != null)
                {
                    OnClearCameraObjectsComplete(this, EventArgs.Empty);
                }
            }
            else
            {
                // Builds the log list from camera numbers, for example "1, 3, " becomes "1, 3".
                camlist = camlist.TrimEnd(new char[] { ',', ' ' });
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "Waiting for UPnP Detected Clear for cameras: {0}", camlist));
            }
        }

        /// <summary>
        /// Detaches itself first, so a camera clearing again later is not counted twice. The last
        /// completion resets the arrays and raises OnClearCameraObjectsComplete on the thread that
        /// raised it.
        /// </summary>
        private void aCamera_OnUPnPDetected_ClearComplete(object sender, EventArgs e)
        {
            CCamera aCamera = (CCamera)sender;
            aCamera.OnUPnPDetected_ClearComplete -= aCamera_OnUPnPDetected_ClearComplete;

            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "Cam {0}, UPnP Detected Clear complete, /H{1}", aCamera.s8CameraNumber, aCamera.s8Index));

            m_s8NumCamerasWaitingForClear--;
            if (m_s8NumCamerasWaitingForClear <= 0)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "UPnP Detected Clear received by all cameras"));

                InitializeCameraArrays();
                if (OnClearCameraObjectsComplete != null)
                {
                    OnClearCameraObjectsComplete(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Clears every slot through ClearCameraObject, which moves cameras to the deleted array
        /// and reinitializes CDxCam slots. It then nulls the active array and sets both maps to -1
        /// under m_CamMgrLock.
        /// </summary>
        private void InitializeCameraArrays()
        {
            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                ClearCameraObject(s8Index);
            }
            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                lock (m_CamMgrLock)
                {
                    m_Cameras[s8Index] = null;
                    m_s8CamNum2CamIndex[s8Index] = -1;
                    m_s8CamIndex2CamNum[s8Index] = -1;
                }
            }
            // The number-to-index table has one more entry than the loop covers. Its top entry,
            // number C.s8MaxSyriRenCams, is reset here.
            m_s8CamNum2CamIndex[C.s8MaxSyriRenCams] = -1;

            m_bClearCameraObjectsInProgress = false;
        }

        /// <summary>
        /// Removes one camera from its slot and, for most device types, parks it in the deleted
        /// array. The CDxCam base, live and playback objects for the slot are reinitialized whether
        /// or not a camera was present.
        /// </summary>
        public void ClearCameraObject(sbyte s8CamIndex)
        {
            CCamera aCamera = CameraIndex2Camera(s8CamIndex);

            if (aCamera != null)
            {
                // The shutdown wait happens before m_CamMgrLock is taken, so lookups that take the
                // lock are not blocked during the wait.
                aCamera.WaitForCameraShutdown();

                lock (m_CamMgrLock)
                {
                    aCamera.Deactivate();
                    UnsubscribeFromEvents(aCamera);
                    m_Cameras[s8CamIndex] = null;
                    if (aCamera.s8CameraNumber > 0)
                    {
                        m_s8CamNum2CamIndex[aCamera.s8CameraNumber] = -1;
                    }
                    m_s8CamIndex2CamNum[s8CamIndex] = -1;
                    // The destroyed event is queued while the lock is held. By then the camera is
                    // already out of the active array and both maps.
                    EventHelper.FireEventAsync<CameraObjectDestroyedEvent, CameraMgrEventArgs>(OnCameraObjectDestroyed,this, new CameraMgrEventArgs(aCamera), G.EvrotecEventLog);
                }

                // Cameras of device type SyriRenGoldenCamera are dropped instead of being kept in
                // the deleted array.
                if (aCamera.DeviceType != FirmwareDeviceType.SyriRenGoldenCamera)
                {
                    // The timestamp lets GetOldestDeletedCameraIndex pick this entry for eviction
                    // later. GetOrAddCamera and TryToUndeleteCamera set it back to -1 when the
                    // camera returns. The number is set to -1 so the parked object owns no number.
                    aCamera.s64DeletionTimeStamp = DateTime.Now.Ticks;
                    sbyte s8OldCamNum = aCamera.s8CameraNumber;
                    aCamera.s8CameraNumber = -1;
                    aCamera.LiveRestartAttemptCount = 0;

                    sbyte s8DelArrayIndex = -1;
                    CCamera aDeletedCamera = null;

                    // Prefers the slot already holding this MAC, so a camera deleted twice
                    // replaces its own older entry instead of taking a second one.
                    for (sbyte n = 0; n < C.s8MaxSyriRenCams; n++)
                    {
                        aDeletedCamera = m_DeletedCameras[n];
                        if (aDeletedCamera != null && aDeletedCamera.strMacAddress_Camera == aCamera.strMacAddress_Camera)
                        {
                            s8DelArrayIndex = n;
                            break;
                        }
                    }
                    if (s8DelArrayIndex < 0)
                    {
                        for (sbyte n = 0; n < C.s8MaxSyriRenCams; n++)
                        {
                            aDeletedCamera = m_DeletedCameras[n];
                            if (aDeletedCamera == null)
                            {
                                s8DelArrayIndex = n;
                                break;
                            }
                        }
                    }
                    // With no matching or empty slot, the oldest deleted entry is evicted. Its
                    // alert settings are removed by MAC before its slot is overwritten.
                    if (s8DelArrayIndex < 0)
                    {
                        // No spot in deleted camera array. Get rid of oldest one to save it.
                        s8DelArrayIndex = GetOldestDeletedCameraIndex();
                        if (s8DelArrayIndex >= 0 && s8DelArrayIndex < C.s8MaxSyriRenCams)
                        {
                            CCamera aDeletedAndNotSavedCamera = m_DeletedCameras[s8DelArrayIndex];
                            if (aDeletedAndNotSavedCamera != null)
                            {
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "Deleting cam {0}, had to trash cam {1} in deleted cameras array",
                                    aCamera.strMacAddress_Camera, aDeletedAndNotSavedCamera.strMacAddress_Camera));

                                // Remove its alert settings since it's going to be deleted.
                                AlertsManager.DeleteCameraAlertSettings(aDeletedAndNotSavedCamera.strMacAddress_Camera);
                            }
                        }
                    }

                    // An index outside the array range, -1 when no entry had a usable timestamp,
                    // leaves the camera unsaved and logs an error.
                    if (s8DelArrayIndex >= 0 && s8DelArrayIndex < C.s8MaxSyriRenCams)
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "Saving camera {0} with name {1} and number {2} as deleted index {3}",
                            aCamera.strMacAddress_Camera, aCamera.strAssignedName, s8OldCamNum, s8DelArrayIndex));
                        m_DeletedCameras[s8DelArrayIndex] = aCamera;
                    }
                    else
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "Cam {0} ({1}), didn't find spot in deleted cameras array for camera.", s8OldCamNum, aCamera.strMacAddress_Camera), true);
                    }
                }
            }
            else if (G.MainForm.bInitComplete)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "ClearCameraObject called for index {0}, but the camera object was null",
                    s8CamIndex), true);
            }

            // CDxCam does camera index based things, so we have to keep all of its objects at the same index as ours
            CDxCam.ReleaseAndInit_Base(s8CamIndex);
            CDxCam.ReleaseAndInit_Live(s8CamIndex);
            CDxCam.ReleaseAndInit_PB(s8CamIndex);
        }

        /// <summary>
        /// Returns the first empty slot if there is one. Otherwise it returns the slot with the
        /// smallest deletion timestamp that is above 0 and earlier than now. Entries with -1 or 0
        /// are never chosen, so when every entry has one of those values the result is -1.
        /// </summary>
        private sbyte GetOldestDeletedCameraIndex()
        {
            sbyte s8Index = -1;

            long s64Time = DateTime.Now.Ticks;

            for (sbyte n = 0; n < C.s8MaxSyriRenCams; n++)
            {
                CCamera aCamera = m_DeletedCameras[n];
                if (aCamera == null)
                {
                    return n;
                }
                long s64DelTime = aCamera.s64DeletionTimeStamp;
                if (s64DelTime > 0 && s64DelTime < s64Time)
                {
                    s64Time = s64DelTime;
                    s8Index = n;
                }
            }

            return s8Index;
        }

        /// <summary>
        /// Removes a camera at the user's request. When setup options are protected by a private
        /// password, a wrong or cancelled password aborts before anything changes. Discovery is
        /// inhibited for the duration, every camera releases its base and live graphs, and the
        /// camera is cleared and its number freed. Numbers are then closed up, window assignments
        /// recomputed, and streaming restarted on cameras that are DetectedAndReady.
        /// </summary>
        public void RemoveCamera(sbyte s8CamIndex)
        {
            if (G.Password.AccessControlObject.ProtectSetupOptions && G.Password.bUsingPrivatePassword)
            {
                CPassword.PwdAuthenticateResult Result = G.Password.AuthenticatePassword(Evrotec.Properties.Resources.PasswordAuthenticationReason_RemoveCamera, true);
                if (Result != CPassword.PwdAuthenticateResult.CorrectPwd)
                {
                    return;
                }
            }

            // Discovery stays inhibited while the camera is cleared and numbers are consolidated.
            // The matching RemoveRef below runs whether or not a camera was found at the index.
            G.CameraMgr.InhibitCameraDiscovery_AddRef();

            ReleaseAndInitAllCameras(true, true);

            CCamera aCamera = CameraIndex2Camera(s8CamIndex);

            if (aCamera != null)
            {
                sbyte s8OldCamNum = aCamera.s8CameraNumber;

                // The UPnP clear and playback release run on the camera object before
                // ClearCameraObject takes it out of the slot.
                aCamera.UPnPDetected_Clear();
                aCamera.ReleaseAndInit_PB();
                ClearCameraObject(s8CamIndex);
                // Closes the gap left by the removed number, so the remaining cameras keep
                // consecutive numbers from 1.
                ConsolidateCameraNumbers();

                G.WindowMgr.ComputeWindowAssignmentsForActiveLayout();

                // Carries the number the camera had before ClearCameraObject set it to -1.
                EventHelper.FireEventAsync<CameraRemovedEvent, CameraRemovedEventArgs>(OnAnyCameraRemoved, this, new CameraRemovedEventArgs(aCamera, s8OldCamNum), G.EvrotecEventLog);
            }
            G.CameraMgr.InhibitCameraDiscovery_RemoveRef();
            // Tell cameras to get ready to stream.
            foreach (CCamera ready in m_Cameras)
            {
                if (ready != null && ready.UPnPState == CCamera._UPnPState.DetectedAndReady)
                {
                    ready.StartVideoStream_Async();
                }
            }
        }

        /// <summary>
        /// Reference count of callers inhibiting discovery, changed with Interlocked. Discovery is
        /// inhibited while it is above zero, so every AddRef needs exactly one RemoveRef.
        /// </summary>
        private int m_InhibitCameraDiscovery_RefCount;
        public bool bInhibitCameraDiscovery
        {
            get { return (m_InhibitCameraDiscovery_RefCount > 0); }
        }

        public void InhibitCameraDiscovery_AddRef()
        {
            Interlocked.Increment(ref m_InhibitCameraDiscovery_RefCount);
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "CameraMgr:  incremented m_InhibitCameraDiscovery_RefCount to {0}", m_InhibitCameraDiscovery_RefCount), false);
        }
        public void InhibitCameraDiscovery_RemoveRef()
        {
            Interlocked.Decrement(ref m_InhibitCameraDiscovery_RefCount);
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "CameraMgr:  decremented m_InhibitCameraDiscovery_RefCount to {0}", m_InhibitCameraDiscovery_RefCount), false);
        }

        /// <summary>
        /// Renumbers cameras so the numbers have no gaps. Example with numbers 1, 3, 5: target 1
        /// exists and the next camera from 2 holds 3, so it becomes 2. Target 2 then pulls 5 down
        /// to 3, and target 3 finds nothing after it and stops. With numbers 2 and 3, target 1 is
        /// empty, so 2 moves to 1. Target 2 is then empty and 3 moves to 2.
        /// </summary>
        public void ConsolidateCameraNumbers()
        {
            sbyte s8TargetCamNum = 1;
            bool bDoneWithConsolidation = false;
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Consolidating camera numbers"), false);
                do
                {
                    CCamera aTargetCamera = CameraNumber2Camera(s8TargetCamNum);
                    sbyte s8NextCamNum = (sbyte)(s8TargetCamNum + 1);
                    CCamera aNextCamera = GetNextCameraNumberStartingAt(s8NextCamNum);
                    if (aTargetCamera == null && aNextCamera == null)
                    {
                        bDoneWithConsolidation = true;
                    }
                    else if (aTargetCamera == null && aNextCamera != null)
                    {
                        SetCameraNumber(aNextCamera, s8TargetCamNum);
                    }
                    else if (aTargetCamera != null && aNextCamera == null)
                    {
                        // next one doesn't exist. That's OK. We're done.
                        bDoneWithConsolidation = true;
                    }
                    else if (aTargetCamera != null && aNextCamera != null)
                    {
                        // A next camera already numbered target + 1 is left alone. Only a gap
                        // moves it down.
                        if (aNextCamera.s8CameraNumber > s8NextCamNum)
                        {
                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Changing NextCam to CamNum {0}", s8NextCamNum));
                            SetCameraNumber(aNextCamera, s8NextCamNum);
                        }
                    }

                    s8TargetCamNum++;
                    // The loop also ends once the target reaches C.s8MaxSyriRenCams.
                    if (s8TargetCamNum >= C.s8MaxSyriRenCams)
                    {
                        bDoneWithConsolidation = true;
                    }
                } while (!bDoneWithConsolidation);
            }
        }

        /// <summary>
        /// Returns the camera with the lowest assigned number at or above the start, or null when
        /// the start is outside 0 to C.s8MaxSyriRenCams or no camera is found.
        /// </summary>
        private CCamera GetNextCameraNumberStartingAt(sbyte s8StartCamNumber)
        {
            if (s8StartCamNumber > C.s8MaxSyriRenCams || s8StartCamNumber < 0)
            {
                return null;
            }
            for (sbyte s8CamNum = s8StartCamNumber; s8CamNum <= C.s8MaxSyriRenCams; s8CamNum++)
            {
                CCamera aCamera = CameraNumber2Camera(s8CamNum);
                if (aCamera != null)
                {
                    return aCamera;
                }
            }
            return null;
        }

        public bool bAnyCameraChainRebuilding()
        {
            return false;
        }

        /// <summary>
        /// Periodic tick. It runs each camera's own timer and fills in unknown powerline device
        /// types. Every fifth tick it ages overload incidents. It samples powerline rates every 10
        /// seconds, updates the panic-record countdown, and checks rates against thresholds every 5
        /// minutes.
        /// </summary>
        public void Timer_Update(DateTime dtNow, byte u8TicksThisMinute)
        {
            bool bUnfilledPowerlineWaiting = false;
            sbyte s8Index;

            // Check each camera for detected and powerline not yet filled
            for (s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                CCamera aCamera = m_Cameras[s8Index];
                if (aCamera != null)
                {
                    aCamera.Timer_Update(dtNow, u8TicksThisMinute);

                    // A camera is still waiting when it has a powerline MAC, is DetectedAndReady
                    // and has no known powerline device type.
                    if (aCamera.PlDeviceType == CCamera.HomePlugDeviceType.unknown &&
                        aCamera.UPnPState == CCamera._UPnPState.DetectedAndReady &&
                        aCamera.bHasPlMac)
                    {
                        // This camera has a PL MAC, PL device type unknown and is detected.
                        bUnfilledPowerlineWaiting = true;
                    }
                }
            }

            // Network stats are gathered only when some camera is waiting and no other Intellon
            // stats query is running.
            if (bUnfilledPowerlineWaiting && !G.bIntellonStatsRunning)
            {
                if (CCamMaint.GetNetworkStats())
                {                        
                    for (s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
                    {
                        CCamera aCamera = m_Cameras[s8Index];

                        if (aCamera != null &&
                            aCamera.UPnPState == CCamera._UPnPState.DetectedAndReady &&
                            aCamera.bHasPlMac &&
                            aCamera.PlDeviceType == CCamera.HomePlugDeviceType.unknown &&
                            CIntellonUtils.bIntellonInitDone)
                        {
                            string macAddress = string.Empty;
                            CCamera.HomePlugDeviceType type = CCamera.HomePlugDeviceType.unknown;
                            // A camera whose lookup fails stays unknown and is retried on the next
                            // tick.
                            if (CCamMaint.GetRemoteDeviceInfo(aCamera.strMacAddress_Intellon, out type, out macAddress))
                            {
                                aCamera.PlDeviceType = type;
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "Cam {0}, Powerline Adapter Type is {1}, /H{2}",
                                    aCamera.s8CameraNumber, aCamera.PlDeviceType, aCamera.s8Index));
                            }
                        }
                    }
                }
            }
            
            // Runs when u8TicksThisMinute is a multiple of 5. Incidents older than
            // C.s64OverloadAgingInterval are set back to 0, and the rest are counted. Example: 7
            // stored incidents, 3 too old, leaves 4 and clears the overload flag. With 5 left, the
            // flag is set.
            if (u8TicksThisMinute % 5 == 0)
            {
                long s64NowTicks = dtNow.Ticks;
                short s16IncidentCount = 0;
                for (short i = 0; i < m_s16MaxOverloadIncidents; i++)
                {
                    if (m_s64OverloadIncidentTimes[i] > 0)
                    {
                        if (s64NowTicks - m_s64OverloadIncidentTimes[i] > C.s64OverloadAgingInterval)
                        {
                            m_s64OverloadIncidentTimes[i] = 0;          // Age out
                        }
                        else
                        {
                            s16IncidentCount++;
                        }
                    }
                }

                // The setter logs and raises OnSustainedLiveVideoOverloadChanged only when the
                // value flips.
                bSustainedLiveVideoOverload = (s16IncidentCount >= 5);
            }

            // The grab time moves forward even when Intellon stats are busy, so a skipped sample
            // waits another 10 seconds.
            if ((dtNow - dtLastIntellonRateGrab) > TimeSpan.FromSeconds(10))
            {
                this.dtLastIntellonRateGrab = dtNow;

                if (!G.bIntellonStatsRunning)
                {
                    CCamMaint.PowerlinePerformance perf;

                    if (CCamMaint.GetNetworkStats())
                    {
                        string strDeviceMac = String.Empty;
                        double dRate = 0;
                        perf = CCamMaint.PowerlinePerformance.Offline;
                        
                        // GetNextDeviceStats is called until it returns the MAC "X". Each other
                        // MAC is upper-cased and matched against the cameras' powerline MACs, and
                        // the rate is pushed into that camera's tracker.
                        while (strDeviceMac != "X")
                        {
                            CCamMaint.GetNextDeviceStats(out strDeviceMac, out dRate, false, out perf);
                            strDeviceMac = strDeviceMac.ToUpper(CultureInfo.InvariantCulture);
                            if (strDeviceMac != "X")
                            {
                                CCamera aCam = PlMacAddress2Camera(strDeviceMac);
                                if (aCam != null)
                                {
                                    if (aCam.PlRateTracker != null)
                                    {
                                        aCam.PlRateTracker.PushNewRate(dRate);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Panic record
            if (bPanicRecordModeActive)
            {
                // Once the stop time is reached, panic record mode ends. Until then the remaining
                // time is shown in the info panel.
                TimeSpan ts = m_dtPanicRecordStopTime - dtNow;
                if (ts.TotalSeconds <= 0)
                {
                    PanicRecordMode_Stop();
                }
                else
                {
                    string strMsg;
                    // Example: 1 h 5 min left uses the long format with hours. 45 min 10 s left
                    // uses the short minutes-and-seconds format.
                    if (ts.TotalHours >= 1)
                    {
                        strMsg = string.Format(CultureInfo.CurrentCulture, Evrotec.Properties.Resources.CameraMgr_ManualRecordTimeRemainingLong_Format, ts.Hours, ts.Minutes, ts.Seconds);
                    }
                    else
                    {
                        strMsg = string.Format(CultureInfo.CurrentCulture, Evrotec.Properties.Resources.CameraMgr_ManualRecordTimeRemainingShort_Format, ts.Minutes, ts.Seconds);
                    }
                    G.MainForm.TextToInfoPanel(strMsg, true, 2);
                }
            }

            // Check powerline rates
            if ((dtNow - dtLastIntellonRateCheck) > TimeSpan.FromMinutes(5))
            {
                dtLastIntellonRateCheck = dtNow;
               

                // The local device's turbo capability is read once per check and applied to every
                // camera.
                bool bTurboRateAvailabe = CCamMaint.IsActiveLocalDeviceTurbo();
                bool bRangeisShort = false;
                foreach (CCamera aCam in m_Cameras)
                {
                    if (aCam != null && aCam.bHasPlMac)
                    {
                        double min, ave, max;
                        // Stats over the latest 6 samples. If the tracker returns a count of 0,
                        // the camera is skipped.
                        int historyCount = 6;
                        aCam.PlRateTracker.GetRateStats(ref historyCount, out min, out ave, out max);
                        if (historyCount > 0)
                        {
                            double dxMax;
                            // The average must stay above the threshold. That threshold is 10 when
                            // both the local device and this camera's adapter are Turbo, otherwise
                            // 3. Example: a Turbo pair averaging 8 warns, and a non-Turbo camera
                            // averaging 4 does not.
                            if (bTurboRateAvailabe &&
                                (aCam.PlDeviceType == CCamera.HomePlugDeviceType.Turbo))
                            {
                                dxMax = 10;
                            }
                            else
                            {
                                dxMax = 3;
                            }
                            if (ave <= dxMax)
                            {
                                bRangeisShort = true;
                                EventHelper.FireEventAsync<AnyCameraPowerLineRateWarning, PowerLineRateWarningEventArgs>(OnAnyCameraPowerLineRateWarning, this, new PowerLineRateWarningEventArgs(aCam, min, ave, max), G.EvrotecEventLog);
                            }
                        }
                    }
                }

                // When no camera warned, the data file is rewritten with an empty header and not
                // flagged abnormal. When one did, the warning handler rewrites it instead.
                if (!bRangeisShort)
                {
                    UpdatePlDataFile("", false);
                }
            }
        }

        /// <summary>
        /// Maps a rate to a performance level from 0 to 4, with base 85 for Turbo and 14 otherwise.
        /// Example: 40 on Turbo gives (40 + 21.25) * 3 / 85 = 2.16, truncated to 2, plus 1 gives 3.
        /// 5 on non-Turbo gives (5 + 3.5) * 3 / 14 = 1.82, which becomes 2. A huge rate is capped
        /// at 3, plus 1 gives 4. A rate of 0 or less gives 0.
        /// </summary>
        public CCamMaint.PowerlinePerformance GetPowerlinePerformance(double fRate, CCamera.HomePlugDeviceType hpDeviceType)
        {
            int iPerformance = 0;
            if (fRate > 0)
            {
                const int PerformanceScale = 4;
                double dxBase;
                if (hpDeviceType == CCamera.HomePlugDeviceType.Turbo)
                {
                    dxBase = 85;
                }
                else
                {
                    dxBase = 14;
                }
                iPerformance = (int)(((fRate + (dxBase / PerformanceScale)) * ((double)(PerformanceScale - 1))) / (dxBase));
                iPerformance = Math.Min(iPerformance, PerformanceScale - 1) + 1;
            }
            return (CCamMaint.PowerlinePerformance)iPerformance;
        }

        /// <summary>
        /// Returns the active camera for a MAC, or else brings one back from the deleted array, or
        /// else creates one, holding m_Lock_NewCameraAssignment for the last two steps. Returns
        /// null and logs when there is no room.
        /// </summary>
        public CCamera GetOrAddCamera(string macAddress)
        {
            CCamera aCamera = null;

            // Look in the operating camera array
            aCamera = MacAddress2Camera(macAddress);

            if (aCamera == null)
            {
                // Once six or more active camera objects exist, no undeleted or new camera is
                // added for an unknown MAC.
                if (u8NumCameraObjects >= 6)
                {
                    return null;
                }

                lock (m_Lock_NewCameraAssignment)
                {
                    aCamera = TryToUndeleteCamera(macAddress);

                    if (aCamera == null)
                    {
                        aCamera = CreateNewCameraObjectInActiveArray(macAddress);
                    }
                }
            }

            // Activate runs for both restored and new objects. On the new path
            // CreateNewCameraObjectInActiveArray has already called it once.
            if (aCamera != null)
            {
                aCamera.s64DeletionTimeStamp = -1;
                aCamera.Activate();
            }
            else
            {
                G.EvrotecEventLog.Write(LogLevel.Info,
                    String.Format(CultureInfo.InvariantCulture,
                    "Failed to add camera {0} to the active camera list ({1} active camera objects already in array).", macAddress, u8NumCameraObjects));
            }

            return aCamera;
        }

        /// <summary>
        /// Looks for a deleted camera with this MAC and restores it into the first empty active
        /// slot under m_CamMgrLock. It gives the camera the lowest free number and live-enables it.
        /// </summary>
        private CCamera TryToUndeleteCamera(string macAddress)
        {
            sbyte s8;
            lock (m_CamMgrLock)
            {
                for (s8 = 0; s8 < C.s8MaxSyriRenCams; s8++)
                {
                    CCamera aDeletedCamera = m_DeletedCameras[s8];
                    if (aDeletedCamera != null)
                    {
                        if (aDeletedCamera.strMacAddress_Camera == macAddress)
                        {
                            // Found this camera in the deleted cameras array. Get a number for it.
                            sbyte s8AssignedCamNum = GetNextAvailableCameraNumber();

                            // Needs both a free number and a free active slot. If either is
                            // missing, the camera stays in the deleted array and null is returned,
                            // so the caller creates a fresh object.
                            if (s8AssignedCamNum >= 1)
                            {
                                // Found a camera number.  Time to get an index.
                                sbyte s8ActiveArrayIndex;
                                for (s8ActiveArrayIndex = 0; s8ActiveArrayIndex < C.s8MaxSyriRenCams; s8ActiveArrayIndex++)
                                {
                                    if (m_Cameras[s8ActiveArrayIndex] == null)
                                    {
                                        break;
                                    }
                                }
                                if (s8ActiveArrayIndex < C.s8MaxSyriRenCams)
                                {
                                    // Found a spot in the active cameras array. Assign it to a restored camera object.
                                    aDeletedCamera.s8Index = s8ActiveArrayIndex;
                                    aDeletedCamera.bEnabled_Live = true;
                                    m_Cameras[s8ActiveArrayIndex] = aDeletedCamera;
                                    m_DeletedCameras[s8] = null;
                                    aDeletedCamera.s64DeletionTimeStamp = -1;

                                    SetCameraNumber(aDeletedCamera, s8AssignedCamNum);

                                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                        "Restoring deleted cam {0} with name {1} from deleted index {2} to index {3}, with cam num {4}",
                                        aDeletedCamera.strMacAddress_Camera, aDeletedCamera.strAssignedName, s8, aDeletedCamera.s8Index, aDeletedCamera.s8CameraNumber));

                                    // Raising created makes the manager resubscribe to this
                                    // camera's events, which ClearCameraObject had removed.
                                    EventHelper.FireEventAsync<CameraObjectCreatedEvent, CameraMgrEventArgs>(OnCameraObjectCreated, this, new CameraMgrEventArgs(aDeletedCamera), G.EvrotecEventLog);

                                    return aDeletedCamera;
                                }
                            }
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Places a camera for a MAC. It either creates an object in the first null slot or reuses
        /// an existing object whose MAC is invalid, taking m_CamMgrLock per slot during the scan.
        /// It then sets the MAC and lowest free number, activates the camera, and raises the
        /// created events.
        /// </summary>
        private CCamera CreateNewCameraObjectInActiveArray(string strMacAddress)
        {
            bool bNewCam = false;
            sbyte s8CamArrayIndex;
            CCamera aCamera = null;

            for (s8CamArrayIndex = 0; s8CamArrayIndex < C.s8MaxSyriRenCams; s8CamArrayIndex++)
            {
                lock (m_CamMgrLock)
                {
                    aCamera = m_Cameras[s8CamArrayIndex];
                    if (aCamera == null)
                    {
                        // Found an empty spot.  Create a camera object here.
                        aCamera = new CCamera(s8CamArrayIndex);
                        if (aCamera != null)
                        {
                            m_Cameras[s8CamArrayIndex] = aCamera;
                            bNewCam = true;
                        }
                        break;
                    }
                    else if (!G.IsValidMA(aCamera.strMacAddress_Camera))
                    {
                        // Found an empty spot.  Use this camera object.
                        break;
                    }
                }
            }

            if (aCamera != null && s8CamArrayIndex < C.s8MaxSyriRenCams)
            {
                aCamera.strMacAddress_Camera = strMacAddress;
                // If no number is free, the camera stays without a mapping and CameraNumber2Camera
                // cannot find it.
                sbyte s8AssignedCamNum = GetNextAvailableCameraNumber();
                if (s8AssignedCamNum >= 1)
                {
                    SetCameraNumber(aCamera, s8AssignedCamNum);
                }

                aCamera.Activate();

                if (bNewCam) // Only fire CameraMgrEventArgs event when we've added to this to a new spot.
                {
                    EventHelper.FireEventAsync<CameraObjectCreatedEvent, CameraMgrEventArgs>(OnCameraObjectCreated, this, new CameraMgrEventArgs(aCamera), G.EvrotecEventLog);
                }

                // OnCameraObjectCreated_FirstTime is fired if we've never seen hardware with this MAC before.
                EventHelper.FireEventAsync<CameraObjectCreatedFirstTimeEvent, CameraMgrEventArgs>(OnCameraObjectCreated_FirstTime, this, new CameraMgrEventArgs(aCamera), G.EvrotecEventLog);

                aCamera.bFirstTimeDiscovery = true;

                return aCamera;
            }
            else
            {
                return aCamera;
            }
        }

        /// <summary>
        /// Returns the literal "None" when no camera has the number.
        /// </summary>
        public string CameraNumber2MacAddress(sbyte s8CamNumber)
        {
            CCamera aCamera = CameraNumber2Camera(s8CamNumber);
            if (aCamera != null)
            {
                return aCamera.strMacAddress_Camera;
            }
            return "None";
        }

        /// <summary>
        /// Returns null for indexes at or above C.s8MaxSyriRenCams.
        /// </summary>
        public CCamera GetDeletedCameraObject(sbyte s8CamIndex)
        {
            if (s8CamIndex < C.s8MaxSyriRenCams)
            {
                return m_DeletedCameras[s8CamIndex];
            }
            return null;
        }

        /// <summary>
        /// Builds a new collection on each call from deleted entries with a non-empty MAC,
        /// including entries whose MAC is active again.
        /// </summary>
        public CCameraCollection GetDeletedCameraCollectionCopy()
        {
            CCameraCollection aDelCamColl = new CCameraCollection();
            foreach (CCamera aCamera in m_DeletedCameras)
            {
                if (aCamera != null && !String.IsNullOrEmpty(aCamera.strMacAddress_Camera))
                {
                    aDelCamColl.Add(aCamera);
                }
            }
            return aDelCamColl;
        }

        /// <summary>
        /// Builds a new collection on each call from active cameras with a non-empty MAC, in slot
        /// order.
        /// </summary>
        public CCameraCollection GetCameraCollectionCopy()
        {
            CCameraCollection aCamColl = new CCameraCollection();
            foreach (CCamera aCamera in m_Cameras)
            {
                if (aCamera != null && !String.IsNullOrEmpty(aCamera.strMacAddress_Camera))
                {
                    aCamColl.Add(aCamera);
                }
            }
            return aCamColl;
        }

        public CCamera CameraIndex2Camera(sbyte s8CameraIndex)
        {
            if (s8CameraIndex < C.s8MaxSyriRenCams)
            {
                return m_Cameras[s8CameraIndex];
            }
            return null;
        }

        /// <summary>
        /// Numbers outside 1 to C.s8MaxSyriRenCams, and numbers mapped to -1, give null.
        /// </summary>
        public CCamera CameraNumber2Camera(sbyte s8CamNumber)
        {
            if (s8CamNumber >= 1 && s8CamNumber <= C.s8MaxSyriRenCams)
            {
                sbyte s8Index = m_s8CamNum2CamIndex[s8CamNumber];
                if (s8Index >= 0)
                {
                    return m_Cameras[s8Index];
                }
            }

            return null;
        }

        /// <summary>
        /// An invalid IP string returns null before scanning. Otherwise the first active camera
        /// whose string is exactly equal wins.
        /// </summary>
        public CCamera IpAddress2Camera(string strIpAddress)
        {
            if (!G.IsValidIP(strIpAddress))
            {
                return null;
            }
            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                CCamera aCamera = m_Cameras[s8Index];
                if (aCamera != null && aCamera.strIPAddress == strIpAddress)
                {
                    return aCamera;
                }
            }
            return null;
        }

        /// <summary>
        /// Strings are compared with ==, which is ordinal and case-sensitive, so the MAC must match
        /// the stored form exactly.
        /// </summary>
        public CCamera MacAddress2Camera(string strMacAddress)
        {
            if (!G.IsValidMA(strMacAddress))
            {
                return null;
            }
            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                CCamera aCamera = m_Cameras[s8Index];
                if (aCamera != null && aCamera.strMacAddress_Camera == strMacAddress)
                {
                    return aCamera;
                }
            }
            return null;
        }

        /// <summary>
        /// Timer_Update upper-cases device MACs before calling this, so matches succeed only when
        /// stored powerline MACs are upper case.
        /// </summary>
        public CCamera PlMacAddress2Camera(string strPlMacAddress)
        {
            if (!G.IsValidMA(strPlMacAddress))
            {
                return null;
            }
            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                CCamera aCamera = m_Cameras[s8Index];
                if (aCamera != null && aCamera.strMacAddress_Intellon == strPlMacAddress)
                {
                    return aCamera;
                }
            }
            return null;
        }

        /// <summary>
        /// Asks every active camera to stop recording, now or at its next key frame, then blocks in
        /// CDxCam until all have stopped. A negative wait result is logged as an error and returns
        /// false.
        /// </summary>
        public bool RecordStop_AllCameras(bool bStopOnNextKeyFrame)
        {
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
            "Stopping current recordings, if any..."));
            
            foreach (CCamera aCamera in m_Cameras)
            {
                if (aCamera != null)
                {
                    aCamera.Record_Stop(bStopOnNextKeyFrame);
                }
            }

            if (CDxCam.WaitUntilAllCamerasStopRecording() < 0)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Unable to stop all recording."), true);
                return false;
            }
            return true;
        }

        public bool bInhibitNewRecordings
        {
            get
            {
                return m_bInhibitNewRecordings;
            }
            // Logs and stores only when the value changes, so repeated sets produce no log lines.
            set
            {
                if (m_bInhibitNewRecordings != value)
                {
                    if (value == true)
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "Inhibiting new recordings..."));
                    }
                    else
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "Allowing new recordings..."));
                    }
                    m_bInhibitNewRecordings = value;
                }
            }
        }

        public double dRecordTimeAfterMotion_Msec
        {
            get
            {
                return m_dRecordTimeAfterMotion_Msec;
            }
        }

        public event EventHandler OnPanicRecordModeChange;

        /// <summary>
        /// Starts panic record mode from the current time if it is off, then extends the stop time.
        /// Example: AddTime(300) while off stops five minutes from now. A later AddTime(60) pushes
        /// that stop one minute further. The change event fires only on the start.
        /// </summary>
        public void PanicRecordMode_AddTime(int s32SecondsToAdd)
        {
            if (!bPanicRecordModeActive)
            {
                m_dtPanicRecordStopTime = DateTime.Now;
                m_bPanicRecordModeActive = true;
                G.MsgToEventLog("Starting panic record mode", false);

                EventHelper.FireEventAsync(OnPanicRecordModeChange, this, EventArgs.Empty, G.EvrotecEventLog);
            }
            m_dtPanicRecordStopTime = m_dtPanicRecordStopTime.AddSeconds(s32SecondsToAdd);
        }

        /// <summary>
        /// Ends panic mode once, with a log line, an info-panel message and the change event. Calls
        /// while inactive do nothing.
        /// </summary>
        public void PanicRecordMode_Stop()
        {
            if (bPanicRecordModeActive)
            {
                m_bPanicRecordModeActive = false;
                G.MsgToEventLog("Ending panic record mode", false);
                G.MainForm.TextToInfoPanel("Manual recording stopped", true, 2);

                EventHelper.FireEventAsync(OnPanicRecordModeChange, this, EventArgs.Empty, G.EvrotecEventLog);
            }
        }

        public bool bPanicRecordModeActive
        {
            get
            {
                return m_bPanicRecordModeActive;
            }
        }

        public delegate void FcnS64(long s64);

        private void Playback_Init()
        {
            m_bAbortWaitForPause = false;
            m_b_WaitForPause_Result = false;
            m_s64Playback_SetToTime_OnDeckTime = -1;
            if (m_bWaitingForCameraNum == null)
            {
                m_bWaitingForCameraNum = new bool[C.s8MaxSyriRenCams + 1];
            }
        }

        /// <summary>
        /// True while a requested time is parked for Playback_SetToTime.
        /// </summary>
        public bool bHasOnDeckPlaybackTime
        {
            get
            {
                return ((m_s64Playback_SetToTime_OnDeckTime >= 0) ? true : false);
            }
        }

        public bool bAbortWaitForPause
        {
            get { return m_bAbortWaitForPause; }
            set { m_bAbortWaitForPause = value; }
        }

        public bool b_WaitForPause_Result
        {
            set { m_b_WaitForPause_Result = value; }
        }

        /// <summary>
        /// Finds the earliest segment starting after the given file time among cameras currently
        /// shown in a window. The search starts from the current time, so segments starting later
        /// than now are never picked. NextSeg stays null when nothing qualifies.
        /// </summary>
        public void Playback_GetNextSegmentStartingAfter(long s64Time, out VideoSegment NextSeg)
        {
            DateTime Time = DateTime.FromFileTime(s64Time);
            long CompTime = DateTime.Now.ToFileTime();
            long LowestTime = CompTime;
            NextSeg = null;

            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                CCamera aCamera = m_Cameras[s8Index];
                if (aCamera != null && G.WindowMgr.Camera2Window(aCamera) != null && aCamera.VideoSegments != null)
                {
                    VideoSegment Seg = aCamera.VideoSegments.FindEarliestAfter(Time);
                    if (Seg != null)
                    {
                        if (Seg.StartFileTime < LowestTime)
                        {
                            LowestTime = Seg.StartFileTime;
                            NextSeg = Seg;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds the segment with the latest start before the given file time among cameras enabled
        /// for playback and not corrupt. PrevSeg stays null when none qualifies.
        /// </summary>
        public void Playback_GetSegmentWithLatestStartTimeBefore(long s64Time, out VideoSegment PrevSeg)
        {
            DateTime Time = DateTime.FromFileTime(s64Time);
            long HighestTime = -1;
            PrevSeg = null;

            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                CCamera aCamera = m_Cameras[s8Index];
                if (aCamera != null && aCamera.bEnabledAndNotCorrupt_Playback && aCamera.bEnabled_Playback)
                {
                    VideoSegment Seg = aCamera.VideoSegments.FindLatestBefore(Time);
                    if (Seg != null)
                    {
                        if (Seg.StartFileTime > HighestTime)
                        {
                            HighestTime = Seg.StartFileTime;
                            PrevSeg = Seg;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Positions every enabled, non-corrupt camera at one playback time and launches its graph
        /// build. It is skipped while the time line is scrolling. Only one thread runs the
        /// positioning; a caller that finds the lock held parks its time instead. The holder loops
        /// until no parked time remains.
        /// </summary>
        public void Playback_SetToTime(long s64PlaybackTime)
        {
            if (G.TimeLine != null && G.TimeLine.bIsScrolling)
            {
                return;
            }

            if (Monitor.TryEnter(m_Lock_Playback_SetToTime))
            {
                do
                {
                    m_s64Playback_SetToTime_OnDeckTime = -1;
                    CDxCam.SetPlaybackReferenceTime(s64PlaybackTime);
                    CDxCam.PausePlayback();

                    sbyte s8WaitFwd = 0;
                    sbyte s8WaitReverse = 0;
                    CCamera aCamera;
                    CCamera[] aCamWaitFwd = new CCamera[C.s8MaxSyriRenCams];
                    CCamera[] aCamWaitReverse = new CCamera[C.s8MaxSyriRenCams];

                    // Each camera is positioned, and only those that report bSet are queued, split
                    // by playback direction.
                    for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
                    {
                        aCamera = m_Cameras[s8Index];
                        if (aCamera != null && aCamera.bEnabledAndNotCorrupt_Playback)
                        {
                            bool bSet;
                            bool bPlayingForward;
                            aCamera.Playback_SetTime(s64PlaybackTime, out bSet, out bPlayingForward);
                            if (bSet)
                            {
                                if (bPlayingForward)
                                {
                                    aCamWaitFwd[s8WaitFwd++] = aCamera;
                                }
                                else
                                {
                                    aCamWaitReverse[s8WaitReverse++] = aCamera;
                                }
                            }
                        }
                    }

                    // Forward-playing cameras start their graph builds first, then reverse ones.
                    // The flag passed to Playback_LaunchGraphBuild is true for forward.
                    sbyte s8Item = 0;
                    while (s8Item < s8WaitFwd)
                    {
                        bool b = true;
                        aCamera = aCamWaitFwd[s8Item++];
                        if (aCamera != null)
                        {
                            aCamera.Playback_LaunchGraphBuild(b);
                        }
                    }

                    s8Item = 0;
                    while (s8Item < s8WaitReverse)
                    {
                        aCamera = null;
                        bool b = false;
                        aCamera = aCamWaitReverse[s8Item++];
                        if (aCamera != null)
                        {
                            aCamera.Playback_LaunchGraphBuild(b);
                        }

                    }

                    // A time parked by another caller during this pass becomes the next pass's
                    // target. The loop clears the slot at the top of each pass, so only the newest
                    // parked time is applied.
                    if (m_s64Playback_SetToTime_OnDeckTime > 0)
                    {
                        s64PlaybackTime = m_s64Playback_SetToTime_OnDeckTime;
                    }

                } while (m_s64Playback_SetToTime_OnDeckTime > 0);

                Monitor.Exit(m_Lock_Playback_SetToTime);
            }
            else
            {
                // Another thread holds the lock, so the time is parked and the call returns at
                // once. A later request overwrites an earlier one.
                m_s64Playback_SetToTime_OnDeckTime = s64PlaybackTime;
            }
        }

        /// <summary>
        /// During forward play, skips to the next clip when no enabled camera is playing at the
        /// current time and at least one has reached end of file. Example: three cameras, none
        /// playing and one at end of file, skips. If any one is still playing, nothing happens.
        /// </summary>
        public void Playback_CheckForAutoSkip()
        {
            if (G.MainForm.PlaybackControlState != CMainForm.PlaybackControlStates.Play_Fwd)
            {
                return;
            }

            sbyte s8PlayingCamCount = 0;
            sbyte s8EofCamCount = 0;
            long s64PbTimeNow = CDxCam.GetCurrentPbTime();
            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                CCamera aCam = m_Cameras[s8Index];
                if (aCam != null && aCam.bEnabledAndNotCorrupt_Playback)
                {
                    bool bPlaying;
                    bool bEof;
                    aCam.Playback_GetFileStatus(s64PbTimeNow, out bPlaying, out bEof);
                    if (bPlaying) s8PlayingCamCount++;
                    if (bEof) s8EofCamCount++;
                }
            }

            if (s8PlayingCamCount == 0 && s8EofCamCount > 0)
            {
                Playback_AutoSkipToNextClip();
            }
        }

        /// <summary>
        /// Runs the skip on a new thread so the caller is not blocked by the pause, reposition and
        /// wait. The start is serialized through G.Lock_ThreadCreation.
        /// </summary>
        public void Playback_AutoSkipToNextClip()
        {
            Thread aThread = new Thread(Playback_AutoSkipToNextClip_NewThread);
            aThread.Name = "AutoStartNextClip";
            lock (G.Lock_ThreadCreation)
            {
                aThread.Start();
            }
        }

        /// <summary>
        /// Sets the thread culture, then pauses and moves to the next segment start. If the move
        /// succeeds, it waits for cameras to be ready, logging a timeout. It then resumes forward
        /// play. A skip already in progress makes this one return without doing anything.
        /// </summary>
        private void Playback_AutoSkipToNextClip_NewThread()
        {
            SyriRenCultureManager.SetThreadCulture();

            if (Monitor.TryEnter(m_LockAutoSkip))
            {
                CDxCam.PausePlayback();
                if (Playback_AdvanceToNextSegmentStart())
                {
                    if (!Playback_WaitForAllCamerasReady())
                    {
                        // this is an error
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "Timeout in Playback_AutoSkipToNextClip_NewThread"), true);
                    }
                }
                // Forward play resumes even when there was no later segment or the wait timed out.
                G.MainForm.PlaybackControlState = CMainForm.PlaybackControlStates.Play_Fwd;
                Playback_PlayAllCameras();

                Monitor.Exit(m_LockAutoSkip);
            }
        }

        /// <summary>
        /// True when some camera near the current time is still building. A camera counts when it
        /// has no playback segment, or its segment contains the time C.s64_100NS_Per_Second past
        /// now, and its state is neither NoFile nor PositionedAndReady. The first such camera is
        /// logged and ends the scan.
        /// </summary>
        public bool Playback_AnyCamerasWaitingToBeReady()
        {
            bool bWaitFlag = false;
            long s64PbTimeNow = CDxCam.GetCurrentPbTime();
            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                CCamera aCamera = m_Cameras[s8Index];
                if (aCamera != null)
                {
                    VideoSegment aSegment = aCamera.PlaybackSegment;
                                                            // Give it some squirming room of budding in to the next one
                    if (aSegment == null || aSegment.ContainsTime(s64PbTimeNow + C.s64_100NS_Per_Second))
                    {
                        if ((aCamera.PB_State != CCamera.PlaybackState.State_NoFile) &&
                            (aCamera.PB_State != CCamera.PlaybackState.State_PositionedAndReady))
                        {
                            bWaitFlag = true;
                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                "Waiting for cam, state is {0} /H{1}", aCamera.PB_State, s8Index), false);
                            break;
                        }
                    }
                }
            }
            return bWaitFlag;
        }
        /// <summary>
        /// Polls readiness every 100 ms until no camera is waiting or the deadline passes. The
        /// deadline is five times C.s64_100NS_Per_Second in DateTime ticks, which count 100 ns
        /// each. Returns true when ready, false on timeout.
        /// </summary>
        public bool Playback_WaitForAllCamerasReady()
        {
            bool b_Waiting = false;
            long s64EndWaitTime;
            {
                DateTime TimeNow = DateTime.Now;
                s64EndWaitTime = TimeNow.Ticks + 5*C.s64_100NS_Per_Second;
            }

            do
            {
                b_Waiting = Playback_AnyCamerasWaitingToBeReady();
                if (b_Waiting)
                {
                    Thread.Sleep(100);
                }
                if (!b_Waiting)
                {
                    break;
                }
                {
                    DateTime TimeNow = DateTime.Now;
                    if (TimeNow.Ticks >= s64EndWaitTime)
                    {
                        break;
                    }
                }
            } while (true);
            return (!b_Waiting);
        }

        /// <summary>
        /// Moves all cameras to the start of the next segment after the current playback time. The
        /// red cursor is updated and the chart scrolled when needed. Returns false without changes
        /// when no later segment exists.
        /// </summary>
        public bool Playback_AdvanceToNextSegmentStart()
        {
            VideoSegment NextSeg = null;
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "Next Segment Requested"), false);
            long s64PbTimeNow = CDxCam.GetCurrentPbTime();
            Playback_GetNextSegmentStartingAfter(s64PbTimeNow, out NextSeg);
            if (NextSeg != null)
            {
                long Time = NextSeg.StartFileTime;
                Playback_SetToTime(Time);

                // If the new time is at or past the chart end, the chart is moved so the cursor
                // lands at 10 percent.
                if (Time >= G.TimeLine.s64ChartEndTime)
                {
                    G.TimeLine.SetChartStartToPutCursorAtPercent(Time, 10);
                }

                G.TimeLine.UpdateRedCursorAndRedrawRegion(Time, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Moves to the latest segment start before the current playback time. That time comes from
        /// CDxCam when it reports a positive value, otherwise from the time line cursor. If the
        /// target is at or before the chart start, the cursor is placed at 90 percent.
        /// </summary>
        public bool Playback_BackupToPrevSegmentStart()
        {
            VideoSegment PrevSeg = null;
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "Previous Segment Requested"), false);
            long s64PbTimeNow = G.TimeLine.s64CursorTime;
            long s64NewPbTime = CDxCam.GetCurrentPbTime();
            if (s64NewPbTime > 0)
            {
                s64PbTimeNow = s64NewPbTime;
            }
            Playback_GetSegmentWithLatestStartTimeBefore(s64PbTimeNow, out PrevSeg);
            if (PrevSeg != null)
            {
                long Time = PrevSeg.StartFileTime;
                Playback_SetToTime(Time);

                if (Time <= G.TimeLine.s64ChartStartTime)
                {
                    G.TimeLine.SetChartStartToPutCursorAtPercent(Time, 90);
                }

                G.TimeLine.UpdateRedCursorAndRedrawRegion(Time, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only acts in search mode. It applies the main form's playback rate, then releases the
        /// hold-off through CDxCam.
        /// </summary>
        public void Playback_PlayAllCameras()
        {
            if (G.MainForm.DvssMode != DvssModes.Search)
            {
                return;
            }
            CDxCam.SetPlaybackRate(G.MainForm.ffPlaybackRate);
            CDxCam.SetHoldoffStatusForCamera(0, false, true, false);
        }

        /// <summary>
        /// Only acts in search mode. It sets the control state to Stopped before pausing, so the
        /// auto-skip check, which requires Play_Fwd, stops firing.
        /// </summary>
        public void Playback_StopAllCameras()
        {
            if (G.MainForm.DvssMode != DvssModes.Search)
            {
                return;
            }
            G.MainForm.PlaybackControlState = CMainForm.PlaybackControlStates.Stopped;
            CDxCam.PausePlayback();
        }

        /// <summary>
        /// Releases each camera's live graph only, with bBase false and bLive true, and the third
        /// argument false.
        /// </summary>
        public void Live_StopAllCameraLiveGraphs()
        {
            CCamera aCamera;
            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                aCamera = m_Cameras[s8Index];
                
                if (aCamera != null)
                {
                    aCamera.ReleaseAndInit(false, true, false);
                }
            }
        }

        /// <summary>
        /// Resets each camera's restart attempt count before restarting its live graph, forced or
        /// not, then invalidates the main form so it repaints.
        /// </summary>
        public void Live_RestartAllCameraLiveGraphs(bool bForceRestart)
        {
            CCamera aCamera;
            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                aCamera = m_Cameras[s8Index];
                if (aCamera != null)
                {
                    aCamera.LiveRestartAttemptCount = 0;
                    aCamera.RestartLiveGraph(bForceRestart);
                }
            }

            G.MainForm.Invalidate();
           
        }

        /// <summary>
        /// Sets the temporary live-disable flag on the manager and every camera. When disabling, it
        /// then waits for each camera's base and live graphs to return to GS_Init, polling every
        /// 100 ms. The deadline is six times C.s64_100NS_Per_Second ticks from the start.
        /// </summary>
        public void LiveEnable_TemporaryDisableAllCameras(bool bTempDisable)
        {
            {
                m_bLiveEnable_TemporaryDisableAll = bTempDisable;
                {
                    CCamera aCamera;
                    for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
                    {
                        aCamera = m_Cameras[s8Index];
                        if (aCamera != null)
                        {
                            aCamera.bEnabledLive_TempDisable = bTempDisable;
                        }
                    }
                }
            }
            if (bTempDisable)
            {
                long s64EndWaitTime;
                {
                    DateTime TimeNow = DateTime.Now;
                    s64EndWaitTime = TimeNow.Ticks + C.s64_100NS_Per_Second * 6;
                }
                // The deadline is shared by all cameras, so the whole wait is bounded by it. Once
                // it has passed, each remaining camera with a running graph gets a single 100 ms
                // poll.
                for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
                {
                    CCamera aCamera = m_Cameras[s8Index];
                    if (aCamera != null)
                    {
                        GraphState BaseState = CDxCam.GetGraphState(s8Index, GraphID.Base);
                        GraphState LiveState = CDxCam.GetGraphState(s8Index, GraphID.Live);
                        if (BaseState != GraphState.GS_Init || LiveState != GraphState.GS_Init)
                        {
                            do
                            {
                                Thread.Sleep(100);
                                BaseState = CDxCam.GetGraphState(s8Index, GraphID.Base);
                                LiveState = CDxCam.GetGraphState(s8Index, GraphID.Live);

                                // Every poll is logged with the second argument true, so a slow
                                // shutdown leaves one line per 100 ms per camera.
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                "Waiting for graph shutdown, Base={0}, Live={1}, /H{2}", BaseState, LiveState, s8Index),
                                true);

                                if (BaseState == GraphState.GS_Init && LiveState == GraphState.GS_Init)
                                {
                                    break;
                                }
                                {
                                    DateTime TimeNow = DateTime.Now;
                                    if (TimeNow.Ticks >= s64EndWaitTime)
                                    {
                                        break;
                                    }
                                }
                            } while (true);
                        }
                    }
                }
                // A timeout is only logged; the flags stay set either way.
                if (DateTime.Now.Ticks > s64EndWaitTime)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "LiveEnable_TemporaryDisableAllCameras, timeout"), true);
                }
            }
        }

        public bool bLiveEnable_TemporaryDisableAll
        {
            get { return m_bLiveEnable_TemporaryDisableAll; }
        }

        public void EnableAllCameras_LiveMode(bool bEnable)
        {
            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                CCamera aCamera = m_Cameras[s8Index];
                if (aCamera != null)
                {
                    aCamera.bEnabled_Live = bEnable;
                }
            }
        }

        /// <summary>
        /// True if any camera has a running Remote graph, or a running graph for the current mode:
        /// the Live graph in live mode, the Playback graph otherwise.
        /// </summary>
        public bool GetAnyRenderingActive()
        {
            GraphState eState;
            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                CCamera aCam = m_Cameras[s8Index];
                if (aCam != null)
                {
                    if (G.MainForm.DvssMode == DvssModes.Live)
                    {
                        eState = CDxCam.GetGraphState(s8Index, GraphID.Live);
                        if (eState == GraphState.GS_Running)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        eState = CDxCam.GetGraphState(s8Index, GraphID.Playback);
                        if (eState == GraphState.GS_Running)
                        {
                            return true;
                        }
                    }
                    eState = CDxCam.GetGraphState(s8Index, GraphID.Remote);
                    if (eState == GraphState.GS_Running)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool GetAnyStreamingActive()
        {
            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                CCamera aCam = m_Cameras[s8Index];
                if (aCam != null)
                {
                    if (aCam.bStreamingActive)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Countdown for UPnP_BootOutAllCameras, changed with Interlocked in the completion
        /// handler.
        /// </summary>
        public event EventHandler BootOutAllCamerasComplete;
        private int m_NumCamerasToBoot;

        /// <summary>
        /// Sends a UPnP detected clear to every active camera and raises BootOutAllCamerasComplete
        /// once all have reported back. The list is snapshotted and counted before any clear is
        /// sent, so early completions decrement a correct total. With no cameras, the event fires
        /// at once.
        /// </summary>
        public void UPnP_BootOutAllCameras()
        {
            // Collect the list of cameras to boot
            List<CCamera> bootCamList = new List<CCamera>();
            for (sbyte s8Camera = 0; s8Camera < C.s8MaxSyriRenCams; s8Camera++)
            {
                CCamera aCamera = m_Cameras[s8Camera];
                if (aCamera != null)
                {
                    bootCamList.Add(aCamera);
                }
            }

            m_NumCamerasToBoot = bootCamList.Count;

            if (0 == m_NumCamerasToBoot)
            {
                EventHelper.FireEventAsync(BootOutAllCamerasComplete, this, EventArgs.Empty, G.EvrotecEventLog);
                return;
            }

            foreach (CCamera aCamera in bootCamList)
            {
                if (aCamera != null)
                {
                    aCamera.OnUPnPDetected_ClearComplete += new EventHandler(Camera_OnUPnPDetectedClearComplete_BootAllCameras);
                    aCamera.UPnPDetected_Clear();
                }
            }
        }

        /// <summary>
        /// Detaches itself, logs how many remain, which is read before the decrement and so equals
        /// count - 1, and raises the completion event when the Interlocked decrement reaches 0.
        /// </summary>
        private void Camera_OnUPnPDetectedClearComplete_BootAllCameras(object sender, EventArgs e)
        {
            CCamera aCamera = (CCamera)sender;

            if (aCamera != null)
            {
                aCamera.OnUPnPDetected_ClearComplete -= Camera_OnUPnPDetectedClearComplete_BootAllCameras;
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "Cam {0}, boot complete, waiting for {1} more", aCamera.s8CameraNumber, m_NumCamerasToBoot - 1));
            }

            if (0 == Interlocked.Decrement(ref m_NumCamerasToBoot))
            {
                EventHelper.FireEventAsync(BootOutAllCamerasComplete, this, EventArgs.Empty, G.EvrotecEventLog);
            }
        }
        
        /// <summary>
        /// Records an SSDP notify for a MAC. It logs only for unknown MACs or cameras still
        /// NotDetected, and stamps the notify time in a per-MAC entry created on first sight. An
        /// empty location is logged as "N/A".
        /// </summary>
        public void UPnPNotifyReceived(string strMac, string Location, string UDN)
        {
            if (string.IsNullOrEmpty(Location))
            {
                Location = "N/A";
            }
            CCamera aCamera = MacAddress2Camera(strMac);
            string strLog;
            if (aCamera != null)
            {
                if (aCamera.UPnPState == CCamera._UPnPState.NotDetected)
                {
                    strLog = String.Format(CultureInfo.InvariantCulture, "Cam {0}, UPnP: +++++SSDP Notification from camera {1}, {2}, /H{3}", 
                        aCamera.s8CameraNumber, UDN, Location, aCamera.s8Index);
                    G.EvrotecEventLog.Write(LogLevel.Info, strLog);
                }
            }
            else
            {
                strLog = String.Format(CultureInfo.InvariantCulture, "UPnP: +++++SSDP Notification from camera {0}, {1}", UDN, Location);
                G.EvrotecEventLog.Write(LogLevel.Info, strLog);
            }

            SyriRenCameraUPnPNotificationInfo info;
            if (!m_CameraNotificationInfo.TryGetValue(strMac, out info))
            {
                info = new SyriRenCameraUPnPNotificationInfo(strMac);
                m_CameraNotificationInfo.Add(strMac, info);
            }

            if (info != null)
            {
                info.UPnPNotifyReceived();
            }
        }

        /// <summary>
        /// True when any MAC has sent a notify between 3 and 90 seconds ago without its camera
        /// being detected.
        /// </summary>
        public bool SomeUndetectedCameraHasRecentlySentUPnPNotify()
        {
            foreach (var info in m_CameraNotificationInfo.Values)
            {
                if (info != null && info.bNotDiscoveredButUPnPNotifyRecentlyReceived)
                {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Sub-object ids written into each manager line. RestoreState reads the lines by position,
        /// not by these ids, so the write order in SaveState is what must stay matched.
        /// </summary>
        enum PersSubObj
        {
            NumCameras = 0,
            MotDetEnabled = 1,
            DisplayMotDetRects = 2,
            NewMotDetRectExcludedAreaTranslucent = 3,
            NumCamerasExpected = 4,
            NumDeletedCameras = 5,
            RecordTimeAfterMotion_Msec = 6,
        }

        /// <summary>
        /// Writes lines of the form "object:1:sub-object:value" for the counts and settings, then
        /// "/", then each active camera by number, then "/", then the deleted count and the deleted
        /// cameras. RestoreState reads these back in the same order.
        /// </summary>
        public void SaveState(StreamWriter sw)
        {
            string strToSave = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, 1, PersSubObj.NumCameras, u8NumCameraObjects);
            sw.WriteLine(strToSave);

            strToSave = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, 1, PersSubObj.DisplayMotDetRects, m_bDisplayMotDetRects);
            sw.WriteLine(strToSave);

            strToSave = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, 1, PersSubObj.NewMotDetRectExcludedAreaTranslucent, m_bNewMotDetRectExcludedAreaTranslucent);
            sw.WriteLine(strToSave);

            strToSave = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, 1, PersSubObj.RecordTimeAfterMotion_Msec, m_dRecordTimeAfterMotion_Msec);
            sw.WriteLine(strToSave);

            strToSave = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, 1, PersSubObj.NumCamerasExpected, m_u8NumCamerasExpected);
            sw.WriteLine(strToSave);
            sw.WriteLine("/");

            CCamera aCamera;
            // Active cameras are saved in camera-number order, from 1 upward, not slot order. A
            // camera without a number is not saved.
            for (sbyte s8Index = 1; s8Index <= C.s8MaxSyriRenCams; s8Index++)
            {
                aCamera = CameraNumber2Camera(s8Index);
                if (aCamera != null)
                {
                    aCamera.SaveState(sw);
                }
            }
            sw.WriteLine("/");

            byte num = u8NumDeletedCameraObjects;
            strToSave = string.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}", m_PersObj, 1, PersSubObj.NumDeletedCameras, num);
            sw.WriteLine(strToSave);

            // The same filter as u8NumDeletedCameraObjects, so the written count matches the
            // records that follow.
            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                aCamera = m_DeletedCameras[s8Index];
                if (aCamera != null && MacAddress2Camera(aCamera.strMacAddress_Camera) == null)
                {
                    aCamera.SaveState(sw);
                }
            }
        }

        /// <summary>
        /// Reads the manager lines in SaveState order, with file-version checks for lines older
        /// files lack. It then rebuilds active cameras into slots 0 upward and deleted cameras into
        /// deleted slots 0 upward. A field that fails to parse keeps its default.
        /// </summary>
        public void RestoreState(StreamReader sr)
        {
            string strPersObj, strVersion, strSubObj, strParam;
            byte u8NumCams = 0;

            if (CPers.GetParamsFromNextLine(sr, out strPersObj, out strVersion, out strSubObj, out strParam))
            {
                try
                {
                    u8NumCams = Convert.ToByte(strParam, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    // Ignore failed conversion. Just use initialized value.
                }
            }
            // When CompareFileVersionToVersion(1, 0, 6) is zero or less, one extra line is read
            // and discarded to stay aligned.
            if (CPers.CompareFileVersionToVersion(1, 0, 6) <= 0)
            {
                CPers.GetParamsFromNextLine(sr, out strPersObj, out strVersion, out strSubObj, out strParam);
            }
            m_bDisplayMotDetRects = true;
            if (CPers.GetParamsFromNextLine(sr, out strPersObj, out strVersion, out strSubObj, out strParam))
            {
                try
                {
                    m_bDisplayMotDetRects = Convert.ToBoolean(strParam, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    // Ignore failed conversion. Just use initialized value.
                }
            }
            m_bNewMotDetRectExcludedAreaTranslucent = false;
            // Files before 2.0.11 have no translucency line, so the setting stays false.
            if (CPers.CompareFileVersionToVersion(2, 0, 11) >= 0)
            {
                if (CPers.GetParamsFromNextLine(sr, out strPersObj, out strVersion, out strSubObj, out strParam))
                {
                    try
                    {
                        m_bNewMotDetRectExcludedAreaTranslucent = Convert.ToBoolean(strParam, CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        // Ignore failed conversion. Just use initialized value.
                    }
                }
            }
            // From 2.0.31 the post-motion record time is read, and a bad value falls back to the
            // default. Files before 2.0.36 have it raised to at least the default.
            if (CPers.CompareFileVersionToVersion(2, 0, 31) >= 0)
            {
                if (CPers.GetParamsFromNextLine(sr, out strPersObj, out strVersion, out strSubObj, out strParam))
                {
                    try
                    {
                        m_dRecordTimeAfterMotion_Msec = Convert.ToDouble(strParam, CultureInfo.InvariantCulture);
                    }
                    catch (Exception)
                    {
                        // Ignore failed conversion. Just use initialized value.
                        m_dRecordTimeAfterMotion_Msec = C.dRecordTimeAfterMotion_MSec;
                    }
                }
                if (CPers.CompareFileVersionToVersion(2, 0, 36) < 0)
                {
                    if (m_dRecordTimeAfterMotion_Msec < C.dRecordTimeAfterMotion_MSec)
                    {
                        m_dRecordTimeAfterMotion_Msec = C.dRecordTimeAfterMotion_MSec;
                    }
                }
            }
            
            // Whatever was read, the time is at least 1 ms. Example: 0.5 from a 2.0.36 file
            // becomes 1.
            if (m_dRecordTimeAfterMotion_Msec < 1)
            {
                m_dRecordTimeAfterMotion_Msec = 1;
            }

            // The expected count is written to the field directly, bypassing the property's lower
            // bound.
            if (CPers.GetParamsFromNextLine(sr, out strPersObj, out strVersion, out strSubObj, out strParam))
            {
                try
                {
                    m_u8NumCamerasExpected = Convert.ToByte(strParam, CultureInfo.InvariantCulture);
                }
                catch (Exception)
                {
                    // Ignore failed conversion. Just use initialized value.
                }
            }
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "CameraMgr:  Num Cameras Expected is {0}", m_u8NumCamerasExpected));

            // Slots 0 to count - 1 are filled in file order. Since SaveState wrote cameras by
            // number, slot order follows number order after a round trip. The created event is
            // raised for each camera so its handlers are attached.
            if (u8NumCams > 0)
            {
                for (sbyte s8Index = 0; s8Index < u8NumCams; s8Index++)
                {
                    CCamera aCamera;
                    if (m_Cameras[s8Index] == null)
                    {
                        aCamera = new CCamera(s8Index);
                    }
                    else
                    {
                        aCamera = m_Cameras[s8Index];
                    }
                    if (aCamera != null)
                    {
                        EventHelper.FireEventAsync<CameraObjectCreatedEvent, CameraMgrEventArgs>(OnCameraObjectCreated, this, new CameraMgrEventArgs(aCamera), G.EvrotecEventLog);
                        aCamera.RestoreState(sr);
                        // Maps the camera to the number it just restored. A number below 1 leaves
                        // it unmapped.
                        SetCameraNumber(aCamera, aCamera.s8CameraNumber);
                        m_Cameras[s8Index] = aCamera;
                    }
                }
            }

            // Deleted cameras exist only in files from 1.0.10 on. Each is restored into a new
            // object with index -1 and number -1.
            if (CPers.CompareFileVersionToVersion(1, 0, 10) >= 0)
            {
                u8NumCams = 0;
                if (CPers.GetParamsFromNextLine(sr, out strPersObj, out strVersion, out strSubObj, out strParam))
                {
                    u8NumCams = Convert.ToByte(strParam, CultureInfo.InvariantCulture);
                }
                if (u8NumCams > 0)
                {
                    for (sbyte s8Index = 0; s8Index < u8NumCams; s8Index++)
                    {
                        CCamera aDeletedCam;
                        if (m_DeletedCameras[s8Index] == null)
                        {
                            m_DeletedCameras[s8Index] = new CCamera(-1);
                        }

                        aDeletedCam = m_DeletedCameras[s8Index];
                        if (aDeletedCam != null)
                        {
                            aDeletedCam.RestoreState(sr);
                            aDeletedCam.s8CameraNumber = -1;
                        }
                    }
                }
            }

            // Files older than 2.0.18 make the scheduler save its changes after loading.
            if (CPers.CompareFileVersionToVersion(2, 0, 18) < 0)
            {
                G.Scheduler.SaveChanges();
            }
        }

        /// <summary>
        /// Checks the alert e-mail settings first. If they are incomplete, it offers to open the
        /// Alerts setup page and returns without changing any camera. Otherwise each active camera
        /// enables or disables notifications with its own validation.
        /// </summary>
        public void EnableEmailNotifications_AllCameras(bool bEnable)
        {
            CMail.EmailSetupResult result = G.Mail.ValidateEmailValues(G.Mail.EmailDestinations_AlertsList, true);
            if (result != CMail.EmailSetupResult.NoErrors)
            {
                string message = SyriRen.Evrotec.Properties.Resources.Camera_YouMustSetupYourEmailAccountBeforeEnablingAlerts;
                message += Environment.NewLine + Environment.NewLine;
                message += SyriRen.Evrotec.Properties.Resources.Camera_WouldYouLikeToEnterThisInformationNow;
                DialogResult Result = G.MainForm.ShowModalMessageBox(message, SyriRen.Evrotec.Properties.Resources.Camera_Email_SetupIncomplete, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
                if (Result == DialogResult.Yes)
                {
                    G.SetupControls.ShowFormRequest();
                    G.SetupControls.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Alerts);
                }
                return;
            }

            for (sbyte s8Index = 0; s8Index < C.s8MaxSyriRenCams; s8Index++)
            {
                CCamera aCamera = m_Cameras[s8Index];
                if (aCamera != null)
                {
                    aCamera.SetEmailNotificationsEnabledWithValidation(bEnable);
                }
            }
        }

        /// <summary>
        /// Any exception from the alert-action setter is treated as incomplete e-mail setup. The
        /// user is then offered the Alerts setup page for this camera and the e-mail configuration
        /// form. Cancel leaves things as they are.
        /// </summary>
        public void SetCameraAlertAction(CCamera aCamera, CCamera.AlertActions newAction)
        {
            bool bInvalidEmailSetupException = false;

            if (aCamera != null)
            {
                try
                {
                    aCamera.AlertAction_Manual = newAction;
                }
                catch
                {
                    bInvalidEmailSetupException = true;
                }
                if (bInvalidEmailSetupException)
                {
                    string caption = Evrotec.Properties.Resources.CameraMgr_Email_YourEmailSettingsAreNotComplete;
                    DialogResult Result = G.MainForm.ShowModalMessageBox(caption, Evrotec.Properties.Resources.Camera_Email_SetupIncomplete,
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                    if (Result == DialogResult.OK)
                    {
                        // Open the Setup Controls and navigate to Alerts page
                        if (G.SetupControls != null)
                        {
                            G.SetupControls.ShowFormRequest();
                            G.SetupControls.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Alerts);
                            G.SetupControls.SelectedCamera = aCamera;
                        }

                        using (EmailConfigurationForm mailForm = new EmailConfigurationForm())
                        {
                            if (mailForm != null)
                            {
                                mailForm.ShowFormRequest(G.SetupControls);
                            }
                        }
                    }
                }
            }
        }

        #region System Events

        /// <summary>
        /// Locking, console disconnect, screen-saver start and suspend all stop video. Unlock,
        /// console connect, screen-saver stop and resume try to restart it when the session state
        /// allows.
        /// </summary>
        private void SystemEventsHandler_SessionLock(object sender, CSystemEventsHandler.SessionEventArgs eventArgs)
        {
            StopCamerasOnSystemEvent("Session is locking");
        }

        private void SystemEventsHandler_SessionUnlock(object sender, CSystemEventsHandler.SessionEventArgs eventArgs)
        {
            StartCamerasIfReadyOnSystemEvent("Session is unlocking",
                "the screen saver is running",
                "the session is not attached to the console");
        }

        private void SystemEventsHandler_SessionConsoleDisconnect(object sender, CSystemEventsHandler.SessionEventArgs eventArgs)
        {
            StopCamerasOnSystemEvent("Session is disconnecting from console");
        }

        private void SystemEventsHandler_SessionConsoleConnect(object sender, CSystemEventsHandler.SessionEventArgs eventArgs)
        {
            StartCamerasIfReadyOnSystemEvent("Session is connecting to the console",
                "is locked",
                "the screen saver is running");
        }

        /// <summary>
        /// Only logs and shows an informational dialog; video is not stopped or restarted.
        /// </summary>
        private void SystemEventsHandler_SessionRemoteConnect(object sender, CSystemEventsHandler.SessionEventArgs eventArgs)
        {
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "CameraMgr, Session is connecting to a remote session."), false);

            bool bDoNotAskAgain = false;
            CDoNotShowAgainDialog.CreateAndShowDialog(G.MainForm, System.Drawing.SystemIcons.Information,
                Properties.Resources.CommandCenterCaption, Properties.Resources.NoRemoteDesktopSupport, false, ref bDoNotAskAgain, true, 20, true, null);
        }

        private void SystemEventsHandler_SessionRemoteDisconnect(object sender, CSystemEventsHandler.SessionEventArgs eventArgs)
        {
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "CameraMgr, Session is disconnecting from a remote session."), false);
        }

        private void SystemEventsHandler_SessionStartScreenSaver(object sender, CSystemEventsHandler.SessionEventArgs eventArgs)
        {
            StopCamerasOnSystemEvent("Screen saver is starting");
        }

        private void SystemEventsHandler_SessionStopScreenSaver(object sender, CSystemEventsHandler.SessionEventArgs eventArgs)
        {
            StartCamerasIfReadyOnSystemEvent("Screen saver is stopping",
                "session is locked",
                "not attached to the console");
        }

        /// <summary>
        /// Resume restarts cameras if the session allows and suspend stops them. Status changes are
        /// ignored.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, Microsoft.Win32.PowerModeChangedEventArgs e)
        {
            switch(e.Mode)
            {
                case Microsoft.Win32.PowerModes.Resume:
                    StartCamerasIfReadyOnSystemEvent("Power mode resuming",
                        "session is locked, not attached to the console",
                        "the screen saver is running");
                    break;
                case Microsoft.Win32.PowerModes.Suspend:
                    StopCamerasOnSystemEvent("Power mode suspending");
                    break;
                case Microsoft.Win32.PowerModes.StatusChange:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Logs the cause with the current mode, then stops playback, releases all playback objects
        /// and stops every live graph. Playback_StopAllCameras acts only in search mode, but the
        /// other two steps run in either mode.
        /// </summary>
        private void StopCamerasOnSystemEvent(string action)
        {
            if (G.MainForm.DvssMode == DvssModes.Search)
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "CameraMgr, {0} while in playback mode.  Stop viewing of all cameras.", action), false);
            }
            else
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "CameraMgr, {0} while in live mode.  Stop viewing of all cameras.", action), false);
            }
            Playback_StopAllCameras();
            CDxCam.ReleaseAndInitAll_PB();
            Live_StopAllCameraLiveGraphs();
        }

        /// <summary>
        /// Restarts video only when the session is unlocked, attached to the console or a remote
        /// session, and no screen saver is running. The other-action strings are used only in the
        /// log line that explains a refusal.
        /// </summary>
        private void StartCamerasIfReadyOnSystemEvent(string action, string otherAction1, string otherAction2)
        {
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "StartCamerasIfReadyOnSystemEvent: IsSessionLocked: {0}, IsSessionConsole: {1}, IsSessionRemote: {2}, IsScreenSaverRunning: {3}",
                G.SystemEventsHandler.IsSessionLocked,
                G.SystemEventsHandler.IsSessionConsole,
                G.SystemEventsHandler.IsSessionRemote,
                G.SystemEventsHandler.IsScreenSaverRunning), false);

            if (!G.SystemEventsHandler.IsSessionLocked)
            {
                if (G.SystemEventsHandler.IsSessionConsole || G.SystemEventsHandler.IsSessionRemote)
                {
                    if (!G.SystemEventsHandler.IsScreenSaverRunning)
                    {
                        if (G.MainForm.DvssMode == DvssModes.Search)
                        {
                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                "CameraMgr, {0} while in search mode.", action), false);
                            // The playback time is read before stopping, so the graphs can be
                            // rebuilt at the same position.
                            Int64 pbTime = CDxCam.GetCurrentPbTime();
                            Playback_StopAllCameras();
                            CDxCam.ReleaseAndInitAll_PB();
                            Playback_SetToTime(pbTime);
                        }
                        else if (G.MainForm.DvssMode == DvssModes.Live)
                        {
                            // In live mode, graphs restart only when the video window area is
                            // visible.
                            if (G.WindowMgr.IsVideoWindowAreaVisible)
                            {
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "CameraMgr, {0} while in live mode.", action), false);
                                Live_RestartAllCameraLiveGraphs(true);
                            }
                            else
                            {
                                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                    "CameraMgr, {0} while in live mode (video window area not visible).", action), false);
                            }
                        }
                    }
                    else
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                            "CameraMgr, {0}, but {1} or {2}.", action, otherAction1, otherAction2), false);
                    }
                }
                else
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "CameraMgr, {0}, but {1} or {2}.", action, otherAction1, otherAction2), false);
                }
            }
            else
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                    "CameraMgr, {0}, but {1} or {2}.", action, otherAction1, otherAction2), false);
            }
        }

        #endregion

        /// <summary>
        /// Stamps the current time into the first free incident slot. With all 20 slots in use, the
        /// incident is not recorded until Timer_Update ages one out.
        /// </summary>
        public void TallyRTPSFOverloadEvent()
        {
            for (short i = 0; i < m_s16MaxOverloadIncidents; i++)
            {
                if (m_s64OverloadIncidentTimes[i] == 0)
                {
                    m_s64OverloadIncidentTimes[i] = DateTime.Now.Ticks;
                    return;
                }
            }
        }

        /// <summary>
        /// Frees every incident slot and clears the sustained-overload flag, raising its change
        /// event if it was set.
        /// </summary>
        public void ClearOverloadEvents()
        {
            for (short i = 0; i < m_s16MaxOverloadIncidents; i++)
            {
                m_s64OverloadIncidentTimes[i] = 0;
            }
            bSustainedLiveVideoOverload = false;
        }

        public delegate void SustainedLiveVideoOverloadEvent(object sender, CameraMgrEventArgs e);
        public event SustainedLiveVideoOverloadEvent OnSustainedLiveVideoOverloadChanged;

        /// <summary>
        /// Changing the value logs it and raises OnSustainedLiveVideoOverloadChanged with null
        /// args. Setting the same value does nothing.
        /// </summary>
        public bool bSustainedLiveVideoOverload
        {
            get
            {
                return m_bSustainedLiveVideoOverload;
            }
            set
            {
                if (value != m_bSustainedLiveVideoOverload)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                        "Sustained live video overload set to {0}", value));
                    m_bSustainedLiveVideoOverload = value;
                    if (OnSustainedLiveVideoOverloadChanged != null)
                    {
                        OnSustainedLiveVideoOverloadChanged(this, null);
                    }
                }
            }
        }

        /// <summary>
        /// Scheduler handler that makes each active camera recompute its alert scheduler state and
        /// then its armed status.
        /// </summary>
        private void UpdateAlertStatus_AllCameras(object sender, EventArgs e)
        {
            foreach (CCamera aCamera in m_Cameras)
            {
                if (aCamera != null)
                {
                    aCamera.UpdateSchedulerState_Alerts();
                    aCamera.UpdateAlertsAreArmedStatus();
                }
            }
        }

        public bool AnyChainsNeedRebuild(bool bRepair)
        {
            return false;
        }

        /// <summary>
        /// Hooks the scheduler events and must be paired with UnregisterForOtherEvents. Calling it
        /// twice would deliver each scheduler event twice.
        /// </summary>
        public void RegisterForOtherEvents()
        {
            // Register for scheduler events
            G.Scheduler.OnSchedulerEvent += new CScheduler.SchedulerEvent(Scheduler_OnSchedulerEvent);
            G.Scheduler.OnUserAssignedAlertsModeChanged += new EventHandler(UpdateAlertStatus_AllCameras);
            G.Scheduler.OnScheduleEditEnded += new EventHandler(UpdateAlertStatus_AllCameras);
        }
        public void UnregisterForOtherEvents()
        {
            // Unregister from scheduler events
            G.Scheduler.OnSchedulerEvent -= new CScheduler.SchedulerEvent(Scheduler_OnSchedulerEvent);
            G.Scheduler.OnUserAssignedAlertsModeChanged -= UpdateAlertStatus_AllCameras;
            G.Scheduler.OnScheduleEditEnded -= UpdateAlertStatus_AllCameras;
        }

        /// <summary>
        /// Logs the event, then passes it to every active camera in slot order on the scheduler's
        /// thread.
        /// </summary>
        private void Scheduler_OnSchedulerEvent(object sender, CScheduler.SchedulerEventArgs e)
        {
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                "CameraMgr received {0} for '{1}', {2}", e.Type, e.Event.strEventName, e.Event.ScheduleEventType));

            foreach (CCamera aCamera in m_Cameras)
            {
                if (aCamera != null)
                {
                    aCamera.HandleSchedulerEvent(e);
                }
            }
        }

        /// <summary>
        /// Payload of OnAnyCameraRemoved, carrying the removed camera and the number it had before
        /// removal, since the object's own number is already -1.
        /// </summary>
        public class CameraRemovedEventArgs : EventArgs
        {
            protected CCamera m_Camera;
            protected sbyte m_oldCameraNumber;

            public sbyte OldCameraNumber
            {
                get { return m_oldCameraNumber; }
            }

            public CameraRemovedEventArgs(CCamera aCamera, sbyte oldCameraNumber) :
                base()
            {
                m_Camera = aCamera;
                m_oldCameraNumber = oldCameraNumber;
            }

            public CCamera aCamera
            {
                get { return m_Camera; }
            }
        }

        /// <summary>
        /// Payload of the powerline warning, with the camera and the min, average and max from its
        /// latest rate stats.
        /// </summary>
        public class PowerLineRateWarningEventArgs : EventArgs
        {
            protected CCamera m_Camera;
            private double m_min;
            private double m_ave;
            private double m_max;

            public PowerLineRateWarningEventArgs(CCamera aCamera, double min, double ave, double max) : base()
            {
                m_Camera = aCamera;
                m_min = min;
                m_ave = ave;
                m_max = max;
            }
            public CCamera aCamera
            {
                get { return m_Camera; }
            }

            public double min
            {
                get { return m_min; }
            }

            public double ave
            {
                get { return m_ave; }
            }

            public double max
            {
                get { return m_max; }
            }
        }

        public delegate void CameraRemovedEvent(object sender, CameraRemovedEventArgs e);
        public event CameraRemovedEvent OnAnyCameraRemoved;

        /// <summary>
        /// Per-MAC record of the latest UPnP notify, used to tell whether a camera is announcing
        /// itself without being detected.
        /// </summary>
        private class SyriRenCameraUPnPNotificationInfo
        {
            private string m_MacAddress;
            private DateTime m_MostRecentUPnPNotification;
            
            public SyriRenCameraUPnPNotificationInfo(string strMac)
            {
                m_MacAddress = strMac;
                // DateTime.MinValue means no notify yet, and gives a span far beyond 90 seconds.
                m_MostRecentUPnPNotification = DateTime.MinValue;
            }

            public void UPnPNotifyReceived()
            {
                m_MostRecentUPnPNotification = DateTime.Now;
            }

            /// <summary>
            /// False once the camera exists and is past NotDetected. Otherwise true when the last
            /// notify is under 90 and over 3 seconds old. Example: 2 s ago gives false, 30 s gives
            /// true, 120 s gives false.
            /// </summary>
            public bool bNotDiscoveredButUPnPNotifyRecentlyReceived
            {
                get
                {
                    CCamera aCamera = G.CameraMgr.MacAddress2Camera(m_MacAddress);
                    if (aCamera != null && aCamera.UPnPState != CCamera._UPnPState.NotDetected)
                    {
                        // This camera has been detected already. Not recently sent UPnP notify.
                        return false;
                    }

                    // Call it recent if received in the last 90 seconds
                    TimeSpan span = DateTime.Now - m_MostRecentUPnPNotification;
                    if (span < TimeSpan.FromSeconds(90) &&
                        span > TimeSpan.FromSeconds(3)) // <-- This is so we don't capture return messages from Discover process
                    {
                        return true;
                    }
                    return false;
                }
            }
        }
    }
}

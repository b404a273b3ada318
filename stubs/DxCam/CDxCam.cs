/*
 * Stand-in for CDxCam, the boundary to the native DirectShow video engine (DxCam.dll: one slot
 * per camera with base/live/record/playback graphs, the VMR renderer and the Windows Media
 * writer). This managed engine simulates the cameras' video: each camera's base graph produces a
 * generated picture (camera name and time), recordings write real segment files (SegmentFile.cs)
 * at the path given, playback reads them back on one playback clock (rate x wall time), and the
 * engine calls back through the same callbacks and events the native engine used (CB_*,
 * DxCamEvents), dispatched on its own event thread. A camera sees motion while a file of its MAC's name is in the
 * folder SYRIREN_MOTION names (see ReportMotion). Remote streaming (WMV encoding to the
 * company's servers) is accepted and timed (start time kept, seconds answered at its end), but no real
 * WMV stream is produced or sent.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SyriRen.WindowsMedia.Common;
using RECT = SyriRen.Interop.User32.RECT;

namespace SyriRen.Evrotec.Interop
{
    public class CDxCam
    {
        public interface IGraphicsAdapterInformationItem
        {
            string Driver { get; }
            string Description { get; }
            string DeviceName { get; }
            long DriverVersion { get; }
            uint VendorId { get; }
            uint DeviceId { get; }
            uint SubSysId { get; }
            uint Revision { get; }
            Guid DeviceIdentifier { get; }
            uint WHQLLevel { get; }
        }

        public interface IGraphicsAdapterInformationList
        {
            int Count { get; }
            IGraphicsAdapterInformationItem this[int index] { get; }
        }

        /// <summary>
        /// Always reports no graphics adapters: Count is 0 and any index throws
        /// ArgumentOutOfRangeException, so a caller that loops up to Count never reads an item,
        /// whatever adapters the machine has.
        /// </summary>
        private sealed class AdapterList : IGraphicsAdapterInformationList
        {
            public int Count { get { return 0; } }
            public IGraphicsAdapterInformationItem this[int index] { get { throw new ArgumentOutOfRangeException("index"); } }
        }

        private sealed class MotionZone
        {
            public short Id, X1, Y1, X2, Y2;
            public bool Selected, HasMotion;
        }

        private sealed class Slot
        {
            public sbyte Index;
            public string Name = string.Empty, Mac = string.Empty, IP = string.Empty;
            public sbyte Number;
            public IntPtr TargetWindow;
            public GraphState Base = GraphState.GS_Init, Live = GraphState.GS_Init, Record = GraphState.GS_Init;
            public long BaseStartedAt;
            public uint FramesBefore;
            public SegmentFile Recording;
            public long RecordStartedAt, NextRecordFrameAt;
            public SegmentFile Playback;
            public long PlaybackStart;
            public int PlaybackFrame = -1;
            public bool EofSent, StartSent;
            public long NextLiveShowAt;
            public readonly List<MotionZone> Zones = new List<MotionZone>();
            public bool ZonesHidden;
            public uint MotionFrame;
            public bool MotionReported;
            public int ZoneColor = 0x00FF00, ZoneColorSelected = 0x0000FF, ZoneRefWidth = 640, ZoneRefHeight = 480;
        }

        private const int FrameWidth = 320;
        private const int FrameHeight = 240;

        private static readonly object s_lock = new object();
        private static readonly Dictionary<sbyte, Slot> s_slots = new Dictionary<sbyte, Slot>();
        private static readonly Stopwatch s_wall = Stopwatch.StartNew();
        private static readonly Queue<Action> s_events = new Queue<Action>();
        private static Thread s_engineThread, s_eventThread;
        private static volatile bool s_running;

        private static readonly object s_clockLock = new object();
        private static long s_pbRef, s_pbAnchor;
        private static bool s_playing;
        private static double s_rate = 1.0;

        private static long s_maxFileBytes = 10 * 1024 * 1024;
        private static DvssModes s_dvssMode = DvssModes.LiveView;

        private static CB_EventNotify_ToCSharp s_eventNotify;
        private static CB_FileRecordStopEvent s_fileRecordStop;
        private static CB_DebugMessage s_debugMessage;
        private static CB_GetTargetWindow s_getTargetWindow;

        /// <summary>Starts the engine and registers the callbacks into the program.</summary>
        public CDxCam()
        {
            s_eventNotify = EventNotify_ToCSharp;
            s_fileRecordStop = FileRecordStopEvent;
            s_debugMessage = DebugMessage;
            s_getTargetWindow = GetTargetWindow;
            lock (s_lock)
            {
                if (s_running) return;
                s_running = true;
                s_engineThread = new Thread(EngineThread) { Name = "DxCam engine", IsBackground = true };
                s_eventThread = new Thread(EventThread) { Name = "DxCam events", IsBackground = true };
            }
            s_engineThread.Start();
            s_eventThread.Start();
        }

        #region Callbacks into the program

        private void EventNotify_ToCSharp(sbyte s8CamIndex, DxCamEvents dxCamEvent, uint Param2, uint Param1)
        {
            switch (dxCamEvent)
            {
                case DxCamEvents.DX_CLIENT_CONNECT:
                case DxCamEvents.DX_CLIENT_DISCONNECT:
                case DxCamEvents.DX_ALL_REMOTE_PLAYBACK_FILES_PROCESSED:
                case DxCamEvents.DX_TIMEOUT_ELAPSED:
                case DxCamEvents.DX_ERROR:
                    if (G.RemoteViewing != null) G.RemoteViewing.EventFromNativeCode(dxCamEvent, Param2, Param1);
                    return;
                case DxCamEvents.DX_RTPSF_OVERLOAD_MGT:
                    if (G.CameraMgr != null) G.CameraMgr.TallyRTPSFOverloadEvent();
                    return;
            }

            CCamera camera = G.CameraMgr == null ? null : G.CameraMgr.CameraIndex2Camera(s8CamIndex);
            if (camera == null)
            {
                return;
            }
            switch (dxCamEvent)
            {
                case DxCamEvents.DX_RECORDING_START_STOP_EVENT:
                    camera.bRecordingActive = Param1 != 0;
                    break;
                case DxCamEvents.DX_STREAMING_START_STOP_EVENT:
                    camera.bStreamingActive = Param1 != 0;
                    break;
                case DxCamEvents.DX_BASE_FILTER_ACTIVE:
                    camera.bWLSF_DBPL_Active = true;
                    break;
                case DxCamEvents.DX_RELEASE_AND_INIT_BASE_COMPLETE:
                    camera.bWaitingForReleaseAndInitComplete_Base = false;
                    break;
                case DxCamEvents.DX_RELEASE_AND_INIT_LIVE_COMPLETE:
                    camera.bWaitingForReleaseAndInitComplete_Live = false;
                    break;
                case DxCamEvents.DX_RELEASE_AND_INIT_PB_COMPLETE:
                    camera.bWaitingForReleaseAndInitComplete_Playback = false;
                    break;
                case DxCamEvents.DX_INIT_GRAPH_LIVE_COMPLETE:
                    camera.bLiveRestartInProgress = false;
                    break;
                case DxCamEvents.DX_INIT_GRAPH_PB_DONE:
                    if (camera.PB_State == CCamera.PlaybackState.State_GraphLaunched)
                        camera.PB_State = CCamera.PlaybackState.State_InitGraphDone;
                    break;
                case DxCamEvents.DX_SET_FILE_POSITION_DONE:
                    if (camera.PB_State == CCamera.PlaybackState.State_InitialPositionInProgress)
                        camera.PB_State = CCamera.PlaybackState.State_DoPostPositionActions;
                    break;
                case DxCamEvents.DX_READER_EOF:
                    ThreadPool.QueueUserWorkItem(camera.Playback_EofEvent, ((long)Param2 << 32) | Param1);
                    break;
                case DxCamEvents.DX_START_PLAYBACK_EVENT:
                    camera.Playback_StartPlaybackEventFromDxCam();
                    break;
                case DxCamEvents.DX_MOTION_DETECTED:
                    camera.QueueMotionZoneStatusChange(Param1);
                    break;
                case DxCamEvents.DX_UPDATE_OVERLAY:
                    camera.QueueUpdateOverlayInfo();
                    break;
                case DxCamEvents.DX_CONNECT_FAIL:
                    camera.QueueHandleUnrecoverableSocketError();
                    break;
                case DxCamEvents.DX_PTZ_NEW_LIVE_VIDEO_FRAME_PTZ_POSITION:
                    camera.ReceiveNewLiveVideoFramePtzPosition(new Rectangle((int)(Param1 & 0xFFFF), (int)(Param1 >> 16), (int)(Param2 & 0xFFFF), (int)(Param2 >> 16)));
                    break;
                default:
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, DxCam event {1} ({2}, {3})", s8CamIndex, dxCamEvent, Param2, Param1), false);
                    break;
            }
        }

        private void FileRecordStopEvent(sbyte s8CamIndex, string strFileName, long s64EncodingTime, long s64FileDurationSec, long s64FileSizeBytes)
        {
            CCamera camera = G.CameraMgr == null ? null : G.CameraMgr.CameraIndex2Camera(s8CamIndex);
            if (camera != null)
            {
                camera.RecordStop_DxCamCallback(strFileName, s64EncodingTime, s64FileDurationSec, s64FileSizeBytes);
            }
        }

        private void DebugMessage(string msg, bool bIsAbnormal)
        {
            G.MsgToEventLog(msg, bIsAbnormal);
        }

        private IntPtr GetTargetWindow(sbyte s8CamIndex)
        {
            CCamera camera = G.CameraMgr == null ? null : G.CameraMgr.CameraIndex2Camera(s8CamIndex);
            return camera == null ? IntPtr.Zero : camera.GetTargetWindow();
        }

        private static void Post(sbyte cam, DxCamEvents evt, uint param2, uint param1)
        {
            Enqueue(() => { if (s_eventNotify != null) s_eventNotify(cam, evt, param2, param1); });
        }

        private static void Enqueue(Action a)
        {
            lock (s_events)
            {
                s_events.Enqueue(a);
                Monitor.Pulse(s_events);
            }
        }

        private static void EventThread()
        {
            while (true)
            {
                Action a;
                lock (s_events)
                {
                    while (s_events.Count == 0)
                    {
                        Monitor.Wait(s_events);
                    }
                    a = s_events.Dequeue();
                }
                try
                {
                    a();
                }
                catch (Exception e)
                {
                    if (s_debugMessage != null) s_debugMessage("DxCam event handler failed: " + e, true);
                }
            }
        }

        #endregion

        #region Slots and graphs

        private static Slot Get(sbyte cam)
        {
            Slot s;
            if (!s_slots.TryGetValue(cam, out s))
            {
                s_slots[cam] = s = new Slot { Index = cam };
            }
            return s;
        }

        private static long Now { get { return s_wall.Elapsed.Ticks; } }

        private static uint FrameCount(Slot s)
        {
            if (s.Base != GraphState.GS_Running) return s.FramesBefore;
            return s.FramesBefore + (uint)((Now - s.BaseStartedAt) / SegmentFile.DefaultFrameInterval100ns);
        }

        /// <summary>
        /// The header version and queue depth are ignored; the base graph counts as running at
        /// once, and frames are counted from this moment on, continuing from FramesBefore.
        /// </summary>
        public static void InitGraph_Base(sbyte s8CamIndex, byte u8HeaderVersion, ushort u16QueueDepth)
        {
            lock (s_lock)
            {
                Slot s = Get(s8CamIndex);
                if (s.Base == GraphState.GS_Running) return;
                s.Base = GraphState.GS_Running;
                s.BaseStartedAt = Now;
            }
            Post(s8CamIndex, DxCamEvents.DX_BASE_FILTER_ACTIVE, 0, 1);
            Post(s8CamIndex, DxCamEvents.DX_STREAMING_START_STOP_EVENT, 0, 1);
        }

        public static void InitGraph_Live(sbyte s8CamIndex, byte u8HeaderVersion)
        {
            lock (s_lock)
            {
                Get(s8CamIndex).Live = GraphState.GS_Running;
            }
            Post(s8CamIndex, DxCamEvents.DX_INIT_GRAPH_LIVE_COMPLETE, 0, 0);
        }

        public static void ReleaseAndInit_Base(sbyte s8CamIndex)
        {
            bool wasStreaming;
            lock (s_lock)
            {
                Slot s = Get(s8CamIndex);
                FinishRecording(s, true);
                wasStreaming = s.Base == GraphState.GS_Running;
                s.FramesBefore = FrameCount(s);
                s.Base = GraphState.GS_Init;
            }
            if (wasStreaming) Post(s8CamIndex, DxCamEvents.DX_STREAMING_START_STOP_EVENT, 0, 0);
            Post(s8CamIndex, DxCamEvents.DX_RELEASE_AND_INIT_BASE_COMPLETE, 0, 0);
        }

        public static void ReleaseAndInit_Live(sbyte s8CamIndex)
        {
            lock (s_lock)
            {
                Get(s8CamIndex).Live = GraphState.GS_Init;
            }
            Post(s8CamIndex, DxCamEvents.DX_RELEASE_AND_INIT_LIVE_COMPLETE, 0, 0);
        }

        public static void ReleaseAndInit_PB(sbyte s8CamIndex)
        {
            lock (s_lock)
            {
                ClosePlayback(Get(s8CamIndex));
            }
            Post(s8CamIndex, DxCamEvents.DX_RELEASE_AND_INIT_PB_COMPLETE, 0, 0);
        }

        public static void ReleaseAndInitAll_PB()
        {
            List<sbyte> cams;
            lock (s_lock)
            {
                cams = new List<sbyte>(s_slots.Keys);
            }
            foreach (sbyte cam in cams)
            {
                ReleaseAndInit_PB(cam);
            }
        }

        /// <summary>
        /// Does nothing: no graph is stopped and no event is posted.
        /// </summary>
        public static void AbortFilter(sbyte s8CamIndex)
        {
        }

        public static GraphState GetGraphState(sbyte s8CamIndex, GraphID graph)
        {
            lock (s_lock)
            {
                Slot s = Get(s8CamIndex);
                switch (graph)
                {
                    case GraphID.Base: return s.Base;
                    case GraphID.Live: return s.Live;
                    case GraphID.Record: return s.Record;
                    case GraphID.Playback:
                        if (s.Playback == null) return GraphState.GS_Init;
                        lock (s_clockLock) return s_playing ? GraphState.GS_Running : GraphState.GS_Paused;
                    default: return GraphState.GS_Init;
                }
            }
        }

        /// <summary>
        /// The graph argument is not looked at, so the figures always describe the base graph. Byte
        /// count and maximum frame size are fixed figures, not measured ones: 50 frames give 50 *
        /// 12 * 1024 = 614400 bytes, and every frame also counts as a key frame.
        /// </summary>
        public static int GetGraphStats(sbyte s8CamIndex, int graph, out WL_GRAPH_STATS stats, ref bool bGraphActive_Base, ref bool bRecording, ref bool bGraphActive_Record)
        {
            stats = new WL_GRAPH_STATS();
            lock (s_lock)
            {
                Slot s = Get(s8CamIndex);
                bGraphActive_Base = s.Base == GraphState.GS_Running;
                bRecording = s.Recording != null;
                bGraphActive_Record = s.Record == GraphState.GS_Running;
                if (s.Base != GraphState.GS_Running)
                {
                    stats.u32FrameCount = uint.MaxValue;
                    return -1;
                }
                uint frames = FrameCount(s);
                stats.u32TickCount = (uint)Environment.TickCount;
                stats.u32FrameCount = frames;
                stats.u32KeyFrameCount = frames;
                stats.u32MaxFrameSize = 16 * 1024;
                stats.s64ByteCount = frames * 12L * 1024;
                stats.u32TicksAtCurrentConnect = (uint)(Environment.TickCount - (Now - s.BaseStartedAt) / 10000);
                stats.u32TicksAtFirstConnect = stats.u32TicksAtCurrentConnect;
                return 0;
            }
        }

        public static void GetFrameCount(sbyte s8CamIndex, ref uint u32FrameCount)
        {
            lock (s_lock)
            {
                u32FrameCount = FrameCount(Get(s8CamIndex));
            }
        }

        /// <summary>
        /// Only the address is kept; the data port is ignored.
        /// </summary>
        public static void SetHandleIPAddress(sbyte s8CamIndex, string strIPAddress, uint u32DataPort)
        {
            lock (s_lock) Get(s8CamIndex).IP = strIPAddress ?? string.Empty;
        }

        public static void SetCameraNameAndMAC(sbyte s8CamIndex, string strName, string strMacAddress)
        {
            lock (s_lock)
            {
                Slot s = Get(s8CamIndex);
                s.Name = strName ?? string.Empty;
                s.Mac = strMacAddress ?? string.Empty;
            }
        }

        public static void SetCameraNumber(sbyte s8CamIndex, sbyte s8CameraNumber)
        {
            lock (s_lock) Get(s8CamIndex).Number = s8CameraNumber;
        }

        /// <summary>
        /// bFullScreen, the mode and the caller id are ignored; only the window handle is kept, and
        /// the next Tick redraws into it.
        /// </summary>
        public static void SetTargetWindow(sbyte s8CamIndex, IntPtr hWnd, bool bFullScreen, DvssModes mode, int s32CallerId)
        {
            lock (s_lock)
            {
                Slot s = Get(s8CamIndex);
                s.TargetWindow = hWnd;
                s.PlaybackFrame = -1;
                s.NextLiveShowAt = 0;
            }
        }

        public static void SetDvssMode(DvssModes mode)
        {
            lock (s_lock) s_dvssMode = mode;
        }

        public static void OnPaint(sbyte s8CamIndex, DvssModes mode)
        {
            lock (s_lock)
            {
                Slot s = Get(s8CamIndex);
                s.PlaybackFrame = -1;
                s.NextLiveShowAt = 0;
            }
        }

        /// <summary>
        /// Always answers true, whatever renderer is named; no renderer is checked.
        /// </summary>
        public static bool VerifyVMR(string strPreferredRenderer)
        {
            return true;
        }

        /// <summary>
        /// The action is accepted and dropped; playback rendering here never reports an overload.
        /// </summary>
        public static void SetPbRenderOverloadAction(PbRenderOverloadAction action)
        {
        }

        /// <summary>
        /// The flag is accepted and dropped; the stub's two threads are created only by the
        /// constructor.
        /// </summary>
        public static void InhibitNewThreadCreation(bool bInhibit)
        {
        }

        /// <summary>Stops the engine; a recording still open is closed as a valid file without callbacks.</summary>
        public static void ReleaseDxCam()
        {
            lock (s_lock)
            {
                s_running = false;
                foreach (Slot s in s_slots.Values)
                {
                    FinishRecording(s, false);
                    ClosePlayback(s);
                }
            }
        }

        /// <summary>(0, false, true, false) starts playback on the playback clock.</summary>
        public static void SetHoldoffStatusForCamera(sbyte s8CamIndex, bool bPrebufferMode, bool bPlaybackMode, bool bHandlingHoldoff)
        {
            if (bPlaybackMode)
            {
                SetPlayState(true);
            }
        }

        #endregion

        #region Recording

        /// <summary>
        /// Only the size limit is kept, and only when it is above 0; the minimum time between files
        /// is ignored, so Tick may close a full file and the program may start the next one at
        /// once.
        /// </summary>
        public static void SetFileLimits(long s64MaxFileSizeBytes, long s64MinTimeBetweenFilesMs)
        {
            if (s64MaxFileSizeBytes > 0) s_maxFileBytes = s64MaxFileSizeBytes;
        }

        public static int StartRecording(sbyte s8CamIndex, string strFileName, string strCamName, string strAppVersion, string strCamMacAddress,
            string strFirmwareVersion, string strCameraModel, string strSiteGuid, string strPowerlineMacAddress, string strCameraIPAddress,
            string strSiteName, string strMotionZones, string strRecordingClause, string strImageFlip, string strImageMirror,
            string strTargetBitrateKbps, string strTargetFramerate, string strContrast, string strBrightness, string strAutoBrightness,
            string strPcTimeZoneOffset, string strPcTimeErrorNtp, string strPcTimeError)
        {
            lock (s_lock)
            {
                Slot s = Get(s8CamIndex);
                if (s.Base != GraphState.GS_Running || s.Recording != null || !s_running)
                {
                    return -1;
                }
                try
                {
                    SegmentFile f = SegmentFile.Create(strFileName, DateTime.Now.ToFileTime(), FrameWidth, FrameHeight);
                    string[,] attributes =
                    {
                        { "LukCamName", strCamName }, { "LukAppVersion", strAppVersion }, { "LukCamMacAddress", strCamMacAddress },
                        { "LukFirmwareVersion", strFirmwareVersion }, { "LukCameraModel", strCameraModel }, { "LukSiteGuid", strSiteGuid },
                        { "LukPowerlineMacAddress", strPowerlineMacAddress }, { "LukCameraIPAddress", strCameraIPAddress },
                        { "LukSiteName", strSiteName }, { "LukMotionZones", strMotionZones }, { "LukRecordingClause", strRecordingClause },
                        { "LukImageFlip", strImageFlip }, { "LukImageMirror", strImageMirror }, { "LukBitrate", strTargetBitrateKbps },
                        { "LukFramerate", strTargetFramerate }, { "LukContrast", strContrast }, { "LukBrightness", strBrightness },
                        { "LukAutoBrightness", strAutoBrightness }, { "LukPcTimeZoneOffset", strPcTimeZoneOffset },
                        { "LukPcTimeErrorNtp", strPcTimeErrorNtp }, { "LukPcTimeError", strPcTimeError },
                    };
                    for (int i = 0; i < attributes.GetLength(0); i++)
                    {
                        f.SetStringAttribute(attributes[i, 0], attributes[i, 1]);
                    }
                    s.Recording = f;
                    s.RecordStartedAt = Now;
                    s.NextRecordFrameAt = s.RecordStartedAt;
                    s.Record = GraphState.GS_Running;
                    WriteRecordingFrame(s);
                }
                catch (Exception e)
                {
                    if (s_debugMessage != null) s_debugMessage("StartRecording failed: " + e.Message, true);
                    if (s.Recording != null) s.Recording.Dispose();
                    s.Recording = null;
                    s.Record = GraphState.GS_Init;
                    return -1;
                }
            }
            Post(s8CamIndex, DxCamEvents.DX_RECORDING_START_STOP_EVENT, 0, 1);
            return 1;
        }

        /// <summary>
        /// bStopOnKeyFrame is ignored: the file is closed at once and its stop events are posted.
        /// </summary>
        public static void StopRecording(sbyte s8CamIndex, bool bStopOnKeyFrame)
        {
            lock (s_lock)
            {
                FinishRecording(Get(s8CamIndex), true);
            }
        }

        /// <summary>
        /// Does not wait: every open recording is finished on the calling thread and 0 is returned
        /// at once, while the stop notifications reach the program later, on the event thread.
        /// </summary>
        public static int WaitUntilAllCamerasStopRecording()
        {
            lock (s_lock)
            {
                foreach (Slot s in s_slots.Values)
                {
                    FinishRecording(s, true);
                }
            }
            return 0;
        }

        private static void WriteRecordingFrame(Slot s)
        {
            long at = s.NextRecordFrameAt - s.RecordStartedAt;
            using (Bitmap b = LiveFrame(s, DateTime.FromFileTime(s.Recording.StartFileTime + at)))
            {
                s.Recording.AppendFrame(at, Jpeg(b));
            }
            s.NextRecordFrameAt += SegmentFile.DefaultFrameInterval100ns;
        }

        /// <summary>Closes the recording: its file gets its trailer, then the program hears of it.</summary>
        private static void FinishRecording(Slot s, bool bNotify)
        {
            SegmentFile f = s.Recording;
            if (f == null) return;
            s.Recording = null;
            s.Record = GraphState.GS_Init;
            long duration = Math.Max(Now - s.RecordStartedAt, f.Frames[f.Frames.Count - 1].Time100ns + SegmentFile.DefaultFrameInterval100ns);
            try
            {
                f.Finish(duration);
            }
            catch (Exception e)
            {
                if (s_debugMessage != null) s_debugMessage("Finishing recording failed: " + e.Message, true);
                f.Dispose();
            }
            if (!bNotify) return;
            sbyte cam = s.Index;
            string path = f.Path;
            long start = f.StartFileTime;
            long size = File.Exists(path) ? new FileInfo(path).Length : 0;
            Post(cam, DxCamEvents.DX_RECORDING_START_STOP_EVENT, 0, 0);
            Enqueue(() => { if (s_fileRecordStop != null) s_fileRecordStop(cam, path, start, duration, size); });
        }

        public static int GetRecordedFileStats(string strFileName, out long s64StartTime, out long s64FileSize, out long s64Duration100ns,
            out uint u32TriggeredEmailAlert, out uint u32HasThumbnail, out long s64AmountOfMotion100ns)
        {
            s64StartTime = s64FileSize = s64Duration100ns = s64AmountOfMotion100ns = 0;
            u32TriggeredEmailAlert = u32HasThumbnail = 0;
            try
            {
                SegmentFile f = SegmentFile.Open(strFileName);
                s64StartTime = f.StartFileTime;
                s64FileSize = new FileInfo(strFileName).Length;
                s64Duration100ns = f.Duration100ns;
                SegmentFile.Attribute a = f.FindAttribute("LukTriggeredEmailAlert");
                u32TriggeredEmailAlert = (a != null && a.Value.Length > 0 && a.Value[0] != 0) ? 1u : 0u;
                u32HasThumbnail = f.FindAttribute("WM/Picture") != null ? 1u : 0u;
                a = f.FindAttribute("SyriRenAmountOfMotion");
                s64AmountOfMotion100ns = (a != null && a.Value.Length >= 8) ? BitConverter.ToInt64(a.Value, 0) : 0;
                return 1;
            }
            catch (Exception)
            {
                return -1;
            }
        }

        #endregion

        #region Playback

        public static int OpenFileForPlayback(sbyte s8CamIndex, string strFileName, long s64StartFileTime, long s64Duration100ns)
        {
            SegmentFile f;
            try
            {
                f = SegmentFile.Open(strFileName);
            }
            catch (Exception e)
            {
                if (s_debugMessage != null) s_debugMessage("OpenFileForPlayback failed: " + e.Message, true);
                return -1;
            }
            lock (s_lock)
            {
                Slot s = Get(s8CamIndex);
                s.Playback = f;
                s.PlaybackStart = s64StartFileTime;
                s.PlaybackFrame = -1;
                s.EofSent = s.StartSent = false;
            }
            Post(s8CamIndex, DxCamEvents.DX_INIT_GRAPH_PB_DONE, 0, 0);
            return 0;
        }

        private static void ClosePlayback(Slot s)
        {
            s.Playback = null;
            s.PlaybackFrame = -1;
        }

        /// <summary>
        /// The position is ignored: only the frame last shown is forgotten and
        /// DX_SET_FILE_POSITION_DONE is posted. The frame shown next still follows the shared
        /// playback clock (see SetPlaybackReferenceTime and GetCurrentPbTime).
        /// </summary>
        public static void SetPlaybackFilePosition(sbyte s8CamIndex, long s64Position100ns)
        {
            lock (s_lock)
            {
                Get(s8CamIndex).PlaybackFrame = -1;
            }
            Post(s8CamIndex, DxCamEvents.DX_SET_FILE_POSITION_DONE, 0, 0);
        }

        public static void SetPlaybackReferenceTime(long s64FileTime)
        {
            lock (s_clockLock)
            {
                s_pbRef = s64FileTime;
                s_pbAnchor = Now;
            }
            RewindPlaybackSlots();
        }

        public static long GetCurrentPbTime()
        {
            lock (s_clockLock)
            {
                return s_playing ? s_pbRef + (long)((Now - s_pbAnchor) * s_rate) : s_pbRef;
            }
        }

        private static void Rebase()
        {
            s_pbRef = GetCurrentPbTime();
            s_pbAnchor = Now;
        }

        public static void PausePlayback()
        {
            SetPlayState(false);
        }

        public static void SetPlayState(bool bPlay)
        {
            lock (s_clockLock)
            {
                Rebase();
                s_playing = bPlay;
            }
        }

        public static void SetPlaybackRate(double rate)
        {
            lock (s_clockLock)
            {
                Rebase();
                s_rate = Math.Max(0.1, Math.Min(8.0, rate));
            }
        }

        public static void IncrementOneFrame()
        {
            StepClock(SegmentFile.DefaultFrameInterval100ns);
        }

        /// <summary>
        /// Moves the shared clock back by one frame interval and pauses it, for every camera at
        /// once. Because GetGraphStats counts every frame as a key frame, one frame back is also
        /// one key frame back here.
        /// </summary>
        public static void BackupOneKeyFrame()
        {
            StepClock(-SegmentFile.DefaultFrameInterval100ns);
            RewindPlaybackSlots();
        }

        private static void StepClock(long delta100ns)
        {
            lock (s_clockLock)
            {
                Rebase();
                s_playing = false;
                s_pbRef += delta100ns;
            }
        }

        public static void IncrementOneFrameToUpdateOverlay()
        {
            lock (s_lock)
            {
                foreach (Slot s in s_slots.Values) s.PlaybackFrame = -1;
            }
        }

        // A move of the clock may bring an ended file back into range: it shows and ends again.
        private static void RewindPlaybackSlots()
        {
            lock (s_lock)
            {
                foreach (Slot s in s_slots.Values)
                {
                    s.PlaybackFrame = -1;
                    s.EofSent = false;
                }
            }
        }

        #endregion

        #region Images

        public static IntPtr VMR_GetCurrentImage_AsBitmap(sbyte s8CamIndex, DvssModes mode)
        {
            Bitmap b;
            lock (s_lock)
            {
                Slot s = Get(s8CamIndex);
                b = mode == DvssModes.Search ? PlaybackImage(s, GetCurrentPbTime() - s.PlaybackStart) : (s.Base == GraphState.GS_Running ? LiveFrame(s, DateTime.Now) : null);
            }
            return ToHbitmap(b);
        }

        public static IntPtr GetCurrentKeyFrameImageFromBaseGraph(sbyte s8CamIndex)
        {
            Bitmap b;
            lock (s_lock)
            {
                Slot s = Get(s8CamIndex);
                b = s.Base == GraphState.GS_Running ? LiveFrame(s, DateTime.Now) : null;
            }
            return ToHbitmap(b);
        }

        private static IntPtr ToHbitmap(Bitmap b)
        {
            if (b == null) return IntPtr.Zero;
            using (b)
            {
                return b.GetHbitmap();
            }
        }

        public static int CaptureImage_FromClip(string strClipFileName, string strBitmapFileName, long s64Offset100ns)
        {
            try
            {
                SegmentFile f = SegmentFile.Open(strClipFileName);
                using (Bitmap b = Decode(f, Math.Max(0, f.FrameIndexAt(s64Offset100ns))))
                {
                    b.Save(strBitmapFileName, ImageFormat.Bmp);
                }
                return 0;
            }
            catch (Exception e)
            {
                if (s_debugMessage != null) s_debugMessage("CaptureImage_FromClip failed: " + e.Message, true);
                return -1;
            }
        }

        /// <summary>Puts a thumbnail (WM/Picture) of the frame at the given offset into the file if it has none.</summary>
        public static void EnsureThumbnailIsPresent(string strFileName, long s64Offset100ns, long s64Wait100ns)
        {
            // s64Wait100ns is ignored. The offset used is capped at half the file's duration: for
            // a 10 s file, an offset of 8 s takes the frame at 5 s.
            try
            {
                SegmentFile f = SegmentFile.Open(strFileName);
                if (f.FindAttribute("WM/Picture") != null || f.Frames.Count == 0) return;
                int index = Math.Max(0, f.FrameIndexAt(Math.Min(s64Offset100ns, f.Duration100ns / 2)));
                using (Bitmap frame = Decode(f, index))
                using (Bitmap thumb = new Bitmap(frame, 128, 96))
                {
                    f.SetAttribute("WM/Picture", (ushort)WMT_ATTR_DATATYPE.WMT_TYPE_BINARY,
                        SegmentMetadataEditor.PictureToStored("image/jpeg", (byte)WM_PICTURE_TYPE.NotListed, string.Empty, Jpeg(thumb)));
                }
                f.SaveTrailer();
            }
            catch (Exception e)
            {
                if (s_debugMessage != null) s_debugMessage("EnsureThumbnailIsPresent failed: " + e.Message, true);
            }
        }

        public static int TruncateVideo(string strInputFileName, string strOutputFileName, long s64Start100ns, long s64MaxDuration100ns, long s64MaxSizeBytes)
        {
            try
            {
                SegmentFile.Open(strInputFileName).CopyRange(strOutputFileName, s64Start100ns, s64MaxDuration100ns, s64MaxSizeBytes);
                return 0;
            }
            catch (Exception e)
            {
                if (s_debugMessage != null) s_debugMessage("TruncateVideo failed: " + e.Message, true);
                return -1;
            }
        }

        private static Bitmap Decode(SegmentFile f, int index)
        {
            using (MemoryStream ms = new MemoryStream(f.ReadFrame(index)))
            using (Image img = Image.FromStream(ms))
            {
                return new Bitmap(img);
            }
        }

        private static byte[] Jpeg(Bitmap b)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                b.Save(ms, ImageFormat.Jpeg);
                return ms.ToArray();
            }
        }

        private static Bitmap PlaybackImage(Slot s, long rel100ns)
        {
            if (s.Playback == null || s.Playback.Frames.Count == 0 || rel100ns < 0) return null;
            return Decode(s.Playback, Math.Max(0, s.Playback.FrameIndexAt(rel100ns)));
        }

        /// <summary>The simulated camera's picture: a moving bar that marks the time (its caption is drawn on the UI thread, by Show).</summary>
        private static Bitmap LiveFrame(Slot s, DateTime time)
        {
            Bitmap b = new Bitmap(FrameWidth, FrameHeight, PixelFormat.Format24bppRgb);
            using (Graphics g = Graphics.FromImage(b))
            {
                g.Clear(Color.FromArgb(40, 60, 90));
                int x = (int)(time.Ticks / 250000 % (FrameWidth + 40)) - 40;
                g.FillRectangle(Brushes.SteelBlue, x, 40, 40, FrameHeight - 80);
            }
            return b;
        }

        /// <summary>
        /// The camera's name, number and the time on its picture. Only on the UI thread: libgdiplus's text drawing
        /// (pango) corrupts the heap when two threads draw text at once, and the windows draw theirs on that thread.
        /// </summary>
        private static void DrawCaption(Slot s, Bitmap b, DateTime time)
        {
            using (Graphics g = Graphics.FromImage(b))
                try
                {
                    using (Font big = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold))
                    using (Font small = new Font(FontFamily.GenericMonospace, 10f))
                    {
                        g.DrawString(string.Format(CultureInfo.InvariantCulture, "{0} #{1}", s.Name, s.Number), big, Brushes.White, 8, 8);
                        g.DrawString(time.ToString("yyyy-MM-dd HH:mm:ss.f", CultureInfo.InvariantCulture), small, Brushes.Yellow, 8, FrameHeight - 24);
                    }
                }
                catch (ArgumentException)
                {
                    // no fonts on this machine: the picture stays without text
                }
        }

        private static void DrawZones(Slot s, Bitmap b)
        {
            if (s.ZonesHidden || s.Zones.Count == 0) return;
            using (Graphics g = Graphics.FromImage(b))
            {
                float sx = (float)b.Width / s.ZoneRefWidth, sy = (float)b.Height / s.ZoneRefHeight;
                foreach (MotionZone z in s.Zones)
                {
                    if (!z.HasMotion && !z.Selected) continue;
                    int bgr = z.Selected ? s.ZoneColorSelected : s.ZoneColor;
                    using (Pen p = new Pen(Color.FromArgb(bgr & 0xFF, (bgr >> 8) & 0xFF, (bgr >> 16) & 0xFF), 2))
                    {
                        g.DrawRectangle(p, z.X1 * sx, z.Y1 * sy, (z.X2 - z.X1) * sx, (z.Y2 - z.Y1) * sy);
                    }
                }
            }
        }

        /// <summary>Draws a picture, with its caption at the given time, into the camera's target window on that window's thread.</summary>
        private static void Show(Slot s, Bitmap b, DateTime time)
        {
            IntPtr hWnd = s.TargetWindow != IntPtr.Zero ? s.TargetWindow : (s_getTargetWindow != null ? s_getTargetWindow(s.Index) : IntPtr.Zero);
            Control c = hWnd == IntPtr.Zero ? null : Control.FromHandle(hWnd);
            if (c == null || c.IsDisposed || !c.IsHandleCreated)
            {
                b.Dispose();
                return;
            }
            DrawZones(s, b);
            try
            {
                c.BeginInvoke((MethodInvoker)delegate
                {
                    try
                    {
                        if (!c.IsDisposed && c.Visible)
                        {
                            DrawCaption(s, b, time);
                            using (Graphics g = c.CreateGraphics())
                            {
                                g.InterpolationMode = InterpolationMode.Bilinear;
                                g.DrawImage(b, c.ClientRectangle);
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // the window went away meanwhile
                    }
                    finally
                    {
                        b.Dispose();
                    }
                });
            }
            catch (InvalidOperationException)
            {
                b.Dispose();
            }
        }

        #endregion

        #region Engine thread

        private static void EngineThread()
        {
            while (s_running)
            {
                Thread.Sleep(100);
                try
                {
                    lock (s_lock)
                    {
                        foreach (Slot s in s_slots.Values)
                        {
                            Tick(s);
                        }
                    }
                }
                catch (Exception e)
                {
                    if (s_debugMessage != null) s_debugMessage("DxCam engine: " + e, true);
                }
            }
        }

        private static void Tick(Slot s)
        {
            long now = Now;
            if (s.Recording != null)
            {
                while (s.NextRecordFrameAt <= now)
                {
                    WriteRecordingFrame(s);
                }
                if (s.Recording.Length >= s_maxFileBytes)
                {
                    // the file is full: it ends here, and the program starts the next one
                    FinishRecording(s, true);
                }
            }

            ReportMotion(s);

            if (s_dvssMode != DvssModes.Search)
            {
                if (s.Live == GraphState.GS_Running && s.Base == GraphState.GS_Running && now >= s.NextLiveShowAt)
                {
                    s.NextLiveShowAt = now + 5000000;
                    DateTime at = DateTime.Now;
                    Show(s, LiveFrame(s, at), at);
                }
                return;
            }

            if (s.Playback == null)
            {
                return;
            }
            long rel = GetCurrentPbTime() - s.PlaybackStart;
            bool playing;
            lock (s_clockLock) playing = s_playing;
            if (rel >= s.Playback.Duration100ns)
            {
                if (playing && !s.EofSent)
                {
                    s.EofSent = true;
                    long start = s.PlaybackStart;
                    ClosePlayback(s);
                    Post(s.Index, DxCamEvents.DX_READER_EOF, (uint)(start >> 32), (uint)(start & 0xFFFFFFFF));
                }
                return;
            }
            int index = rel < 0 ? -1 : s.Playback.FrameIndexAt(rel);
            if (index >= 0 && index != s.PlaybackFrame)
            {
                s.PlaybackFrame = index;
                try
                {
                    Show(s, Decode(s.Playback, index), DateTime.FromFileTime(s.PlaybackStart + rel));
                }
                catch (Exception e)
                {
                    // the file went away (deleted, moved) under the reader: its playback ends
                    if (s_debugMessage != null) s_debugMessage("DxCam playback of " + s.Playback.Path + " stopped: " + e.Message, true);
                    ClosePlayback(s);
                    return;
                }
                if (playing && !s.StartSent)
                {
                    s.StartSent = true;
                    Post(s.Index, DxCamEvents.DX_START_PLAYBACK_EVENT, 0, 0);
                }
            }
        }

        /// <summary>
        /// The camera sees motion while a file named as its MAC (e.g. 00-12-AB-00-10-01) is in the folder SYRIREN_MOTION
        /// names: each of its frames is reported with motion in all of its zones, as the engine reports each frame's
        /// zone bits; when the file goes, one report without motion follows.
        /// </summary>
        private static void ReportMotion(Slot s)
        {
            string folder = Environment.GetEnvironmentVariable("SYRIREN_MOTION");
            bool motion = s.Base == GraphState.GS_Running && !string.IsNullOrEmpty(folder) && s.Mac.Length > 0 && File.Exists(Path.Combine(folder, s.Mac));
            uint frame = FrameCount(s);
            if (motion && frame != s.MotionFrame)
            {
                uint mask = 0;
                foreach (MotionZone z in s.Zones) if (z.Id > 0 && z.Id <= 16) mask |= 1u << (z.Id - 1);
                s.MotionFrame = frame;
                s.MotionReported = mask != 0;
                Post(s.Index, DxCamEvents.DX_MOTION_DETECTED, 0, mask);
            }
            else if (!motion && s.MotionReported)
            {
                s.MotionReported = false;
                Post(s.Index, DxCamEvents.DX_MOTION_DETECTED, 0, 0);
            }
        }

        #endregion

        #region Overlay of motion zones

        public static void Overlay_SetMotionZoneColors(sbyte s8CamIndex, int bgrNormal, int bgrSelected)
        {
            lock (s_lock)
            {
                Slot s = Get(s8CamIndex);
                s.ZoneColor = bgrNormal;
                s.ZoneColorSelected = bgrSelected;
            }
        }

        public static void Overlay_SetMotionZoneReferenceSize(sbyte s8CamIndex, int width, int height)
        {
            lock (s_lock)
            {
                Slot s = Get(s8CamIndex);
                s.ZoneRefWidth = Math.Max(1, width);
                s.ZoneRefHeight = Math.Max(1, height);
            }
        }

        public static void Overlay_AddNewMotionZoneRect(sbyte s8CamIndex, short s16RectId, short x1, short y1, short x2, short y2, bool bVideoRecordMotionDetection, bool bGenerateEvents)
        {
            lock (s_lock)
            {
                Slot s = Get(s8CamIndex);
                s.Zones.RemoveAll(z => z.Id == s16RectId);
                s.Zones.Add(new MotionZone { Id = s16RectId, X1 = x1, Y1 = y1, X2 = x2, Y2 = y2 });
            }
        }

        public static void Overlay_DeleteMotionZone(sbyte s8CamIndex, sbyte s8RectId)
        {
            lock (s_lock) Get(s8CamIndex).Zones.RemoveAll(z => z.Id == s8RectId);
        }

        public static void Overlay_SetMotionZoneSelected(sbyte s8CamIndex, short s16RectId, bool bSelected)
        {
            lock (s_lock)
            {
                foreach (MotionZone z in Get(s8CamIndex).Zones) if (z.Id == s16RectId) z.Selected = bSelected;
            }
        }

        public static void Overlay_SetMotionZoneHasMotion(sbyte s8CamIndex, sbyte s8RectId, bool bHasMotion)
        {
            lock (s_lock)
            {
                foreach (MotionZone z in Get(s8CamIndex).Zones) if (z.Id == s8RectId) z.HasMotion = bHasMotion;
            }
        }

        public static void Overlay_ClearAllMotionZones(sbyte s8CamIndex)
        {
            lock (s_lock) Get(s8CamIndex).Zones.Clear();
        }

        public static void Overlay_ClearMotionForAllMotionZones(sbyte s8CamIndex)
        {
            lock (s_lock)
            {
                foreach (MotionZone z in Get(s8CamIndex).Zones) z.HasMotion = false;
            }
        }

        public static void Overlay_HideMotionZones(sbyte s8CamIndex, bool bHide)
        {
            lock (s_lock) Get(s8CamIndex).ZonesHidden = bHide;
        }

        #endregion

        #region Remote viewing streams (accepted; no WMV stream is produced)

        private static long s_viewStreamStartedAt = -1, s_playbackStreamStartedAt = -1;

        public static int StartRemoteViewPullStream(string strSiteName, int port, RemoteViewSourceState streamFunction, int camera, RECT resolution, int frameRate, int dataRate, int interval)
        {
            lock (s_lock) s_viewStreamStartedAt = Now;
            return 1;
        }

        public static int StartRemoteViewPushStream(string strUrl, string strSiteName, RemoteViewSourceState streamFunction, int camera, bool bFlag, RECT resolution, int frameRate, int dataRate, int interval)
        {
            lock (s_lock) s_viewStreamStartedAt = Now;
            return 1;
        }

        /// <summary>
        /// Switches nothing: the answer is 1 while a view stream is being timed and -1 otherwise,
        /// whatever source or camera is asked for.
        /// </summary>
        public static int ChangeRemoteViewSource(RemoteViewSourceState streamFunction, int camera, int interval)
        {
            lock (s_lock) return s_viewStreamStartedAt < 0 ? -1 : 1;
        }

        /// <summary>Ends the stream; answers the seconds it ran (0 when none ran).</summary>
        public static int StopRemoteViewStreaming()
        {
            return StopStream(ref s_viewStreamStartedAt);
        }

        public static int StopRemotePlaybackStreaming()
        {
            return StopStream(ref s_playbackStreamStartedAt);
        }

        private static int StopStream(ref long startedAt)
        {
            lock (s_lock)
            {
                int seconds = startedAt < 0 ? 0 : (int)((Now - startedAt) / TimeSpan.TicksPerSecond);
                startedAt = -1;
                return seconds;
            }
        }

        /// <summary>
        /// The file is dropped and nothing is queued, so DX_ALL_REMOTE_PLAYBACK_FILES_PROCESSED is
        /// never posted by this engine.
        /// </summary>
        public static void AddRemotePlaybackFile(string strFilePath, string strCameraName, string strMacAddress, string strVideoId)
        {
        }

        public static int StartRemotePlaybackPullStream(string strSiteName, string strOutputFile, int port, RECT resolution, int frameRate, int dataRate, bool bLoop, int scriptCommandBitrate)
        {
            lock (s_lock) s_playbackStreamStartedAt = Now;
            return 1;
        }

        public static int StartRemotePlaybackPushStream(string strSiteName, string strOutputFile, string strUrl, RECT resolution, int frameRate, int dataRate, bool bLoop, int scriptCommandBitrate)
        {
            lock (s_lock) s_playbackStreamStartedAt = Now;
            return 1;
        }

        /// <summary>
        /// The configuration is accepted and not kept.
        /// </summary>
        public static void ConfigureManualRVPullStream(string strName, int port, RemoteViewSourceState format, int cameraNumber, RECT resolution, int frameRate, int dataRate, int cycleFrequency, AdditionalStreams[] extraStreams, int extraStreamCount)
        {
        }

        /// <summary>
        /// The configuration is accepted and not kept.
        /// </summary>
        public static void ConfigureManualRVPushStream(string strUrl, string strName, RemoteViewSourceState format, int cameraNumber, bool bFlag, RECT resolution, int frameRate, int dataRate, int cycleFrequency, AdditionalStreams[] extraStreams, int extraStreamCount)
        {
        }

        /// <summary>
        /// Always answers -1: no destination is added.
        /// </summary>
        public static int AddLUKSDKDestination(sbyte s8CamIndex, string strIPAddress, int port)
        {
            return -1;
        }

        public static void GetOperatingSystemFullVersionString(out string strVersion)
        {
            strVersion = Environment.OSVersion.VersionString;
        }

        #endregion

        #region Graphics adapters

        public static void FindGraphicsAdaptersInformation(out IGraphicsAdapterInformationList list)
        {
            list = new AdapterList();
        }

        public static Version VersionFromGRAPHICSADAPTERDRIVERVERSION(long driverVersion)
        {
            return new Version((int)((driverVersion >> 48) & 0xFFFF), (int)((driverVersion >> 32) & 0xFFFF), (int)((driverVersion >> 16) & 0xFFFF), (int)(driverVersion & 0xFFFF));
        }

        #endregion
    }
}

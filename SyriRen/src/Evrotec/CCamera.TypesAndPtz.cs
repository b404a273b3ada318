/*
 * Declares the event-argument types, delegates and enums shared by CCamera, plus its PTZ and
 * motion-zone helpers and a collection keyed by camera MAC address. A PTZ move goes through
 * SetPtzPosition, which checks detection, firmware version and the zoom limits read at discovery
 * before asking the camera through WiUPnPInterface, then raises OnCameraPtzPositionChanged
 * asynchronously with the old and new rectangles. Presets live in m_ptzPresets, and every read or
 * write of that list locks the list itself, growing it with lettered placeholders when an index
 * past the end is needed. Motion zones are packed into one hex string and sent in a single call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Syriren.Core.Attributes;
using SyriRen.Logging;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.PanTiltZoom;
using SyriRen.Evrotec.RecordedVideo;
using SyriRen.Evrotec.Utilities;

namespace SyriRen.Evrotec
{
	public partial class CCamera
	{
        #region delegates and event args

		/// <summary>
		/// Immutable holder of the VideoSegment passed to most of the camera change events declared
		/// below.
		/// </summary>
		public class CameraEventArgs : EventArgs
		{
			protected VideoSegment m_Segment;
			public CameraEventArgs(VideoSegment NewSegment)
			{
				m_Segment = NewSegment;
			}
			public VideoSegment NewSegment
			{
				get { return m_Segment; }
			}
		}

        /// <summary>
        /// Read-only snapshot for a motion event: accumulated frame count, accumulated duration,
        /// the time stored as TimeOfMinimumMotion and a thumbnail; the Image reference is stored as
        /// given, so callers share the same object.
        /// </summary>
        public class MotionDetectedEventArgs : EventArgs
        {
            private int m_accumulatedMotionFramesSoFar;
            private TimeSpan m_accumulatedMotionSoFar;
            private DateTime m_timeOfMinimumMotion;
            private Image m_thumbnailImage;
            public MotionDetectedEventArgs(int accumulatedMotionFramesSoFar, TimeSpan accumulatedMotionSoFar, DateTime timeOfMinimumMotion, Image thumbnailImage)
            {
                m_accumulatedMotionFramesSoFar = accumulatedMotionFramesSoFar;
                m_accumulatedMotionSoFar = accumulatedMotionSoFar;
                m_timeOfMinimumMotion = timeOfMinimumMotion;
                m_thumbnailImage = thumbnailImage;
            }
            public int AccumulatedMotionFramesSoFar { get { return m_accumulatedMotionFramesSoFar; } }
            public TimeSpan AccumulatedMotionSoFar { get { return m_accumulatedMotionSoFar; } }
            public DateTime TimeOfMinimumMotion { get { return m_timeOfMinimumMotion; } }
            public Image ThumbnailImage { get { return m_thumbnailImage; } }
        }

        /// <summary>
        /// Carries the PTZ rectangle before and after a move; unlike the other argument types here,
        /// both properties have setters.
        /// </summary>
        public class PtzPositionEventArgs : EventArgs
        {
            private Rectangle m_originalPosition;
            private Rectangle m_newPosition;

            public PtzPositionEventArgs(Rectangle originalPosition, Rectangle newPosition)
            {
                m_originalPosition = originalPosition;
                m_newPosition = newPosition;
            }
            public Rectangle OriginalPosition
            {
                get { return m_originalPosition; }
                set { m_originalPosition = value; }
            }
            public Rectangle NewPosition
            {
                get { return m_newPosition; }
                set { m_newPosition = value; }
            }
        }

		/// <summary>
		/// Each delegate takes the sender and an args object; the UPnPState setter raises the
		/// discovery event with null args, so handlers of that event cannot rely on e being set.
		/// </summary>
		public delegate void CameraDiscoveryStatusChangedEvent(Object sender, CameraEventArgs e);
		public delegate void CameraEmailNotificationsEnabledEvent(Object sender, CameraEventArgs e);
		public delegate void CameraEnabledLiveChangedEvent(Object sender, CameraEventArgs e);
		public delegate void CameraEnabledSearchChangedEvent(Object sender, CameraEventArgs e);
        public delegate void CameraLiveVideoFramePtzPositionChanged(Object sender, PtzPositionEventArgs e);
		public delegate void CameraMDEnabledChangedEvent(Object sender, CameraEventArgs e);
		public delegate void CameraMDRectsChangedEvent(Object sender, CameraEventArgs e);
		public delegate void CameraNameChangedEvent(Object sender, CameraEventArgs e);
		public delegate void CameraNewSegmentCreatedEvent(Object sender, CameraEventArgs e);
		public delegate void CameraNumberChangedEvent(Object sender, CameraEventArgs e);
		public delegate void CameraOverlayTextAlignmentChangedEvent(Object sender, CameraEventArgs e);
		public delegate void CameraOverlayTextColorChangedEvent(Object sender, CameraEventArgs e);
		public delegate void CameraRecordingStatusChangedEvent(Object sender, CameraEventArgs e);
		public delegate void CameraSelectedMDRectChangedEvent(Object sender, CameraEventArgs e);
        /// <summary>
        /// The only delegate here whose args carry a stats text rather than a video segment.
        /// </summary>
        public delegate void CameraStatsUpdateEvent(Object sender, CamStatsEventArgs e);
		public delegate void CameraStreamingStatusChangedEvent(Object sender, CameraEventArgs e);

        private delegate void FcnU16(ushort u16);
        private delegate void FwUpdater(string strFileName);
        private delegate void RSDCC_NT(string s1, long l1, long l2, long l3);

        /// <summary>
        /// Pairs a motion-zone mask with the Stopwatch timestamp taken when the object was created,
        /// so the time since that change can be measured later.
        /// </summary>
        private class MotionDetectedZoneStatusChangeInfo
        {
            private uint m_motionZoneMask;
            private long m_timeStamp;
            public MotionDetectedZoneStatusChangeInfo(uint motionZoneMask)
            {
                m_motionZoneMask = motionZoneMask;
                m_timeStamp = Stopwatch.GetTimestamp();
            }
            public uint MotionZoneMask
            {
                get { return m_motionZoneMask; }
                set { m_motionZoneMask = value; }
            }

            public long TimeStamp
            {
                get { return m_timeStamp; }
                set { m_timeStamp = value; }
            }

            /// <summary>
            /// Converts raw Stopwatch ticks to TimeSpan ticks: with a high-resolution timer it
            /// scales by TicksPerSecond / Frequency, so a Frequency of 3,000,000 and a diff of
            /// 1,500,000 give 5,000,000 ticks, half a second; without one, Stopwatch ticks already
            /// equal TimeSpan ticks and no scaling is done.
            /// </summary>
            public TimeSpan TimeStampDifferenceFromNow
            {
                get
                {
                    long diff = Stopwatch.GetTimestamp() - m_timeStamp;
                    if (Stopwatch.IsHighResolution)
                    {
                        // elapsed time = diff/freq  Use integer math here to avoid underflow errors
                        diff = diff * TimeSpan.TicksPerSecond / Stopwatch.Frequency;
                    }
                    return new TimeSpan(diff);
                }
            }
        }

        /// <summary>
        /// Carries preformatted stats text: either real connection stats or the not-available
        /// message that Timer_Update_Live sends in Search mode.
        /// </summary>
        public class CamStatsEventArgs : EventArgs
        {
            private string m_strStats;
            public CamStatsEventArgs(string strStats)
            {
                m_strStats = strStats;
            }
            public string Stats { get { return m_strStats; } }
        }
        #endregion

        #region ENUMS

        /// <summary>
        /// Values are not contiguous: no member has the value 1, so casting 1 to this type gives an
        /// undeclared value.
        /// </summary>
        public enum HomePlugDeviceType
		{
			[Description("HomePlugDeviceType_unknown_Description", "Unknown")]unknown = -1,
			[Description("HomePlugDeviceType_HomePlug_1_Description", "HomePlug 1.0")]HomePlug_1 = 0,
			[Description("HomePlugDeviceType_Turbo_Description", "HomePlug Turbo")]Turbo = 2
		};

		#region EmailFrameSource
		public enum EmailFrameSource
		{
			CurrentImage = 1,
			File = 2
		};
		#endregion

		public enum _NegativeMotionState
		{
			Inactive,
			Armed_NotSatisfied,
			Satisfied,
			Satisfied_FirstAlertSent
		}

		public enum EmailReason
		{
			MotionEvent = 1,
			UserRequest = 2
		};

		#region _UPnPState
		public enum _UPnPState
		{
			NotDetected,
			DetectedButDisabled,
			AddSinkReceived,
			InitInProgress,
			CancelInProgress,
			DetectedAndReady
		};
		#endregion

		#region _SchedulerState_Alerts
		public enum _SchedulerState_Alerts
		{
			NoActiveAlertsArmed,
			AlertsArmed_Normal,
			AlertsArmed_NoMotion_DontSendFirstAlert,
			AlertsArmed_NoMotion_SendFirstAlert
		};
		#endregion

		#region _SchedulerState_Recording
		public enum _SchedulerState_Recording
		{
			NothingSpecified,
			ForceOn,
			ForceOff
		};
		#endregion

        public enum PlaybackState
        {
            State_NoFile = 0
            , State_GraphLaunched
            , State_InitGraphDone
            , State_InitialPositionInProgress
            , State_DoPostPositionActions
            , State_PositionedAndReady
        };

		/// <summary>
		/// Bit values meant to be OR-ed together, although the enum has no [Flags] attribute;
		/// AllOnes covers the low eight bits, two more than the six defined ones.
		/// </summary>
		public enum LiveGuiStateBits
		{
			Clear = 0,
			Enabled = (1 << 0),
			DetectedButDisabled = (1 << 1),
			DetectedAndReady = (1 << 2),
			GraphActiveLive = (1 << 3),
			RecordingActive = (1 << 4),
			EmailNotificationEnabled = (1 << 5),
			AllOnes = 0x00FF
		};

		public enum AlertActions
		{
			[Description("AlertActions_DoNothing_Description", "Nothing")]DoNothing = 0
			, [Description("AlertActions_SendTextMsg_Description", "Text Message")] SendTextMsg = 1
			, [Description("AlertActions_SendVideoFrame_Description", "Snap Shot")] SendVideoFrame = 2
			, [Description("AlertActions_SendLink_Description", "Link")] SendLink = 3
			, [Description("AlertActions_SendVideoSegment_Description", "Video Clip")] SendVideoSegment = 4
		}

		/// <summary>
		/// Each reason is its own bit, so several can be combined. Armed_AnyReason is the union of
		/// the four armed bits (1&lt;&lt;6 to 1&lt;&lt;9), so one mask test shows whether alerts
		/// are armed by any route; NotSet is 0.
		/// </summary>
		public enum AlertsArmed
		{
			NotSet = 0,
			[Description("AlertsArmed_CameraNotDetected_Description", "Camera not detected")]CameraNotDetected = (1 << 0),
			[Description("AlertsArmed_CameraDisabled_Description", "Camera disabled")]CameraDisabled = (1 << 1),
			[Description("AlertsArmed_MotDetDisabled_Description", "Motion detection disabled")]MotDetDisabled = (1 << 2),
			[Description("AlertsArmed_AlertsManuallyDisabled_Description", "Alerts manually disabled")]AlertsManuallyDisabled = (1 << 3),
			[Description("AlertsArmed_EmailSetupNotComplete_Description", "Alerts disabled (Email set up incomplete)")]EmailSetupNotComplete = (1 << 4),
			[Description("AlertsArmed_AlertActionIsDoNothing_Description", "Alerts disabled (action is Do Nothing)")]AlertActionIsDoNothing = (1 << 5),
			[Description("AlertsArmed_ArmedManually_Description", "Alerts manually armed")]ArmedManually = (1 << 6),
			[Description("AlertsArmed_ArmedBySchedulerEvent_Description", "Alerts armed by scheduled event")]ArmedBySchedulerEvent = (1 << 7),
			[Description("AlertsArmed_ArmedByNoMotionEvent_Description", "Alerts armed for 'NO Motion' scheduled event")]ArmedByNoMotionEvent = (1 << 8),
			[Description("AlertsArmed_ArmedByNoMotionEvent1st_Description", "Alerts armed for 'NO Motion' (send 1st alert)")]ArmedByNoMotionEvent1st = (1 << 9),
			[Description("AlertsArmed_NotArmed_NoActiveEvent_Description", "Alerts not armed (no active schedule event)")]NotArmed_NoActiveEvent = (1 << 10),
			[Description("AlertsArmed_Armed_AnyReason_Description", "Alerts armed")]Armed_AnyReason = (AlertsArmed.ArmedManually | AlertsArmed.ArmedBySchedulerEvent | AlertsArmed.ArmedByNoMotionEvent | AlertsArmed.ArmedByNoMotionEvent1st)
		}

		/// <summary>
		/// With [Flags], both pending actions can be recorded at once: UpdateOverlayInfo |
		/// HandleUnrecoverableSocketError equals 3.
		/// </summary>
		[Flags]
		enum NoParamVideoEventPending
		{
			None = 0
			, UpdateOverlayInfo = (1 << 0)
			, HandleUnrecoverableSocketError = (1 << 1)
		}

		/// <summary>
		/// CustomRecordModeCount has no explicit value, so it takes 5, the successor of
		/// DevicePassword; together with the explicit values, the members run continuously from 0
		/// to 23.
		/// </summary>
		enum PersSubObj
		{
			MacAddress = 0		    //0;    k_AddressBook_MacAddress
			, CameraNumber = 1		    //20;   k_AddressBook_CameraNumber
			, AssignedName = 2		    //200;  k_AddressBook_CameraName
			, Unused_3 = 3
			, DevicePassword = 4	    //20;   k_AddressBook_DevicePassword
			, CustomRecordModeCount		//1;    k_AddressBook_CustomRecordModeCount
			, OverlayTextColor = 6	    //1;    k_AddressBook_OverlayTextColor
			, OverlayTextAlign = 7	    //1;    k_AddressBook_OverlayTextAlign
			, Enabled_Live = 8		    //1;    k_AddressBook_Enabled_Live
			, Unused_1 = 9
			, MotDetEventAction = 10		//1;    k_AddressBook_MotDetEventAction
			, EmailActionsEnabled = 11  //1;    k_AddressBook_EmailActionsEnabled
			, MinMotionForEmail = 12	//1;    k_AddressBook_MinMotionForEmail
			, MaxFrequencyForEmail = 13 //1;    k_AddressBook_MaxFrequencyForEmail
			, MotionDetectionEnabled = 14//1;     k_AddressBook_MotionDetectionEnabled
			, MotionDetectionDisplayRects = 15//k_AddressBook_MotionDetectionDisplayRects
			, IpAddress = 16			//1;    k_AddressBook_IpAddress
			, MostRecentVGABitRate = 17 //1;    k_AddressBook_MostRecentVGABitRate
			, MostRecentQVGABitRate = 18//1;    k_AddressBook_MostRecentQVGABitRate
			, DeletionTimeStamp = 19		//1;//	k_AddressBook_DeletionTimeStamp
			, CameraType = 20           //1     k_AddressBook_CameraType;
			, CameraRegisteredWithBackend = 21          //1     k_AddressBook_CameraRegisteredWithBackend;
            , PtzPresetCount = 22       //k_AddressBook_PtzPresetCount;
            , PtzPreset = 23            //k_AddressBook_PtzPresetField;
		}

        /// <summary>
        /// Auto is 0 and the next two take 1 and 2 implicitly. NotDefined is -1, and because it is
        /// a declared member, Enum.IsDefined also accepts it when the camera's value is checked at
        /// discovery.
        /// </summary>
        public enum Illumination
        {
            [Description("Illumination_Auto_Description", "Auto")]Auto = 0,
            [Description("Illumination_ForceDayMode_Description", "Force Day Mode")]ForceDayMode,
            [Description("Illumination_ForceNightMode_Description", "Force Night Mode")]ForceNightMode,
            NotDefined = -1
        }
        #endregion

        /// <summary>
        /// Static, so a single event is shared by every CCamera. The UPnPState setter sets it
        /// whenever a camera enters DetectedButDisabled, and as a ManualResetEvent it stays
        /// signalled until something resets it.
        /// </summary>
        static ManualResetEvent CameraHeartbeatModeWakeupEvent = new ManualResetEvent(false);

        private static bool AlwaysFalse()
        {
            return false;
        }

        #region utility Methods
        /// <summary>
        /// Bundles a control structure, the status-LED flag and the motion-zone hex string; the
        /// structure is freshly constructed and the hex string starts out null.
        /// </summary>
        class SavedData
        {
            public strCamCtrl CamCtrlStruct;
            public bool bStatusLedsEnabled;
            public string strMDRectsHexData;

            public SavedData()
            {
                CamCtrlStruct = new strCamCtrl();
                strMDRectsHexData = null;
            }
        };
        /// <summary>
        /// Builds one hex string: the count as Int16 in the first iShortSize*2 = 4 hex characters,
        /// then 2*iMDRectSize = 20 characters for each rectangle's five Int16 fields, so two rects
        /// give 4 + 40 = 44 characters. MDRects must hold at least s16NumRects entries, and a zero
        /// or negative count sends only the count.
        /// </summary>
        public bool SendMotionDetectionRects(Int16 s16NumRects, MDRect[] MDRects)
        {
            int iShortSize = Marshal.SizeOf(typeof(Int16));
            Int16 iMDRectSize = sizeof(Int16) * 5;
            string strHexData = G.ConvertToBinHex(s16NumRects).Substring(0, iShortSize * 2);//first the 16-bit num rects value in little-endian order
            for (Int16 i = 0; i < s16NumRects; i++)
            {
                strHexData += G.ConvertToBinHex(MDRects[i]).Substring(0, 2 * iMDRectSize);
            }
            // The UDN is checked only after the string is built; a null UDN is logged and reported
            // as false without contacting the camera.
            if (null == DeviceUDN)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, null UPnP DeviceUDN reference in SendMotionDetectionRects, /H{1}", m_s8CameraNumber, m_s8CamIndex), true);
                return false;
            }
            return (WiUPnPInterface.WiUPnPCPSendMotDetRectsHexData(DeviceUDN, strHexData));
        }

        /// <summary>
        /// System.Version compares major and then minor numerically, so 2.10 and 2.56 both count as
        /// newer than 2.8.
        /// </summary>
        public Version MinimumFirmwareForPtzControl { get { return new Version(2, 8); } }
        public bool CanControlPtz
        {
            get { return bIsDetected_UPnP && (null != DeviceUDN) && (GetFwVersion() >= MinimumFirmwareForPtzControl); }
        }

        /// <summary>
        /// The setter moves with no transition and discards SetPtzPosition's result, so a rejected
        /// value leaves the getter returning the old rectangle.
        /// </summary>
        public Rectangle PtzPosition {
            get { return m_ptzPosition; } 
            set { this.SetPtzPosition(value, 0); } 
        }

        public Size PtzZoomOutMaxSize  { get { return m_ptzZoomOutMaxSize; } }

        public Size PtzZoomInMaxSize { get { return m_ptzZoomInMaxSize; } }

        /// <summary>
        /// Returns true only when the camera accepted the move. It returns false without logging
        /// when the camera is not detected, has no UDN, runs older firmware or the rectangle equals
        /// the current one; only size failures and camera failures are logged.
        /// </summary>
        public bool SetPtzPosition(Rectangle ptzPosition, int transitionMs)
        {
            if ((bIsDetected_UPnP) && (null != DeviceUDN)
                && (GetFwVersion() >= MinimumFirmwareForPtzControl)
                && (m_ptzPosition != ptzPosition))
            {
                // Width and height must each lie between the zoom-in size (lower bound) and the
                // zoom-out size (upper bound); X and Y are not checked here. With zoom-in 160x120
                // and zoom-out 640x480, 320x240 passes and 100x240 fails. Until discovery reads a
                // range, both limits hold the same size, so only that exact size passes.
                if ((ptzPosition.Width >= PtzZoomInMaxSize.Width) && 
                    (ptzPosition.Height >= PtzZoomInMaxSize.Height) &&
                    (ptzPosition.Width <= PtzZoomOutMaxSize.Width) && 
                    (ptzPosition.Height <= PtzZoomOutMaxSize.Height))
                {
                    if (WiUPnPInterface.WiUPnPCPSetPtzPosition(
                        DeviceUDN, ptzPosition.X, ptzPosition.Y, ptzPosition.Width, ptzPosition.Height, transitionMs))
                    {
                        // The field changes only after the camera confirms the move, and the old
                        // value is kept so the event can carry both rectangles.
                        var oldPosition = m_ptzPosition;
                        m_ptzPosition = ptzPosition;

                        EventHelper.FireEventAsync(OnCameraPtzPositionChanged, 
                            this, new PtzPositionEventArgs(oldPosition, ptzPosition), G.EvrotecEventLog);

                        return true;
                    }
                    else
                    {
                        G.MsgToEventLog(
                            string.Format(
                                CultureInfo.InvariantCulture,
                                "Cam {0}, WiUPnPCPSetPtz call failed, /H{1}",
                                 m_s8CameraNumber, m_s8CamIndex)
                                , true);
                    }
                }
                else
                {
                    string reasonForFailure = string.Format(CultureInfo.InvariantCulture, "CCamera.SetPtzPosition called with invalid position: {0}",
                        ptzPosition);

                    G.MsgToEventLog(
                        string.Format(
                            CultureInfo.InvariantCulture,
                            "Cam {0}, {1}, /H{2}",
                             m_s8CameraNumber, reasonForFailure, m_s8CamIndex)
                            , true);
                }
                
            }

            return false;
        }

        /// <summary>
        /// Locks the list itself, the same lock GetPtzPreset and SetPtzPreset use.
        /// </summary>
        public int PtzPresetCount { 
            get { 
                lock (m_ptzPresets)
                { 
                    return m_ptzPresets.Count; 
                } 
            } 
        }

        public PtzPreset GetPtzPreset(int index) { return GetPtzPreset(index, false); }

        /// <summary>
        /// A negative index always returns null. An index past the end also returns null unless
        /// createIfDoesNotExist is set; then the list is padded with presets that have an empty
        /// rectangle and are named by letter from 'A' at position 0. With one preset stored, index
        /// 2 adds 'B' and 'C' and returns 'C'.
        /// </summary>
        public PtzPreset GetPtzPreset(int index, bool createIfDoesNotExist)
        {
            lock (m_ptzPresets)
            {
                if (index >= 0)
                {
                    if (index < m_ptzPresets.Count)
                        return m_ptzPresets[index];

                    if (createIfDoesNotExist)
                    {
                        while (index >= m_ptzPresets.Count)
                            m_ptzPresets.Add(new PtzPreset(((char)('A' + m_ptzPresets.Count)).ToString(), System.Drawing.Rectangle.Empty));
                        return m_ptzPresets[index];
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Replaces an existing entry, pads with lettered placeholders up to a larger index before
        /// storing, or appends for a negative index. With 2 presets and index 4, it adds 'C', 'D'
        /// and 'E', then replaces 'E' with ptzPreset.
        /// </summary>
        public void SetPtzPreset(int index, PtzPreset ptzPreset)
        {
            lock (m_ptzPresets)
            {
                if ((index >= 0) && (index < m_ptzPresets.Count))
                {
                    m_ptzPresets[index] = ptzPreset;
                }
                else if (index >= 0)
                {
                    while (index >= m_ptzPresets.Count)
                        m_ptzPresets.Add(new PtzPreset(((char)('A' + m_ptzPresets.Count)).ToString(), System.Drawing.Rectangle.Empty));
                    m_ptzPresets[index] = ptzPreset;
                }
                else
                {
                    m_ptzPresets.Add(ptzPreset);
                }
            }
        }
        #endregion
    };

    /// <summary>
    /// Keys cameras by strMacAddress_Camera. As with any KeyedCollection, adding a second camera
    /// with the same MAC throws, and the key is taken at insertion, so changing a camera's MAC
    /// afterwards does not re-key it.
    /// </summary>
    public class CCameraCollection: KeyedCollection<string, CCamera>
    {
        public CCameraCollection() : base() { }
        /// <summary>
        /// Adds cameras one at a time, so a duplicate MAC in the input throws after the earlier
        /// cameras have already been added.
        /// </summary>
        public CCameraCollection(IEnumerable<CCamera> cameras)
            : base()
        {
            foreach (var camera in cameras)
                this.Add(camera);
        }

        protected override string GetKeyForItem(CCamera item)
        {
            return item.strMacAddress_Camera;
        }
    }

}

/*
 * Event codes delivered through CB_EventNotify_ToCSharp. Every value is set explicitly, so each
 * code stays fixed whatever order the members are in.
 */
namespace SyriRen.Evrotec.Interop
{
    public enum DxCamEvents
    {
        /// <summary>
        /// Zero is a real event here, so an uninitialized DxCamEvents reads as DX_CONNECT_FAIL
        /// rather than as no event.
        /// </summary>
        DX_CONNECT_FAIL = 0,
        DX_MOTION_DETECTED = 1,
        DX_RECORDING_FILE_CLOSE = 2,
        DX_RECORDING_START_STOP_EVENT = 3,
        DX_STREAMING_START_STOP_EVENT = 4,
        DX_BOOT_ME = 5,
        DX_PTZ_NEW_LIVE_VIDEO_FRAME_PTZ_POSITION = 6,
        DX_READER_EOF =	7,
        DX_SET_FILE_POSITION_DONE = 8,
        DX_READER_CANT_KEEP_UP = 9,
        DX_START_PLAYBACK_EVENT = 10,
        DX_CLIENT_CONNECT = 11,
        DX_CLIENT_DISCONNECT = 12,
        DX_ALL_REMOTE_PLAYBACK_FILES_PROCESSED = 13,
        DX_TIMEOUT_ELAPSED = 14,
        DX_ERROR = 15,
        DX_INIT_GRAPH_PB_DONE = 16,
        DX_UPDATE_OVERLAY = 17,
        DX_BASE_FILTER_ACTIVE = 18,
        DX_RELEASE_AND_INIT_BASE_COMPLETE = 19,
        DX_RELEASE_AND_INIT_LIVE_COMPLETE = 20,
        DX_RELEASE_AND_INIT_PB_COMPLETE = 21,
        DX_INIT_GRAPH_LIVE_COMPLETE = 22,
        DX_ERROR_CREATING_VMR = 23,
        DX_SAMPLEGRAB_TO_VMR_CANNOT_CONNECT = 24,
        DX_ERROR_SETNUMBEROFSTREAMS_FAILED = 25,
        /// <summary>
        /// The highest code is 26. A larger incoming code still converts to this enum but matches
        /// no named member.
        /// </summary>
        DX_RTPSF_OVERLOAD_MGT = 26,
    }
}

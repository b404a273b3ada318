/*
 * Wraps a native camera-flashing library, maps camera model strings and product IDs to firmware
 * device types, catalogs firmware .bin files by device type, and schedules a user prompt to update
 * cameras. Native code reports each camera's update state through a callback registered by
 * CFirmwareUpdateDLL, which writes that state and progress counters onto the matching CCamera.
 * CFirmwareUpdateCheck scans the startup folder on construction and keeps the newest file per
 * device type in CLatestFirmwareUpdateFiles. Cameras queued through AddCameraForFirmwareUpdate
 * restart a timer whose handler runs on the main form's thread, checks shared static flags and the
 * pause counter, may rebuild the queue from all detected cameras, then asks the user and shows the
 * update form.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Timers;
using System.Reflection;
using SyriRen.Logging;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Properties;


namespace SyriRen.Evrotec
{
    #region CFirmwareUpdateDLL

    namespace Interop
    {
        /// <summary>
        /// Constructing an instance registers its callback with the native library, and the static
        /// imports are then called directly.
        /// </summary>
        public class CFirmwareUpdateDLL
        {
            #region Firmware Update DLL Member Function Imports

            /// <summary>
            /// Each import binds to the exact export name with the cdecl convention, and string
            /// arguments are marshaled as UTF-16 pointers. SetCallbackFunction passes native code a
            /// function pointer built from the delegate. DoFirmwareUpload, AbortFlashProcess and
            /// DoBurnMac all return void, so any outcome has to arrive through the registered
            /// callback.
            /// </summary>
            [DllImport("CamFwUpdate.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void SetCallbackFunction(CB_FirmwareUpdateResult x);
            //---------------------------------------------------------------------------------------------------

            [DllImport("CamFwUpdate.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern bool ValidFileCheck([MarshalAs(UnmanagedType.LPWStr)] string strFirmwareFileName);
            //---------------------------------------------------------------------------------------------------

            [DllImport("CamFwUpdate.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void DoFirmwareUpload
                (
                [MarshalAs(UnmanagedType.LPWStr)] string strCamIpAddress,
                [MarshalAs(UnmanagedType.LPWStr)] string strFirmwareFileName
                );
            //---------------------------------------------------------------------------------------------------

            [DllImport("CamFwUpdate.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void AbortFlashProcess(bool bFlag);
            //---------------------------------------------------------------------------------------------------

            [DllImport("CamFwUpdate.dll", ExactSpelling = true, CallingConvention = CallingConvention.Cdecl)]
            public static extern void DoBurnMac
                (
                [MarshalAs(UnmanagedType.LPWStr)] string strCamIpAddress,
                [MarshalAs(UnmanagedType.LPWStr)] string strMacAddress
                );
            //---------------------------------------------------------------------------------------------------

            #endregion
            //- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -
            //- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -

            private CB_FirmwareUpdateResult m_CB_FirmwareUpdateResult;

            //****************************************************************************************************************
            public CFirmwareUpdateDLL()
            {
                // Reports this step on the splash screen only when one is shown; the
                // post-increment advances the shared init progress counter for the next step.
                if (G.bWantSplashScreen)
                {
                    G.EvrotecSplashScreen.ChangeProgressText(Resources.SplashScreenMsg_InitFirmwareUpdate);
                    G.EvrotecSplashScreen.UpdateProgress(G.s32InitProgress++, 18);
                }

                // The delegate must be stored before it is registered, and it must stay referenced
                // while native code holds the pointer; a delegate kept only in a local could be
                // collected, and the next native callback would then call into freed memory.
                m_CB_FirmwareUpdateResult = new CB_FirmwareUpdateResult(CB_FirmwareUpdateResult); // prevent GC from collecting 
                CFirmwareUpdateDLL.SetCallbackFunction(m_CB_FirmwareUpdateResult);
            }

            //****************************************************************************************************************
            public void CB_FirmwareUpdateResult(string strIpAddress, FirmwareUpdateResult currentState, int s32Param)
            {

                // Called by native code with the camera's IP address, a result state and a numeric
                // parameter. Every exception is caught and logged so that none travels back out
                // through the native caller.
                try
                {
                    // Cameras are matched by IP address; an unknown address is logged as an error
                    // and nothing is written to any camera.
                    CCamera camera = G.CameraMgr.IpAddress2Camera(strIpAddress);
                    if (camera == null)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "No camera found with IP address of {0}", strIpAddress), true);
                        return;
                    }

                    sbyte s8CameraNumber = camera.s8CameraNumber;
                    // The state is recorded before the switch, so states without a case below are
                    // still stored on the camera even though they are not logged.
                    camera.FirmwareUpdate_CurrentState = currentState;

                    // Success states are logged with the error flag false, failure states with it
                    // true, and the two progress states only store s32Param without logging.
                    switch (currentState)
                    {
                        case FirmwareUpdateResult.RESULT_DATA_TRANSFER_OK:
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Camera {0} data xfer OK, IP: {1}, /H{2}", camera.s8CameraNumber, strIpAddress, camera.s8Index), false);
                            break;
                        case FirmwareUpdateResult.RESULT_ONCHIP_CHECKSUM_OK:
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Camera {0} onchip checksum OK, IP: {1}, /H{2}", camera.s8CameraNumber, strIpAddress, camera.s8Index), false);
                            break;
                        case FirmwareUpdateResult.RESULT_DATA_TRANSFER_IN_PROGRESS:
                            // For this state s32Param carries the running count of bytes
                            // transferred, copied straight to the camera.
                            camera.s32FirmwareBytesTransferred = s32Param;
                            break;
                        case FirmwareUpdateResult.RESULT_FLASH_SUCCESSFUL:
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Camera {0} Firmware update successful, IP: {1}, /H{2}", camera.s8CameraNumber, strIpAddress, camera.s8Index), false);
                            break;
                        // ERRORS
                        case FirmwareUpdateResult.RESULT_ONCHIP_CHECKSUM_ERROR:
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Camera {0} Firmware update failed, bad onchip checksum, IP: {1}, /H{2}", camera.s8CameraNumber, strIpAddress, camera.s8Index), true);
                            break;
                        case FirmwareUpdateResult.RESULT_DATA_TRANSFER_ERROR:
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Camera {0} Firmware update failed, data transfer error, IP: {1}, /H{2}", camera.s8CameraNumber, strIpAddress, camera.s8Index), true);
                            break;
                        case FirmwareUpdateResult.RESULT_FLASH_WRITE_ERROR:
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Camera {0} Firmware update failed, flash memory write error, IP: {1}, /H{2}", camera.s8CameraNumber, strIpAddress, camera.s8Index), true);
                            break;
                        case FirmwareUpdateResult.RESULT_FILE_ERROR:
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Camera {0} Firmware update failed, file error, IP: {1}, /H{2}", camera.s8CameraNumber, strIpAddress, camera.s8Index), true);
                            break;
                        case FirmwareUpdateResult.RESULT_IP_ERROR:
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Camera {0} Firmware update failed, IP error, IP: {1}, /H{2}", camera.s8CameraNumber, strIpAddress, camera.s8Index), true);
                            break;
                        case FirmwareUpdateResult.RESULT_FLASH_IN_PROGRESS:
                            // For this state s32Param carries the running count of bytes flashed.
                            camera.s32FirmwareBytesFlashed = s32Param;
                            break;
                        case FirmwareUpdateResult.RESULT_INSUFFICIENT_RAM:
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Camera {0} Firmware update failed, insufficient RAM in camera, IP: {1}, /H{2}", camera.s8CameraNumber, strIpAddress, camera.s8Index), true);
                            break;
                        case FirmwareUpdateResult.RESULT_ARM_FOR_UPDATE_ERROR:
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Camera {0} Firmware update failed, Arm For Update error, IP: {1}, /H{2}", camera.s8CameraNumber, strIpAddress, camera.s8Index), true);
                            break;
                        case FirmwareUpdateResult.RESULT_NULL_UPNPSVCS_REF:
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Camera {0} Firmware update failed, null m_UPnPSvcs reference, IP: {1}, /H{2}", camera.s8CameraNumber, strIpAddress, camera.s8Index), true);
                            break;
                    }

                }
                catch (Exception ex)
                {
                    string strEx = ex.Message; // in case we want to break on this, so we can see what is causing it.
                    // The IP address is logged because the camera lookup itself may be what
                    // failed.
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Exception in CB_FirmwareUpdateResult, IP={0}, {1}", strIpAddress, ex.Message), true);
                }
            }
        }
    }

    #endregion

    #region CFirmwareUpdateFileMgr

    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************

    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************
    //****************************************************************************************************************

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    public class FirmwareDeviceTypeUtil
    {

        /// <summary>
        /// Matches the whole string case-insensitively under the invariant culture, so
        /// "frm-clc-110E" gives SyriRenOutdoorCamera. Null, empty or unmatched strings give
        /// UnknownDevice. ParseFirmwareFileName feeds the part of a file name before the underscore
        /// through here.
        /// </summary>
        public static FirmwareDeviceType LookupFirmwareDeviceType(string deviceTypeString)
        {
            FirmwareDeviceType firmwareDeviceType = FirmwareDeviceType.UnknownDevice;
            if (deviceTypeString != null && deviceTypeString.Length > 0)
            {
                if (String.Compare(deviceTypeString, "FRM-CLC-110i", true, CultureInfo.InvariantCulture) == 0)
                {
                    firmwareDeviceType = FirmwareDeviceType.SyriRenStandardCamera;
                }
                else if (String.Compare(deviceTypeString, "FRM-CLC-110e", true, CultureInfo.InvariantCulture) == 0)
                {
                    firmwareDeviceType = FirmwareDeviceType.SyriRenOutdoorCamera;
                }
                else if (String.Compare(deviceTypeString, "FRM-CLC-110c", true, CultureInfo.InvariantCulture) == 0)
                {
                    firmwareDeviceType = FirmwareDeviceType.SyriRenSpyCamera;
                }
                else if (String.Compare(deviceTypeString, "FRM-CLC-110p", true, CultureInfo.InvariantCulture) == 0)
                {
                    firmwareDeviceType = FirmwareDeviceType.SyriRenStandardPoECamera;
                }
                else if (String.Compare(deviceTypeString, "FRM-CLC-510e", true, CultureInfo.InvariantCulture) == 0)
                {
                    firmwareDeviceType = FirmwareDeviceType.SyriRenDayNightCamera;
                }
                else if (String.Compare(deviceTypeString, "FRM-CLC-910e", true, CultureInfo.InvariantCulture) == 0)
                {
                    firmwareDeviceType = FirmwareDeviceType.SyriRenDayNightPoECamera;
                }
            }

            return (firmwareDeviceType);
        }
        //==============================================================================================================
        public static FirmwareDeviceType LookupFirmwareDeviceType(int productId)
        {
            //-------------
            // NOTE!!!! --ALSO UPDATE THE UTILITY CLASS CAMERAMANAGER 
            // These must implement the same changes as mentioned.
            // Be sure to update both switch statements whenever there is a change.
            //-------------
            FirmwareDeviceType ret = FirmwareDeviceType.UnknownDevice;
            // Maps a numeric product ID; any ID not listed, including 0, gives UnknownDevice.
            // SyriRenGoldenCamera is reachable only through this overload, because the string
            // overload has no entry for it.
            switch (productId)
            {
                case 1: // Standard Indoor Camera
                    ret = FirmwareDeviceType.SyriRenStandardCamera;
                    break;
                case 2: // Outdoor
                    ret = FirmwareDeviceType.SyriRenOutdoorCamera;
                    break;
                case 3: // Spy
                    ret = FirmwareDeviceType.SyriRenSpyCamera;
                    break;
                case 4: // Standard PoE Indoor
                    ret = FirmwareDeviceType.SyriRenStandardPoECamera;
                    break;
                case 5: // Day/Night Indoor
                    ret = FirmwareDeviceType.SyriRenDayNightCamera;
                    break;
                case 6: // Day/Night PoE
                    ret = FirmwareDeviceType.SyriRenDayNightPoECamera;
                    break;
                // 0xFFFF is matched as a distinct ID and gets its own device type.
                case 0xFFFF: // Golden Model, Hijacked version of Standard (Product ID = 1)
                    ret = FirmwareDeviceType.SyriRenGoldenCamera;
                    break;
            }
            return (ret);
        }

        //==============================================================================================================
        public static string DeviceTypeFriendlyName(string deviceTypeString)
        {
            // Resolves the model string first, so an unrecognized string ends as a null friendly
            // name.
            return (DeviceTypeFriendlyName(LookupFirmwareDeviceType(deviceTypeString)));
        }
        //==============================================================================================================
        public static string DeviceTypeFriendlyName(int productId)
        {
            // Resolves the product ID first, so an unlisted ID ends as a null friendly name.
            return (DeviceTypeFriendlyName(LookupFirmwareDeviceType(productId)));
        }
        //==============================================================================================================

        public static string DeviceTypeFriendlyName(FirmwareDeviceType deviceType)
        {
            string ret = null;
            // UnknownDevice and any value not listed leave ret null, so callers must handle a null
            // name.
            switch (deviceType)
            {
                case FirmwareDeviceType.SyriRenStandardCamera:
                    ret = Resources.CameraFriendlyName_Indoor;
                    break;
                case FirmwareDeviceType.SyriRenOutdoorCamera:
                    ret = Resources.CameraFriendlyName_Outdoor;
                    break;
                case FirmwareDeviceType.SyriRenSpyCamera:
                    ret = Resources.CameraFriendlyName_Spy;
                    break;
                case FirmwareDeviceType.SyriRenStandardPoECamera:
                    ret = Resources.CameraFriendlyName_IndoorPoE;
                    break;
                case FirmwareDeviceType.SyriRenDayNightCamera:
                    ret = Resources.CameraFriendlyName_DayNight;
                    break;
                case FirmwareDeviceType.SyriRenDayNightPoECamera:
                    ret = Resources.CameraFriendlyName_DayNightPoE;
                    break;
                case FirmwareDeviceType.SyriRenGoldenCamera:
                    ret = Resources.CameraFriendlyName_Golden;
                    break;
            }

            return (ret);

        }
        //==============================================================================================================
    }//end FirmwareDeviceTypeUtil

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    public class FirmwareUpdateFile
    {
        #region Public Member Variables

        /// <summary>
        /// Set by ParseFirmwareFileName from the model token of the file name.
        /// </summary>
        public FirmwareDeviceType deviceType;
        /// <summary>
        /// Starts at 0.0 rather than null, so version comparisons on a fresh instance do not meet a
        /// null Version.
        /// </summary>
        public Version firmwareVersion = new Version(0, 0);
        /// <summary>
        /// Holds the full path exactly as passed to ParseFirmwareFileName.
        /// </summary>
        public string firmwareFileName;

        #endregion

        //==============================================================================================================
        /// <summary>
        /// Compares two FirmwareUpdateFile records to see if they are identical.
        /// 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>Returns true if the two objects are equal, false or not the same type.</returns>
        //**************************************************************************************************************
        public override bool Equals(object obj)
        {
            // Two records are equal when device type, version and file name all match; Version's
            // == compares by value, and the file names are compared as ordinal strings.
            FirmwareUpdateFile f = obj as FirmwareUpdateFile;
            if (f != null)
            {
                return (deviceType == f.deviceType && firmwareVersion == f.firmwareVersion && firmwareFileName == f.firmwareFileName);
            }

            // Any other type falls back to the base object comparison.
            return base.Equals(obj);
        }
        //==============================================================================================================

        //==============================================================================================================
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        //==============================================================================================================

    }//end class FirmwareUpdateFile

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    public class CLatestFirmwareUpdateFiles
    {

        #region Member Variables

        /// <summary>
        /// Keyed by boxed FirmwareDeviceType and holding at most one FirmwareUpdateFile per type;
        /// ListDictionary searches linearly, which suits the handful of device types.
        /// </summary>
        protected ListDictionary m_list = new ListDictionary();

        #endregion

        //==============================================================================================================
        public FirmwareUpdateFile this[FirmwareDeviceType deviceType]
        {
            get
            {
                // A missing device type yields null from ListDictionary, and the cast passes null
                // through, so callers check for null before use.
                return (FirmwareUpdateFile)m_list[deviceType];
            }
        }

        //==============================================================================================================
        public bool AddIfNewer(FirmwareUpdateFile updateFile)
        {
            // UnknownDevice files are never stored. The first file for a type is always stored,
            // and a later one replaces it only when its version is strictly greater, so an equal
            // version keeps the file seen first. Returns true only when the collection changed; a
            // null argument throws.
            if (updateFile.deviceType != FirmwareDeviceType.UnknownDevice)
            {
                if (m_list.Contains(updateFile.deviceType))
                {
                    FirmwareUpdateFile prevUpdateFile = (FirmwareUpdateFile)m_list[updateFile.deviceType];
                    // Version compares each component numerically, so 1.10 is greater than 1.2 and
                    // replaces it, which a string comparison would not do.
                    if (updateFile.firmwareVersion > prevUpdateFile.firmwareVersion)
                    {//we found a later/new version
                        m_list[updateFile.deviceType] = updateFile;
                        return true;
                    }
                }
                else
                {//we found a new deviceType
                    m_list[updateFile.deviceType] = updateFile;
                    return true;
                }
            }//end KnownDevice
            return false;
        }

        //==============================================================================================================
        public bool Contains(FirmwareDeviceType deviceType)
        {
            // Tells whether any file has been stored for this device type.
            return m_list.Contains(deviceType);
        }

        //==============================================================================================================
        public void Clear()
        {
            // Empties the collection in place, so every holder of this instance sees it empty.
            m_list.Clear();
        }

        //==============================================================================================================
        public int Count
        {
            [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic")]
            get
            {
                // This is the number of device types that have a file, not the number of files
                // found on disk.
                return m_list.Count;
            }
        }

        //==============================================================================================================
        public FirmwareDeviceType[] FirmwareDeviceTypes
        {
            get
            {
                // Copies the keys into a new array, so callers can iterate or keep it without
                // touching the dictionary itself.
                FirmwareDeviceType[] deviceTypes = new FirmwareDeviceType[m_list.Keys.Count];
                m_list.Keys.CopyTo(deviceTypes, 0);
                return deviceTypes;
            }
        }

        //==============================================================================================================

    }//end class CLatestFirmwareUpdateFiles

    //- - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - - -

    public class CFirmwareUpdateCheck
    {
        #region Member Variables

        /// <summary>
        /// Cameras queued since the last prompt. The list is created on first add, may hold the
        /// same camera more than once, and is cleared and set to null after each timer firing; it
        /// is guarded by m_lockCamerasToUpdate.
        /// </summary>
        protected List<CCamera> m_camerasToUpdate;
        /// <summary>
        /// Created on the first queued camera, restarted by every later add so the prompt waits for
        /// a quiet period, and disposed inside its own Elapsed handler.
        /// </summary>
        protected System.Timers.Timer m_cameraUpdateTimer;
        /// <summary>
        /// Guards the camera list and the timer in the add, pause and elapsed paths.
        /// </summary>
        protected object m_lockCamerasToUpdate = new object();
        /// <summary>
        /// Counts nested pause requests, so each pause needs a matching unpause before the timer
        /// runs again.
        /// </summary>
        protected int m_pauseCount = 0;//if greater than 0, this is paused, and we shouldn't launch the form

        private static bool m_bUpdateFormActive = false; // Only one FirmwareUpdateForm instance allowed at a time, so control it by a static class member variable.
        private static bool m_bUpdateInProgress = false; // To help with a multithreading problem, when there are two callbacks for every camera
        private static bool m_bAlreadyUpdatedOnce = false; // Required by torture test.  Ignore multiple updates (because of multiple discovery/config messages coming from some cameras).
        /// <summary>
        /// Replaced by a fresh instance on every search, starting with the one run in the
        /// constructor.
        /// </summary>
        protected CLatestFirmwareUpdateFiles m_latestFirmwareUpdateFiles = new CLatestFirmwareUpdateFiles();
        #endregion
        //==============================================================================================================
        public CFirmwareUpdateCheck()
            : base()
        {
            // The scan runs at construction so the newest-file table is ready before any camera is
            // checked.
            SearchForLatestFirmwareFiles();
        }
        //==============================================================================================================
        public CLatestFirmwareUpdateFiles LatestFirmwareUpdateFiles
        {
            get
            {
                return (m_latestFirmwareUpdateFiles);
            }
        }
        //==============================================================================================================
        public int SearchForLatestFirmwareFiles()
        {
            //Call this to search for and update to the latest firmware upgrade bin files
            if (m_latestFirmwareUpdateFiles != null)
            {
                // The old instance is emptied before being replaced, so a caller still holding it
                // from LatestFirmwareUpdateFiles finds it empty rather than stale.
                m_latestFirmwareUpdateFiles.Clear();
            }

            // Only the application's own folder is scanned, not its subfolders.
            m_latestFirmwareUpdateFiles = FindFirmwareUpdateFiles(Application.StartupPath); // Where our application is sitting in the file system.

            if (m_latestFirmwareUpdateFiles != null)
            {
                // FindFirmwareUpdateFiles always builds a new instance, so this branch returns the
                // number of device types that have a file.
                return (m_latestFirmwareUpdateFiles.Count);
            }
            else
            {
                return 0;
            }
        }

        //==============================================================================================================
        public void PauseFirmwareUpdateCheck(bool pause)
        {
            // The previous value is read before the interlocked change, and the pair is compared
            // to detect the 0 and 1 boundary.
            int prevState = m_pauseCount;
            int currState;
            if (pause)
            {
                currState = System.Threading.Interlocked.Increment(ref m_pauseCount);
            }
            else
            {
                currState = System.Threading.Interlocked.Decrement(ref m_pauseCount);
            }

            // Example: pause from 0 gives 0 then 1 and stops the timer; a nested pause 1 to 2 and
            // its unpause 2 to 1 change nothing; the final unpause 1 to 0 restarts it. An unpause
            // without a pause drives the count to -1, which the <= 0 checks treat as not paused.
            if ((prevState == 0 && currState == 1) || (prevState == 1 && currState == 0))
            { //only affect timer when it was active (0) and being paused (1) or already paused (1) and being unpaused (0)
                lock (m_lockCamerasToUpdate)
                {
                    // The timer is only touched when cameras are waiting; with nothing queued, the
                    // next add starts or holds the timer according to the pause count.
                    if (m_camerasToUpdate != null && m_camerasToUpdate.Count > 0 && m_cameraUpdateTimer != null)
                    {
                        if (currState == 1)
                        {//we have this, and just received a stop signal, so stop and let it start when it's unpaused
                            // Stopping keeps the queue intact, so the prompt is only delayed until
                            // the matching unpause.
                            m_cameraUpdateTimer.Stop();
                        }
                        else
                        {//now we're at 0, so it's not paused
                            // Start begins a full new interval rather than resuming the time left.
                            m_cameraUpdateTimer.Start();
                        }
                    }//m cameraupdatetimer
                }//lock
            }
        }

        //==============================================================================================================
        public void AddCameraForFirmwareUpdate(CCamera camera)
        {
            // Waits at most 100 ms for the lock; if it is held longer, for example by another
            // thread while the elapsed handler has a dialog open, the call returns without queuing
            // the camera and nothing is logged.
            if (System.Threading.Monitor.TryEnter(m_lockCamerasToUpdate, 100))
            {
                try
                {
                    if (m_camerasToUpdate == null)
                    {
                        m_camerasToUpdate = new List<CCamera>();
                    }
                    // Cameras are not checked for duplicates, so repeated discovery of one camera
                    // adds it again.
                    m_camerasToUpdate.Add(camera);

                    if (m_cameraUpdateTimer == null)
                    {
                        // The setting is in seconds and Timer takes milliseconds, so a setting of
                        // 30 gives 30000 ms.
                        m_cameraUpdateTimer = new System.Timers.Timer(C.s32FirmwareUpdateCheckPromptTimer_Timeout_Sec * 1000);
                        // SynchronizingObject makes Elapsed run on the main form's UI thread,
                        // which the handler needs because it shows modal dialogs.
                        m_cameraUpdateTimer.SynchronizingObject = G.MainForm;
                        m_cameraUpdateTimer.Elapsed += new ElapsedEventHandler(m_cameraUpdateTimer_Elapsed);
                        // A timer created while paused stays stopped; the unpause that brings the
                        // count from 1 to 0 starts it, since the queue is now non-empty.
                        if (m_pauseCount <= 0)
                        {
                            m_cameraUpdateTimer.Start();
                        }
                    }
                    else
                    {
                        // Stop then Start restarts the full interval, so the prompt fires one
                        // interval after the most recent add, not the first.
                        m_cameraUpdateTimer.Stop();
                        if (m_pauseCount <= 0)
                        {
                            m_cameraUpdateTimer.Start();
                        }
                    }//end else camerUpdateTimer
                }
                catch (Exception ex)
                {
                    // The exception is logged with the method name, and the finally block still
                    // releases the lock.
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex), true);
                }
                finally
                {
                    System.Threading.Monitor.Exit(m_lockCamerasToUpdate);
                }
            }

        }//end AddCameraForFirmwareUpdate
        //==============================================================================================================
        private void m_cameraUpdateTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // If the timer has already been torn down, the queue is dropped and no prompt is
            // shown.
            if (m_cameraUpdateTimer == null)
            {
                if (m_camerasToUpdate != null)
                {
                    m_camerasToUpdate.Clear();
                    m_camerasToUpdate = null;
                }
                return;
            }


            // This check runs before the lock is taken. When the main form cannot show another
            // dialog, the interval restarts (unless paused) and the queue is kept for the next
            // try.
            if (!G.MainForm.bIsOkToShowSpecialDialog)
            {//Something popped up.  Let the timeout go off again and try again next time.
                m_cameraUpdateTimer.Stop();
                if (m_pauseCount <= 0)
                {
                    m_cameraUpdateTimer.Start();
                }
                return;
            }

            // The lock is held through both modal dialogs below, so adds from other threads wait
            // at most 100 ms and then give up.
            lock (m_lockCamerasToUpdate)
            {
                try
                {

                    // The timer is stopped, unsubscribed and disposed before any dialog appears,
                    // so it cannot fire again while one is open; a later add creates a fresh
                    // timer.
                    if (m_cameraUpdateTimer != null)
                    {
                        m_cameraUpdateTimer.Stop();
                        m_cameraUpdateTimer.Elapsed -= new System.Timers.ElapsedEventHandler(m_cameraUpdateTimer_Elapsed);
                        m_cameraUpdateTimer.Dispose();
                        m_cameraUpdateTimer = null;
                    }

                    // While the app is closing, an update form is open or an update is running,
                    // the queue is discarded without prompting.
                    if (G.bAppTerminating || m_bUpdateFormActive || m_bUpdateInProgress)
                    {
                        if (m_camerasToUpdate != null)
                        {
                            m_camerasToUpdate.Clear();
                            m_camerasToUpdate = null;
                        }
                        return;
                    }//end if application is closing or already doing update


                    if (G.MainForm != null && m_bUpdateFormActive == false)
                    {
                        // Outside the torture test, a set bAlreadyUpdatedOnce flag is cleared and
                        // the queued list is thrown away and rebuilt by scanning every camera
                        // number. In the torture test, or when the flag is clear, the queued list
                        // is used as it stands.
                        if (G.bFirmwareUpdateTortureTest == false && m_bAlreadyUpdatedOnce == true)
                        {
                            m_bAlreadyUpdatedOnce = false;
                            if (m_camerasToUpdate != null)
                            {
                                m_camerasToUpdate.Clear();
                                m_camerasToUpdate = null;
                            }
                            // Camera numbers run from 1 up to and including C.s8MaxSyriRenCams.
                            for (sbyte i = 1; i <= C.s8MaxSyriRenCams; i++)
                            {
                                CCamera camera = G.CameraMgr.CameraNumber2Camera(i);
                                if (camera != null)
                                {
                                    // Only cameras that are detected, whether ready or disabled,
                                    // are compared against the available firmware.
                                    if ((camera.UPnPState == CCamera._UPnPState.DetectedAndReady) || (camera.UPnPState == CCamera._UPnPState.DetectedButDisabled))
                                    {
                                        Version version = camera.GetFwVersion();
                                        // The newest-file table is read through the global
                                        // G.FirmwareUpdateCheck instance, and a device type with
                                        // no file gives null here.
                                        FirmwareUpdateFile updateFile = G.FirmwareUpdateCheck.LatestFirmwareUpdateFiles[camera.DeviceType];
                                        // Version comparison is by component, and a missing
                                        // component counts as lower than 0. So a camera on 1.2.3
                                        // with file 1.3 is queued, but a camera on 2.1.0 with file
                                        // 2.1 is not, because 2.1 is less than 2.1.0.
                                        if (updateFile != null && version < updateFile.firmwareVersion)
                                        {
                                            string strDebugMsg = string.Format(CultureInfo.InvariantCulture, "Double firmware update check, Cam {0}, has firmware version {1}.  Firmware version {2} is available.",
                                                                                camera.s8CameraNumber, version, updateFile.firmwareVersion);
                                            G.MsgToEventLog(strDebugMsg, false);

                                            // The list is created only when a camera qualifies, so
                                            // a null list below means none did.
                                            if (m_camerasToUpdate == null)
                                            {
                                                m_camerasToUpdate = new List<CCamera>();
                                            }
                                            m_camerasToUpdate.Add(camera);
                                        }
                                    }
                                }
                            }
                        }//end if TortureTest
                        // The prompt appears only if at least one camera was queued or found. The
                        // list itself is not handed to the form, which is built without arguments.
                        if (m_camerasToUpdate != null)
                        {
                            string msg = Resources.FirmwareUpdateNotify_Msg;
                            // Only OK opens the update form; Cancel ends here and the queue is
                            // discarded below.
                            DialogResult result = G.MainForm.ShowModalMessageBox(msg, Resources.FirmwareUpdateNotify_Title, MessageBoxButtons.OKCancel, MessageBoxIcon.Information);
                            if (result == DialogResult.OK)
                            {
                                // The using block disposes the form once the modal ShowDialog
                                // returns.
                                using (FirmwareUpdateForm_All fwUpdateForm = new FirmwareUpdateForm_All())
                                {
                                    fwUpdateForm.ShowDialog(G.MainForm);
                                }
                            }
                        }
                    }//end if MainForm available and no update form active

                    // The queue is cleared whatever the user chose, so the next add starts a fresh
                    // batch.
                    if (m_camerasToUpdate != null)
                    {
                        m_camerasToUpdate.Clear();
                        m_camerasToUpdate = null;
                    }
                }
                catch (Exception ex)
                {
                    // Logged with the method name; the lock is released when the lock block exits.
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Exception in {0}: {1}", MethodBase.GetCurrentMethod().Name, ex), true);
                }
            } // LOCK (LockCamerasToUpdate)

        }//end m_cameraUpdateTimer_Elapsed
        //==============================================================================================================

        //==============================================================================================================
        public static CLatestFirmwareUpdateFiles FindFirmwareUpdateFiles(string directory)
        {
            // Scans the top level of the folder for "*_v*.bin", parses each match and keeps the
            // newest version per device type. A three-letter extension in a search pattern can
            // also match longer extensions that start with it, so ParseFirmwareFileName checks the
            // extension again.
            CLatestFirmwareUpdateFiles latestFirmwareFiles = new CLatestFirmwareUpdateFiles();

            DirectoryInfo directoryInfo = new DirectoryInfo(directory);
            // The DirectoryInfo constructor never returns null; a missing folder makes GetFiles
            // throw DirectoryNotFoundException, which is not caught here.
            if (directoryInfo != null)
            {
                FileInfo[] firmwareUpdateFiles = directoryInfo.GetFiles("*_v*.bin");
                if (firmwareUpdateFiles != null)
                {
                    foreach (FileInfo firmwareFile in firmwareUpdateFiles)
                    {
                        // Exists reflects the file's state when it was listed.
                        if (firmwareFile.Exists)
                        {
                            // Files whose names do not parse come back null and are skipped, as
                            // are files of unknown device type.
                            FirmwareUpdateFile updateFile = ParseFirmwareFileName(firmwareFile.FullName);
                            if (updateFile != null && updateFile.deviceType != FirmwareDeviceType.UnknownDevice)
                            {
                                latestFirmwareFiles.AddIfNewer(updateFile);
                            }
                        }
                    }
                }
            }

            return latestFirmwareFiles;
        }
        //==============================================================================================================
        public static List<FirmwareUpdateFile> GetAvailableUpdateFiles(string directory, FirmwareDeviceType deviceType)
        {
            // Unlike FindFirmwareUpdateFiles, this keeps every version of the given device type in
            // the order GetFiles returns them. Asking for UnknownDevice always gives an empty
            // list, since ParseFirmwareFileName never yields that type.
            List<FirmwareUpdateFile> availableUpdateFiles = new List<FirmwareUpdateFile>();

            DirectoryInfo directoryInfo = new DirectoryInfo(directory);
            if (directoryInfo != null)
            {
                FileInfo[] firmwareUpdateFiles = directoryInfo.GetFiles("*_v*.bin");
                if (firmwareUpdateFiles != null)
                {
                    foreach (FileInfo firmwareFile in firmwareUpdateFiles)
                    {
                        if (firmwareFile.Exists)
                        {
                            FirmwareUpdateFile updateFile = ParseFirmwareFileName(firmwareFile.FullName);
                            if (updateFile != null && updateFile.deviceType == deviceType)
                            {
                                availableUpdateFiles.Add(updateFile);
                            }
                        }
                    }
                }
            }

            return availableUpdateFiles;
        }
        //==============================================================================================================
        public static FirmwareUpdateFile ParseFirmwareFileName(string fullFileName)
        {
            // Rejects null, empty and non-.bin paths; the extension is compared ordinally and
            // ignoring case, so ".BIN" passes.
            if (fullFileName == null || fullFileName.Length < 1 || String.Compare(Path.GetExtension(fullFileName), ".bin", StringComparison.OrdinalIgnoreCase) != 0)
            {
                return null;
            }

            FirmwareUpdateFile firmwareFile = null;
            string strippedFileName = Path.GetFileNameWithoutExtension(fullFileName);
            // Example: "FRM-CLC-110e_v1.2.3.bin" splits into "FRM-CLC-110e" and "v1.2.3", giving
            // SyriRenOutdoorCamera version 1.2.3. A name with a second underscore gives three
            // tokens and is rejected.
            string[] tokens = strippedFileName.Split(new char[] { '_' });
            if (tokens != null && tokens.Length == 2)
            {
                string strDeviceToken = tokens[0];
                FirmwareDeviceType deviceType = FirmwareDeviceTypeUtil.LookupFirmwareDeviceType(strDeviceToken);
                if (deviceType != FirmwareDeviceType.UnknownDevice)
                {
                    string strVersionToken = tokens[1];
                    // The version token must start with v or V, which is removed before parsing.
                    if (strVersionToken != null && strVersionToken.Length > 0 && (strVersionToken[0] == 'v' || strVersionToken[0] == 'V'))
                    {
                        //looks good
                        strVersionToken = strVersionToken.Remove(0, 1);
                        // Version needs two to four numeric parts, so "v5" or "v1.2.3.4.5" throws;
                        // the empty catch turns any such failure into a null result.
                        try
                        {
                            Version firmwareVersion = new Version(strVersionToken);
                            firmwareFile = new FirmwareUpdateFile();
                            firmwareFile.deviceType = deviceType;
                            firmwareFile.firmwareVersion = firmwareVersion;
                            firmwareFile.firmwareFileName = fullFileName;
                        }
                        catch (Exception) { }
                    }//end got version token
                }
            }//end tokens good
            return firmwareFile;
        }
        //==============================================================================================================

        #region Public Properties

        //-- bUpdateFormActive
        public static bool bUpdateFormActive
        {
            // Static, so it is shared by every CFirmwareUpdateCheck instance; the timer handler
            // reads it and discards the queue while it is true.
            get
            {
                return m_bUpdateFormActive;
            }
            set
            {
                m_bUpdateFormActive = value;
            }
        }
        //-- bUpdateInProgress
        public static bool bUpdateInProgress
        {
            // Static and shared; while true the timer handler discards queued cameras without
            // prompting.
            get
            {
                return m_bUpdateInProgress;
            }
            set
            {
                m_bUpdateInProgress = value;
            }
        }
        //-- m_bAlreadyUpdatedOnce
        public static bool bAlreadyUpdatedOnce
        {
            // Static and shared; when true outside the torture test, the next timer firing clears
            // it and rebuilds the queue from all detected cameras.
            get
            {
                return m_bAlreadyUpdatedOnce;
            }
            set
            {
                m_bAlreadyUpdatedOnce = value;
            }
        }

        #endregion

    }//end class CFirmwareUpdateCheck

    #endregion
}

/*
 * Coordinates firmware updates for a set of cameras. It builds per-device-type lists of firmware
 * files found on disk, queues camera/file pairs, starts each camera's asynchronous update, and
 * then polls every queued camera's reported state on a half-second timer. BeginUpdates pauses
 * motion detection, recordings and live feeds and raises the global update flag before starting
 * the transfers, and only then starts the timer. Each tick turns camera states into one status
 * batch, raises a per-camera completion event when a camera leaves the in-progress set, and
 * records any failure. When no camera remains in progress, the timer stops, the all-complete event
 * fires, and the cameras are booted out so UPnP can be restarted and rescanned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Timers;
using System.Windows.Forms;

using SyriRen.Logging;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.Utilities;

using Timer = System.Timers.Timer;

namespace SyriRen.Evrotec
{
    /// <summary>
    /// Holds the update queue, the per-camera progress flags and the timer state for one update
    /// session; BeginUpdates and the timer callback both read and write them, and the callback runs
    /// on timer threads rather than the caller's thread.
    /// </summary>
    class FirmwareUpdateManager
    {
        /// <summary>
        /// Carries the queued camera/file pair of a camera whose update just moved from in progress
        /// to finished, whether it succeeded or failed.
        /// </summary>
        public class OneCameraUpdateCompleteEventArgs : EventArgs
        {
            private CameraUpdateInfo m_cui;

            public OneCameraUpdateCompleteEventArgs(CameraUpdateInfo cui)
            {
                m_cui = cui;
            }

            public CameraUpdateInfo CamUpdateInfo { get { return m_cui; } }
        }
        /// <summary>
        /// Carries the session result, which stays true only if no tick saw a failure state or an
        /// unexpected state for any queued camera.
        /// </summary>
        public class AllCameraUpdatesCompleteEventArgs : EventArgs
        {
            private bool m_bAllSuccess;
            public AllCameraUpdatesCompleteEventArgs(bool bAllSuccess)
            {
                m_bAllSuccess = bAllSuccess;
            }
            public bool bAllSuccess
            {
                get { return m_bAllSuccess; }
            }
        }
        /// <summary>
        /// Collects one status line per queued camera for a single timer tick; a camera in
        /// RESULT_NONE adds no line, so the list can be shorter than the queue or empty.
        /// </summary>
        public class StatusEventArgs : EventArgs
        {
            private List<OneCameraStatus> m_Status;

            public StatusEventArgs()
            {
                m_Status = new List<OneCameraStatus>();
            }
            public void AddCameraStatus(CCamera camera, string msg)
            {
                m_Status.Add(new OneCameraStatus(camera, msg));
            }
            public List<OneCameraStatus> GetStatus()
            {
                return m_Status;
            }

            public class OneCameraStatus
            {
                protected CCamera m_camera;
                protected string m_statusMsg;

                public OneCameraStatus(CCamera camera, string msg)
                {
                    m_camera = camera;
                    // The message is treated as a composite format string with no arguments, so
                    // doubled braces collapse to one; the already formatted percentage strings
                    // from the timer pass through this a second time.
                    m_statusMsg = string.Format(CultureInfo.CurrentCulture, msg);
                }

                public CCamera camera { get { return m_camera; } }
                public string statusMsg { get { return m_statusMsg; } }
            }
        }
        /// <summary>
        /// Pairs a camera with its chosen firmware file and records the file size once, at queue
        /// time, as the denominator for progress percentages.
        /// </summary>
        public class CameraUpdateInfo
        {
            private CCamera m_camera;
            private FirmwareUpdateFile m_file;
            private long m_fileLength;

            public CameraUpdateInfo(CCamera camera, FirmwareUpdateFile file)
            {
                m_camera = camera;
                m_file = file;
                // If the file is missing when the entry is created, FileLength stays 0 and is not
                // refreshed later.
                if (File.Exists(file.firmwareFileName))
                {
                    m_fileLength = new FileInfo(file.firmwareFileName).Length;
                }
            }

            public CCamera camera { get { return m_camera; } }
            public FirmwareUpdateFile file { get { return m_file; } }
            public long FileLength { get { return m_fileLength; } }
        }

        /// <summary>
        /// One list per camera device type, each replaced wholesale by PopulateAvailableFileLists;
        /// all of them are null until that method has run.
        /// </summary>
        private BindingList<FirmwareUpdateFile> m_AvailFiles_StandardCam;
        private BindingList<FirmwareUpdateFile> m_AvailFiles_OutdoorCam;
        private BindingList<FirmwareUpdateFile> m_AvailFiles_SpyCam;
        private BindingList<FirmwareUpdateFile> m_AvailFiles_StandardPoECam;
        private BindingList<FirmwareUpdateFile> m_AvailFiles_DayNiteCam;
        private BindingList<FirmwareUpdateFile> m_AvailFiles_DayNitePoECam;
        private List<CameraUpdateInfo> m_CamUpdatesToDo; // a list of cameras that are going to be updated, along with the name of the file with the firmware
        private Timer m_GuiRefreshTimer;
        /// <summary>
        /// Indexed directly by camera number, so the arrays are sized one larger than the camera
        /// count and index 0 is never read by the loops here.
        /// </summary>
        private bool[] m_bCamUpdateInProgress;
        private long[] m_s64TimeAt99Percent;
        /// <summary>
        /// Set true at the start of each session and only ever cleared by the timer callback when
        /// it sees a failure or an unexpected state.
        /// </summary>
        private bool m_bAllUpdatesSuccessful;

        /// <summary>
        /// All three events are raised through EventHelper.FireEventAsync from the timer callback,
        /// not from the thread that called BeginUpdates.
        /// </summary>
        public event ProgressStatusEvent OnProgressStatusUpdate;
        public event OneCameraUpdateComplete OnOneCameraUpdateComplete;
        public event AllCameraUpdatesComplete OnAllCameraUpdatesComplete;

        public delegate void ProgressStatusEvent(object sender, StatusEventArgs e);
        public delegate void OneCameraUpdateComplete(object sender, OneCameraUpdateCompleteEventArgs e);
        public delegate void AllCameraUpdatesComplete(object sender, AllCameraUpdatesCompleteEventArgs e);


        public FirmwareUpdateManager()
        {
            m_CamUpdatesToDo = new List<CameraUpdateInfo>();
            // Sized so camera numbers 1 through C.s8MaxSyriRenCams can be used as indexes without
            // subtracting one.
            m_bCamUpdateInProgress = new bool[C.s8MaxSyriRenCams + 1];
            m_s64TimeAt99Percent = new long[C.s8MaxSyriRenCams + 1];

            m_GuiRefreshTimer = new Timer();
            m_GuiRefreshTimer.Interval = 500;			// .5 seconds
            // AutoReset keeps ticks coming every 500 ms until the completion branch in the
            // callback disables the timer.
            m_GuiRefreshTimer.AutoReset = true;
            m_GuiRefreshTimer.Enabled = false;			// enable when firmware updates actually begin.
        }

        #region  Methods to initialize all available files

        /// <summary>
        /// Must run before GetAvailFilesList is used, because until then each per-type field is
        /// null and the type-based overload returns null for every known type.
        /// </summary>
        public void PopulateAvailableFileLists()
        {
            PopulateAvailableFileList(ref m_AvailFiles_StandardCam, FirmwareDeviceType.SyriRenStandardCamera);
            PopulateAvailableFileList(ref m_AvailFiles_OutdoorCam, FirmwareDeviceType.SyriRenOutdoorCamera);
            PopulateAvailableFileList(ref m_AvailFiles_SpyCam, FirmwareDeviceType.SyriRenSpyCamera);
            PopulateAvailableFileList(ref m_AvailFiles_StandardPoECam, FirmwareDeviceType.SyriRenStandardPoECamera);
            PopulateAvailableFileList(ref m_AvailFiles_DayNiteCam, FirmwareDeviceType.SyriRenDayNightCamera);
            PopulateAvailableFileList(ref m_AvailFiles_DayNitePoECam, FirmwareDeviceType.SyriRenDayNightPoECamera);
        }

        /// <summary>
        /// Passed by ref so the field itself is replaced by a fresh list, which discards whatever
        /// an earlier call had found.
        /// </summary>
        private void PopulateAvailableFileList(ref BindingList<FirmwareUpdateFile> list,
                                                        FirmwareDeviceType deviceType)
        {
            list = new BindingList<FirmwareUpdateFile>();
            if (list != null)
            {
                // Searches under the application's startup folder for files matching the given
                // device type.
                List<FirmwareUpdateFile> foundFiles = CFirmwareUpdateCheck.GetAvailableUpdateFiles(Application.StartupPath, deviceType);
                if (foundFiles != null)
                {
                    foreach (FirmwareUpdateFile item in foundFiles)
                    {
                        if (item != null)
                        {
                            // Entries that are null or whose firmware file no longer exists on
                            // disk are dropped, so every listed file was present at scan time.
                            if (File.Exists(item.firmwareFileName))
                            {
                                list.Add(item);
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Only queues the pair; nothing is sent to the camera until BeginUpdates runs, and the
        /// same camera can be queued more than once.
        /// </summary>
        public void AddUpdate(CCamera CameraToAdd, FirmwareUpdateFile NewFwFile)
        {
            var cui = new CameraUpdateInfo(CameraToAdd, NewFwFile);
            m_CamUpdatesToDo.Add(cui);
        }

        /// <summary>
        /// Empties the queue that both BeginUpdates and the timer callback iterate.
        /// </summary>
        public void ClearUpdates()
        {
            m_CamUpdatesToDo.Clear();
        }

        /// <summary>
        /// Reports the size of the update queue, giving 0 when the list is null.
        /// </summary>
        public int NumUpdatesToDo
        {
            get
            {
                if (m_CamUpdatesToDo != null)
                {
                    return m_CamUpdatesToDo.Count;
                }
                return 0;
            }
        }

        /// <summary>
        /// Starts every queued update whose file matches the camera's device type, then starts the
        /// polling timer that drives all status and completion events.
        /// </summary>
        public void BeginUpdates()
        {
           SyriRenCultureManager.SetThreadCulture();
            // With an empty queue the method returns before any global flag is changed or the
            // timer is started, so no completion event will ever fire.
            if (m_CamUpdatesToDo.Count < 1)
            {
                return;
            }
            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Beginning firmware updates..."), false);
            // Reset here so a failure seen in an earlier session does not carry into this one's
            // result.
            m_bAllUpdatesSuccessful = true;
            // Make sure any per-camera async threads understand we're in F/W update mode.
            CFirmwareUpdateCheck.bUpdateInProgress = true;

            // Disable motion detection and inhibit future recordings until firmware updates complete, no per-camera
            // settings will be overridden, this just prevents recordings during this session.
            G.CameraMgr.bMotionDetection_TempDisableAll = true;
            G.CameraMgr.bInhibitNewRecordings = true;

            // Now whether we're updating or not, make sure all cameras are not recording and their live feed is 
            // disabled to free up resources.   Skip any that are not in proper state.
            if (!G.CameraMgr.RecordStop_AllCameras(false))
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Unable to stop all recording before updating camera firmware."), true);
            }
            G.CameraMgr.LiveEnable_TemporaryDisableAllCameras(true);

            // Reset all camera update status values.
            for (sbyte iTemp = 1; iTemp <= C.s8MaxSyriRenCams; ++iTemp)
            {
                CCamera camera = G.CameraMgr.CameraNumber2Camera(iTemp);
                if (camera != null)
                {
                    // Clearing every camera's state before any update starts keeps the timer from
                    // reading a finished or failed result left over from an earlier session.
                    camera.FirmwareUpdate_CurrentState = FirmwareUpdateResult.RESULT_NONE;
                }
            }

            // For each camera updating, kick off the update, and then see what the result is.
            foreach (var obj in m_CamUpdatesToDo)
            {
                if (obj is CameraUpdateInfo)
                {
                    var cui = obj as CameraUpdateInfo;
                    CCamera camToUpgrade = cui.camera;
                    // A file built for another device type is never sent; the camera is logged and
                    // never marked in progress, so the timer does not wait for it.
                    if (cui.file.deviceType == camToUpgrade.DeviceType)
                    {
                        string fullFilename = cui.file.firmwareFileName;
                        // beginning with v2.2.328, firmware updates are async so GUI can display reasonable feedback
                        if (File.Exists(fullFilename) && camToUpgrade != null)
                        {
                            // Only starts the update; the transfer and flash progress later appear
                            // through the camera's FirmwareUpdate_CurrentState and byte counters,
                            // which the timer reads.
                            camToUpgrade.ExecuteFirmwareUpdate(fullFilename);
                            // Code has been structured to make it possible for firmware updates to run in parallel,
                            // and to allow this method's caller to block or not.
                            // Running camera updates in parallel doesn't fit well to current GUI. 
                            m_bCamUpdateInProgress[camToUpgrade.s8CameraNumber] = true;
                        }
                    }
                    else
                    {
                        // Logs camera number, both device types and the camera's s8Index so the
                        // mismatch can be traced.
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Cam {0}, firmware upload skipped, camera type {1}, file type {2}, /H{3}",
                            camToUpgrade.s8CameraNumber,
                            camToUpgrade.DeviceType,
                            cui.file.deviceType,
                            camToUpgrade.s8Index), true);
                    }
                }
            }

            // We've kicked off the firmware updates, now just display some generic feedback via GUI while they run.
            m_GuiRefreshTimer.Elapsed += new ElapsedEventHandler(m_GuiRefreshTimer_Elapsed);
            // The timer starts only after every update has been kicked off; if all entries were
            // skipped, the first tick finds nothing in progress and goes straight to the
            // completion branch.
            m_GuiRefreshTimer.Enabled = true;
        }

        /// <summary>
        /// Runs every 500 ms and maps each queued camera's current state to a status line, a change
        /// in its progress flag, and possibly a failure mark.
        /// </summary>
        void m_GuiRefreshTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            SyriRenCultureManager.SetThreadCulture();
            // Display status to user...
            StatusEventArgs args = new StatusEventArgs();
            // Iterates the queue, not all cameras, so only cameras that were queued produce status
            // lines or completion events.
            foreach (var cui in m_CamUpdatesToDo)
            {
                CCamera camera = cui.camera;
                if (camera != null)
                {
                    sbyte cameraNum = camera.s8CameraNumber;
                    // Captured before the switch so that a change from in progress to finished
                    // during this tick can be detected afterwards.
                    bool bWasUpdateInProgress = m_bCamUpdateInProgress[cameraNum];
                    switch (camera.FirmwareUpdate_CurrentState)
                    {
                        // update statuses
                        case FirmwareUpdateResult.RESULT_DATA_TRANSFER_OK:
                            args.AddCameraStatus(camera, Resources.FirmwareUpdateManager_Status_TransferComplete);
                            break;
                        case FirmwareUpdateResult.RESULT_ONCHIP_CHECKSUM_OK:
                            args.AddCameraStatus(camera, Resources.FirmwareUpdateManager_Status_ChecksumOK);
                            break;
                        case FirmwareUpdateResult.RESULT_FLASH_SUCCESSFUL:
                        // A write timeout is treated as finished and does not clear the session's
                        // success flag.
                        case FirmwareUpdateResult.RESULT_FLASH_WRITE_TIMEOUT:   // might be successful, just a timeout
                            m_bCamUpdateInProgress[cameraNum] = false;
                            args.AddCameraStatus(camera, Resources.FirmwareUpdateManager_Status_UpdateComplete);
                            break;

                        // failure statuses
                        case FirmwareUpdateResult.RESULT_FILE_ERROR:
                            // Every failure state clears this camera's progress flag and the
                            // session's success flag; the same pattern repeats for each failure
                            // case below.
                            m_bCamUpdateInProgress[cameraNum] = false;
                            args.AddCameraStatus(camera, Resources.FirmwareUpdateManager_Status_BadFirmwareFile);
                            m_bAllUpdatesSuccessful = false;
                            break;
                        case FirmwareUpdateResult.RESULT_DATA_TRANSFER_ERROR:
                            m_bCamUpdateInProgress[cameraNum] = false;
                            args.AddCameraStatus(camera, Resources.FirmwareUpdateManager_Status_DataXferError);
                            m_bAllUpdatesSuccessful = false;
                            break;
                        case FirmwareUpdateResult.RESULT_FLASH_WRITE_ERROR:
                            m_bCamUpdateInProgress[cameraNum] = false;
                            args.AddCameraStatus(camera, Resources.FirmwareUpdateManager_Status_FlashWriteError);
                            m_bAllUpdatesSuccessful = false;
                            break;
                        case FirmwareUpdateResult.RESULT_IP_ERROR:
                            m_bCamUpdateInProgress[cameraNum] = false;
                            args.AddCameraStatus(camera, Resources.FirmwareUpdateManager_Status_IPAddressError);
                            m_bAllUpdatesSuccessful = false;
                            break;
                        case FirmwareUpdateResult.RESULT_ONCHIP_CHECKSUM_ERROR:
                            m_bCamUpdateInProgress[cameraNum] = false;
                            args.AddCameraStatus(camera, Resources.FirmwareUpdateManager_Status_ChecksumError);
                            m_bAllUpdatesSuccessful = false;
                            break;
                        case FirmwareUpdateResult.RESULT_INSUFFICIENT_RAM:
                            m_bCamUpdateInProgress[cameraNum] = false;
                            args.AddCameraStatus(camera, Resources.FirmwareUpdateManager_Status_OutOfCameraRAM);
                            m_bAllUpdatesSuccessful = false;
                            break;
                        case FirmwareUpdateResult.RESULT_ARM_FOR_UPDATE_ERROR:
                            m_bCamUpdateInProgress[cameraNum] = false;
                            args.AddCameraStatus(camera, Resources.FirmwareUpdateManager_Status_UpdateEnableError);
                            m_bAllUpdatesSuccessful = false;
                            break;
                        case FirmwareUpdateResult.RESULT_NULL_UPNPSVCS_REF:
                            m_bCamUpdateInProgress[cameraNum] = false;
                            args.AddCameraStatus(camera, Resources.FirmwareUpdateManager_Status_UPnPError);
                            m_bAllUpdatesSuccessful = false;
                            break;

                        // in-progress statuses
                        case FirmwareUpdateResult.RESULT_DATA_TRANSFER_IN_PROGRESS:
                            // Setting the flag here also counts a camera whose update was not
                            // marked in BeginUpdates, once it reports progress.
                            m_bCamUpdateInProgress[cameraNum] = true;
                            // Multiplying by 100 before dividing keeps integer precision: 262144
                            // of 1048576 bytes gives 26214400 / 1048576 = 25 percent, while
                            // dividing first would give 0 until the transfer finished.
                            int iPctTransferred = (int)((100 * camera.s32FirmwareBytesTransferred) / cui.FileLength);
                            args.AddCameraStatus(camera, string.Format(CultureInfo.CurrentCulture,
                                                            Resources.FirmwareUpdateManager_Status_Transferring, 
                                                            iPctTransferred));
                            camera.FwUploadTaskPctComplete = iPctTransferred;
                            break;
                        case FirmwareUpdateResult.RESULT_DATA_TRANSFER_TIMEOUT:
                            m_bCamUpdateInProgress[cameraNum] = false;
                            args.AddCameraStatus(camera, Resources.FirmwareUpdateManager_Status_DataXferError);
                            m_bAllUpdatesSuccessful = false;
                            break;
                        case FirmwareUpdateResult.RESULT_FLASH_IN_PROGRESS:
                            m_bCamUpdateInProgress[cameraNum] = true;
                            // Flash progress is the bytes flashed as a share of the same file
                            // length, for example 524288 of 1048576 bytes giving 50 percent.
                            int iPctCamProcessed = (int)((100 * camera.s32FirmwareBytesFlashed) / cui.FileLength);
                            args.AddCameraStatus(camera, string.Format(CultureInfo.CurrentCulture,
                                                            Resources.FirmwareUpdateManager_Status_Programming, 
                                                            iPctCamProcessed));
                            camera.FwUploadTaskPctComplete = iPctCamProcessed;
                            break;

                        // No status line is added, so the camera does not appear in this tick's
                        // batch.
                        case FirmwareUpdateResult.RESULT_NONE:
                            // nothing to do here, just no new status info
                            break;
                        
                        // Any other state is logged, clears the success flag and leaves the
                        // progress flag as it was.
                        default:
                            args.AddCameraStatus(camera, Resources.FirmwareUpdateManager_Status_UnexpectedValue);
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                "Unexpected case value in firmware update, Cam {0}, Value {1}",
                                cameraNum, camera.FirmwareUpdate_CurrentState), true);
                            m_bAllUpdatesSuccessful = false;
                            break;
                    }
                    // If an update was in progress for this camera, and now it's complete, inform the
                    // client via a OneCameraUpdateComplete event firing.
                    if (bWasUpdateInProgress && !m_bCamUpdateInProgress[cameraNum])
                    {
                        // Fires once per camera, on the tick where its flag goes from true to
                        // false.
                        EventHelper.FireEventAsync<OneCameraUpdateComplete, OneCameraUpdateCompleteEventArgs>(OnOneCameraUpdateComplete,
                            this,
                            new OneCameraUpdateCompleteEventArgs(cui),
                            G.EvrotecEventLog);
                    }
                }

            }
            // The status batch is raised every tick, even when it holds no lines.
            EventHelper.FireEventAsync<ProgressStatusEvent, StatusEventArgs>(OnProgressStatusUpdate, this, args, G.EvrotecEventLog);

           // 2.2.333: When all cameras have stopped updating, stop the timer, fire event, 
            // and turn off F/W update inhibit mode
           bool bAllDone = false;
           // bAllDone becomes true as soon as any camera is still marked in progress, and the
           // completion branch below runs only when no camera is marked.
           for (sbyte iTemp = 1; iTemp <= C.s8MaxSyriRenCams; ++iTemp)
           {
               if (m_bCamUpdateInProgress[iTemp])
               {
                   bAllDone = true;
                   break;
               }
           }
           if (!bAllDone)
           {
               // Elapsed can run again on another thread while a tick is still running, so the
               // Enabled check and reset under the lock let only one tick enter the completion
               // steps.
               lock (m_GuiRefreshTimer)
               {
                   if (!m_GuiRefreshTimer.Enabled)
                   {
                       return;
                   }
                   m_GuiRefreshTimer.Enabled = false;
               }
               // Removing the handler stops later ticks from reaching this method even if the
               // timer is restarted.
               m_GuiRefreshTimer.Elapsed -= m_GuiRefreshTimer_Elapsed;

               // Reports the session result gathered across all ticks.
               EventHelper.FireEventAsync<AllCameraUpdatesComplete, AllCameraUpdatesCompleteEventArgs>(OnAllCameraUpdatesComplete,
                    this,
                    new AllCameraUpdatesCompleteEventArgs(m_bAllUpdatesSuccessful),
                    G.EvrotecEventLog);

                // Only new recordings are allowed again here;
                // CFirmwareUpdateCheck.bUpdateInProgress stays true until the boot-out has
                // completed.
                G.CameraMgr.bInhibitNewRecordings = false;

                // 2.5.96, reboot cameras and restart UPnP to ensure the discovery process gets a correct 'picture'
                // of the latest IP address of the associated Wi-Fi devices.
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Booting out all cameras, stopping and restarting UPnP after F/W update"), false);
                // Subscribed before the boot-out starts so the completion event cannot fire before
                // a handler is attached.
                G.CameraMgr.BootOutAllCamerasComplete += new EventHandler(CameraMgr_BootOutAllCamerasComplete);
                // This AddRef is balanced by the RemoveRef in CameraMgr_BootOutAllCamerasComplete.
                G.CameraMgr.InhibitCameraDiscovery_AddRef();
                G.CameraMgr.UPnP_BootOutAllCameras();   // If AddRef's generation count 0-->1, boots out cams and shuts UPnP service down.
           }
        }

        /// <summary>
        /// Finishes the session after the cameras have been booted out: it restarts the UPnP
        /// control point, ends update mode, allows discovery again and requests a rescan.
        /// </summary>
        void CameraMgr_BootOutAllCamerasComplete(object sender, EventArgs e)
        {
            // Unsubscribes itself; a new delegate with the same target and method compares equal,
            // so this removes the handler added in the timer callback and it runs once per
            // session.
            G.CameraMgr.BootOutAllCamerasComplete -= new EventHandler(CameraMgr_BootOutAllCamerasComplete);
            WiUPnPInterface.WiUPnPCPShutdown();   // Shutdown the UPnP services that we know will now be dead.
            // Cleared between shutdown and startup, so the restarted UPnP services start outside
            // update mode.
            CFirmwareUpdateCheck.bUpdateInProgress = false;
            WiUPnPInterface.WiUPnPCPStartUp();
            // Balances the AddRef made in the timer's completion branch, so discovery may run
            // again.
            G.CameraMgr.InhibitCameraDiscovery_RemoveRef();
            WiUPnPInterface.WiRescan(4, 4000, 4000);
        }

        /// <summary>
        /// Returns the stored list instance for the type, so callers that change it change the
        /// shared list; an unknown type gets a new empty list.
        /// </summary>
        public BindingList<FirmwareUpdateFile> GetAvailFilesList(FirmwareDeviceType deviceType)
        {
            switch (deviceType)
            {
                case FirmwareDeviceType.SyriRenStandardCamera:
                    return m_AvailFiles_StandardCam;

                case FirmwareDeviceType.SyriRenOutdoorCamera:
                    return m_AvailFiles_OutdoorCam;

                case FirmwareDeviceType.SyriRenSpyCamera:
                    return m_AvailFiles_SpyCam;

                case FirmwareDeviceType.SyriRenStandardPoECamera:
                    return m_AvailFiles_StandardPoECam;

                case FirmwareDeviceType.SyriRenDayNightCamera:
                    return m_AvailFiles_DayNiteCam;

                case FirmwareDeviceType.SyriRenDayNightPoECamera:
                    return m_AvailFiles_DayNitePoECam;

                default:
                    return new BindingList<FirmwareUpdateFile>();
            }
        }

        /// <summary>
        /// Returns files usable by this camera: an empty list for null, otherwise the list for its
        /// device type, narrowed for cameras that are not on the USB NIC.
        /// </summary>
        public BindingList<FirmwareUpdateFile> GetAvailFilesList(CCamera camera)
        {
            var files = new BindingList<FirmwareUpdateFile>();
            if (camera == null)
            {
                return files;
            }

            // This is the shared per-type list from the overload above, or null if
            // PopulateAvailableFileLists has not run.
            files = GetAvailFilesList(camera.DeviceType);

            if (!camera.bIsOnUsbNic)
            {
                var filesNarrowedDown = new BindingList<FirmwareUpdateFile>();
                foreach (var file in files)
                {
                    // Keeps only files at version 1.97 or later, so 1.96 is dropped while 1.97 and
                    // 2.0 are kept.
                    if (file.firmwareVersion >= new Version(1, 97))
                    {
                        filesNarrowedDown.Add(file);
                    }
                }
                return filesNarrowedDown;
            }

            // Cameras on the USB NIC get the shared per-type list itself rather than a copy.
            return files;
        }
    }
}

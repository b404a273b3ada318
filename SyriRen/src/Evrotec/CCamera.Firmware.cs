/*
 * Runs camera firmware updates and a per-camera worker thread for video events. An update arms the
 * device, then on a pool thread saves user settings, waits for UPnP detection to drop and uploads
 * the file. FirmwareUpdate_CurrentState reports progress as a state machine: it drives the
 * transfer and flash-write timeout timers, and after flashing it marks settings for restore on the
 * next discovery. SaveUserSettings and RestoreUserSettings carry selected control-structure
 * fields, the status LED flag and motion zones across the update. The worker thread drains a
 * motion-zone queue and a set of merged no-argument events; StartVideoEventsWorkerThread must run
 * before queued events are handled. A JPEG helper saves a frame from a recorded clip.
 */
using SyriRen.Logging;

using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Timers;
using SyriRen.Evrotec.Utilities;
using SyriRen.Evrotec.Interop;
using System.Diagnostics;
using SyriRen.Evrotec.Properties;
using System.Drawing;

namespace SyriRen.Evrotec
{
    public partial class CCamera
    {
        public FirmwareUpdateResult FirmwareUpdate_CurrentState 
        {
            get { return m_FirwmareUpdateCurrentState;  }
            set 
            {
                // The setter acts only on a change, so assigning the current state again neither
                // logs nor restarts a timer.
                if (value != m_FirwmareUpdateCurrentState)
                {
                    m_FirwmareUpdateCurrentState = value;

                    //This gets info on  firmware update status, so log
                    G.MsgToEventLog(String.Format("Cam {0}, changing FW update state to {1}", 
                            m_s8CameraNumber, value.ToString()), false);

                    switch (value) 
                    {
                        case FirmwareUpdateResult.RESULT_DATA_TRANSFER_IN_PROGRESS:

                            // The data-transfer timer is created on first use as a one-shot
                            // 60-second timer. Calling Stop and then Start makes every entry into
                            // the in-progress state begin a full countdown again.
                            if(m_Timer_FwUpdate_DataXferTimeout == null)
                            {
                                m_Timer_FwUpdate_DataXferTimeout = new System.Timers.Timer();
                                m_Timer_FwUpdate_DataXferTimeout.AutoReset = false;

                                m_Timer_FwUpdate_DataXferTimeout.Interval = 60000; //60 seconds = 1 minute
                                m_Timer_FwUpdate_DataXferTimeout.Elapsed += new System.Timers.ElapsedEventHandler(m_Timer_FwUpdate_DateXferTimeout_Elapsed);
                            }
                            m_Timer_FwUpdate_DataXferTimeout.Stop(); 
                            m_Timer_FwUpdate_DataXferTimeout.Start();
                            
                            break;
                        case FirmwareUpdateResult.RESULT_DATA_TRANSFER_OK:
                            // Stopping the timer and dropping the reference before its Elapsed
                            // fires keeps the transfer from being reported as timed out.
                            if(m_Timer_FwUpdate_DataXferTimeout != null)
                            {
                                m_Timer_FwUpdate_DataXferTimeout.Stop();
                                m_Timer_FwUpdate_DataXferTimeout.Elapsed -= m_Timer_FwUpdate_DateXferTimeout_Elapsed;
                                m_Timer_FwUpdate_DataXferTimeout = null;
                            }
                            break;
                        case FirmwareUpdateResult.RESULT_FLASH_SUCCESSFUL:
                        case FirmwareUpdateResult.RESULT_FLASH_WRITE_TIMEOUT:
                            // Both flash outcomes request a settings restore on the next discovery
                            // and register the camera's MAC for a new password. Only success
                            // cancels the flash-write timer, because the timeout state comes from
                            // that timer.
                            m_bRestoreUserSettingsNextDiscovery = true;

                            FirmwareDevicesNeedingNewSoftwarePassword.AddDevice(strMacAddress_Camera);

                            if(value == FirmwareUpdateResult.RESULT_FLASH_SUCCESSFUL)
                            {
                                if(m_Timer_FwUpdate_FlashWriteTimeout != null)
                                {
                                    m_Timer_FwUpdate_FlashWriteTimeout.Stop(); 
                                    m_Timer_FwUpdate_FlashWriteTimeout.Elapsed  -= m_Timer_FwUpdate_FlashWriteTimeout_Elapsed;
                                    m_Timer_FwUpdate_FlashWriteTimeout = null;
                                }
                            }
                            // Copies the version parsed from the file name in
                            // DoFirmwareUpdate_NewThread into the cached structure. GetFwVersion
                            // and the firmware gates therefore report the new version before the
                            // structure is read again. When no version was parsed, the old one
                            // stays.
                            if(m_newFirmwareVersion != null)
                            {
                                m_strCamCtrl.u16FirmwareRevMajor = (ushort)m_newFirmwareVersion.Major;
                                m_strCamCtrl.u16FirmwareRevMinor = (ushort) m_newFirmwareVersion.Minor;
                            }
                            

                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Fires once on a timer thread. It drops the timer, then moves to the timeout state only
        /// if the transfer is still in progress, so an outcome reported in the meantime is kept.
        /// </summary>
        void m_Timer_FwUpdate_DateXferTimeout_Elapsed(object sender, ElapsedEventArgs e)
        {
            SyriRenCultureManager.SetThreadCulture();
            if(m_Timer_FwUpdate_DataXferTimeout != null)
            {
                m_Timer_FwUpdate_DataXferTimeout.Elapsed -= m_Timer_FwUpdate_DateXferTimeout_Elapsed;
                m_Timer_FwUpdate_DataXferTimeout = null;
            }

            if(FirmwareUpdate_CurrentState == FirmwareUpdateResult.RESULT_DATA_TRANSFER_IN_PROGRESS)
            {
                FirmwareUpdate_CurrentState = FirmwareUpdateResult.RESULT_DATA_TRANSFER_TIMEOUT;
            }
        }

        /// <summary>
        /// Unlike the transfer handler, it sets the timeout state without checking the current
        /// state.
        /// </summary>
        void m_Timer_FwUpdate_FlashWriteTimeout_Elapsed(object sender, ElapsedEventArgs e)
        {
            SyriRenCultureManager.SetThreadCulture();
            if(m_Timer_FwUpdate_FlashWriteTimeout != null)
            {
                m_Timer_FwUpdate_FlashWriteTimeout.Elapsed -= m_Timer_FwUpdate_FlashWriteTimeout_Elapsed;
                m_Timer_FwUpdate_FlashWriteTimeout = null;
            }
            FirmwareUpdate_CurrentState = FirmwareUpdateResult.RESULT_FLASH_WRITE_TIMEOUT;
        }


        /// <summary>
        /// Plain storage of the transferred byte count, with no validation.
        /// </summary>
        public int s32FirmwareBytesTransferred 
        {
            get { return m_s32FirmwareBytesTransferred; }
            set {m_s32FirmwareBytesTransferred = value;}
        }

        public int s32FirmwareBytesFlashed 
        {
            get { return m_s32FirmwareBytesFlashed; }
            set 
            {
                m_s32FirmwareBytesFlashed = value;
            }
        }

        
        public void ExecuteFirmwareUpdate(string strFirmwareFileName)
        {
            // A missing device reference ends the update before anything is sent and reports
            // RESULT_NULL_UPNPSVCS_REF as the state.
            if(this.DeviceUDN == null)
            {
                G.MsgToEventLog(
                    String.Format(CultureInfo.InvariantCulture, 
                                                 "Cam {0}, null UPnP Device reference in ExecuteFirmwareUpdate, /H{1}", 
                                                 m_s8CameraNumber, 
                                                 m_s8CamIndex), 
                    true);
                this.FirmwareUpdate_CurrentState = FirmwareUpdateResult.RESULT_NULL_UPNPSVCS_REF;
                return;
            }

            // Arms the device for an update. If arming fails, RESULT_ARM_FOR_UPDATE_ERROR is set
            // and no transfer thread starts.
            if(!WiUPnPInterface.WiUPnPCPSetFWUpdate(DeviceUDN, 1))
            {
                G.MsgToEventLog(
                    String.Format(CultureInfo.InvariantCulture, 
                        "Cam {0}, firmware update aborted, ArmForFirmwareUpdate failed, IP: {1}, File: {2}, /H{3}", 
                        this.s8CameraNumber, 
                        this.m_strIPAddress, 
                        strFirmwareFileName,
                        s8Index), 
                    false);

                this.FirmwareUpdate_CurrentState = FirmwareUpdateResult.RESULT_ARM_FOR_UPDATE_ERROR;
                return;
            }
            else
            {
                UpdateAlertsAreArmedStatus();
            }

            // Run on another thread, so we can watch for flash update timeout
            FwUpdater doTransfer_2  = new FwUpdater(DoFirmwareUpdate_NewThread);
            // BeginInvoke returns at once, so the caller learns the outcome only through later
            // FirmwareUpdate_CurrentState changes.
            doTransfer_2.BeginInvoke(strFirmwareFileName, null, null);
        }
       
 
        void DoFirmwareUpdate_NewThread(string strFirmwareFileName)
        {
            // Syncronous call this time
            SyriRenCultureManager.SetThreadCulture();
            G.MsgToEventLog(
                    String.Format(CultureInfo.InvariantCulture, 
                    "Cam {0}, firmware update started, IP: {1}, DeviceType: {2}, File: {3}, /H{4}", 
                    this.s8CameraNumber, 
                    this.m_strIPAddress, 
                    this.DeviceType, 
                    strFirmwareFileName,
                    s8Index), 
                false);

            // Settings must be saved before detection is cleared. SaveUserSettings refuses unless
            // the state is DetectedAndReady or DetectedButDisabled, and UPnPDetected_Clear on the
            // next line ends that state.
            this.SaveUserSettings();

            // Allow time for WiUPnP to do whatever it's doing before we try accessing 
            // the camera.
            this.UPnPDetected_Clear();

            DateTime timeoutStart = DateTime.Now;
            // The deadline is ten times C.s64_100NS_Per_Second DateTime ticks after the start, and
            // the loop polls every 50 ms until the state reads NotDetected or the deadline passes.
            long upnpNotDetectedTimeoutEnd = timeoutStart.Ticks + (long)(10 * C.s64_100NS_Per_Second);
            while((this.UPnPState != CCamera._UPnPState.NotDetected) 
                && (DateTime.Now.Ticks < upnpNotDetectedTimeoutEnd))
            {
                Thread.Sleep(50);
            }
            if(this.UPnPState != CCamera._UPnPState.NotDetected)
            {
                G.MsgToEventLog(
                    String.Format(CultureInfo.InvariantCulture, 
                                                 "Cam {0}, DoFirmwareUpdate_NewThread, timeout waiting for _UPnPState.NotDetected, /H{1}", 
                                                 m_s8CameraNumber, 
                                                 m_s8CamIndex), 
                    true);

                //Fall through.  No matter what UPnP devices say, or are doing, attepmt to flash, since we have a direct connect to the module.
            }
            
            // The version parsed from the file name is kept in m_newFirmwareVersion. The state
            // setter copies it into the structure once flashing ends.
            FirmwareUpdateFile pStructFWFile = CFirmwareUpdateCheck.ParseFirmwareFileName(strFirmwareFileName);
            m_newFirmwareVersion = pStructFWFile.firmwareVersion;
                
            // The upload addresses the camera by m_strIPAddress rather than by its UPnP device.
            CFirmwareUpdateDLL.DoFirmwareUpload(this.m_strIPAddress, strFirmwareFileName);
        }

        
        public System.Version GetFwVersion()
        {
            // Builds the version from the cached major and minor fields. Version compares each
            // part as a number, so 1.54 is newer than 1.6.
            return new System.Version(m_strCamCtrl.u16FirmwareRevMajor, m_strCamCtrl.u16FirmwareRevMinor);
        }

        public int ProductId
        {
            get { return m_strCamCtrl.u16ProductID; }
        }

        public FirmwareDeviceType DeviceType
        {
            // Looked up from the product ID on every access, so the type follows the most recently
            // loaded structure.
            get { return FirmwareDeviceTypeUtil.LookupFirmwareDeviceType(m_strCamCtrl.u16ProductID); }
        }

        public bool SaveUserSettings()
        {
 
            bool bSuccess = true;

            // Only a detected camera can be saved; otherwise the method logs and returns false.
            if ((this.UPnPState != CCamera._UPnPState.DetectedAndReady) 
                && (this.UPnPState != CCamera._UPnPState.DetectedButDisabled))
            {
                G.MsgToEventLog(
                    String.Format(CultureInfo.InvariantCulture, 
                                                 "Cam {0}, camera not detected in SaveCamState, /H{1}", 
                                                 m_s8CameraNumber, 
                                                 m_s8CamIndex), 
                    true);
                bSuccess = false; 
            }

            if(bSuccess)
            {
                // m_SavedData is replaced before the copy is made, so a save that fails later
                // still discards the previous snapshot.
                m_SavedData = new SavedData();
                if (m_SavedData != null)
                {
                    m_SavedData.CamCtrlStruct = (strCamCtrl)m_strCamCtrl.Clone();
                    if(m_SavedData.CamCtrlStruct == null)
                    {
                        G.MsgToEventLog(
                            String.Format(CultureInfo.InvariantCulture, 
                                                         "Cam {0}, null m_SavedData.CamCtrlStruct in SaveCamState, /H{1}", 
                                                         m_s8CameraNumber, 
                                                         m_s8CamIndex), 
                            true);
                        bSuccess = false;
                    }
                }
                else
                {
                    bSuccess = false;
                    G.MsgToEventLog(
                        String.Format(CultureInfo.InvariantCulture, 
                                                     "Cam {0}, m_SavedData was null in SaveCamState, /H{1}", 
                                                     m_s8CameraNumber, 
                                                     m_s8CamIndex), 
                        true);
                }
            }

            if(bSuccess)
            {
                m_SavedData.bStatusLedsEnabled = this.bEnableStatusLEDs;

                try
                {
                    // The zone data is stored as the raw hex string in the format HexData2MDRects
                    // reads, and it is sent back unchanged on restore. An exception clears the
                    // string and makes the save return false.
                    bSuccess = WiUPnPInterface.WiUPnPCPGetMDRects(DeviceUDN, out m_SavedData.strMDRectsHexData);
                }
                catch(Exception exc)
                {
                    bSuccess = false;
                    m_SavedData.strMDRectsHexData = null;
                    G.MsgToEventLog(
                        String.Format(CultureInfo.InvariantCulture, 
                                                     "Cam {0}, exception in SaveCamState, {1}, /H{2}", 
                                                     m_s8CameraNumber,
                                                     exc,
                                                     m_s8CamIndex), 
                        true);
                }

            }

            return bSuccess;
        }

        public bool RestoreUserSettings()
        {
            bool bSuccess = true;
            FirmwareDeviceType type;
            
            if (m_SavedData != null)
            {
                type = this.DeviceType;
                
                // Firmware from 1.19 on gets these nine saved fields copied into the freshly read
                // structure. Every other field keeps the device's current value, such as the
                // firmware revision and product ID, before the whole structure is sent.
                if(GetFwVersion() >= new System.Version(1, 19))
                {
                    m_strCamCtrl.bAutoBrightness = m_SavedData.CamCtrlStruct.bAutoBrightness;
                    m_strCamCtrl.bEnableMotionLED = m_SavedData.CamCtrlStruct.bEnableMotionLED;
                    m_strCamCtrl.bImageFlip = m_SavedData.CamCtrlStruct.bImageFlip;
                    m_strCamCtrl.bImageMirror = m_SavedData.CamCtrlStruct.bImageMirror;
                    m_strCamCtrl.bMotDetEnabled = m_SavedData.CamCtrlStruct.bMotDetEnabled;
                    m_strCamCtrl.u16BitRate = m_SavedData.CamCtrlStruct.u16BitRate;
                    m_strCamCtrl.u16FrameRateX10 = m_SavedData.CamCtrlStruct.u16FrameRateX10;
                    m_strCamCtrl.u16ImageResH = m_SavedData.CamCtrlStruct.u16ImageResH;
                    m_strCamCtrl.u16ImageResV = m_SavedData.CamCtrlStruct.u16ImageResV;
                    
                    if(!this.SetCamCtrlStructure(m_strCamCtrl, true))
                    {
                        bSuccess = false;
                        G.MsgToEventLog(
                            String.Format(CultureInfo.InvariantCulture, 
                                                         "Cam {0}, SetCamCtrlStructure failed in RestoreCamState, /H{1}", 
                                                         m_s8CameraNumber, 
                                                         m_s8CamIndex), 
                                                         true);
                    }

                    // Flip and mirror go out again through their own calls, using the saved bytes
                    // directly.
                    WiUPnPInterface.WiUPnPCPSetImageFlip(this.DeviceUDN, m_SavedData.CamCtrlStruct.bImageFlip); //Should already be in CamCtrl struct, but just to be safe
                    WiUPnPInterface.WiUPnPCPSetImageMirror(this.DeviceUDN, m_SavedData.CamCtrlStruct.bImageMirror);
                }

                if(  (type == FirmwareDeviceType.SyriRenStandardCamera)
                   ||(type == FirmwareDeviceType.SyriRenStandardPoECamera))
                {
                    if(GetFwVersion() >= new System.Version(1, 54))
                    {
                        // The property setter stores the flag and sends it. The direct call that
                        // follows is the one whose result decides success.
                        this.bEnableStatusLEDs = m_SavedData.bStatusLedsEnabled;
                        int bStatLedEnabled = (m_SavedData.bStatusLedsEnabled ? 1 : 0);
                        if(!WiUPnPInterface.WiUPnPCPSetLedsEnable(this.DeviceUDN, bStatLedEnabled))
                        {
                            bSuccess = false;
                            G.MsgToEventLog(
                                String.Format(CultureInfo.InvariantCulture, 
                                                             "Cam {0}, WiUPnPCPSetLedsEnable failed in RestoreCamState, /H{1}", 
                                                             m_s8CameraNumber, 
                                                             m_s8CamIndex), 
                                                             true);
                       }
                    }
                }

                // Send MD Rects.
                if(m_SavedData.strMDRectsHexData == null)
                {
                    bSuccess = false;
                    G.MsgToEventLog(
                        String.Format(CultureInfo.InvariantCulture, 
                                                     "Cam {0}, strMDRectsHexData null in RestoreCamState, /H{1}", 
                                                     m_s8CameraNumber, 
                                                     m_s8CamIndex), 
                        true);
                }
                else
                {
                    // On success the overlay zones are cleared and the same hex string is parsed
                    // again, so the local rectangles match what the device was just sent.
                    if(!WiUPnPInterface.WiUPnPCPSendMotDetRectsHexData(this.DeviceUDN, m_SavedData.strMDRectsHexData))
                    {
                        bSuccess = false;
                        G.MsgToEventLog(
                            String.Format(CultureInfo.InvariantCulture, 
                                                         "Cam {0}, WiUPnPCPSendMotDetRectsHexData failed in RestoreCamState, /H{1}", 
                                                         m_s8CameraNumber, 
                                                         m_s8CamIndex), 
                            true);
                    }
                    else
                    {
                        CDxCam.Overlay_ClearAllMotionZones(m_s8CamIndex);
                        this.HexData2MDRects(m_SavedData.strMDRectsHexData);
                    }
                }

            }
            else
            {
                bSuccess = false;
                G.MsgToEventLog(
                    String.Format(CultureInfo.InvariantCulture, 
                                                 "Cam {0}, null m_SavedData object in RestoreCamState, /H{1}", 
                                                 m_s8CameraNumber, 
                                                 m_s8CamIndex), 
                    true);
            }

            // Each failing step clears bSuccess but later steps still run. The completion message
            // is written whatever the outcome.
            G.MsgToEventLog(
                String.Format(CultureInfo.InvariantCulture, 
                                             "Cam {0}, RestoreCamState completed after F/W update, /H{1}", 
                                             m_s8CameraNumber, 
                                             m_s8CamIndex), 
                false);

            return bSuccess;
        }


        public bool IsCandidateForFirmwareUpdate()
        {
            bool bIsCandidate = false;
            
            FirmwareDeviceType ourDeviceType = FirmwareDeviceTypeUtil.LookupFirmwareDeviceType((int)m_strCamCtrl.u16ProductID);

            // The latest known firmware file for this device type is looked up.
            FirmwareUpdateFile latestFirmwareVersionForDevice = G.FirmwareUpdateCheck.LatestFirmwareUpdateFiles[ourDeviceType];

            if(latestFirmwareVersionForDevice != null)
            {
                
                System.Version fwVersionOurCamera = this.GetFwVersion();                 
                // Only a strictly newer version qualifies; a camera already on the latest version
                // is not a candidate.
                bIsCandidate = (latestFirmwareVersionForDevice.firmwareVersion > fwVersionOurCamera);
            }  
            
            return bIsCandidate;
        }

        // For efficiency, all video-related thread-safe event notifications (plus a few other only-called-by-CCamera things)
        // are queued for the same thread to process one-by-one.  When you need to queue a callback, use one of the QueueFoo(...)
        // methods to do so.

        // Motion detected events are handled by their own queue, since there can be so many.
        void StartVideoEventsWorkerThread()
        {
            // A zero timeout only tests the stop event. If it is not signaled, a worker is taken
            // to be running and nothing happens, so the event must be signaled before the first
            // start.
            bool existingThreadStopped = m_stopVideoEventsWorkerThread.WaitOne(0, false);

            if(existingThreadStopped)
            {
                // A leftover reference means an old worker may still be exiting. It is given up to
                // 2000 ms and the start then goes ahead whether or not it ended.
                if(m_videoEventsWorkerThread != null)
                {
                    G.EvrotecEventLog.Write(LogLevel.Warning, 
                        String.Format(CultureInfo.InvariantCulture, 
                            "Warning: VideoEventsWorkerThreadProc was running while still being signalled to quit.  Waiting for a bit to let it exit. /H{0}", 
                            s8Index));
                    Thread threadToJoin = m_videoEventsWorkerThread;
                    try
                    {
                        bool threadFellOnSword = threadToJoin.Join(2000);
                        if(threadFellOnSword)
                        {
                            G.EvrotecEventLog.Write(LogLevel.Warning, 
                                String.Format(CultureInfo.InvariantCulture, 
                                    "Old VideoEventsWorkerThreadProc exited. /H{0}", 
                                    s8Index));
                        }
                        else
                        {
                            G.EvrotecEventLog.Write(LogLevel.Warning, 
                                String.Format(CultureInfo.InvariantCulture, 
                                    "Timed out waiting for old VideoEventsWorkerThreadProc exited. /H{0}", 
                                    s8Index));
                        }
                    }
                    catch(Exception exception)
                    {
                        G.EvrotecEventLog.Write(LogLevel.Warning, 
                            String.Format(CultureInfo.InvariantCulture, 
                                "Exception waiting for old VideoEventsWorkerThreadProc to exit. /H{0}\r\n{1}", 
                                s8Index, 
                                exception));
                    }
                }

                // The stop event is reset before the new thread starts; otherwise the thread would
                // see index 0 signaled and exit at once.
                m_stopVideoEventsWorkerThread.Reset();

                m_videoEventsWorkerThread = new Thread(VideoEventsWorkerThreadProc);
                // A background thread does not keep the process alive at shutdown.
                m_videoEventsWorkerThread.IsBackground = true;
                m_videoEventsWorkerThread.Name = string.Format(CultureInfo.InvariantCulture, "Cam {0}, VideoEventsWorkerThread", m_s8CameraNumber);

                // Using syncronization to prevent threads from being created simultaneously here, as when 2 cameras are attached
                // a deadlock sometimes happens in the thread creation code...
                lock(G.Lock_ThreadCreation)
                {
                    m_videoEventsWorkerThread.Start();
                }
            }
        }

        void StopVideoEventsWorkerThread(bool waitForThreadStop)
        {
            // The worker field is copied to a local before joining because the worker clears that
            // field itself as it exits. The join has no timeout, so a true argument blocks the
            // caller until the worker has ended.
            m_stopVideoEventsWorkerThread.Set();
            if(waitForThreadStop)
            {
                // Unlike standard CCamera threads, we don't care if these fell on the sword - as they have no handles open, it doesn't matter if they exit
                // at an unexpected time.
                Thread threadToJoin = m_videoEventsWorkerThread;
                try
                {
                    if(threadToJoin != null)
                    {
                        threadToJoin.Join();
                    }
                }
                catch(Exception exception)
                {
                    string errorMsg = String.Format(CultureInfo.InvariantCulture, 
                        "Unexpected exception in {0}.{1}:\r\n{2}", 
                        MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, 
                        exception);
                    G.EvrotecEventLog.Write(LogLevel.Warning, errorMsg);
                }
            }
        }

        void VideoEventsWorkerThreadProc()
        {
            SyriRenCultureManager.SetThreadCulture();
            // We must be prepared to quit at the next signal from the event thread listener - and quit immediately.  As above, none of the events we listen for are critical,
            // so losing out on any is no big deal.
            WaitHandle[] rgMainWaitLoop = new WaitHandle[]{
                                                              m_stopVideoEventsWorkerThread, 
                                                              G.EvrotecTerminatingEvent, 
                                                              m_motionZoneStatusChangeItemPending, 
                                                              m_noParamVideoEventPending};
            try
            {
                bool runVideoEventLoop = true;
                while(runVideoEventLoop)
                {
                    // WaitAny returns the lowest index among signaled handles, so stop and
                    // shutdown take priority over pending motion or callback work.
                    switch(WaitHandle.WaitAny(rgMainWaitLoop))
                    {
                    case 0:
                    case 1:
                        // Stop video events worker - rebooting video or shutting down
                        runVideoEventLoop = false;

                        break;
                    case 2:
                        // Process queued motion detected events
                        try
                        {
                            // The event is reset before the first dequeue, so an item enqueued
                            // while earlier ones are processed signals it again and is not missed.
                            m_motionZoneStatusChangeItemPending.Reset();
                            MotionDetectedZoneStatusChangeInfo notification = null;
                            lock(m_motionZoneStatusChangeQueue)
                            {
                                if(m_motionZoneStatusChangeQueue.Count > 0)
                                {
                                    notification = m_motionZoneStatusChangeQueue.Dequeue();
                                }
                                else
                                {
                                    notification = null;
                                }
                            }
                            while(notification != null)
                            {
                                MD_ZoneStatusChange(notification.MotionZoneMask);

                                // Check queue after processing notification, just in case more have queued while we were gone.  Otherwise we lose
                                // the "wait on zillion events" sync feature, and do a crapload of callbacks that we have to wait on.
                                lock(m_motionZoneStatusChangeQueue)
                                {
                                    if(m_motionZoneStatusChangeQueue.Count > 0)
                                    {
                                        notification = m_motionZoneStatusChangeQueue.Dequeue();

                                        // We want to only reset the event once the queue is empty.  We check while we hold the lock to do so      
                                        // to make sure we can't start a race against the watcher's Set() calling (which is always around a queue Q/DQ),
                                        // which would be bad.
                                        m_motionZoneStatusChangeItemPending.Reset();
                                    }
                                    else
                                    {
                                        notification = null;
                                    }
                                }
                            }
                        }
                        catch(Exception exception)
                        {
                            string errorMsg = String.Format(CultureInfo.InvariantCulture, 
                                "Unexpected exception (case 2) in {0}.{1}:\r\n{2}", 
                                MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, 
                                exception);
                            G.EvrotecEventLog.Write(LogLevel.Warning, errorMsg);
                        }

                        break;
                    case 3:
                        // Process pending params to various callbacks, which take no arguments
                        try
                        {
                            // Get our params away from the data members, so the next waiter can use them while we work.
                            NoParamVideoEventPending noParamEventType;
                            // Pending flags are taken and cleared under the lock, and the
                            // callbacks run outside it, so new requests can queue while the
                            // callbacks work.
                            lock(m_pendingNoParamVideoEventsLock)
                            {
                                noParamEventType = m_pendingNoParamVideoEvents;
                                m_pendingNoParamVideoEvents = NoParamVideoEventPending.None;
                                m_noParamVideoEventPending.Reset();
                            }

                            // Call callbacks based on params we were passed
                            if((NoParamVideoEventPending.UpdateOverlayInfo == ((NoParamVideoEventPending)NoParamVideoEventPending.UpdateOverlayInfo & noParamEventType)))
                            {
                                UpdateOverlayInfo();
                            }

                            if((NoParamVideoEventPending.HandleUnrecoverableSocketError == ((NoParamVideoEventPending)NoParamVideoEventPending.HandleUnrecoverableSocketError & noParamEventType)))
                            {
                                HandleUnrecoverableSocketError();
                            }
                        }
                        catch(Exception exception)
                        {
                            string errorMsg = String.Format(CultureInfo.InvariantCulture, 
                                "Unexpected exception (case 3) in {0}.{1}:\r\n{2}", 
                                MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, 
                                exception);
                            G.EvrotecEventLog.Write(LogLevel.Warning, errorMsg);
                        }

                        break;
                    }
                }
            }
            catch(Exception exception)
            {
                // An exception outside the inner handlers ends the loop, so the worker stops after
                // logging it.
                string errorMsg = String.Format(CultureInfo.InvariantCulture, 
                    "Unexpected exception in {0}.{1}:\r\n{2}", 
                    MethodBase.GetCurrentMethod().DeclaringType.FullName, MethodBase.GetCurrentMethod().Name, 
                    exception);
                G.EvrotecEventLog.Write(LogLevel.Warning, errorMsg);
            }
            finally
            {
                // If we abort we will never clear our reference otherwise...
                Interlocked.CompareExchange(ref m_videoEventsWorkerThread, null, Thread.CurrentThread);
            }
        }

        public void QueueMotionZoneStatusChange(uint motionZoneMask)
        {
            // Enqueues under the same lock the worker drains with, then signals after the lock is
            // released.
            lock(m_motionZoneStatusChangeQueue)
            {
                m_motionZoneStatusChangeQueue.Enqueue(new MotionDetectedZoneStatusChangeInfo(motionZoneMask));
            }
            m_motionZoneStatusChangeItemPending.Set();
        }

        void QueueNoParamVideoEvent(NoParamVideoEventPending noParamVideoEvent)
        {
            lock(m_pendingNoParamVideoEventsLock)
            {
                // buh-BYE, scary bool bit twiddling.  Just kidding, this does what you think, but a bit cooler.
                if(noParamVideoEvent != (m_pendingNoParamVideoEvents & noParamVideoEvent))
                {
                    m_pendingNoParamVideoEvents |= noParamVideoEvent;
                    m_noParamVideoEventPending.Set();
                }
            }
        }

        public void QueueUpdateOverlayInfo()
        {
            QueueNoParamVideoEvent(NoParamVideoEventPending.UpdateOverlayInfo);
        }

        public void QueueHandleUnrecoverableSocketError()
        {
            QueueNoParamVideoEvent(NoParamVideoEventPending.HandleUnrecoverableSocketError);
        }

        #region Jpeg Capture
        void ConvertBmpToJpeg(string strFileName_Bmp, string strFileName_Jpeg, uint quality)
        {
            // The bitmap is disposed before the BMP is deleted, because a Bitmap loaded from a
            // file keeps that file locked until disposal. The finally block removes the BMP even
            // when saving the JPEG throws.
            Bitmap bitmap=new Bitmap(strFileName_Bmp);
            try
            {
                SyriRen.Evrotec.Utilities.SaveImage.SaveImageAsJpeg(strFileName_Jpeg, bitmap, System.Drawing.Imaging.PixelFormat.Undefined, quality);
            }
            finally
            {
                bitmap.Dispose();
                G.DeleteFile(strFileName_Bmp, false);
            }
        }

        /// <summary>
        /// Returns the JPEG path, or null when the camera directory is unavailable or frame capture
        /// returns a negative result.
        /// </summary>
        public string CreateJpegFromFile(string strInputFileName_WMV, Int64 s64FileCreationTime, Int64 s64FileOffset, uint quality)
		{
            string strCameraDirectory = G.VideoFileManager.EnsureCameraVideoDirectory(this);
            if (!string.IsNullOrEmpty(strCameraDirectory))
            {
                // The offset is added to the FILETIME creation value, so both are in 100-ns units.
                // An offset of 50,000,000 names the image 5 seconds after the file's creation.
                DateTime createdTime = DateTime.FromFileTime(s64FileCreationTime + s64FileOffset);
                string strFileName = String.Format(CultureInfo.CurrentCulture,
                                                    Resources.Camera_FileName_ImageFromVideo,
                                                    FileSystemHelpers.SanitizeStringForUseInFileName(strCamNameNotNullOrEmpty),
                                                    createdTime);
                string strFileName_Bmp = Path.Combine(strCameraDirectory, strFileName + ".bmp");

                // The frame is first captured as a BMP at the same offset. ConvertBmpToJpeg then
                // replaces it with the JPEG and deletes the BMP.
                if (CDxCam.CaptureImage_FromClip(strInputFileName_WMV, strFileName_Bmp, s64FileOffset) >= 0)
                {
                    string strFileName_Jpeg = Path.Combine(strCameraDirectory, strFileName + ".jpg");
                    ConvertBmpToJpeg(strFileName_Bmp, strFileName_Jpeg, quality);
                    

                    return strFileName_Jpeg;
                }
            }
            return null;
        }
        #endregion
    }
}

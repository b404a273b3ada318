using System;
using System.Text;
using System.Security.Principal;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Globalization;
using SyriRen.Evrotec.Interop;

#pragma warning disable 0649

namespace SyriRen.Evrotec
{
    internal class WiUPnPMain
    {
        string m_DeviceUDN;
        string m_DeviceFriendlyName;
        string m_DeviceIP;
        string m_DeviceType;

        public string DeviceUDN { get { return m_DeviceUDN; } set { m_DeviceUDN = value; } }
        public string DeviceFriendlyName { get { return m_DeviceFriendlyName; } set { m_DeviceFriendlyName = value; } }
        public string DeviceIP { get { return m_DeviceIP; } set { m_DeviceIP = value; } }
        public string DeviceType { get { return m_DeviceType; } set { m_DeviceType = value; } }

        public void AddSink()
        {
            SyriRenCultureManager.SetThreadCulture();

            if (G.bAppTerminating == true)  // shut down
            {
                return;
            }

            if (string.Compare(DeviceType, "urn:schemas-upnp-org:device:SyriRenCam:1", true, CultureInfo.InvariantCulture) == 0)
            {
                // Only accept the new SyriRen device if we're not in the middle of changing the software password or updating the camera firmware
                if (IsEvrotecAcceptingSyriRenDevices() == false)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "AddSink ignored, IsEvrotecAcceptingSyriRenDevices returned false"), true);
                    return;
                }

                string macAddress = null;
                bool validMacAddress = GetDeviceMacAddress(DeviceUDN, out macAddress);
                if(validMacAddress)
                {
                    // Message received and device is a SyriRen Cam
                    if (EnableControlPointOnDevice(macAddress) == false)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "AddSink: EnableControlPointOnDevice failed ({0})", macAddress), true);
                        return;
                    }

                    // Add the camera to the camera list
                    CCamera cam = G.CameraMgr.GetOrAddCamera(macAddress);

                    if (cam != null)
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, AddSink received, \"{1}\", '{2}', IP {3}, /H{4}",
                            cam.s8CameraNumber, cam.strAssignedName, DeviceFriendlyName, DeviceIP, cam.s8Index));

                        G.MainForm.TextToInfoPanel(string.Format(CultureInfo.CurrentCulture, SyriRen.Evrotec.Properties.Resources.UPnP_FoundCam, cam.s8CameraNumber, cam.strAssignedName), false, 30);

                        cam.strIPAddress = DeviceIP;
                        cam.DeviceUDN = DeviceUDN;

                        if (cam.UPnPState == CCamera._UPnPState.DetectedAndReady)
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Camera {0} already created, not accepted again, /H{1}", cam.strIPAddress, cam.s8Index), true);
                            return;
                        }
                        else if (cam.UPnPState == CCamera._UPnPState.DetectedButDisabled)
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, 
                                "Camera {0} already accepted, but manually disabled, not accepted again, /H{1}", cam.strIPAddress, cam.s8Index), true);
                            return;
                        }

                        // If RemoveAndAddSink got called within a couple of seconds of this call and still hasn't finished,
                        // it is possible that UDN-based events are not properly routed. We have to wait. An event will eventually
                        // be triggered on by the thread that is currently handling the RemoveAndAddSink call and will reset the state
                        // to NotDetected. Set a 30 sec limit to avoid deadlocks.

                        DateTime dt = DateTime.Now;
                        long endtime = dt.Ticks + 30 * C.s64_100NS_Per_Second;

                        while (cam.UPnPState == CCamera._UPnPState.CancelInProgress && DateTime.Now.Ticks < endtime)
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Waiting for UPnP cancel to complete, /H{0}", cam.s8Index));
                            System.Threading.Thread.Sleep(100);
                        }

                        if (cam.UPnPState == CCamera._UPnPState.CancelInProgress)
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                                "Timeout waiting for UPnP to reach NotDetected state (in state {0}), /H{1}", cam.UPnPState, cam.s8Index), true);
                        }

                        // Do this for all states we need to change to DetectedAndReady from
                        cam.UPnPState = CCamera._UPnPState.AddSinkReceived;

                        cam.UPnPDetected_Set();
                    }
                    else // possibly too many cameras
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                             "No camera object available for device {0}, too many cameras?", DeviceIP), true);

                        string szTmp = string.Format(CultureInfo.CurrentCulture, SyriRen.Evrotec.Properties.Resources.UPnP_TooManyCameras_Msg, macAddress);

                        G.MainForm.ShowModalMessageBox(szTmp, SyriRen.Evrotec.Properties.Resources.UPnP_TooManyCameras_Title);

                        // Tell UPnPLib to remove device
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Remove Device called for {0} (caller {1})", DeviceIP, "AddSink, too many cameras"));
                        if (DeviceUDN != null)
                        {
                            string strUDN = DeviceUDN;
                            DeviceUDN = null;
                            WiUPnPInterface.WiUPnPCPRemoveDevice(strUDN);
                        }
                    }
                }
                else
                {
                    // Message is from a syriren device but with an invalid mac address, ignore it
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                     "UPnP AddSink ignoring device, invalid MAC address: {0}. Device '{1}' ({2}) at IP {3}.", macAddress, DeviceFriendlyName, DeviceUDN, DeviceIP), true);
                    
                    // Tell UPnPLib to remove device
                    if (DeviceUDN != null)
                    {
                        string strUDN = DeviceUDN;
                        DeviceUDN = null;
                        WiUPnPInterface.WiUPnPCPIgnoreDevice(strUDN);
                    }
                }

            }
            else if (string.Compare(DeviceType, 0, "urn:schemas-upnp-org:device:WANConnectionDevice:", 0, "urn:schemas-upnp-org:device:WANConnectionDevice:".Length, true, CultureInfo.InvariantCulture) == 0 ||
                string.Compare(DeviceType, 0, "urn:schemas-upnp-org:device:InternetGatewayDevice:", 0, "urn:schemas-upnp-org:device:InternetGatewayDevice:".Length, true, CultureInfo.InvariantCulture) == 0)
            {
                // Indentified return message for some other device.  Some device returns this message we have no idea what it is
                // Need to include it to prevent it from showing up as a scanning error later
            }
            else if (string.Compare(DeviceType, 0, "urn:schemas-upnp-org:device:WANDevice:", 0, "urn:schemas-upnp-org:device:WANDevice:".Length, true, CultureInfo.InvariantCulture) == 0)
            {
                // Results in addSinkReceived message where none of the parameters are filled (device is an empty-string).
                // We don't want to record this. Don't need it to resume WiUPnP.
            }
            else
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, 
                    "UPnP AddSink ignoring device, not a SyriRen device. Device '{0}' ({1}) at IP {2}.", DeviceFriendlyName, DeviceUDN, DeviceIP), true);

                // Tell UPnPLib to remove device
                if (DeviceUDN != null)
                {
                    string strUDN = DeviceUDN;
                    DeviceUDN = null;
                    WiUPnPInterface.WiUPnPCPIgnoreDevice(strUDN);
                }
            }
        }

        bool GetDeviceMacAddress(string UDN, out string macAddressOut)
        {
            macAddressOut = String.Empty;

            if (UDN == null || UDN.Length < 1)
                return false;

            StringBuilder strBuilder = new StringBuilder(17);
            Byte[] UDN_ByteArray = Encoding.ASCII.GetBytes(UDN);

            int iEncodedIndex = UDN_ByteArray.Length - 12; // last 12 bytes of the UDN is the mac address

            if (iEncodedIndex >= 0)
            {
                for (int i = 0; i < 5; i++)
                {
                    strBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0}{1}-", (char)UDN_ByteArray[iEncodedIndex], (char)UDN_ByteArray[iEncodedIndex + 1]);
                    iEncodedIndex += 2;
                }

                strBuilder.AppendFormat(CultureInfo.InvariantCulture, "{0}{1}", (char)UDN_ByteArray[iEncodedIndex], (char)UDN_ByteArray[iEncodedIndex + 1]);
            }

            macAddressOut = strBuilder.ToString();

            bool valid = G.IsValidMA(macAddressOut);

            return valid;
        }

        // Returns true if Evrotec is in a state where syriren devices should get accepted
        //
        // Reasons to reject:
        // - the password of one or more camera is in the process of changing, which means
        //   no cameras are allowed to be found
        // - the original firmware update is in progress, this is allowed and other cams listened for
        //   during the original upgradee but now we need to make sure this doesn't happen since 
        //   the camera sends out a HeartBeat 1:1 after the old firmware has been replaced.  That
        //   heartbeat can cause the camera list to get corrupted.
        private bool IsEvrotecAcceptingSyriRenDevices()
        {
            bool accept = false; ;
            string reason = String.Empty;

            if (G.bAppTerminating == true)  // shut down
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "UPnP AddSink rejected for device '{0}' at IP {1} (Evrotec shutting down)", DeviceFriendlyName, DeviceIP));
                return false; ;
            }

            if (!accept)
            {
                // We can't accept the AddSink message when we're in the middle of changing the software password - we can't 
                // update to the new password until after the change is complete.
                if (G.Password.bAddSinkDisable == true)
                {
                    accept = true;
                    reason = "password change in progress";
                }
            }

            if (!accept)
            {
                // We can't accept the AddSink message when we're in the middle of a firmware update since part of the firmware
                // update process requires the camera to be reset for a period of time.  If we accept the addsink message after
                // the update has been applied but before all cameras have been reset, we end up in a race condition to 
                // receive the message and create a new camera object or update an existing one when we receive the UPnP 
                // removed message.
                if (CFirmwareUpdateCheck.bUpdateInProgress == true)
                {
                    accept = true;
                    reason = "firmware update in progress";
                }
            }

            if (!accept)
            {
                // We can't accept the AddSink message when camera discovery is inhibited.  This happens when we need to 
                // recycle the camera list.  If we accept cameras while the camera list is being recycled we end up with
                // mismatches, double inserts, etc.
                if (G.CameraMgr.bInhibitCameraDiscovery == true)
                {
                    accept = true;
                    reason = "camera discovery inhibited";
                }
            }

            if (accept)
            {

                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "UPnP AddSink rejected for device '{0}' at IP {1} ({2})", DeviceFriendlyName, DeviceIP, reason));
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Remove Device called for {0}. Caller AddSink ({1})", DeviceIP, reason));
                if (DeviceUDN != null)
                {
                    string strUDN = DeviceUDN;
                    DeviceUDN = null;
                    WiUPnPInterface.WiUPnPCPRemoveDevice(strUDN);

                    // If we are not in the middle of a wizard, rescan to find the cams
                    // This can happen when the user has changed the password after the first run
                    // We need to remove the cameras so we get another add messages with the new password
                    if (!G.MainForm.bFirstRunWizardActive)
                    {
                    WiUPnPInterface.WiRescan(4, 1000, 4000);
                }
                }
                return false; ;
            }

            // We are OK to allow the SyriRen device to get added
            return true;
        }

        class WiUPnPCallErrorNeedToRemoveDevice : Exception
        {
            public WiUPnPCallErrorNeedToRemoveDevice(string message) : base(message) { }
        }

        class WiUPnPCallErrorNeedToIgnoreDevice : Exception
        {
            public WiUPnPCallErrorNeedToIgnoreDevice(string message) : base(message) { }
        }

        bool EnableControlPointOnDevice(string macAddress)
        {
            // macAddress is needed later when CCameraMgr::handleAddSink is called to complete the process and create a camera object.  
            // We don't want to waste memory and CPU creating our internal represtation of the device if we're not going to be able to 
            // authenticate with it.  Since this function is executed in the UPnP callback thread, we don't have any inforamtion about
            // this specific camera before being called.  The only way we can tell which device the call is for is the macAddress.
            CCamera cam = G.CameraMgr.MacAddress2Camera(macAddress);
            sbyte cameraNumber = 0;

            if(cam != null)
            {
                cameraNumber = cam.s8CameraNumber;
            }

            System.Version firmwareVersion = null;

            try
            {
                // First find out what version of firmware the camera is running.  If it is less than 1.55, we don't require authentication 
                // and can skip right to EnableControlPoint.  If it is 1.55 or above, we have to authenticate.  The firmware must be updated
                // on the device before doing this.
                // 
                // We retrieve the firmware version in two parts
                Int16 firmwareRevMajor = -1;
                bool retValue;

                retValue = WiUPnPInterface.WiUPnPCPGetFirmwareRevMajor(DeviceUDN, out firmwareRevMajor);

                if (retValue == false)
                {
                    throw new WiUPnPCallErrorNeedToRemoveDevice(string.Format(CultureInfo.InvariantCulture, "WiUPnPCPGetFirmwareRevMajor failed"));
                }

                Int16 firmwareRevMinor = -1;

                retValue = WiUPnPInterface.WiUPnPCPGetFirmwareRevMinor(DeviceUDN, out firmwareRevMinor);

                if (retValue == false)
                {
                    throw new WiUPnPCallErrorNeedToRemoveDevice(string.Format(CultureInfo.InvariantCulture, "WiUPnPCPGetFirmwareRevMinor failed"));
                }

                firmwareVersion = new Version(firmwareRevMajor, firmwareRevMinor);

                if (firmwareVersion < new Version(1, 55))
                {
                    // If firmware version is under 1.55, we can skip authentication and go right to enabling the control point
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "Cam {0}, UPnP AddSink skipped authentication for older firmware device (version {1}) '{2}' ({3}) at IP {4} and MAC {5}.",
                            cameraNumber, firmwareVersion, DeviceFriendlyName, DeviceUDN, DeviceIP, macAddress));
                    return true;
                }

                // Retrieve the challenge from the device
                String challenge = null;
                int clientStatus = Int32.MaxValue;

                retValue = WiUPnPInterface.WiUPnPCPGetChallenge(DeviceUDN, out challenge, out clientStatus);

                if (retValue == false)
                {
                    throw new WiUPnPCallErrorNeedToRemoveDevice(string.Format(CultureInfo.InvariantCulture, "WiUPnPCPGetChallenge failed"));
                }

                if (clientStatus != 0)
                {
                    if (clientStatus == Int32.MaxValue)
                    {
                        throw new WiUPnPCallErrorNeedToRemoveDevice(string.Format(CultureInfo.InvariantCulture,
                             "WiUPnPCPGetChallenge did not set the clientStatus (still UNDEFINED)"));
                    }

                    throw new WiUPnPCallErrorNeedToIgnoreDevice(string.Format(CultureInfo.InvariantCulture,
                             " ignoring device, GetChallenge failed (status: 0x{0:x8}", clientStatus));
                }

                if (challenge == null || challenge.Length < 1)
                {
                    throw new WiUPnPCallErrorNeedToRemoveDevice(string.Format(CultureInfo.InvariantCulture,
                        "WiUPnPCPGetChallenge returned {0} string for the challenge", (challenge == null ? "a null" : "an empty")));
                }

                // Compile the authentication code string we need to achieve authentication.  This is a function of the challenge
                // as well as the software password.
                String authenticationCodeString = string.Empty;

                try
                {
                    authenticationCodeString = G.Password.GenerateAuthenticationCodeString(challenge);
                }
                catch (Exception ex)
                {
                    throw new WiUPnPCallErrorNeedToIgnoreDevice(string.Format(CultureInfo.InvariantCulture,
                        " ignoring device, GenerateAuthenticationCodeString failed (exception: {0})", ex.Message));
                }
                // Use the authenticationCodeString to attempt authentication with the device and get a client status
                clientStatus = Int32.MaxValue;
                retValue = WiUPnPInterface.WiUPnPCPSetClientEnable(DeviceUDN, authenticationCodeString, out clientStatus);
                if (retValue == false)
                {
                    bool usingDefaultPW = G.Password.IsCameraClientSoftwarePasswordUsingDefault();

                    throw new WiUPnPCallErrorNeedToRemoveDevice(string.Format(CultureInfo.InvariantCulture,
                             " WiUPnPCPSetClientEnable failed for {0}", usingDefaultPW ? "default password" : "custom password"));
                }

                if (clientStatus != 0)
                {
                    bool deviceSoftwarePasswordChangeSuccesful = false;
                    bool isAnOutdatedSyriRenDevice = FirmwareDevicesNeedingNewSoftwarePassword.IsDefaultPasswordDeviceAllowed(macAddress);

                    if (isAnOutdatedSyriRenDevice)
                    {
                        //
                        // At this point it is possible that the device could be using the default password and Evrotec has a new software password.
                        // We own all the devices in the factory that we've shipped in factory config that we know use the default password that
                        // Evrotec still uses.  It is possible that a user could have purchased one of those devices off the street, and it would not
                        // be a device with our predetermined MAC address list.  However, the user would still be using an old firmware version
                        // on that device, making it impossible to change the software password on that device.  Basically it would become a
                        // permanently unusable device inspite of the user's efforts.  The only way to improve this situation would be to replace
                        // the device.
                        //
                        // We shouldn't add a device we can't authenticate with.  We have to try to set the code with the default password in this
                        // case.  This will allow us to upgrade firmware.  Beyond that we need to disable the feature to reset the password for
                        // outdated devices, as well as provide the user with a way to prevent outdated firmware from getting installed.  This
                        // prevents both the case where a user's password had been set by Evrotec in the past, but an outdated firmware update
                        // was performed later (eg. firmware update over wifi via UPnP), and even if the firmware update was skipped in the UI,
                        // they would not be able to use Evrotec or LiveViewer anyway.
                        //
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, 
                            "Cam {0}, call to SetClientEnable returned status of 0x{1:x8}, but device marked as needing to be configured with software password. Device '{2}' ({3}) at IP {4}", 
                            cameraNumber, clientStatus, DeviceFriendlyName, DeviceUDN, DeviceIP));

                        ConfigureNewSoftwarePasswordResult result = ConfigureDeviceWithNewSoftwarePassword(macAddress, challenge);

                        switch (result)
                        {
                            case ConfigureNewSoftwarePasswordResult.Success:
                                deviceSoftwarePasswordChangeSuccesful = true;
                                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, 
                                    "Cam {0}, configured new device with software password. Device '{1}' ({2}) at IP {3}", 
                                    cameraNumber, DeviceFriendlyName, DeviceUDN, DeviceIP));
                                break;
                            case ConfigureNewSoftwarePasswordResult.NotADefaultSoftwarePasswordDevice:
                                deviceSoftwarePasswordChangeSuccesful = false;
                                // Not a problem, just means that this firmware device is using a password other than the default and
                                // was deployed internally with that custom password. We just ignore this device as it can't be supported
                                // due to the initial failure to authenticate with a non-default password.  By returning false here,
                                // we allow WiUPnP to receive another AddSink message the next time the device reannounces itself.
                                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, 
                                    "Cam {0}, attempted but failed to configure new device with software password (result: {1}). Device '{2}' ({3}) at IP {4}",
                                    cameraNumber, result, DeviceFriendlyName, DeviceUDN, DeviceIP), true);
                                break;
                            case ConfigureNewSoftwarePasswordResult.IsDefaultPasswordDeviceButFailedToChangePassword:
                            case ConfigureNewSoftwarePasswordResult.UPnPError:
                            case ConfigureNewSoftwarePasswordResult.UnexpectedError:
                                deviceSoftwarePasswordChangeSuccesful = false;
                                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, 
                                    "Cam {0}, attempted but failed to configure new device with software password (result: {1}). Device '{2}' ({3}) at IP {4}",
                                    cameraNumber, result, DeviceFriendlyName, DeviceUDN, DeviceIP), true);
                                throw new WiUPnPCallErrorNeedToRemoveDevice(string.Format(CultureInfo.InvariantCulture,
                                    "ConfigureDeviceWithNewSoftwarePassword was unsuccessful - problem authenticating"));
                        }
                    }

                    if (!deviceSoftwarePasswordChangeSuccesful)
                    {
                        if (clientStatus == 0x78B) // WiUPnPC_DECLINE_CHALLENGE clientStatus
                        {
                            throw new WiUPnPCallErrorNeedToRemoveDevice(string.Format(CultureInfo.InvariantCulture,
                                 "SetClientEnable was unsuccessful - challenge not accepted, clientStatus: {0}", clientStatus));
                        }
                        else
                        {
                            throw new WiUPnPCallErrorNeedToIgnoreDevice(string.Format(CultureInfo.InvariantCulture, 
                                " ignoring device, SetClientEnable failed (status: 0x{0:x8}).{1}", 
                                clientStatus, isAnOutdatedSyriRenDevice ? " Device marked as needing new software password update, but failed to update" : ""));
                        }
                    }
                }
            }
            catch (WiUPnPCallErrorNeedToRemoveDevice ex)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, 
                    "Cam {0}, UPnP AddSink rejected for device '{1}' at IP {2} ({3})", cameraNumber, DeviceFriendlyName, DeviceIP, ex.Message), true);
                // Tell UPnPLib to remove device
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, 
                    "Cam {0}, Remove Device called for {1} (caller {2})", cameraNumber, DeviceIP, "EnableControlPointOnDevice"));
                if (DeviceUDN != null)
                {
                    string strUDN = DeviceUDN;
                    DeviceUDN = null;
                    WiUPnPInterface.WiUPnPCPRemoveDevice(strUDN);
                    WiUPnPInterface.WiRescan(4, 1000, 4000);
                }
                return false;
            }
            catch (WiUPnPCallErrorNeedToIgnoreDevice ex)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, 
                    "Cam {0}, UPnP AddSink {1}. Device '{2}' ({3}) at IP {4} and MAC {5}", cameraNumber, ex.Message, DeviceFriendlyName, DeviceUDN, DeviceIP, macAddress), true);
                // Tell UPnPLib to ignore the device (don't promote to a camera object), it useless to do otherwise
                // because we can't authenticate with this device
                if (DeviceUDN != null)
                {
                    string strUDN = DeviceUDN;
                    DeviceUDN = null;
                    WiUPnPInterface.WiUPnPCPIgnoreDevice(strUDN);
                }
                return false;
            }
            catch (Exception ex)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "Cam {0}, UPnP AddSink rejected for device '{1}' at IP {2} (Unexpected error: {3}).", cameraNumber, DeviceFriendlyName, DeviceIP, ex.Message), true);
                // Tell UPnPLib to remove device
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Cam {0}, Remove Device called for {1} (caller {2})", cameraNumber, DeviceIP, "EnableControlPointOnDevice"));
                if (DeviceUDN != null)
                {
                    string strUDN = DeviceUDN;
                    DeviceUDN = null;
                    WiUPnPInterface.WiUPnPCPRemoveDevice(strUDN);
                    WiUPnPInterface.WiRescan(4, 1000, 4000);
                }
                return false;
            }

            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, 
                "Cam {0}, authenticated successfully with '{1}' ({2}), IP {3}.", cameraNumber, DeviceFriendlyName, DeviceUDN, DeviceIP));

            // We're done with the job only if the device is successfully authenticated
            // When all the devices on the network that are firmware is deemed out of date because
            // they respond with "DECLINE_CHALLENGE" on authentication attempt, the FirmwareDevicesNeedingNewSoftwarePassword list gets flushed
            // and we start this authentication process from scratch with the default password as the software password.  
            // This is OK because Evrotec fails the firmware version check and sets 
            // the software password back to the default.  Also if the devices were really outdated, we couldn't talk to them (so 
            // no point in flushing the list).  Also we *should* flush the list if we actually receive no device announcement response
            // while performing a default-password environment UPnP scan (the implication is that no device is on the network).
            FirmwareDevicesNeedingNewSoftwarePassword.RemoveDevice(macAddress);

            // This device is excluded from the IP address reset
            if (String.Compare(macAddress, "00-12-AB-00-00-36", true, CultureInfo.InvariantCulture) == 0)
                    return true;

            // Check to see if the device needs its IP addresses reset after playing with static IP
            // Only for firmware newer than 2.1 on a link-local address while the DHCP server is running
            if ((firmwareVersion > new Version(2, 1)) && (DeviceIP.StartsWith("169.254", true, CultureInfo.InvariantCulture)) && (CCamMaint.IsDhcpServerStart().Equals (true)))
            {
                string dot1_ipaddress = null;

                if (CCamMaint.DhcpGetManualIp(macAddress, out dot1_ipaddress))
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "Cam {0}, Device UDN {1}, Version {2} and  IP {3} needs to be changed to IP {4}",
                            cameraNumber, DeviceUDN, firmwareVersion, DeviceIP, dot1_ipaddress));

                    if (WiUPnPInterface.WiUPnPCPSetIpAddress(DeviceUDN, dot1_ipaddress))
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Cam {0}, successfully changed IP address {1}, Device UDN {2}, Version {3}, previous IP {4}",
                                cameraNumber, dot1_ipaddress, DeviceUDN, firmwareVersion, DeviceIP));
                    }
                    else
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                            "Cam {0}, failed to change IP address {1}, Device UDN {2}, Version {3}, existing IP address {4}",
                            cameraNumber, dot1_ipaddress, DeviceUDN, firmwareVersion, DeviceIP), true);
                    }
                }
                //Remove and Re-Add will allow the new IP address.
                WiUPnPInterface.WiUPnPCPRemoveDevice(DeviceUDN);
                WiUPnPInterface.WiRescan(4, 1000, 4000);
                return false;
            }
            return true;
        }

        enum ConfigureNewSoftwarePasswordResult
        {
            Success,
            IsDefaultPasswordDeviceButFailedToChangePassword,
            NotADefaultSoftwarePasswordDevice,
            UPnPError,
            UnexpectedError
        };

        ConfigureNewSoftwarePasswordResult ConfigureDeviceWithNewSoftwarePassword(string macAddress, String challenge)
        {
            string authCodeUsingDefaultPassword = string.Empty;
            try
            {
                authCodeUsingDefaultPassword = G.Password.GenerateAuthenticationCodeStringForDefaultPassword(challenge);
            }
            catch (Exception ex)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "ConfigureDeviceWithNewSoftwarePassword failed to generate authentication code for device with MAC address {0}: {1}", macAddress, ex.Message), true);
                return ConfigureNewSoftwarePasswordResult.UnexpectedError;
            }

            // Use the authCodeUsingDefaultPassword to attempt authentication with the device and get a client status
            int clientStatus = Int32.MaxValue;
            bool retValue = WiUPnPInterface.WiUPnPCPSetClientEnable(DeviceUDN, authCodeUsingDefaultPassword, out clientStatus);
            if (retValue == false)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "ConfigureDeviceWithNewSoftwarePassword failed call to WiUPnPCPSetClientEnable for device with MAC address {0}", macAddress), true);
                return ConfigureNewSoftwarePasswordResult.UPnPError;
            }

            if (clientStatus != 0)
            {
                // This is not an error and doesn't constitute a failure.  We've received a "decline challenge" failure for a reason 
                // other than a firmware version mismatch.  It indicates we tried to authenticate with the default password but the firmware 
                // in this device is not using the default password.  We just ignore it and think of it as a "not found" device.
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "ConfigureDeviceWithNewSoftwarePassword failed to authenticate for device with MAC address {0}, status: 0x{1:x8}", macAddress, clientStatus), true);
                return ConfigureNewSoftwarePasswordResult.NotADefaultSoftwarePasswordDevice;
            }

            string challengeUsingDefaultPassword = null;
            clientStatus = Int32.MaxValue;
            retValue = WiUPnPInterface.WiUPnPCPGetChallenge(DeviceUDN, out challengeUsingDefaultPassword, out clientStatus);
            if (retValue == false)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "ConfigureDeviceWithNewSoftwarePassword failed call to WiUPnPCPGetChallenge for device with MAC address {0}", macAddress), true);
                return ConfigureNewSoftwarePasswordResult.UPnPError;
            }

            if (clientStatus != 0)
            {
                if (clientStatus == Int32.MaxValue)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, 
                        "ConfigureDeviceWithNewSoftwarePassword failed for device with MAC address {0}. WiUPnPCPGetChallenge didn't set clientStatus (still UNDEFINED).", macAddress), true);
                }
                else
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                        "ConfigureDeviceWithNewSoftwarePassword failed for device with MAC address {0}. GetChallenge rejected attempt with status 0x{1:x8}.", macAddress, clientStatus), true);
                }

                return ConfigureNewSoftwarePasswordResult.IsDefaultPasswordDeviceButFailedToChangePassword;
            }

            if (challengeUsingDefaultPassword == null || challengeUsingDefaultPassword.Length < 1)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "ConfigureDeviceWithNewSoftwarePassword failed for device with MAC address {0}. WiUPnPCPGetChallenge returned {1} string for the challenge.",
                    macAddress, (challengeUsingDefaultPassword == null ? "a null" : "an empty")), true);
                return ConfigureNewSoftwarePasswordResult.UnexpectedError;
            }

            // Prepare to do the password change on the remote device by encrypting the password with the challenge that we just got.

            string authCodeUsingDefaultPassword2 = string.Empty;
            string encryptedNewPassword = string.Empty;
            try
            {
                authCodeUsingDefaultPassword2 = G.Password.GenerateAuthenticationCodeStringForDefaultPassword(challengeUsingDefaultPassword);
                encryptedNewPassword = G.Password.EncryptNewPasswordForTransitForDefaultPassword();
            }
            catch (Exception ex)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "ConfigureDeviceWithNewSoftwarePassword failed to encrypt new password for device with MAC address {0}: {1}", macAddress, ex.Message), true);
                return ConfigureNewSoftwarePasswordResult.IsDefaultPasswordDeviceButFailedToChangePassword;
            }

            // Change the password on the remote device - (eg the software password we add here to the remote device needs to be the same 
            // as the password we use when changing the password in Evrotec).  Note that the challenge code (and therefore the authCodeStr)
            // will actually change after we do this, so we need to login interactively after.
            clientStatus = Int32.MaxValue;
            retValue = WiUPnPInterface.WiUPnPCPSetCamPassword(DeviceUDN, authCodeUsingDefaultPassword2, encryptedNewPassword, out clientStatus);
            if (retValue == false)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "ConfigureDeviceWithNewSoftwarePassword failed call to WiUPnPCPSetCamPassword for device with MAC address {0}", macAddress), true);
                return ConfigureNewSoftwarePasswordResult.UPnPError;
            }

            if (clientStatus != 0)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture,
                    "ConfigureDeviceWithNewSoftwarePassword failed to set the new password for device with MAC address {0}, status: 0x{1:x8}", 
                    macAddress, clientStatus), true);
                return ConfigureNewSoftwarePasswordResult.IsDefaultPasswordDeviceButFailedToChangePassword;
            }

            return ConfigureNewSoftwarePasswordResult.Success;
        }
    }
}

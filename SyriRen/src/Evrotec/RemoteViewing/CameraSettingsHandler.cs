/*
 * Reads and writes the remote-viewing settings of one camera, found by MAC address through the
 * shared camera manager. Get fills the caller's constraints object with the allowed resolutions,
 * bit rates, frame rates and alert actions. It also copies the camera's current values into the
 * caller's properties object, adding the current frame or bit rate to the allowed lists when it is
 * missing. Set compares each incoming value with the camera's control structure or properties and
 * stages the changes in that structure. It then writes the structure once, applies alert settings,
 * restarts video if the resolution changed, refreshes the setup UI and logs the changes it
 * recorded. Missing or undetected cameras are reported through result enums, not exceptions.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Globalization;
using System.Reflection;

using SyriRen.Logging;

using Syriren.Core.Interfaces;
using Syriren.Core.Attributes;
using Syriren.Core.Types;

using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.Scheduler;
using SyriRen.Evrotec.XMPP;

namespace SyriRen.Evrotec.RemoteViewing
{
    /// <summary>
    /// Stateless handler: both public entry points are static and work only on the CCamera found
    /// for the given MAC address and on the global objects reached through G.
    /// </summary>
    public class CameraSettingsHandler
    {
        /// <summary>
        /// byte1 and byte0 turn a bool into the 1 or 0 flag bytes held in the camera control
        /// structure, so a bool from the caller can be compared with, and stored in, those byte
        /// fields.
        /// </summary>
        private const byte byte1 = 1;
        private const byte byte0 = 0;

        /// <summary>
        /// Both ref parameters must already be created by the caller, because this method only sets
        /// their members and appends to their lists; it never assigns new objects to them. Returns
        /// Ok, CameraNotFound, CameraNotReady or UnexpectedError, and fills the outputs only when
        /// it returns Ok.
        /// </summary>
        public static CameraGetSettingsResult Get(MacAddress macAddress, ref ICamera cameraProperties, ref ICameraConstraints cameraConstraints)
        {
            // The thread culture is set first because the display labels below are formatted with
            // CultureInfo.CurrentCulture from localized resources.
            SyriRenCultureManager.SetThreadCulture();

            // Any null argument ends the call at once, so the later member accesses on the three
            // arguments never see null.
            if ((macAddress == null) || (cameraProperties == null) || (cameraConstraints == null))
            {
                G.EvrotecEventLog.Write(LogLevel.Error, String.Format(CultureInfo.InvariantCulture,
                    "CameraSettingsHandler.Get: null argument passed in.  Returning CameraUnexpectedError."));
                return CameraGetSettingsResult.UnexpectedError;
            }

            CameraGetSettingsResult result = CameraGetSettingsResult.Ok;
            // The MAC address is turned into the camera manager's string form before lookup; a
            // null result means no camera with that address is known.
            CCamera camera = G.CameraMgr.MacAddress2Camera(macAddress.ToEvrotecString());
            if (camera == null)
            {
                G.EvrotecEventLog.Write(LogLevel.Error, String.Format(CultureInfo.InvariantCulture,
                        "CameraSettingsHandler.Get: Camera not found for MAC address {0}.", macAddress.ToEvrotecString()));
                result = CameraGetSettingsResult.CameraNotFound;
            }
            else if (!camera.bIsDetected_UPnP)
            {
                // A camera that is known but not UPnP detected is reported as not ready, and the
                // outputs are left untouched.
                G.EvrotecEventLog.Write(LogLevel.Error, String.Format(CultureInfo.InvariantCulture,
                        "Cam {0}, CameraSettingsHandler.Get: Camera '{1}' ({2}) not UPnP detected. /H{3}", camera.s8CameraNumber, camera.strAssignedName, camera.strMacAddress_Camera, camera.s8Index));
                result = CameraGetSettingsResult.CameraNotReady;
            }
            else
            {
                G.EvrotecEventLog.Write(LogLevel.Event, String.Format(CultureInfo.InvariantCulture,
                    "Cam {0}, CameraSettingsHandler.Get: Getting camera settings for '{1}' ({2}). /H{3}", camera.s8CameraNumber, camera.strAssignedName, camera.strMacAddress_Camera, camera.s8Index));

                // The limits below are fixed for every camera: motion sensitivity runs 0 to 100,
                // minimum alert motion 0 to 99 seconds, and maximum alert frequency 0 to 99
                // minutes. Set enforces the same alert ranges.
                cameraConstraints.MaxNameLength = C.s8MaxLenCameraName;
                cameraConstraints.MotionSensitivityMin = 0;
                cameraConstraints.MotionSensitivityMax = 100;
                cameraConstraints.MinAlertMotionMin = 0;
                cameraConstraints.MinAlertMotionMax = 99;
                cameraConstraints.MinAlertMotionUnits = "seconds";
                cameraConstraints.MaxAlertFrequencyMin = 0;
                cameraConstraints.MaxAlertFrequencyMax = 99;
                cameraConstraints.MaxAlertFrequencyUnits = "minutes";

                // Each allowed entry pairs a localized display text (Key) with the machine value
                // (Value) that Set expects back. VGA offers 400, 600 and 800 kbps. The same values
                // are checked in SetBitRate.
                AllowedResolution vgaRes = cameraConstraints.AllowedResolutions.AddNew(
                        CamRes.VGA_640x480.GetDescription(Properties.Resources.ResourceManager),
                        CamRes.VGA_640x480.GetShortDescription());
                vgaRes.AllowedBitRates.Add(new KeyValuePair<string, string>(
                        String.Format(CultureInfo.CurrentCulture, Resources.BitRate_0_KilobitsPerSecond, 400), "400"));
                vgaRes.AllowedBitRates.Add(new KeyValuePair<string, string>(
                        String.Format(CultureInfo.CurrentCulture, Resources.BitRate_0_KilobitsPerSecond, 600), "600"));
                vgaRes.AllowedBitRates.Add(new KeyValuePair<string, string>(
                        String.Format(CultureInfo.CurrentCulture, Resources.BitRate_0_KilobitsPerSecond, 800), "800"));

                // QVGA offers 150, 300, 450 and 600 kbps, matching the list that SetBitRate
                // accepts when the structure's width is the QVGA width.
                AllowedResolution qvgaRes = cameraConstraints.AllowedResolutions.AddNew(
                        CamRes.QVGA_320x240.GetDescription(Properties.Resources.ResourceManager),
                        CamRes.QVGA_320x240.GetShortDescription());
                qvgaRes.AllowedBitRates.Add(new KeyValuePair<string, string>(
                        String.Format(CultureInfo.CurrentCulture, Resources.BitRate_0_KilobitsPerSecond, 150), "150"));
                qvgaRes.AllowedBitRates.Add(new KeyValuePair<string, string>(
                        String.Format(CultureInfo.CurrentCulture, Resources.BitRate_0_KilobitsPerSecond, 300), "300"));
                qvgaRes.AllowedBitRates.Add(new KeyValuePair<string, string>(
                        String.Format(CultureInfo.CurrentCulture, Resources.BitRate_0_KilobitsPerSecond, 450), "450"));
                qvgaRes.AllowedBitRates.Add(new KeyValuePair<string, string>(
                        String.Format(CultureInfo.CurrentCulture, Resources.BitRate_0_KilobitsPerSecond, 600), "600"));

                // Frame rate values are stored ten times the frames per second. The label shows
                // 15, 10 or 5 FPS, while the value is "150", "100" or "50", which are exactly the
                // three rates SetFrameRate accepts.
                cameraConstraints.AllowedFrameRates.Add(new KeyValuePair<string, string>(
                        String.Format(CultureInfo.CurrentCulture, Resources.RemoteViewing_CameraSettingsHandler_FPS, 15), "150"));
                cameraConstraints.AllowedFrameRates.Add(new KeyValuePair<string, string>(
                        String.Format(CultureInfo.CurrentCulture, Resources.RemoteViewing_CameraSettingsHandler_FPS, 10), "100"));
                cameraConstraints.AllowedFrameRates.Add(new KeyValuePair<string, string>(
                        String.Format(CultureInfo.CurrentCulture, Resources.RemoteViewing_CameraSettingsHandler_FPS, 5), "50"));

                // Alert actions use the enum name as the value, so Set can turn the returned
                // string back into the enum with Enum.Parse.
                cameraConstraints.AlertActions.Add(new KeyValuePair<string, string>(CCamera.AlertActions.DoNothing.GetDescription(
                        Properties.Resources.ResourceManager), CCamera.AlertActions.DoNothing.ToString()));
                cameraConstraints.AlertActions.Add(new KeyValuePair<string, string>(CCamera.AlertActions.SendTextMsg.GetDescription(
                        Properties.Resources.ResourceManager), CCamera.AlertActions.SendTextMsg.ToString()));
                cameraConstraints.AlertActions.Add(new KeyValuePair<string, string>(CCamera.AlertActions.SendVideoFrame.GetDescription(
                        Properties.Resources.ResourceManager), CCamera.AlertActions.SendVideoFrame.ToString()));
                cameraConstraints.AlertActions.Add(new KeyValuePair<string, string>(CCamera.AlertActions.SendVideoSegment.GetDescription(
                        Properties.Resources.ResourceManager), CCamera.AlertActions.SendVideoSegment.ToString()));

                // Online is set to true without a further check, because reaching this branch
                // already means the camera was found and UPnP detected.
                cameraProperties.SiteGuid = new Guid(G.GetSiteGuid());
                cameraProperties.Online = true;
                cameraProperties.Firmware = camera.strFirmwareVersion;
                cameraProperties.Name = camera.strCamNameNotNullOrEmpty;
                cameraProperties.ProductId = camera.ProductId;
                cameraProperties.Mirror = camera.bImageMirror;
                cameraProperties.Invert = camera.bImageFlip;
                // res starts as the QVGA entry, so a camera whose resolution is neither VGA nor
                // QVGA gets its bit rate checked against the QVGA list, and its Resolution
                // property is left unset.
                AllowedResolution res = qvgaRes;
                if (camera.CamResolution == CamRes.VGA_640x480)
                {
                    cameraProperties.Resolution = CamRes.VGA_640x480.GetShortDescription();
                    res = vgaRes;
                }
                else if (camera.CamResolution == CamRes.QVGA_320x240)
                {
                    cameraProperties.Resolution = CamRes.QVGA_320x240.GetShortDescription();
                    res = qvgaRes;
                }
                // The frame rate is passed on still multiplied by ten, for example 150 for 15 FPS,
                // so it can be matched against the Value strings added above.
                cameraProperties.FrameRate = camera.u16FrameRateX10;

                // The invariant culture keeps the number in plain digits, so "150" compares equal
                // to the stored values whatever the thread culture is.
                string frameRate = cameraProperties.FrameRate.ToString(CultureInfo.InvariantCulture);
                bool frameRateFound = false;
                foreach (KeyValuePair<string, string> fr in cameraConstraints.AllowedFrameRates)
                {
                    if (fr.Value == frameRate)
                    {
                        frameRateFound = true;
                        break;
                    }
                }

                // A current rate outside the fixed list is appended with its own label, so the
                // client can still show the camera's real setting. For a stored 200, the label is
                // built from 200 / 10 and the value is "200".
                if (!frameRateFound)
                {
                    cameraConstraints.AllowedFrameRates.Add(new KeyValuePair<string, string>(
                            String.Format(CultureInfo.CurrentCulture, Resources.RemoteViewing_CameraSettingsHandler_FPS,
                            cameraProperties.FrameRate / 10), frameRate));
                }

                // Bit rate is matched only against the list of the resolution chosen above. A
                // camera at VGA with 300 kbps would get "300" appended to the VGA list.
                cameraProperties.BitRate = camera.u16TargetBitrateKbps;
                string bitRate = cameraProperties.BitRate.ToString(CultureInfo.InvariantCulture);
                bool bitRateFound = false;
                foreach (KeyValuePair<string, string> br in res.AllowedBitRates)
                {
                    if (br.Value == bitRate)
                    {
                        bitRateFound = true;
                        break;
                    }
                }

                if (!bitRateFound)
                {
                    res.AllowedBitRates.Add(new KeyValuePair<string, string>(
                            String.Format(CultureInfo.CurrentCulture, Resources.BitRate_0_KilobitsPerSecond,
                            bitRate), bitRate));
                }

                // The three LED fields start as null and are set only for the device types below
                // that support them. Set treats null as "leave unchanged", so types not listed
                // never have their LEDs touched remotely.
                cameraProperties.EnableStatusLed = null;
                cameraProperties.EnableMotionLed = null;
                cameraProperties.EnableBacklight = null;
                switch (camera.DeviceType)
                {
                    case FirmwareDeviceType.SyriRenStandardCamera:
                    case FirmwareDeviceType.SyriRenStandardPoECamera:
                    case FirmwareDeviceType.SyriRenGoldenCamera:
                        // The status LED is reported only for these types when firmware is 1.54 or
                        // later. SetLEDs applies the same version check before writing it.
                        if (camera.GetFwVersion() >= new System.Version(1, 54))
                        {
                            cameraProperties.EnableStatusLed = camera.bEnableStatusLEDs;
                        }
                        cameraProperties.EnableMotionLed = camera.bEnableMotionLED;
                        break;

                    case FirmwareDeviceType.SyriRenOutdoorCamera:
                    case FirmwareDeviceType.SyriRenDayNightCamera:
                    case FirmwareDeviceType.SyriRenDayNightPoECamera:
                        cameraProperties.EnableMotionLed = camera.bEnableMotionLED;
                        break;

                    // On this device type the motion LED flag is reported as a backlight setting
                    // instead, and SetLEDs writes EnableBacklight back to the same flag.
                    case FirmwareDeviceType.SyriRenSpyCamera:
                        cameraProperties.EnableBacklight = camera.bEnableMotionLED;
                        break;
                }

                // Motion sensitivity is passed through unscaled and is expected within the 0 to
                // 100 range set in the constraints above.
                cameraProperties.EnableMotionDetection = camera.MD_bEnabledInCamera;
                cameraProperties.MotionSensitivity = camera.u16MotionDetSens;

                //Get alerts settings if email is passing validation
                cameraProperties.AlertsEnabled = null;
                // Alert fields are filled only when the alert email setup validates without
                // errors. Otherwise AlertsEnabled stays null, and SetAlerts then skips all alert
                // changes on the way back in.
                if (G.Mail.ValidateEmailValues(CMail.RecipientsType.AlertsRecipients, true) == CMail.EmailSetupResult.NoErrors)
                {
                    cameraProperties.AlertsEnabled = G.Scheduler.UserAssignedAlertsMode != UserAssignedAlertsMode.ManuallyDisabled;
                    cameraProperties.AlertAction = camera.AlertAction_Manual.ToString();
                    cameraProperties.MinAlertMotion = camera.u16MinMotionForEmail_Manual;
                    // The camera stores the maximum alert frequency in seconds, while the client
                    // works in minutes, so integer division is used here. For example, 300 seconds
                    // becomes 5. SetAlerts multiplies by 60 again.
                    cameraProperties.MaxAlertFrequency = camera.u16MaxFrequencyForEmail_Manual / 60;
                }

                G.EvrotecEventLog.Write(LogLevel.Event, String.Format(CultureInfo.InvariantCulture,
                        "Cam {0}, CameraSettingsHandler.Get: Got camera settings for '{1}' ({2}). /H{3}", camera.s8CameraNumber, camera.strAssignedName, camera.strMacAddress_Camera, camera.s8Index));
            }

            return result;
        }


        /// <summary>
        /// Only Mac is used to find the camera, and every other member of cameraProperties is a
        /// requested value. Returns CameraUnexpectedError only for a null argument or a failed
        /// structure write. Invalid individual values are logged and skipped, but they do not
        /// change the result.
        /// </summary>
        public static CameraSetSettingsResult Set(ICamera cameraProperties)
        {
            if (cameraProperties == null)
            {
                G.EvrotecEventLog.Write(LogLevel.Error, "CameraSettingsHandler.Set: null argument passed in.  Returning CameraUnexpectedError.");
                return CameraSetSettingsResult.CameraUnexpectedError;
            }

            CameraSetSettingsResult result = CameraSetSettingsResult.Ok;
            // Lookup and the readiness checks match Get, so a camera that Get reports on is also
            // one that Set can change.
            CCamera camera = G.CameraMgr.MacAddress2Camera(cameraProperties.Mac.ToEvrotecString());
            if (camera == null)
            {
                G.EvrotecEventLog.Write(LogLevel.Error, String.Format(CultureInfo.InvariantCulture,
                        "CameraSettingsHandler.Set: Camera not found for MAC address {0}.", cameraProperties.Mac.ToEvrotecString()));
                result = CameraSetSettingsResult.CameraNotFound;
            }
            else if (!camera.bIsDetected_UPnP)
            {
                G.EvrotecEventLog.Write(LogLevel.Error, String.Format(CultureInfo.InvariantCulture,
                        "Cam {0}, CameraSettingsHandler.Set: Camera '{1}' ({2}) not UPnP detected. /H{3}", camera.s8CameraNumber, camera.strAssignedName, camera.strMacAddress_Camera, camera.s8Index));
                result = CameraSetSettingsResult.CameraNotReady;
            }
            else
            {
                G.EvrotecEventLog.Write(LogLevel.Event, String.Format(CultureInfo.InvariantCulture,
                    "Cam {0}, CameraSettingsHandler.Set: Setting camera settings for '{1}' ({2}). /H{3}", camera.s8CameraNumber, camera.strAssignedName, camera.strMacAddress_Camera, camera.s8Index));

                // needToUpdateStructure gathers the changes staged in cameraPropertyStructure so
                // that a single SetCamCtrlStructure call writes them all. needToRestartGraph is
                // raised only by a resolution change.
                bool needToUpdateStructure = false;
                bool needToRestartGraph = false;
                strCamCtrl cameraPropertyStructure = camera.strCamCtrl;
                // Each Set helper appends one readable "Old=..., New=..." line per value it
                // changes. The count decides which log message is written at the end.
                List<string> settingsChanged = new List<string>();

                // The name lives on the camera object and not in the control structure, so it does
                // not raise needToUpdateStructure.
                SetName(camera, cameraProperties, settingsChanged);
                SetFlipAndMirror(camera, cameraPropertyStructure, ref needToUpdateStructure, cameraProperties, settingsChanged);
                // SetResolution must run before SetBitRate, because SetBitRate picks the allowed
                // bit rate list from the width already written into the structure. Reversing the
                // order would check a new bit rate against the old resolution.
                SetResolution(camera, cameraPropertyStructure, ref needToUpdateStructure, ref needToRestartGraph, cameraProperties, settingsChanged);
                SetFrameRate(camera, cameraPropertyStructure, ref needToUpdateStructure, cameraProperties, settingsChanged);
                SetBitRate(camera, cameraPropertyStructure, ref needToUpdateStructure, cameraProperties, settingsChanged);
                SetLEDs(camera, cameraPropertyStructure, ref needToUpdateStructure, cameraProperties, settingsChanged);
                SetMotionDetection(camera, cameraPropertyStructure, ref needToUpdateStructure, cameraProperties, settingsChanged);

                // Defaults to true so that a call with nothing staged still counts as success in
                // the log and in the result.
                bool camControlSetResult = true;
                if (needToUpdateStructure)
                {
                    camControlSetResult = camera.SetCamCtrlStructure(cameraPropertyStructure, false);
                }
                if (!camControlSetResult)
                {
                    result = CameraSetSettingsResult.CameraUnexpectedError;
                }

                // Alerts change camera properties directly and are applied after the structure
                // write, so their outcome never affects camControlSetResult.
                SetAlerts(camera, cameraProperties, settingsChanged);

                // A resolution change releases and reinitializes the camera and then starts the
                // video stream again asynchronously, after the new structure has been written.
                if (needToRestartGraph)
                {
                    camera.ReleaseAndInit(true, true, true);
                    camera.StartVideoStream_Async();
                }

                // The setup UI is refreshed even when nothing changed, and the refresh is
                // marshalled onto the UI thread if needed.
                UpdateSetupControlsIfVisible();

                string messageLog;
                // When values changed, the log lists each change on its own tab-indented line and
                // reports whether the structure write succeeded or failed.
                if (settingsChanged.Count > 0)
                {
                    messageLog = String.Format(CultureInfo.InvariantCulture, "Cam {0}, CameraSettingsHandler.Set: "
                            + "Set camera settings for '{1}' ({2}). Structure update {3}. /H{4}" + "\r\n"
                            + "Remotely changed the settings: " + "\r\n"
                                    + "\t" + "{5}",
                            camera.s8CameraNumber, camera.strAssignedName, camera.strMacAddress_Camera, (camControlSetResult ? "succeeded" : "failed"), camera.s8Index,
                            String.Join("\r\n\t", settingsChanged.ToArray()));
                }
                else
                {
                    messageLog = String.Format(CultureInfo.InvariantCulture, "Cam {0}, CameraSettingsHandler.Set: "
                            + "Set camera settings for '{1}' ({2}). No settings changed. /H{3}",
                            camera.s8CameraNumber, camera.strAssignedName, camera.strMacAddress_Camera, camera.s8Index);
                }
                G.EvrotecEventLog.Write(LogLevel.Event, messageLog);
            }

            return result;
        }
        
        /// <summary>
        /// Compares with the assigned name, not the non-empty display name that Get returns, so a
        /// camera with an empty assigned name can record a change here even when the client sent
        /// the name back unchanged.
        /// </summary>
        private static void SetName(CCamera camera, ICamera cameraProperties, List<string> settingsChanged)
        {
            if (camera.strAssignedName != cameraProperties.Name)
            {
                settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Name: Old={1}, New={2}",
                        camera.s8CameraNumber, camera.strAssignedName, cameraProperties.Name));
                camera.strAssignedName = cameraProperties.Name;
            }
        }

        /// <summary>
        /// Changes are detected against the structure's byte flags. Firmware 1.98 or later stages
        /// the new flag in the structure. Older firmware assigns the camera property instead and
        /// does not raise needToUpdateStructure.
        /// </summary>
        private static void SetFlipAndMirror(CCamera camera, strCamCtrl cameraPropertyStructure, ref bool needToUpdateStructure, ICamera cameraProperties, List<string> settingsChanged)
        {
            System.Version fwVersion = camera.GetFwVersion();
            // The bool is turned into 1 or 0 before comparing. For example, Mirror true against a
            // stored 0 counts as a change.
            if (cameraPropertyStructure.bImageMirror != (cameraProperties.Mirror ? byte1 : byte0))
            {
                settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Mirror: Old={1}, New={2}",
                        camera.s8CameraNumber, (cameraPropertyStructure.bImageMirror == 0 ? false : true), cameraProperties.Mirror));

                // The same 1.98 firmware threshold controls flip and the motion LED in SetLEDs.
                if (fwVersion >= new System.Version(1, 98))
                {
                    cameraPropertyStructure.bImageMirror = (cameraProperties.Mirror ? byte1 : byte0);
                    needToUpdateStructure = true;
                }
                else
                {
                    // camera.bImageMirror setter also calls SetCamCtrlStructure, so we
                    //   don't use this structure as part of the composite set that we do when 
                    //   all settings are handled
                    camera.bImageMirror = cameraProperties.Mirror;
                }
            }

            // Flip is driven by the Invert property, which Get fills from the camera's bImageFlip.
            if (cameraPropertyStructure.bImageFlip != (cameraProperties.Invert ? byte1 : byte0))
            {
                settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Flip: Old={1}, New={2}",
                        camera.s8CameraNumber, (cameraPropertyStructure.bImageFlip == 0 ? false : true), cameraProperties.Invert));

                if (fwVersion >= new System.Version(1, 98))
                {
                    cameraPropertyStructure.bImageFlip = (cameraProperties.Invert ? byte1 : byte0);
                    needToUpdateStructure = true;
                }
                else
                {
                    // camera.bImageFlip setter also calls SetCamCtrlStructure, so we
                    //   don't use this structure as part of the composite set that we do when 
                    //   all settings are handled
                    camera.bImageFlip = cameraProperties.Invert;
                }
            }
        }

        /// <summary>
        /// Accepts only the short descriptions of VGA and QVGA. The width and height from the enum
        /// are written to the structure only when either differs from what is stored, and only then
        /// is a video restart requested.
        /// </summary>
        private static void SetResolution(CCamera camera, strCamCtrl cameraPropertyStructure, 
                ref bool needToUpdateStructure, ref bool needToRestartGraph, ICamera cameraProperties, List<string> settingsChanged)
        {
            // The request matches on the same short description strings that Get offers, so a
            // value is accepted only if it came from the allowed resolutions list.
            if (cameraProperties.Resolution == CamRes.VGA_640x480.GetShortDescription())
            {
                Size size = CamRes.VGA_640x480.GetResolution();
                // The width and height are checked separately, so a structure with the right width
                // but another height is still rewritten.
                if ((cameraPropertyStructure.u16ImageResH != (UInt16)size.Width) || (cameraPropertyStructure.u16ImageResV != (UInt16)size.Height))
                {
                    settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Resolution: Old={1}x{2}, New={3}x{4}",
                        camera.s8CameraNumber, cameraPropertyStructure.u16ImageResH, cameraPropertyStructure.u16ImageResV,
                        size.Width, size.Height));
                    cameraPropertyStructure.u16ImageResH = (UInt16)size.Width;
                    cameraPropertyStructure.u16ImageResV = (UInt16)size.Height;
                    needToUpdateStructure = true;
                    needToRestartGraph = true;
                }
            }
            else if (cameraProperties.Resolution == CamRes.QVGA_320x240.GetShortDescription())
            {
                Size size = CamRes.QVGA_320x240.GetResolution();
                if ((cameraPropertyStructure.u16ImageResH != (UInt16)size.Width) || (cameraPropertyStructure.u16ImageResV != (UInt16)size.Height))
                {
                    settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Resolution: Old={1}x{2}, New={3}x{4}",
                        camera.s8CameraNumber, cameraPropertyStructure.u16ImageResH, cameraPropertyStructure.u16ImageResV,
                        size.Width, size.Height));
                    cameraPropertyStructure.u16ImageResH = (UInt16)size.Width;
                    cameraPropertyStructure.u16ImageResV = (UInt16)size.Height;
                    needToUpdateStructure = true;
                    needToRestartGraph = true;
                }
            }
            else
            {
                // An unknown resolution string is logged and leaves the structure unchanged.
                // SetBitRate then checks against whatever resolution is already stored.
                G.EvrotecEventLog.Write(LogLevel.Error, String.Format(CultureInfo.InvariantCulture,
                    "Cam {0}, CameraSettingsHandler.SetResolution: Attempted to update camera '{1}' ({2}) with invalid resolution: {3}",
                    camera.s8CameraNumber, camera.strAssignedName, camera.strMacAddress_Camera, cameraProperties.Resolution));
            }
        }

        /// <summary>
        /// Frame rates travel ten times the frames per second, so only 150, 100 and 50 (15, 10 and
        /// 5 FPS) are accepted. Any other value is logged and ignored.
        /// </summary>
        private static void SetFrameRate(CCamera camera, strCamCtrl cameraPropertyStructure, ref bool needToUpdateStructure, ICamera cameraProperties, List<string> settingsChanged)
        {
            if ((cameraProperties.FrameRate == 150) || (cameraProperties.FrameRate == 100) || (cameraProperties.FrameRate == 50))
            {
                // The log shows real frames per second. Changing from 150 to 50 records "Old=15
                // FPS, New=5 FPS".
                if (cameraPropertyStructure.u16FrameRateX10 != cameraProperties.FrameRate)
                {
                    settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Frame Rate: Old={1} FPS, New={2} FPS",
                            camera.s8CameraNumber, cameraPropertyStructure.u16FrameRateX10 / 10, cameraProperties.FrameRate / 10));
                    cameraPropertyStructure.u16FrameRateX10 = (UInt16)cameraProperties.FrameRate;
                    needToUpdateStructure = true;
                }
            }
            else
            {
                G.EvrotecEventLog.Write(LogLevel.Error, String.Format(CultureInfo.InvariantCulture,
                    "Cam {0}, CameraSettingsHandler.Set: Attempted to update camera '{1}' ({2}) with invalid frame rate: {3}",
                    camera.s8CameraNumber, camera.strAssignedName, camera.strMacAddress_Camera, cameraProperties.FrameRate));
            }
        }

        /// <summary>
        /// The allowed set depends on the width now in the structure. A request that does not suit
        /// that width falls through both checks and is logged as invalid. For example, 800 kbps
        /// while the structure holds the QVGA width is rejected.
        /// </summary>
        private static void SetBitRate(CCamera camera, strCamCtrl cameraPropertyStructure, ref bool needToUpdateStructure, ICamera cameraProperties, List<string> settingsChanged)
        {
            // The width alone tells VGA from QVGA here, and the return in each block stops the
            // fall-through to the error log.
            if (cameraPropertyStructure.u16ImageResH == (UInt16)C.Res_VGA_640_480.Width)
            {
                if ((cameraProperties.BitRate == 400) || (cameraProperties.BitRate == 600) || (cameraProperties.BitRate == 800))
                {
                    if (cameraPropertyStructure.u16BitRate != cameraProperties.BitRate)
                    {
                        settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Bit Rate: Old={1} kbps, New={2} kbps",
                                camera.s8CameraNumber, cameraPropertyStructure.u16BitRate, cameraProperties.BitRate));
                        cameraPropertyStructure.u16BitRate = (UInt16)cameraProperties.BitRate;
                        needToUpdateStructure = true;
                    }
                    // Return after a valid VGA value, whether or not it changed, so that a rate
                    // such as 600, which both lists share, is not checked a second time.
                    return;
                }
            }

            // Reached when the structure is not at VGA width, or when it is but the rate is not a
            // VGA rate.
            if (cameraPropertyStructure.u16ImageResH == (UInt16)C.Res_QVGA_320_240.Width)
            {
                if ((cameraProperties.BitRate == 150) || (cameraProperties.BitRate == 300) || (cameraProperties.BitRate == 450) || (cameraProperties.BitRate == 600))
                {
                    if (cameraPropertyStructure.u16BitRate != cameraProperties.BitRate)
                    {
                        settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Bit Rate: Old={1} kbps, New={2} kbps",
                                camera.s8CameraNumber, cameraPropertyStructure.u16BitRate, cameraProperties.BitRate));
                        cameraPropertyStructure.u16BitRate = (UInt16)cameraProperties.BitRate;
                        needToUpdateStructure = true;
                    }
                    return;
                }
            }

            // Reached only when neither resolution accepted the value, including when the stored
            // width is neither the VGA nor the QVGA width.
            G.EvrotecEventLog.Write(LogLevel.Error, String.Format(CultureInfo.InvariantCulture,
                "Cam {0}, CameraSettingsHandler.Set: Attempted to update camera '{1}' ({2}) with invalid bit rate: {3}",
                camera.s8CameraNumber, camera.strAssignedName, camera.strMacAddress_Camera, cameraProperties.BitRate));
        }

        /// <summary>
        /// Handles only the device types that Get reports LED fields for. A null value from the
        /// client leaves that LED unchanged, and types not listed in the switch are ignored.
        /// </summary>
        private static void SetLEDs(CCamera camera, strCamCtrl cameraPropertyStructure, ref bool needToUpdateStructure, ICamera cameraProperties, List<string> settingsChanged)
        {
            System.Version fwVersion = camera.GetFwVersion();

            switch (camera.DeviceType)
            {
                case FirmwareDeviceType.SyriRenStandardCamera:
                case FirmwareDeviceType.SyriRenStandardPoECamera:
                case FirmwareDeviceType.SyriRenGoldenCamera:
                    // The status LED is written through the camera property, but
                    // needToUpdateStructure is still raised, so the structure write runs
                    // afterwards whatever the firmware version.
                    if (fwVersion >= new System.Version(1, 54))
                    {
                        if (cameraProperties.EnableStatusLed != null)
                        {
                            if (camera.bEnableStatusLEDs != cameraProperties.EnableStatusLed)
                            {
                                settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Enable Status Led: Old={1}, New={2}",
                                        camera.s8CameraNumber, camera.bEnableStatusLEDs, cameraProperties.EnableStatusLed));
                                camera.bEnableStatusLEDs = (bool)cameraProperties.EnableStatusLed;
                                needToUpdateStructure = true;
                            }
                        }
                    }

                    // The motion LED follows the same firmware split as flip and mirror. It is
                    // staged in the structure from 1.98, and set through the camera property
                    // before that.
                    if (cameraProperties.EnableMotionLed != null)
                    {
                        if (cameraPropertyStructure.bEnableMotionLED != ((bool)cameraProperties.EnableMotionLed ? byte1 : byte0))
                        {
                            settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Enable Motion Led: Old={1}, New={2}",
                                    camera.s8CameraNumber, (cameraPropertyStructure.bEnableMotionLED == 0 ? false : true), cameraProperties.EnableMotionLed));

                            if (fwVersion >= new System.Version(1, 98))
                            {
                                cameraPropertyStructure.bEnableMotionLED = ((bool)cameraProperties.EnableMotionLed ? byte1 : byte0);
                                needToUpdateStructure = true;
                            }
                            else
                            {
                                // camera.bEnableMotionLED setter also calls SetCamCtrlStructure, so we
                                //   don't use this structure as part of the composite set that we do when 
                                //   all settings are handled
                                camera.bEnableMotionLED = (bool)cameraProperties.EnableMotionLed;
                            }
                        }
                    }
                    break;

                // These types have no status LED, so only the motion LED is considered, with the
                // same firmware split.
                case FirmwareDeviceType.SyriRenOutdoorCamera:
                case FirmwareDeviceType.SyriRenDayNightCamera:
                case FirmwareDeviceType.SyriRenDayNightPoECamera:
                    if (cameraProperties.EnableMotionLed != null)
                    {
                        if (cameraPropertyStructure.bEnableMotionLED != ((bool)cameraProperties.EnableMotionLed ? byte1 : byte0))
                        {
                            settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Enable Motion Led: Old={1}, New={2}",
                                    camera.s8CameraNumber, (cameraPropertyStructure.bEnableMotionLED == 0 ? false : true), cameraProperties.EnableMotionLed));

                            if (fwVersion >= new System.Version(1, 98))
                            {
                                cameraPropertyStructure.bEnableMotionLED = ((bool)cameraProperties.EnableMotionLed ? byte1 : byte0);
                                needToUpdateStructure = true;
                            }
                            else
                            {
                                // camera.bEnableMotionLED setter also calls SetCamCtrlStructure, so we
                                //   don't use this structure as part of the composite set that we do when 
                                //   all settings are handled
                                camera.bEnableMotionLED = (bool)cameraProperties.EnableMotionLed;
                            }
                        }
                    }
                    break;

                // On this type the backlight setting is stored in the motion LED flag. The change
                // goes through the camera property and does not raise needToUpdateStructure.
                case FirmwareDeviceType.SyriRenSpyCamera:
                    if (cameraProperties.EnableBacklight != null)
                    {
                        if (cameraPropertyStructure.bEnableMotionLED != ((bool)cameraProperties.EnableBacklight ? byte1 : byte0))
                        {
                            settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Enable Backlight: Old={1}, New={2}",
                                    camera.s8CameraNumber, (cameraPropertyStructure.bEnableMotionLED == 0 ? false : true), cameraProperties.EnableBacklight));

                            camera.bEnableMotionLED = (bool)cameraProperties.EnableBacklight;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Motion sensitivity goes into the structure's threshold field unchecked against the 0 to
        /// 100 constraint. Any difference is staged for the single structure write.
        /// </summary>
        private static void SetMotionDetection(CCamera camera, strCamCtrl cameraPropertyStructure, ref bool needToUpdateStructure, ICamera cameraProperties, List<string> settingsChanged)
        {
            if (cameraPropertyStructure.u16MotDetThresh != cameraProperties.MotionSensitivity)
            {
                settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Enable Motion Sensitivity: Old={1}, New={2}",
                        camera.s8CameraNumber, cameraPropertyStructure.u16MotDetThresh, cameraProperties.MotionSensitivity));
                cameraPropertyStructure.u16MotDetThresh = (UInt16)cameraProperties.MotionSensitivity;
                needToUpdateStructure = true;
            }
        }

        /// <summary>
        /// Runs only when AlertsEnabled is not null, which Get leaves null when the email setup is
        /// invalid. The AlertsEnabled value itself is not written back here. Only the minimum
        /// motion, the frequency and the action are applied.
        /// </summary>
        private static void SetAlerts(CCamera camera, ICamera cameraProperties, List<string> settingsChanged)
        {
            if (cameraProperties.AlertsEnabled != null)
            {
                //Convert string value passed in to an enumeration value
                CCamera.AlertActions alertAction = CCamera.AlertActions.SendTextMsg;    //Default to SendText
                // An unparsable action string is logged, and the default SendTextMsg is used. That
                // default can then differ from the camera's current action and be applied below.
                try
                {
                    alertAction = (CCamera.AlertActions)Enum.Parse(typeof(CCamera.AlertActions), cameraProperties.AlertAction);
                }
                catch (ArgumentException)
                {
                    G.EvrotecEventLog.Write(LogLevel.Error, String.Format(CultureInfo.InvariantCulture,
                            "{0} System.ArgumentException, argument was {1}", MethodBase.GetCurrentMethod().Name, cameraProperties.AlertAction));
                }

                // Values outside 0 to 99 seconds are logged and leave the camera's stored minimum
                // motion unchanged.
                if (camera.u16MinMotionForEmail_Manual != cameraProperties.MinAlertMotion)
                {
                    if ((cameraProperties.MinAlertMotion >= 0) && (cameraProperties.MinAlertMotion <= 99))
                    {
                        settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Min Alert Motion: Old={1}, New={2}",
                                camera.s8CameraNumber, camera.u16MinMotionForEmail_Manual, cameraProperties.MinAlertMotion));
                        camera.u16MinMotionForEmail_Manual = (UInt16)cameraProperties.MinAlertMotion;
                    }
                    else
                    {
                        G.EvrotecEventLog.Write(LogLevel.Error, String.Format(CultureInfo.InvariantCulture,
                            "Cam {0}, CameraSettingsHandler.SetAlerts: Attempted to update camera '{1}' ({2}) with invalid min alert motion: {3}",
                            camera.s8CameraNumber, camera.strAssignedName, camera.strMacAddress_Camera, cameraProperties.MinAlertMotion));
                    }
                }

                // The client sends minutes and the camera stores seconds. For example, 5 minutes
                // gives 300, and the upper bound of 99 minutes gives 5940.
                UInt16 maxFreqSeconds = (UInt16)(cameraProperties.MaxAlertFrequency * 60);
                if (camera.u16MaxFrequencyForEmail_Manual != maxFreqSeconds)
                {
                    if ((maxFreqSeconds >= 0) && (maxFreqSeconds <= 99 * 60))
                    {
                        settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Max Alert Frequency: Old={1}, New={2}",
                                camera.s8CameraNumber, camera.u16MaxFrequencyForEmail_Manual, maxFreqSeconds));
                        camera.u16MaxFrequencyForEmail_Manual = maxFreqSeconds;
                    }
                    else
                    {
                        G.EvrotecEventLog.Write(LogLevel.Error, String.Format(CultureInfo.InvariantCulture,
                            "Cam {0}, CameraSettingsHandler.SetAlerts: Attempted to update camera '{1}'"
                            + " ({2}) with invalid max alert frequency: {3} {4}",
                            camera.s8CameraNumber, camera.strAssignedName, camera.strMacAddress_Camera, cameraProperties.MaxAlertFrequency, "minutes"));
                    }
                }

                // Assigning the action can throw when the email setup is incomplete. The change is
                // still listed in settingsChanged, and the failure goes to the event log instead.
                if (camera.AlertAction_Manual != alertAction)
                {
                    settingsChanged.Add(String.Format(CultureInfo.InvariantCulture, "Cam {0}, Alert Action: Old={1}, New={2}",
                            camera.s8CameraNumber, camera.AlertAction_Manual, alertAction));
                    try
                    {
                        camera.AlertAction_Manual = alertAction;
                    }
                    catch  //Logging System would not let it set it since the email setup was not complete; use the Event log
                    {
                        G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                "Cam {0}, attempt to set AlertAction to {1}, but email setup incomplete, /H{2}",
                                camera.s8CameraNumber, alertAction, camera.s8Index), true);
                    }
                }
            }
        }

        /// <summary>
        /// May be called from any thread. Off the UI thread it queues itself onto the control with
        /// BeginInvoke and returns at once. On the UI thread it refreshes the current tab only
        /// while the control is visible. Nothing happens before the control's handle exists, since
        /// there is no thread to marshal to.
        /// </summary>
        private static void UpdateSetupControlsIfVisible()
        {
            if (G.SetupControls.IsHandleCreated)
            {
                if (G.SetupControls.InvokeRequired)
                {
                    // BeginInvoke does not wait, so Set returns without waiting for the UI
                    // repaint.
                    G.SetupControls.BeginInvoke(new MethodInvoker(UpdateSetupControlsIfVisible));
                }
                else
                {
                    if (G.SetupControls.Visible)
                    {
                        G.SetupControls.CurrentTabPage_UpdateFromCameraAndRepaint();
                    }
                }
            }
        }
    }
}

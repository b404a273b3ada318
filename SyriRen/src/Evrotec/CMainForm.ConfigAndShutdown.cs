/*
 * Adds extra remote-view streams to the main form from an optional CustomConfig.xml file, and
 * holds the form's shutdown and restart sequence along with its message-box helper and state
 * properties. LoadCustomConfig checks each Stream element's attributes one after another and
 * passes only fully valid streams to CDxCam as pull or push streams. RestartEvrotec sets its
 * restart flags and then calls ShutDown, which runs on the UI thread. ShutDown stops new work,
 * detaches event handlers, stops recordings, releases the camera layer, saves state and then
 * clears camera objects, with ShutdownPart2_OnClearCameraObjectsComplete picking up when the clear
 * finishes. The NetworkConnectionType setter keeps the password config and the Intellon library
 * state in step with the connection type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Management;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using System.Security.Permissions;
using System.Security.Principal;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using static SyriRen.Interop.User32;
using SyriRen.Logging;
using SyriRen.Evrotec.Alerts;
using SyriRen.Evrotec.Interop;
using SyriRen.Evrotec.PanTiltZoom;
using SyriRen.Evrotec.RemoteServices;
using SyriRen.Evrotec.RemoteServices.UPnPNATInterface;
using SyriRen.Evrotec.XMPP;

#region Imports

#endregion

namespace SyriRen.Evrotec {
    public partial class CMainForm : Form, IMessageFilter {
        /// <summary>
        /// Reads CustomConfig.xml from the per-application settings folder and configures up to six
        /// extra streams. A missing file is a quiet no-op. A file that fails to load, has no
        /// CustomConfig root, or has zero or more than six Stream elements is reported and nothing
        /// is configured. After that each Stream is handled on its own, so one bad element is
        /// reported and skipped while the others still go through.
        /// </summary>
        public void LoadCustomConfig()
        {            
            var fileLocation = Path.Combine(G.GetSettingsPerApplicationFolder(), "CustomConfig.xml");
            // Leaving early here means the stream setup below never runs and the method writes no
            // log entry at all.
            if (!File.Exists(fileLocation))
            {
                return;
            }

            try
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "LoadCustomConfig: using custom config file..."), false);

                var doc = new XmlDocument();
                // A load failure is caught here rather than by the outer catch, so only the
                // exception message is reported, not the whole exception text.
                try {
                    doc.Load(fileLocation);
                } catch (Exception e) {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: {1}", MethodBase.GetCurrentMethod().Name, e.Message), true);
                    return;
                }

                // An XML document has exactly one document element, so this count is 0 or 1. It is
                // 0 when the root is not named CustomConfig with that exact case.
                var streams = doc.SelectNodes("/CustomConfig");
                if (streams.Count != 1)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: invalid number of CustomConfig nodes--number of nodes is {1}",
                            MethodBase.GetCurrentMethod().Name, streams.Count), true);
                    return;
                }

                // The same variable is reused; from here it holds the Stream elements found
                // directly under /CustomConfig/Streams.
                streams = doc.SelectNodes("/CustomConfig/Streams/Stream");
				
				// This limit covers the whole file: seven Stream elements reject every stream,
				// including the valid ones.
				if (streams.Count > 6)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "{0}: There are more than 6 Stream elements.  SelneVik only supports a maximum of six additional stream elements.", MethodBase.GetCurrentMethod().Name), true);
                    return;
				}
				if( streams.Count == 0 )
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "{0}: CustomConfig.xml was present, but there were no valid Stream elements found.  Please double check your xml file for syntax and case.", MethodBase.GetCurrentMethod().Name), true);
                    return;                    
                }

                // stream element
                foreach (XmlElement stream in streams) {
                    // These stay 0 unless the format sets them. cameraNumber is filled only for
                    // "single" and cycleFrequency only for "cycle", and both are still passed to
                    // the configure calls for every format.
                    int cycleFrequency = 0, frameRate = 0, dataRate = 0, cameraNumber = 0;

                    // the name field has a default value
                    var name = stream.HasAttribute("name") ? stream.GetAttribute("name") : "SyriRen Command Center";
                    // The check also covers the default name, which passes. A 51-character name
                    // fails and the whole stream is skipped.
                    if (name.Length > 50)
                    {
                        G.MsgToEventLog(
                            string.Format(CultureInfo.InvariantCulture, "{0}: name length must be 50 characters or less. Invalid name length of {1}", MethodBase.GetCurrentMethod().Name,
                            name.Length),
                            true);
                        continue;
                    }

                    if (stream.HasAttribute("framerate")) {
                        // The number is parsed with invariant culture and integer style, so "30"
                        // gives 30 and "30fps" fails and skips the stream. No range is checked
                        // here.
                        if (!int.TryParse(stream.GetAttribute("framerate"), NumberStyles.Integer, CultureInfo.InvariantCulture, out frameRate)) { G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Invalid framerate attribute {1}", MethodBase.GetCurrentMethod().Name, stream.GetAttribute("framerate")), true); continue; }
                    } else {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Either no framerate attribute was present or there is an error in CustomConfig.xml.", MethodBase.GetCurrentMethod().Name), true);
                        continue;
                    }

                    if (stream.HasAttribute("datarate")) {
                        // This works the same as framerate: the value must parse as an integer,
                        // but any integer is accepted, including zero or a negative number.
                        if (!int.TryParse(stream.GetAttribute("datarate"), NumberStyles.Integer, CultureInfo.InvariantCulture, out dataRate)) { G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Invalid datarate attribute {1}", MethodBase.GetCurrentMethod().Name, stream.GetAttribute("datarate")), true); continue; }
                    } else {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Either no bitrate attribute was present or there is an error in CustomConfig.xml.", MethodBase.GetCurrentMethod().Name), true);
                        continue;
                    }

                    // C# definite assignment holds here because every switch path that reaches the
                    // code after the switch sets format, and every other path uses continue.
                    RemoteViewSourceState format;
                    
                    if (stream.HasAttribute("format")) {
                        // Matching ignores case, so "HS", "Single" and "CYCLE" all match. Inside
                        // this switch, continue moves to the next Stream element and break only
                        // leaves the switch.
                        switch (stream.GetAttribute("format").ToLower(CultureInfo.InvariantCulture)) {
                            case "hs":
                                format = RemoteViewSourceState.HollywoodSquares;
                                break;
                            case "single":
                                format = RemoteViewSourceState.SingleCamera;
                                var macAddress = stream.GetAttribute("macaddress");
                                if (string.IsNullOrEmpty(macAddress))
                                {
                                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Either no macaddress attribute was present or there is an error in CustomConfig.xml.", MethodBase.GetCurrentMethod().Name), true);
                                    continue;
                                }
                                // The MAC address text is passed on exactly as written. A null
                                // result skips the stream, so a single-camera stream needs a
                                // camera that is already known to CameraMgr.
                                var camera = G.CameraMgr.MacAddress2Camera(macAddress);
                                if (camera == null)
                                {
                                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: No camera for the mac address {1} was found as specified by CustomConfig.xml.", MethodBase.GetCurrentMethod().Name, macAddress), true);
                                    continue;
                                }
                                // This sets the camera number passed to the configure calls below.
                                cameraNumber = camera.s8Index;
                                break;
                            case "cycle":
                                format = RemoteViewSourceState.CycleCameras;
                                if (stream.HasAttribute("cyclefrequency")) {
                                    if (!int.TryParse(stream.GetAttribute("cyclefrequency"), NumberStyles.Integer, CultureInfo.InvariantCulture, out cycleFrequency)) { G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Invalid cyclefrequency attribute {1}", MethodBase.GetCurrentMethod().Name, stream.GetAttribute("cyclefrequency")), true); continue; }
                                    // Only 3 through 60 inclusive are accepted. For example, 2 or
                                    // 61 is reported and the stream is skipped, while 3 breaks out
                                    // of the switch with format set to CycleCameras.
                                    if (cycleFrequency >= 3 && cycleFrequency <= 60) {
                                        break;
                                    } else {
                                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Invalid cycle interval value of {1}", MethodBase.GetCurrentMethod().Name, cycleFrequency), true);
                                        continue;
                                    }
                                } else {
                                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Either no cyclefrequency attribute was present or there is an error in CustomConfig.xml.", MethodBase.GetCurrentMethod().Name), true);
                                    continue;
                                }
                            default:
                                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Invalid format attribute {1}", MethodBase.GetCurrentMethod().Name, stream.GetAttribute("format")), true);
                                continue;
                        }
                    }
                    else
                    {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Either no format attribute was present or there is an error in CustomConfig.xml.", MethodBase.GetCurrentMethod().Name), true);
                        continue;
                    }

                    int width, height;
                    if (stream.HasAttribute("resolution")) {
                        // The names map to fixed sizes, for example "QVGA" becomes "qvga" and
                        // gives 320x240. Any other name, including a numeric size, skips the
                        // stream.
                        switch (stream.GetAttribute("resolution").ToLower(CultureInfo.InvariantCulture)) {
                            case "vga":
                                width = 640;
                                height = 480;
                                break;
                            case "qvga":
                                width = 320;
                                height = 240;
                                break;
                            case "sqvga":
                                width = 160;
                                height = 120;
                                break;
                            default:
                                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Invalid format attribute {1}", MethodBase.GetCurrentMethod().Name, stream.GetAttribute("resolution")), true);
                                continue;
                        }
                    } else {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Either no resolution attribute was present or there is an error in CustomConfig.xml.", MethodBase.GetCurrentMethod().Name), true);
                        continue;
                    }

                    // is there an additional bitrate section
                    List<AdditionalStreams> extraStreams = null; 

                    if (stream.HasChildNodes) {
                        // GetElementsByTagName searches all descendants with a case-sensitive
                        // name. This means AdditionalBitrate elements nested deeper inside the
                        // Stream are counted, and "additionalbitrate" is not.
                        var extraStreamsNodeList = stream.GetElementsByTagName("AdditionalBitrate");
                        // Between one and five elements are accepted. Outside that range the
                        // stream is not skipped; it goes on without extra bitrates.
                        if (extraStreamsNodeList.Count > 0 && extraStreamsNodeList.Count < 6)
                        {
                            extraStreams = new List<AdditionalStreams>(extraStreamsNodeList.Count);
                            foreach (XmlNode extraStreamNode in extraStreamsNodeList)
                            {
                                // An element missing any of its three attributes is left out
                                // without a message, so the list can end up shorter than its
                                // capacity. The count passed on later is the list's real count.
                                if (extraStreamNode is XmlElement &&
                                   ((XmlElement)extraStreamNode).HasAttribute("bitrate") &&
                                   ((XmlElement)extraStreamNode).HasAttribute("width") &&
                                   ((XmlElement)extraStreamNode).HasAttribute("height"))
                                {
                                    // uint.Parse throws on a negative, non-numeric or out-of-range
                                    // value. The outer catch then ends the whole loop, so later
                                    // Stream elements are not processed, while streams already
                                    // configured stay configured.
                                    extraStreams.Add(new AdditionalStreams(uint.Parse(((XmlElement)extraStreamNode).GetAttribute("bitrate"), CultureInfo.InvariantCulture),
                                                                         uint.Parse(((XmlElement)extraStreamNode).GetAttribute("width"), CultureInfo.InvariantCulture),
                                                                         uint.Parse(((XmlElement)extraStreamNode).GetAttribute("height"), CultureInfo.InvariantCulture)));
                                }
                            }
                        }
                        else
                        {
                            G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: there must be no more than 5 additionalbitrate nodes--currently there are {1}", MethodBase.GetCurrentMethod().Name, extraStreamsNodeList.Count), true);
                        }
                    }

                    // Nothing before this point has been handed to CDxCam. A stream is configured
                    // only if every check above passed and the type is pull or push.
                    if (stream.HasAttribute("type")) {
                        // The default case uses break instead of continue, which has the same
                        // effect here because it is the last step of the loop body.
                        switch (stream.GetAttribute("type").ToLower(CultureInfo.InvariantCulture)) {
                            case "pull":
                                var port = 0;
                                if (stream.HasAttribute("port")) {
                                    // The port must parse as an integer. No range check is made,
                                    // so 0 or 70000 is passed through as it is.
                                    if (!int.TryParse(stream.GetAttribute("port"), NumberStyles.Integer, CultureInfo.InvariantCulture, out port)) { G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Invalid port attribute {1}", MethodBase.GetCurrentMethod().Name, stream.GetAttribute("port")), true); continue; }
                                    // In the list-to-array step, a list with three entries is
                                    // passed as a three-element array with count 3.
                                    CDxCam.ConfigureManualRVPullStream(name, port, format, cameraNumber, new RECT(width, height), frameRate, dataRate, cycleFrequency, extraStreams == null ? null : extraStreams.ToArray(), extraStreams == null ? 0 : extraStreams.Count);
                                } else {
                                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Either no serverurl attribute was present or there is an error in CustomConfig.xml.", MethodBase.GetCurrentMethod().Name), true);
                                    continue;
                                }
                                break;
                            case "push":
                                var stringEncodedUrl = stream.GetAttribute("serverurl");
                                if (!string.IsNullOrEmpty(stringEncodedUrl)) {
                                    // The URL is checked only for being present and for its
                                    // length. A 251-character value skips the stream, and the text
                                    // is passed on exactly as written.
                                    if (stringEncodedUrl.Length > 250)
                                    {
                                        G.MsgToEventLog(
                                            string.Format(CultureInfo.InvariantCulture, "{0}: serverurl must be 250 characters or less.  Current length is {1}", MethodBase.GetCurrentMethod().Name,
                                            stringEncodedUrl.Length),
                                            true);
                                        continue;
                                    }
                                    // Unlike the pull call, this one takes the URL first and an
                                    // extra false argument after the camera number.
                                    CDxCam.ConfigureManualRVPushStream(stringEncodedUrl, name, format, cameraNumber, false, new RECT(width, height), frameRate, dataRate, cycleFrequency, extraStreams == null ? null : extraStreams.ToArray(), extraStreams == null ? 0 : extraStreams.Count);
                                } else {
                                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Either no serverurl attribute was present or there is an error in CustomConfig.xml.", MethodBase.GetCurrentMethod().Name), true);
                                    continue;
                                }
                                break;
                            default:
                                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: could not configure stream--Invalid stream type {1}", MethodBase.GetCurrentMethod().Name, stream.GetAttribute("type")), true);
                                break;
                        }
                    } else {
                        G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: Either no type attribute was present or there is an error in CustomConfig.xml.", MethodBase.GetCurrentMethod().Name), true);
                    }
                }
            } catch (Exception e) {
                // This logs the full exception text, stack included, and covers failures anywhere
                // in the loop, such as the uint.Parse calls above.
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "{0}: {1}", MethodBase.GetCurrentMethod().Name, e), true);
            }
        }

        #region ShowModalMessageBox
        /// <summary>
        /// The message box is shown as a modal child of this form. When called off the UI thread,
        /// Invoke runs this same overload on the UI thread and blocks until the user answers, so
        /// the caller always gets the real DialogResult back.
        /// </summary>
        public DialogResult ShowModalMessageBox(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
        {
            if (this.InvokeRequired)
            {
                var del = new ShowModalMessageBox_Delegate(this.ShowModalMessageBox);
                // The delegate points back at this five-argument overload, so the second pass
                // finds InvokeRequired false and shows the box.
                return (DialogResult)this.Invoke(del, new object[] { text, caption, buttons, icon, defaultButton });
            }
            else
            {
                return MessageBox.Show(this, text, caption, buttons, icon, defaultButton);
            }
        }
        
        // Overloaded //
        public DialogResult ShowModalMessageBox(String text, String caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Each shorter overload fills in defaults and passes to the next longer one, ending at
            // the five-argument version that does the thread marshalling.
            return this.ShowModalMessageBox(text, caption, buttons, icon, MessageBoxDefaultButton.Button1);
        }
        
        // Overloaded //
        public DialogResult ShowModalMessageBox(String text, String caption, MessageBoxButtons buttons)
        {
            return this.ShowModalMessageBox(text, caption, buttons, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        // Overloaded //
        public DialogResult ShowModalMessageBox(String text, String caption)
        {
            return this.ShowModalMessageBox(text, caption, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }

        // Overloaded //
        public DialogResult ShowModalMessageBox(String text)
        {
            // When no caption is given, the caption comes from the SyriRenCommandCenter resource
            // string.
            return this.ShowModalMessageBox(text, Evrotec.Properties.Resources.SyriRenCommandCenter, MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1);
        }
        #endregion

        // True when the Entire Form has Finished Initializing
        public bool bInitComplete {
             // This property is read-only; m_bInitComplete is only read here and is set elsewhere
             // in the form.
             get { return m_bInitComplete; }
        }

        // True when the first run wizard is complete.
        public bool bFirstRunWizardComplete {
            get { 
                return m_bFirstRunWizardComplete; }
            set {
                m_bFirstRunWizardComplete = value;
            }
        }

        public bool bVMR_OK {
            get { return m_bVMR_OK; }
        }

        public bool bAttemptingUserRequestedShow {
            get { return m_bAttemptingUserRequestedShow; }
            set { m_bAttemptingUserRequestedShow = value; }
        }

        public NetworkConnectionTypes NetworkConnectionType {
            // The cast matches the property type, and the setter compares and assigns the field
            // directly against the enum values.
            get { return (NetworkConnectionTypes) m_NetworkConnectionType; }
            set {
                // The two flags are exclusive: open is decided first from the old value, and close
                // is considered only when open was not chosen.
                Boolean bCloseLibrary_Flag = false;
                Boolean bOpenLibrary_Flag = false;

                // Setting the same value again does nothing: there is no log entry, no
                // password-config update and no library call.
                if (m_NetworkConnectionType != value) {
                    // Changing Network Connections //
                    
                    if (m_NetworkConnectionType == NetworkConnectionTypes.NonHomePlug || m_NetworkConnectionType == NetworkConnectionTypes.Undefined) {
                        // From a state where Intellon Library Not Needed
                        // Need to Open Intellon Library //
                        bOpenLibrary_Flag = true;
                    }
                    else if (value == NetworkConnectionTypes.NonHomePlug) {
                        // Going to a state where Intellon Library Not Needed
                        // Need to Close Intellon Library //
                        bCloseLibrary_Flag = true;
                    }

                    // The old and new values are logged before the field changes, so the message
                    // shows both.
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Changing Network Connection Type from {0} to {1}", m_NetworkConnectionType, value), false);
                    
                    // The field must be assigned before UpdateNetworkPasswordConfig, which
                    // switches on m_NetworkConnectionType and would otherwise work from the old
                    // type.
                    m_NetworkConnectionType = value;
                    
                    UpdateNetworkPasswordConfig();

                    // The library is opened or closed only after the new type and password config
                    // are in place. For example, NonHomePlug to SyriRenUSB opens it, OtherHomePlug
                    // to NonHomePlug closes it, and SyriRenUSB to OtherHomePlug does neither.
                    if (bOpenLibrary_Flag) {
                        CIntellonUtils.InitIntellonApi();
                    }

                    if (bCloseLibrary_Flag) {
                        CIntellonUtils.IntellonApi_Close();
                    }
                }
            }
        }

        /// <summary>
        /// Sets m_Network_Password_Config from the current connection type and, for two of the
        /// types, from whether the password is still the default. For example, SyriRenUSB with a
        /// changed password gives SyriRenUSB_Private. OtherHomePlug ignores the password state.
        /// </summary>
        public void UpdateNetworkPasswordConfig() {
            switch (m_NetworkConnectionType) {
                case (NetworkConnectionTypes.SyriRenUSB):
                    if (G.Password.bPasswordIsDefault) {
                        m_Network_Password_Config = Network_Password_Configs.SyriRenUSB_Default;
                    }
                    else {
                        m_Network_Password_Config = Network_Password_Configs.SyriRenUSB_Private;
                    }
                    break;

                case (NetworkConnectionTypes.OtherHomePlug):
                    m_Network_Password_Config = Network_Password_Configs.OtherHomePlug;
                    break;

                case (NetworkConnectionTypes.NonHomePlug):
                    if (G.Password.bPasswordIsDefault) {
                        m_Network_Password_Config = Network_Password_Configs.NonHomePlug_Default;
                    }
                    else {
                        m_Network_Password_Config = Network_Password_Configs.NonHomePlug_Private;
                    }
                    break;
                
                // Any other type, such as Undefined, leaves the previous password config
                // unchanged.
                default:
                    break;
            }
        }

        public Network_Password_Configs Network_Password_Config
        {
            // This property is read-only from outside; the value changes only through
            // UpdateNetworkPasswordConfig.
            get { return (Network_Password_Configs) m_Network_Password_Config; }
        }

        public Boolean bCameraMaintenanceMode
        {
            get { return m_bCameraMaintenanceMode; }
            set
            {
                m_bCameraMaintenanceMode = value;
            }
        }

        public Int32 s32EmailVideoFrameDelay_Msec {
            get { return m_s32EmailVideoFrameDelay_Msec; }
            set {
                m_s32EmailVideoFrameDelay_Msec = value;
            }
        }

        public bool bFirstRunWizardActive {
            get { return m_bFirstRunWizardActive; }
            set
            {
                if (m_bFirstRunWizardActive != value)
                {
                    m_bFirstRunWizardActive = value;
                }
            }
        }

        public DateTime LastTimeShown
        {
            // This property is read-only here, and m_lastTimeShown is not assigned in this file.
            get { return m_lastTimeShown; }
        }

        // Delay (time duration) once the COMMAND_ALERT_ARM is Sent by the Main Application
        // Before System Knows that this has Happened...
		public TimeSpan AlertArmExitDelay {
			get { return m_AlertArmExitDelay; }
			set { m_AlertArmExitDelay = value; }
		}

        public bool bRestartRequest
        {
            // RestartEvrotec sets this to true just before shutting down. The setter lets other
            // code set or clear it directly.
            get { return m_bRestartRequest; }
            set { m_bRestartRequest = value; }
        }
        #region RestartEvrotec
        /// <summary>
        /// Starts a single restart: it logs the reason and then runs a full shutdown that saves
        /// state, with the restart flag set. Calls made while a restart is running or while the
        /// application is already terminating return without doing anything.
        /// </summary>
        public void RestartEvrotec(String strReason, Boolean bIsIntentional)
        {
            if (m_bRestartInProgress)
            {
                // Restart is Already Being Done...
                return;
            }

            if (G.bAppTerminating)
            {
                // Termination is Already Being Done...
                return;
            }

            // OK, We Only Handle One Restart Request, no Matter How Many Requests it Gets...

            // ----------------------------------------------
            // Record For Posterity
            // ----------------------------------------------
            m_bRestartInProgress = true;

            // Only the log text and the error argument differ between the two cases; both then go
            // through the same restart path.
            if (bIsIntentional)
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Normal Application Termination:  {0}", strReason), false);
            }
            else
            {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "UNEXPECTED APPLICATION TERMINATION:  {0}", strReason), true);
            }

            // ----------------------------------------------
            //  Restart SyriRen Command Center
            // ----------------------------------------------
            m_bRestartRequest = true;
            
            // Shutdown Everything 
            this.ShutDown(true);
        }
        #endregion     

        #region ShutDown
        /// <summary>
        /// Tears down the application in order: it stops new work from starting, detaches event
        /// handlers, stops recordings, releases CDxCam, optionally saves state, closes the Intellon
        /// API and then asks CameraMgr to clear camera objects. Finishing is left to
        /// ShutdownPart2_OnClearCameraObjectsComplete. Any exception is logged and that finishing
        /// step is then called directly, so shutdown still goes on.
        /// </summary>
        public void ShutDown(Boolean bWantSaveState) {
            if (this.InvokeRequired)
            {
                var del = new Delegate_Bool(this.ShutDown);
                // BeginInvoke queues the call and returns at once, so a caller on another thread
                // goes on before shutdown has even started.
                this.BeginInvoke(del, new Object[] { bWantSaveState });
                return;
            }

            try {
                G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Command Center Termination Started"), false);

                // These shutdown signals are raised first, ahead of the event detaching, so
                // background work can see that shutdown has begun as early as possible.
                WiUPnPNATInterface.AppShuttingDown = true;
                G.VideoFileFormatConverter.bBreakConversion = true;
                G.EvrotecTerminatingEvent.Set();

                // WiUPnPCPAcceptNewDevices: Tell UPnPCP to ignore any TCP Accept events...
                WiUPnPInterface.WiUPnPCPAcceptNewDevices(false);

                // Prevent any New Camera Threads from Being Created
                CDxCam.InhibitNewThreadCreation(true);
                // New UPnP devices, camera threads and recordings are blocked before anything is
                // torn down, so nothing new starts while the parts below are being released.
                G.CameraMgr.bInhibitNewRecordings = true;

                // The handlers are detached before cameras are stopped or cleared, so the status
                // changes caused by shutdown do not run back into this form.
                G.CameraMgr.OnAnyCameraEnabledLiveChanged -= this.OnCameraEnabledLiveChanged;
                G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -= this.OnCameraDiscoveryStatusChanged;
                G.CameraMgr.OnAnyCameraStreamingStatusChanged -= this.OnCameraStreamingStatusChanged;
                G.CameraMgr.OnAnyCameraRecordingStatusChanged -= this.OnCameraRecordingStatusChanged;
                G.CameraMgr.OnAnyCameraNumberChanged -= this.OnAnyCameraNumberChanged;
                G.CameraMgr.OnCameraObjectCreated -= this.OnCameraObjectCreated;
                G.CameraMgr.OnCameraObjectDestroyed -= this.OnCameraObjectDestroyed;
                G.CameraMgr.OnAnyCameraRemoved -= this.OnAnyCameraRemoved;
                G.CameraMgr.OnAnyCameraAlertsArmedStatusChanged -= CameraMgr_OnAnyCameraAlertsArmedStatusChanged;

                G.TimeLine.OnCursorTimeChange -= TimeLine_OnCursorTimeChange;
                G.TimeLine.OnCursorDateChange -= TimeLine_OnCursorDateChange;

                PanTiltZoomControls.UnregisterForExternalEvents();
                G.SetupControls.UnregisterForEvents();
                G.DiskUsageForm.UnregisterForExternalEvents();
                G.CameraMgr.UnregisterForOtherEvents();
                G.Scheduler.UnRegisterForOtherEvents();
                G.Password.UnRegisterForExternalEvents();
                CIntellonUtils.CamMaintenanceUninitialize();
                G.SystemTray.UnregisterForEventNotifications();
                
                BringToFront();
                // The search view is switched back to live view with a one-image layout and
                // playback stopped, before recordings are stopped further down.
                if (m_DvssMode == DvssModes.Search) { // Set GUI Mode to NORMAL Mode
                    m_DvssMode = DvssModes.LiveView;
                    G.WindowMgr.ActiveLayoutStyleEnum = ImageLayoutStyle.OneImage;
                    G.CameraMgr.Playback_StopAllCameras();
                    m_MonthCalendar.Hide();
                }

                // The number 60 is passed to TextToInfoPanel here and again further down.
                TextToInfoPanel(Evrotec.Properties.Resources.MainForm_ApplicationExitingPleaseWait, true, 60);
                HideAllSetupPanels();
                UrlManager.Uninitialize();

                CameraStatusRequestMonitor.Stop();
                AlertsManager.Uninitialize();
                G.RemoteViewing.Uninitialize();

                G.LUKSDKDeviceInstance.Stop();
               
                // Restore Normal Display (It May Be Minimized)
                if (WindowState != FormWindowState.Normal) {
                    WindowState = FormWindowState.Normal;
                }

                // Stop Any Current Recordings
                TextToInfoPanel(Evrotec.Properties.Resources.MainForm_StoppingAnyCurrentRecording, false, 60);
                // The watchdog timer is turned on only around the recording stop and is turned off
                // and disposed right after it.
                Enable_Timer_Watchdog(true);

                // A failure to stop recordings is only logged; shutdown goes on anyway.
                if (G.CameraMgr.RecordStop_AllCameras(false) == false)
                {
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Unable to stop all recordings during shutdown"), true);
                }

                Enable_Timer_Update(false);
                Dispose_Timer_Update();

                Enable_Timer_Watchdog(false);
                Dispose_Timer_Watchdog();
            
                // strNext holds the name of the step being tried, so the catch below can say which
                // call failed.
                String strNext = null;
                // And Destroy the Dx7 Side
                try {
                    strNext = "ReleaseDxCam()";
                    CDxCam.ReleaseDxCam(); 
                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "ReleaseDxCam() successful."), false);
                } 
                catch (Exception) {
					G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "MainForm.cs:Dispose(), error with {0}", strNext), true);
                }

                // SaveState runs after the camera layer is released, and only when the caller
                // asked for it.
                if (bWantSaveState) {
                    SaveState();
                }

                G.VideoFileManager.LowAvailableFreeSpaceSinceQuotaChange -= VideoFileManager_LowAvailableFreeSpaceSinceQuotaChange;
                G.VideoFileManager.UnregisterForExternalEvents();

                G.SystemEventsHandler.ShutDown();

                CCamMaint.DhcpServerStop();

                // The flag is cleared before the reset runs, so the reset happens at most once for
                // each time the flag is set.
                if (CIntellonUtils.bResetIntellonFlag) {
                    CIntellonUtils.bResetIntellonFlag = false;

                    G.MsgToEventLog(string.Format(CultureInfo.InvariantCulture, "Reset Intellon HomePlug MME in ShutDown"), true);
                    CCamMaint.ResetIntellon_LocalDevice();
                }
                

                CIntellonUtils.IntellonApi_Close();

                G.CameraMgr.UpdatePlDataFile(string.Format(CultureInfo.InvariantCulture, "PL File Update Because of Application Shutdown, {0}", DateTime.Now.ToLongTimeString()), false);

                // The handler is attached before ClearCameraObjects is called, so a completion
                // raised during the call itself is not missed.
                G.CameraMgr.OnClearCameraObjectsComplete += ShutdownPart2_OnClearCameraObjectsComplete;
                G.CameraMgr.ClearCameraObjects();

                if (G.bNeedWaitRefreshOldIndexFile)
                {
                    // The wait ends after 30000 ms even if the handle is never signalled, and the
                    // handle is closed either way.
                    G.WaitRefreshOldIndexFileHandle.WaitOne(30000, false);
                    G.WaitRefreshOldIndexFileHandle.Close();
                }
            } 
            catch (Exception ex) {
                // Report to Event Log
                string str2;
                str2 = string.Format(CultureInfo.InvariantCulture, "Command Center exception while shutting down:\r\n\r\n");
                // The loop walks the InnerException chain and appends each message and stack
                // trace, so the cause of a wrapped exception shows up in the log.
                while (ex != null) {
                str2 = str2 + string.Format(CultureInfo.InvariantCulture,
                    "  Error:  {0} \r\n  Stack Trace:  {1}\r\n\r\n",
                    ex.Message, ex.StackTrace);
                ex = ex.InnerException;
                }
                // The log is reopened if needed; if ReOpen throws, the report is dropped and not
                // written.
                if (G.EvrotecEventLog.IsOpen == false) {
                    try {
                        G.EvrotecEventLog.ReOpen();
                    }
                    catch (Exception) {
                    }
                }
                if (G.EvrotecEventLog.IsOpen == true) {
                    G.EvrotecEventLog.Write(LogLevel.Error, str2);
                }

                // This is called with null sender and arguments, because an exception may have
                // come before the ClearCameraObjects subscription, and the completion event would
                // then never fire.
                ShutdownPart2_OnClearCameraObjectsComplete(null, null);
            }
        } // ShutDown()
        #endregion // ShutDown
    }
}

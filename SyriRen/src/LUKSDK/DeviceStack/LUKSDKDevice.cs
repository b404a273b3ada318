/*
 * Publishes this server's camera and remote-viewing state to a native UPnP device stack and
 * answers that stack's callbacks for challenges, authentication, camera lists and video streams.
 * LUKSDKDevice registers managed delegates with the native library when constructed; Start then
 * sets the device UDN, starts the stack with a full data snapshot and subscribes to camera and
 * remote-viewing events, and Stop reverses this. Most events only rearm a one-shot timer whose
 * callback sends a fresh full snapshot, while recording changes are sent at once. LUKSDKXMLData
 * builds each message, every message is serialized and Base64-encoded before crossing to native
 * code, and UPnPLock guards the available flag and the authenticated-address list shared by all
 * callbacks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO; //memorystream
using System.Xml; //xmldoc,writer
using System.Runtime.InteropServices;
using System.Threading;

using SyriRen.Logging;
using SyriRen.Evrotec;
using SyriRen.LUKSDK.DeviceStack;
using SyriRen.LUKSDK.XMLData;
using Syriren.Core.Types.RemoteViewing;

namespace SyriRen.LUKSDK.DeviceStack {
   /// <summary>
   /// One instance owns the timer, the lock and the authenticated-address list, while the delegate
   /// fields that native code calls through are static.
   /// </summary>
   public class LUKSDKDevice {

      /// <summary>
      /// Callbacks are registered here rather than in Start, so the native library can call back as
      /// soon as an instance exists; the timer is created with due time and period both
      /// Timeout.Infinite, so it never fires until an event handler or SendAllCameraInformation
      /// calls Change.
      /// </summary>
      public LUKSDKDevice() {
         // Each delegate is stored in a static field before being passed to native code, keeping
         // it reachable so the garbage collector cannot reclaim it while the library may still
         // call through the pointer; a later instance overwrites these fields with its own
         // delegates.
         m_RequestVideo = new RequestVideo(RequestVideo);
         LUKSDKDevice.SetRequestVideoCallback(m_RequestVideo);
         m_DebugMessage = new DebugMessage(DebugMessage);
         LUKSDKDevice.SetDebugMessageCallback(m_DebugMessage);
         m_GetChallengeString = new GetChallengeString(GetChallengeString);
         LUKSDKDevice.SetChallengeCallback(m_GetChallengeString);
         m_SendAllCameraInformation = new SendAllCameraInformation(SendAllCameraInformation);
         LUKSDKDevice.SetSendCameraInfoCallback(m_SendAllCameraInformation);
         m_Authenticate = new Authenticate(Authenticate);
         LUKSDKDevice.SetAuthenticateCallback(m_Authenticate);
         m_AuthenticateIPAddress = new AuthenticateIPAddress(AuthenticateIPAddress);
         LUKSDKDevice.SetAuthenticateIPAddressCallback(m_AuthenticateIPAddress);
         TimerCallback timerCallback = this.UpdateLUKSDKState;
         updateTimer = new System.Threading.Timer(timerCallback, null, Timeout.Infinite, Timeout.Infinite);
      }

      /// <summary>
      /// Entry points of the native stack use the Cdecl convention; parameters marked LPStr are
      /// marshaled as null-terminated ANSI strings.
      /// </summary>
      [DllImport("LUKSDKUPnPDeviceStack.dll", CallingConvention = CallingConvention.Cdecl)]
      public static extern void SetAuthenticateCallback(Authenticate x);
      [DllImport("LUKSDKUPnPDeviceStack.dll", CallingConvention = CallingConvention.Cdecl)]
      public static extern void SetRequestVideoCallback(RequestVideo x);
      [DllImport("LUKSDKUPnPDeviceStack.dll", CallingConvention = CallingConvention.Cdecl)]
      public static extern void SetDebugMessageCallback(DebugMessage x);
      [DllImport("LUKSDKUPnPDeviceStack.dll", CallingConvention = CallingConvention.Cdecl)]
      public static extern void SetChallengeCallback(GetChallengeString x);
      [DllImport("LUKSDKUPnPDeviceStack.dll", CallingConvention = CallingConvention.Cdecl)]
      public static extern void SetSendCameraInfoCallback(SendAllCameraInformation x);
      [DllImport("LUKSDKUPnPDeviceStack.dll", CallingConvention = CallingConvention.Cdecl)]
      public static extern void SetAuthenticateIPAddressCallback(AuthenticateIPAddress x);
      [DllImport("LUKSDKUPnPDeviceStack.dll", CallingConvention = CallingConvention.Cdecl)]
      public static extern void SetLUKSDKDeviceUDN([MarshalAs(UnmanagedType.LPStr)]string UDN);
      [DllImport("LUKSDKUPnPDeviceStack.dll", CallingConvention = CallingConvention.Cdecl)]
      public static extern void StartLUKSDKDeviceStack([MarshalAs(UnmanagedType.LPStr)]string XmlMessage);
      [DllImport("LUKSDKUPnPDeviceStack.dll", CallingConvention = CallingConvention.Cdecl)]
      public static extern void StopLUKSDKDeviceStack();
      /// <summary>
      /// Takes a Base64 package from PackageXmlForUPnP; its string parameter is what makes calls
      /// with a package resolve to this extern rather than to the instance
      /// UpdateLUKSDKState(object) timer callback.
      /// </summary>
      [DllImport("LUKSDKUPnPDeviceStack.dll", CallingConvention = CallingConvention.Cdecl)]
      public static extern void UpdateLUKSDKState([MarshalAs(UnmanagedType.LPStr)]string XmlMessage);

      /// <summary>
      /// Returns early when already started, so repeated calls neither restart the stack nor attach
      /// the event handlers twice.
      /// </summary>
      public void Start() {
         lock (UPnPLock) {
            if (bDeviceAvailable)
               return;
            G.MsgToEventLog("Starting LUKSDK", false);
            
            // The stack is started with a full snapshot: application, remote-viewing and camera
            // data.
            XmlDocument xmlData = LUKSDKXMLData.GenerateEvrotecData();
            string xmlPackage = PackageXmlForUPnP(xmlData);

            //generate the udn for this device
            //this udn must be unique across the evrotec site
            //luksdk cameras are embedded so that there is only one image per physical server
            string udn = "WiCC_LUKSDK_" + G.GetSiteGuid();
            // The UDN is set before StartLUKSDKDeviceStack so the stack starts under this name;
            // appending the site GUID makes the name differ from site to site.
            LUKSDKDevice.SetLUKSDKDeviceUDN(udn);
            LUKSDKDevice.StartLUKSDKDeviceStack(xmlPackage);

            //listen for camera events
            G.CameraMgr.OnAnyCameraRemoved += new CCameraMgr.CameraRemovedEvent(CameraMgr_OnAnyCameraRemoved);
            G.CameraMgr.OnAnyCameraDiscoveryStatusChanged += new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
            G.CameraMgr.OnAnyCameraEnabledLiveChanged += new CCameraMgr.AnyCameraEnabledLiveChangedEvent(CameraMgr_OnAnyCameraEnabledLiveChanged);
            G.CameraMgr.OnAnyCameraNameChanged += new CCameraMgr.AnyCameraNameChangedEvent(CameraMgr_OnAnyCameraNameChanged);
            G.CameraMgr.OnAnyCameraRecordingStatusChanged += new CCameraMgr.AnyCameraRecordingStatusChangedEvent(CameraMgr_OnAnyCameraRecordingStatusChanged);

            G.RemoteViewing.OnRVLoginStatusChanged += new System.EventHandler(this.RemoteViewing_OnRVLoginStatusChanged);
            G.RemoteViewing.OnRVEnabledChanged += new System.EventHandler(this.RemoteViewing_OnRVEnabledChanged);
            G.RemoteViewing.OnRVSiteNameChanged += new System.EventHandler(this.RemoteViewing_OnRVSiteNameChanged);
            G.RemoteViewing.OnRVStreamingStatusChanged += new System.EventHandler<StreamingStatusEventArgs>(this.RemoteViewing_OnRVStreamingStatusChanged);
            G.RemoteViewing.OnRVUsernameChanged += new System.EventHandler(this.RemoteViewing_OnRVUsernameChanged);

            // Set last and still under the lock, so callbacks waiting on UPnPLock see the device
            // as available only once start-up has finished.
            bDeviceAvailable = true;
         }
      }

      /// <summary>
      /// Mirror of Start; returns early when the device was never started.
      /// </summary>
      public void Stop() {
         lock (UPnPLock) {
            if (!bDeviceAvailable)
               return;
            G.MsgToEventLog("Stopping LUKSDK", false);
            LUKSDKDevice.StopLUKSDKDeviceStack();

            // Removing fresh delegate instances works because delegates compare equal when their
            // target and method match.
            G.CameraMgr.OnAnyCameraRemoved -= new CCameraMgr.CameraRemovedEvent(CameraMgr_OnAnyCameraRemoved);
            G.CameraMgr.OnAnyCameraDiscoveryStatusChanged -= new CCameraMgr.AnyCameraDiscoveryStatusChangedEvent(CameraMgr_OnAnyCameraDiscoveryStatusChanged);
            G.CameraMgr.OnAnyCameraEnabledLiveChanged -= new CCameraMgr.AnyCameraEnabledLiveChangedEvent(CameraMgr_OnAnyCameraEnabledLiveChanged);
            G.CameraMgr.OnAnyCameraNameChanged -= new CCameraMgr.AnyCameraNameChangedEvent(CameraMgr_OnAnyCameraNameChanged);
            G.CameraMgr.OnAnyCameraRecordingStatusChanged -= new CCameraMgr.AnyCameraRecordingStatusChangedEvent(CameraMgr_OnAnyCameraRecordingStatusChanged);

            G.RemoteViewing.OnRVLoginStatusChanged -= new System.EventHandler(this.RemoteViewing_OnRVLoginStatusChanged);
            G.RemoteViewing.OnRVEnabledChanged -= new System.EventHandler(this.RemoteViewing_OnRVEnabledChanged);
            G.RemoteViewing.OnRVSiteNameChanged -= new System.EventHandler(this.RemoteViewing_OnRVSiteNameChanged);
            G.RemoteViewing.OnRVStreamingStatusChanged -= new System.EventHandler<StreamingStatusEventArgs>(this.RemoteViewing_OnRVStreamingStatusChanged);
            G.RemoteViewing.OnRVUsernameChanged -= new System.EventHandler(this.RemoteViewing_OnRVUsernameChanged);

            bDeviceAvailable = false;
            // Clearing the list means every client must authenticate again after the next Start.
            AuthenticatedIPAddressList.Clear();
         }
      }

      /// <summary>
      /// Returns 0 on success, otherwise the code of the first failed check in order: -8 not
      /// started, -2 nonzero Protocol, -3 odd port, -4 invalid MAC or no matching camera, -5 camera
      /// not detected over UPnP or not enabled for live, -9 address not authenticated, -1
      /// destination not added.
      /// </summary>
      private int RequestVideo(string MacAddress,ushort PortNumber,byte Protocol,int IPAddress) {
         lock (UPnPLock) {
            if (!bDeviceAvailable) {
               G.MsgToEventLog("LUKSDK: Video Stream requested when bDeviceAvailable == false!", true);
               return -8;
            }

            if (Protocol != 0)
               return -2;

            // Only even port numbers pass: 5000 is accepted, while 5001 returns -3.
            if (PortNumber % 2 != 0)
               return -3;

            if (!G.IsValidMA(MacAddress))
               return -4;

            CCamera aCamera = G.CameraMgr.MacAddress2Camera(MacAddress);
            if (aCamera == null)
               return -4;

            if ((!aCamera.bIsDetected_UPnP) || (!aCamera.bEnabled_Live))
               return -5;

            // The cast runs unchecked, so a negative int keeps its bits, e.g. -1 becomes
            // 4294967295; every callback converts the same way, so keys in the list match.
            UInt32 requestingIPAddress = (UInt32)IPAddress;

            if (AuthenticatedIPAddressList.Contains(requestingIPAddress)) {
               System.Net.IPAddress ipAddress = new System.Net.IPAddress(requestingIPAddress);
               // The address is turned into a dotted string by System.Net.IPAddress and handed to
               // the interop call together with the camera index and the requested port.
               int dxCamResult = (int)SyriRen.Evrotec.Interop.CDxCam.AddLUKSDKDestination(aCamera.s8Index, ipAddress.ToString(), PortNumber);

               // Any non-negative interop result counts as success and is collapsed to 0.
               if (dxCamResult >= 0)
                  return 0;

               return -1;
            }
            return -9;
         }
      }

      /// <summary>
      /// Zero marks an informational message; any other IsError value is logged as an error.
      /// </summary>
      private void DebugMessage(string Message,int IsError) {
         if (IsError == 0)
            G.MsgToEventLog(Message, false);
         else
            G.MsgToEventLog(Message, true);
      }

      //this is executed in a seperate thread started by avtranapi, so don't do anything with forms
      private int GetChallengeString(out string Challenge) {
         // Returns 0 whenever GenerateChallenge returns; an exception thrown by it is not caught
         // here.
         lock (UPnPLock) {
            Challenge = G.UPnPLUKSDKServerAuthentication.GenerateChallenge();
            return 0;
         }
      }

      //this is executed in a seperate thread started by avtranapi, so don't do anything with forms
      private int SendAllCameraInformation(int IPAddress) {
         // Only authenticated addresses may ask; they get a refresh event sent at once, followed
         // by a full snapshot.
         lock (UPnPLock) {
            if (!bDeviceAvailable) {
               G.MsgToEventLog("LUKSDK: SendAllCameraInformation called when bDeviceAvailable == false!", true);
               return -8;
            }

            UInt32 requestingIPAddress = (UInt32)IPAddress;

            if (AuthenticatedIPAddressList.Contains(requestingIPAddress)) {
               XmlDocument xmlUpdate = LUKSDKXMLData.GenerateRefreshEvent();
               string xmlPackage = PackageXmlForUPnP(xmlUpdate);
               LUKSDKDevice.UpdateLUKSDKState(xmlPackage);

               // Due time 0 queues the full snapshot on a pool thread right away; that callback
               // blocks on UPnPLock until this method returns, so the refresh event reaches the
               // stack first.
               updateTimer.Change(0, Timeout.Infinite);

               return 0;
            }

            return -9;
         }
      }

      //this is executed in a seperate thread started by avtranapi, so don't do anything with forms
      private int Authenticate(string Authentication,int IPAddress) {
         // Validation reports failure by throwing; a failed code also removes the address, so one
         // bad attempt revokes earlier access. A valid code returns 0 whether or not the address
         // was already listed.
         lock (UPnPLock) {
            UInt32 requestingIPAddress = (UInt32)IPAddress;

            try {
               G.UPnPLUKSDKServerAuthentication.ValidateAuthenticationCode(Authentication);
            }
            catch (System.Exception) {
               AuthenticatedIPAddressList.Remove(requestingIPAddress);
               return -11;
            }

            if (AuthenticatedIPAddressList.Contains(requestingIPAddress))
               return 0;

            // The list is capped at 100 addresses; the 101st distinct address gets -10 until Stop
            // clears the list or a failed attempt removes an entry.
            if (AuthenticatedIPAddressList.Count < 100) {
               AuthenticatedIPAddressList.AddFirst(requestingIPAddress);
               return 0;
            }
            else
               return -10;
         }
      }

      //this is executed in a seperate thread started by avtranapi, so don't do anything with forms
      private int AuthenticateIPAddress(int IPAddress) {
         // Checks membership only, returning 0 if listed and -9 otherwise; it never adds an
         // address.
         lock (UPnPLock) {
            UInt32 requestingIPAddress = (UInt32)IPAddress;

            if (AuthenticatedIPAddressList.Contains(requestingIPAddress))
               return 0;

            return -9;
         }
      }
      #region remote viewing event handlers
      /// <summary>
      /// Each remote-viewing change rearms the one-shot timer for 600 ms, so a burst of changes
      /// within that window produces a single snapshot once they stop.
      /// </summary>
      private void RemoteViewing_OnRVUsernameChanged(object sender, System.EventArgs e) {
         updateTimer.Change(600, Timeout.Infinite);
      }

      private void RemoteViewing_OnRVStreamingStatusChanged(object sender, StreamingStatusEventArgs e) {
         updateTimer.Change(600, Timeout.Infinite);
      }

      private void RemoteViewing_OnRVSiteNameChanged(object sender, System.EventArgs e) {
         updateTimer.Change(600, Timeout.Infinite);
      }

      private void RemoteViewing_OnRVEnabledChanged(object sender, System.EventArgs e) {
         updateTimer.Change(600, Timeout.Infinite);
      }

      private void RemoteViewing_OnRVLoginStatusChanged(object sender, System.EventArgs e) {
         updateTimer.Change(600, Timeout.Infinite);
      }
      #endregion

      #region camera event handlers
      /// <summary>
      /// Recording changes bypass the timer and send one camera's state at once; the sender must be
      /// the CCamera that changed.
      /// </summary>
      private void CameraMgr_OnAnyCameraRecordingStatusChanged(object sender,CCamera.CameraEventArgs e) {
         CCamera aCamera = (CCamera)sender;
         if (aCamera != null) {
            ChangeCameraRecordingState(aCamera, aCamera.bRecordingActive);
         }
         else
            G.MsgToEventLog("LUKSDK: aCamera was null in OnAnyCameraRecordingStatusChanged!", true);
      }

     /// <summary>
     /// Name changes wait 1000 ms instead of 600; since all handlers share one timer, whichever
     /// handler calls Change last decides the due time.
     /// </summary>
     private void CameraMgr_OnAnyCameraNameChanged(object sender, CCamera.CameraEventArgs e) {
         updateTimer.Change(1000, Timeout.Infinite);
     }

     private void CameraMgr_OnAnyCameraEnabledLiveChanged(object sender, CCamera.CameraEventArgs e) {
        updateTimer.Change(600, Timeout.Infinite);
     }

     private void CameraMgr_OnAnyCameraDiscoveryStatusChanged(object sender, CCamera.CameraEventArgs e) {
        updateTimer.Change(600, Timeout.Infinite);
     }

     private void CameraMgr_OnAnyCameraRemoved(object sender, CCameraMgr.CameraRemovedEventArgs e) {
        updateTimer.Change(600, Timeout.Infinite);
     }
      #endregion

      /// <summary>
      /// Timer callback, run on a thread-pool thread, which is why the thread culture is set before
      /// any XML is built. It sends a whole new snapshot rather than a delta and sends nothing if
      /// Stop ran before the timer fired.
      /// </summary>
      private void UpdateLUKSDKState(object stateInfo) {
         SyriRenCultureManager.SetThreadCulture();
         lock (UPnPLock) {
            if (!bDeviceAvailable)
               return;

            XmlDocument xmlData = LUKSDKXMLData.GenerateEvrotecData();
            string xmlPackage = PackageXmlForUPnP(xmlData);
            LUKSDKDevice.UpdateLUKSDKState(xmlPackage);
         }
      }

      /// <summary>
      /// Sends only this camera's recording state, not a full snapshot; when stopped it logs an
      /// error and sends nothing.
      /// </summary>
      private void ChangeCameraRecordingState(CCamera aCamera,bool isRecording) {
         lock (UPnPLock) {
            if (!bDeviceAvailable) {
               G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "LUKSDK: ChangeCameraRecordingState called when bDeviceAvailable == false!"), true);
               return;
            }

            XmlDocument xmlUpdate = LUKSDKXMLData.GenerateCameraRecordingStateChange(aCamera, isRecording);
            string xmlPackage = PackageXmlForUPnP(xmlUpdate);
            LUKSDKDevice.UpdateLUKSDKState(xmlPackage);
         }
      }

      /// <summary>
      /// Serializes a document as compact UTF-8 XML with a declaration and returns it
      /// Base64-encoded, the form every native call in this class receives; a null document yields
      /// an empty string instead of an exception.
      /// </summary>
      private static string PackageXmlForUPnP(XmlDocument documentToSend) {
         System.Diagnostics.Debug.Assert(documentToSend != null);
         if (documentToSend == null)
            return "";

         using (MemoryStream memory = new MemoryStream()) {
            XmlTextWriter writer = new XmlTextWriter(memory, System.Text.Encoding.UTF8);
            writer.Namespaces = true;
            writer.Formatting = System.Xml.Formatting.None;
            // The declaration is written by hand as a processing instruction, then the document's
            // nodes are copied through an XmlNodeReader.
            writer.WriteProcessingInstruction(
                "xml",
                "version=\"1.0\" encoding=\"utf-8\"");
            
            XmlNodeReader reader = new XmlNodeReader(documentToSend);
            writer.WriteNode(reader, false);
            // Flush pushes buffered output into the stream; without it, Length would miss the tail
            // of the XML.
            writer.Flush();

            // Bytes are read back before Close, because closing the writer also closes the
            // MemoryStream, after which it can no longer be read.
            int length = (int)memory.Length;
            byte[] bytes = new byte[length];

            //Locate to the beginning of the stream
            memory.Position = 0;
            //read length-bytes from source array into bytes, beginning at the first byte
            memory.Read(bytes, 0, length);

            writer.Close();
            return System.Convert.ToBase64String(bytes);
         }
      }

      private static RequestVideo m_RequestVideo = null;
      private static DebugMessage m_DebugMessage = null;
      private static GetChallengeString m_GetChallengeString = null;
      private static SendAllCameraInformation m_SendAllCameraInformation = null;
      private static Authenticate m_Authenticate = null;
      private static AuthenticateIPAddress m_AuthenticateIPAddress = null;
      /// <summary>
      /// Guarded by UPnPLock; true between a completed Start and the next Stop, and checked by
      /// every callback that sends to the stack or serves a client.
      /// </summary>
      private bool bDeviceAvailable = false;
      /// <summary>
      /// Addresses as unsigned 32-bit values from the native callbacks; at most 100 entries, newest
      /// first, and free of duplicates because Authenticate checks Contains before AddFirst.
      /// </summary>
      private LinkedList<UInt32> AuthenticatedIPAddressList = new LinkedList<uint>();
      private  System.Threading.Timer updateTimer;
      /// <summary>
      /// One lock serializes Start, Stop, the native callbacks and timer updates; the flag and the
      /// list are only touched while it is held.
      /// </summary>
      private Object UPnPLock = new Object();
   }
}

namespace SyriRen.LUKSDK.XMLData {
   using System;
   using System.Collections.Generic;
   using System.Globalization;
   using System.IO; //memorystream
   using System.Reflection;
   using System.Xml; //xmldoc,writer

   using SyriRen.LUKSDK.DeviceStack;
   using SyriRen.Evrotec;

   /// <summary>
   /// Static builders for the XML messages, with a private constructor so no instance is made. Each
   /// builder loads a root element from a template string and then appends children created in the
   /// matching namespace.
   /// </summary>
   public class LUKSDKXMLData {
      /// <summary>
      /// Namespace of the full data snapshot; the refresh event reuses the same prefix with a
      /// different URI.
      /// </summary>
      protected const string _evrotecDataNamespaceUri = "urn:syriren-com:luksdk:data";
      protected const string _evrotecDataNamespacePrefix = "luksdk";
      protected const string _evrotecDataRootLocalName = "Data";

      protected const string _CameraRSCNamespaceUri = "urn:syriren-com:luksdk:message:camera";
      protected const string _CameraRSCNamespacePrefix = "c";
      protected const string _CameraRSCRootLocalName = "RecordingStateChange";

      protected const string _RefreshNamespaceUri = "urn:syriren-com:luksdk:refresh";
      protected const string _RefreshNamespacePrefix = "luksdk";
      protected const string _RefreshRootLocalName = "SelneVikRefreshEvent";

      private LUKSDKXMLData() { }

      /// <summary>
      /// Children are appended in a fixed order: Application, then RemoteViewing, then Cameras.
      /// </summary>
      public static XmlDocument GenerateEvrotecData() {
         XmlDocument document = new XmlDocument();
         string evrotecDataTemplate = String.Format(CultureInfo.InvariantCulture,
                                                   "<{0}:{1} xmlns:{0}=\"{2}\" version=\"1.0\" />",
                                                   _evrotecDataNamespacePrefix,
                                                   _evrotecDataRootLocalName,
                                                   _evrotecDataNamespaceUri);
         document.LoadXml(evrotecDataTemplate);

         System.Xml.XmlNamespaceManager xmlnsManager = new System.Xml.XmlNamespaceManager(document.NameTable);
         xmlnsManager.AddNamespace(_evrotecDataNamespacePrefix, _evrotecDataNamespaceUri);

         CreateApplicationElement(document);
         CreateRemoteViewingElement(document);
         CreateCamerasElement(document);
         return document;
      }

      public static void CreateApplicationElement(XmlDocument document) {
         XmlElement element = document.CreateElement(_evrotecDataNamespacePrefix, "Application", _evrotecDataNamespaceUri);
         if (element != null) {
            Assembly executingAssembly = Assembly.GetExecutingAssembly();
            AssemblyName assemblyName = executingAssembly.GetName();
            element.SetAttribute("name", assemblyName.Name);
            Version version = assemblyName.Version;

            //convert the version to a string
            //build.revision are optional, but we need one or the other or the Plugin framework will show our version as 0.0.0.0
            string versionString = string.Format(CultureInfo.InvariantCulture, "{0}.{1}.{2}", version.Major, version.Minor, version.Build);
            if (version.Revision != 0)
               versionString += string.Format(CultureInfo.InvariantCulture, ".{0}", version.Revision);
            element.SetAttribute("version", versionString);

            element.SetAttribute("siteGuid", G.GetSiteGuid());
            document.DocumentElement.AppendChild(element);
         }
      }

      public static void CreateRemoteViewingElement(XmlDocument document) {
         XmlElement element = document.CreateElement(_evrotecDataNamespacePrefix, "RemoteViewing", _evrotecDataNamespaceUri);
         if (element != null) {
            // Booleans are written as lowercase literals, since bool.ToString would give "True" or
            // "False"; the two status enums are written by name through ToString.
            element.SetAttribute("enabled", G.RemoteViewing.Enabled ? "true" : "false");
            element.SetAttribute("siteName", G.RemoteViewing.SiteName);
            element.SetAttribute("userName", G.RemoteViewing.UserName);
            element.SetAttribute("status", G.RemoteViewing.LoginStatus.ToString());
            element.SetAttribute("streamingStatus", G.RemoteViewing.StreamingStatus.ToString());
            document.DocumentElement.AppendChild(element);
         }
      }

      public static void CreateCamerasElement(XmlDocument document) {
         XmlElement camerasElement = document.CreateElement(_evrotecDataNamespacePrefix, "Cameras", _evrotecDataNamespaceUri);
         if (camerasElement != null) {
            System.Diagnostics.Debug.Assert(document.DocumentElement != null);

            // Camera numbers run from 1 to C.s8MaxSyriRenCams inclusive; numbers with no camera
            // are skipped, and the Cameras element is appended even when it stays empty.
            for (sbyte count = 1 ; count <= C.s8MaxSyriRenCams ; count++) {
               CCamera aCamera = G.CameraMgr.CameraNumber2Camera(count);
               if (aCamera != null)
                  CreateCameraElement(document, camerasElement, aCamera);
            }
            document.DocumentElement.AppendChild(camerasElement);
         }
      }

      public static void CreateCameraElement(XmlDocument document, XmlElement camerasElement, CCamera aCamera) {
         //write the camera element
         XmlElement cameraElement = document.CreateElement(_evrotecDataNamespacePrefix, "Camera", _evrotecDataNamespaceUri);
         if (cameraElement != null) {
            cameraElement.SetAttribute("name", aCamera.strCamNameNotNullOrEmpty);
            cameraElement.SetAttribute("enabled", aCamera.bEnabled_Live ? "true" : "false");
            cameraElement.SetAttribute("number", aCamera.s8CameraNumber.ToString(CultureInfo.InvariantCulture));
            // detected is true only in the DetectedAndReady state; every other UPnP state reports
            // false.
            cameraElement.SetAttribute("detected", aCamera.UPnPState == CCamera._UPnPState.DetectedAndReady ? "true" : "false");
            cameraElement.SetAttribute("recording", aCamera.bRecordingActive ? "true" : "false");
            cameraElement.SetAttribute("cameraMAC", aCamera.strMacAddress_Camera);
            cameraElement.SetAttribute("powerlineMAC", aCamera.strMacAddress_Intellon);
            cameraElement.SetAttribute("ip", aCamera.strIPAddress);
            cameraElement.SetAttribute("firmwareVersion", aCamera.strFirmwareVersion);

            // deviceType is derived from the product ID in strCamCtrl, while productId is written
            // from the camera's own ProductId property.
            ushort productID = aCamera.strCamCtrl.u16ProductID;
            string deviceTypeFriendlyName = FirmwareDeviceTypeUtil.DeviceTypeFriendlyName(productID);
            cameraElement.SetAttribute("deviceType", deviceTypeFriendlyName);
            cameraElement.SetAttribute("productId", aCamera.ProductId.ToString(CultureInfo.InvariantCulture));

            camerasElement.AppendChild(cameraElement);
         }
      }

      /// <summary>
      /// The root uses the camera-message namespace with prefix c, but the Camera child is created
      /// in the data namespace, so the output carries both namespace declarations.
      /// </summary>
      public static XmlDocument GenerateCameraRecordingStateChange(CCamera aCamera, bool isRecording) {
         XmlDocument document = new XmlDocument();
         string cameraRSCTemplate = String.Format(CultureInfo.InvariantCulture,
                                                   "<{0}:{1} xmlns:{0}=\"{2}\" version=\"1.0\" />",
                                                   _CameraRSCNamespacePrefix,
                                                   _CameraRSCRootLocalName,
                                                   _CameraRSCNamespaceUri);
         document.LoadXml(cameraRSCTemplate);

         System.Xml.XmlNamespaceManager xmlnsManager = new System.Xml.XmlNamespaceManager(document.NameTable);
         xmlnsManager.AddNamespace(_CameraRSCNamespacePrefix, _CameraRSCNamespaceUri);

         //write the camera element
         XmlElement cameraElement = document.CreateElement(_evrotecDataNamespacePrefix, "Camera", _evrotecDataNamespaceUri);
         if (cameraElement != null) {
            cameraElement.SetAttribute("number", aCamera.s8CameraNumber.ToString(CultureInfo.InvariantCulture));
            cameraElement.SetAttribute("recording", isRecording ? "true" : "false");
            cameraElement.SetAttribute("cameraMAC", aCamera.strMacAddress_Camera);
            // Motion-based recording is reported only while recording; a stopped recording always
            // reports false, whatever the camera's motion flag says.
            if (isRecording) {
               cameraElement.SetAttribute("motionBasedRecording", aCamera.bCurrentRecordingIsDueToMotionEvent ? "true" : "false");
            }
            else {
               cameraElement.SetAttribute("motionBasedRecording", "false");
            }
            document.DocumentElement.AppendChild(cameraElement);
         }
         return document;
      }

      /// <summary>
      /// Produces only the empty root element; the message is identified by its name and namespace
      /// alone.
      /// </summary>
      public static XmlDocument GenerateRefreshEvent() {
         XmlDocument document = new XmlDocument();
         string refreshUpdateTemplate = String.Format(CultureInfo.InvariantCulture,
                                                      "<{0}:{1} xmlns:{0}=\"{2}\" version=\"1.0\" />",
                                                      _RefreshNamespacePrefix,
                                                      _RefreshRootLocalName,
                                                      _RefreshNamespaceUri);
         document.LoadXml(refreshUpdateTemplate);

         System.Xml.XmlNamespaceManager xmlnsManager = new System.Xml.XmlNamespaceManager(document.NameTable);
         xmlnsManager.AddNamespace(_RefreshNamespacePrefix, _RefreshNamespaceUri);

         return document;
      }
   }
}

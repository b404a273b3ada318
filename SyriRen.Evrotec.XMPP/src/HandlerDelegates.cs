using System;
using System.Collections.Generic;
using Syriren.Core.Types;
using Syriren.Core.Types.VideoSearch;
using Syriren.Core.Types.RemoteViewing;
using Syriren.Core.Types.Products;
using System.Collections.ObjectModel;
using System.Net;
using Syriren.Core.Interfaces;
using Syriren.Core.Interfaces.RemoteViewing;

namespace SyriRen.Evrotec.XMPP
{
    /// <summary>
    /// A collection of application handlers.
    /// </summary>
    public class HandlerDelegates
    {
        // RegisteredProducts
        #region Registered Products

        /// <summary>
        /// Returns a collection of registered products.
        /// </summary>
        public delegate void RegisteredProductHandlerDelegate(ProductCollection<RegisteredProduct> Products);

        #endregion // Registered Products

        // Application Credentials
        #region Application Credentials

        /// <summary>
        /// Called when the user credentials have changed.
        /// </summary>
        public delegate void UserCredentialsChangedHandlerDelegate(string username);

        #endregion // Application Credentials

        // Camera Settings
        #region Camera Settings

        /// <summary>
        /// Fill in the properties of the ICamera interface and the ICameraConstraints interface, both.
        /// </summary>
        public delegate CameraGetSettingsResult CameraGetSettingsHandlerDelegate(
            MacAddress macAddress,
            ref ICamera cameraProperties,
            ref ICameraConstraints cameraConstraints);

        /// <summary>
        /// Return the camera with the settings specified in the ICamera interface.
        /// </summary>
        public delegate CameraSetSettingsResult CameraSetSettingsHandlerDelegate(
            ICamera cameraProperties);

        #endregion // Camera Settings

        // Video Stream
        #region Video Stream

        /// <summary>
        /// Passed a group of video sources, the handler determines the availability
        /// of the video.  If the video is 
        /// available, then the handler applies the sources to the frame camera(s) 
        /// (from the encoder).
        /// Messages are sent back to the Evrotec client through the Soap.Box sesssion.
        /// </summary>
        public delegate StateCodes VideoRequestHandlerDelegate(
            string streamName,
            List<IVideoSource> sources,
            Uri url,
            TimeSpan timeLimit,
            int dataRate,
            short frameRate,
            IPAddress requestIP,
            StreamType stream,
            short width, 
            short height);

        /// <summary>
        /// Called by the system to end a video stream at the server.
        /// </summary>
        public delegate StateCodes EndVideoStreamHandlerDelegate(
            ref bool durationValid,
            ref TimeSpan duration);

        /// <summary>
        /// Control video being sent, start, stop, etc.
        /// </summary>
        public delegate void VideoControlHandlerDelegate(VideoControl control, string currentItem);
        #endregion // Video Stream

        // Alert Modes
        #region Alert Modes

        /// <summary>
        /// Get a collection of AlertsMode from the remote system(s).
        /// </summary>
        public delegate AlertsModeGetResult AlertsModeGetHandlerDelegate(
            ref List<KeyValuePair<string, string>> AlertsModes, ref string ActiveAlertsMode);

        /// <summary>
        /// Transmit an AlertsMode to the remote system.
        /// </summary>
        public delegate AlertsModeSetResult AlertsModeSetHandlerDelegate(string NewMode);

        #endregion // Alert Modes

        #region Delete Videos

        /// <summary>
        /// Indicates which videos have been deleted from this site.
        /// </summary>
        public delegate void DeletedVideosHandlerDelegate(
            Collection<VideoFile> videoFiles);

        #endregion // Delete Videos

        #region Video Search
        /// <summary>
        /// Returns the base interface for the camera results.
        /// </summary>		
        public delegate VideoSearchCamerasResult VideoSearchCamerasHandlerDelegate(
            int latestVideoRequestCount,
            List<MacAddress> requestedCameras,
            ref VideoSearchCameraCollection cameraResults);

        public delegate VideoSearchFieldsResult VideoSearchFieldsHandlerDelegate(
            ref VideoSearchFieldCollection<VideoSearchDataField> resultFieldsResponse);
        public delegate VideoSearchQueryResult VideoSearchQueryHandlerDelegate(
            VideoSearchResultSet resultSetRequest,
            VideoSearchFieldCollection<VideoSearchField> resultFieldsRequest,
            VideoSearchFieldCollection<VideoSearchDataField> criteriaFieldsRequest,
            ref VideoSearchResultSet resultSetResponse,
            ref VideoSearchFieldCollection<VideoSearchDataField> resultFieldsResponse,
            ref VideoSearchResultItemCollection resultItemsResponse);
        #endregion // Video Search
        
    }
}

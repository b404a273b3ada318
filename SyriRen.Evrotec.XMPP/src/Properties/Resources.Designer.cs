namespace SyriRen.Evrotec.XMPP.Properties
{
    /// <summary>
    /// Strongly typed access to the strings of Resources.resx.
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("SyriRen.Evrotec.XMPP.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string AlertsModeSetResult_InvalidModeException_Message
        {
            get { return ResourceManager.GetString("AlertsModeSetResult_InvalidModeException_Message", resourceCulture); }
        }

        internal static string CameraSettingsResult_CameraNotDetected_Message
        {
            get { return ResourceManager.GetString("CameraSettingsResult_CameraNotDetected_Message", resourceCulture); }
        }

        internal static string CameraSettingsResult_CameraWithMacAddressNotFound_Message
        {
            get { return ResourceManager.GetString("CameraSettingsResult_CameraWithMacAddressNotFound_Message", resourceCulture); }
        }

        internal static string FeatureNotImplementedPacketException_NoHandler_Message
        {
            get { return ResourceManager.GetString("FeatureNotImplementedPacketException_NoHandler_Message", resourceCulture); }
        }

        internal static string InternalServerErrorPacketException_FailedToQueueWorkItem_Message
        {
            get { return ResourceManager.GetString("InternalServerErrorPacketException_FailedToQueueWorkItem_Message", resourceCulture); }
        }

        internal static string InternalServerErrorPacketException_UnexpectedError_Message
        {
            get { return ResourceManager.GetString("InternalServerErrorPacketException_UnexpectedError_Message", resourceCulture); }
        }

        internal static string InternalServerErrorPacketException_UnexpectedException_Message
        {
            get { return ResourceManager.GetString("InternalServerErrorPacketException_UnexpectedException_Message", resourceCulture); }
        }

        internal static string NotAcceptablePacketException_NullOrEmptyArgument_Message
        {
            get { return ResourceManager.GetString("NotAcceptablePacketException_NullOrEmptyArgument_Message", resourceCulture); }
        }

        internal static string VideoSearchResult_CameraWithMacAddressNotFound_Fallback_Message
        {
            get { return ResourceManager.GetString("VideoSearchResult_CameraWithMacAddressNotFound_Fallback_Message", resourceCulture); }
        }

        internal static string VideoSearchResult_CameraWithMacAddressNotFound_JoinString_Message
        {
            get { return ResourceManager.GetString("VideoSearchResult_CameraWithMacAddressNotFound_JoinString_Message", resourceCulture); }
        }

        internal static string VideoSearchResult_CameraWithMacAddressNotFound_MultipleRequested_Message
        {
            get { return ResourceManager.GetString("VideoSearchResult_CameraWithMacAddressNotFound_MultipleRequested_Message", resourceCulture); }
        }

        internal static string VideoSearchResult_CameraWithMacAddressNotFound_OneRequested_Message
        {
            get { return ResourceManager.GetString("VideoSearchResult_CameraWithMacAddressNotFound_OneRequested_Message", resourceCulture); }
        }

        internal static string VideoSearchResult_CameraWithMacAddressNotFound_ZeroRequested_Message
        {
            get { return ResourceManager.GetString("VideoSearchResult_CameraWithMacAddressNotFound_ZeroRequested_Message", resourceCulture); }
        }
    }
}

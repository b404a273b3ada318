namespace SyriRen.Evrotec.XMPP.Properties
{
    /// <summary>
    /// XMPP server, port and gateway component the site logs in to; the defaults point at this machine.
    /// </summary>
    public sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("localhost")]
        public string XmppServerName
        {
            get { return ((string)(this["XmppServerName"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("5222")]
        public int XmppServerPort
        {
            get { return ((int)(this["XmppServerPort"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("gateway")]
        public string XmppGatewayName
        {
            get { return ((string)(this["XmppGatewayName"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool XmppTraceDisplayEnabled
        {
            get { return ((bool)(this["XmppTraceDisplayEnabled"])); }
        }
    }
}

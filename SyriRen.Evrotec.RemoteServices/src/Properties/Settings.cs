/*
 * Holds the two web service URLs in application-scoped settings behind one shared default
 * instance. Each getter reads its value by key and uses the declared default when the
 * configuration supplies none.
 */
namespace SyriRen.Evrotec.RemoteServices.Properties {

    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {

        /// <summary>
        /// ApplicationSettingsBase.Synchronized wraps the instance so that reads from several
        /// threads are serialized.
        /// </summary>
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default {
            get {
                return defaultInstance;
            }
        }

        /// <summary>
        /// The WebServiceUrl marker tags this value as a proxy URL. Application scope makes it
        /// read-only at run time, which is why there is no setter.
        /// </summary>
        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("https://services.example/services_3/EvrotecService30.asmx")]
        public string RemoteServices_com_selnevik_services_3_EvrotecService_EvrotecService30 {
            get {
                return ((string)(this["RemoteServices_com_selnevik_services_3_EvrotecService_EvrotecService30"]));
            }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.SpecialSettingAttribute(global::System.Configuration.SpecialSetting.WebServiceUrl)]
        [global::System.Configuration.DefaultSettingValueAttribute("https://services.example/services_3/ConnectionTest.asmx")]
        public string RemoteServices_com_selnevik_services_3_ConnectionTest_ConnectionTest {
            get {
                return ((string)(this["RemoteServices_com_selnevik_services_3_ConnectionTest_ConnectionTest"]));
            }
        }
    }
}

/*
 * Resolves named URLs from a culture-keyed XML configuration and opens them in the user's browser.
 * Initialize builds an XmlConfigurationFile from an embedded resource name, a per-culture local
 * file path and a per-culture remote URL. It then subscribes to the file's new-revision event and
 * loads it. Every lookup goes through the static GetUrl overloads, which run XPath queries against
 * that shared object and fall back to a fixed default URL. LaunchUrlInWebBrowser turns a UrlName
 * or Uri into a string and starts it on the main form's thread. New revisions of the file are
 * passed on to NewXmlFileDownloaded subscribers on thread-pool threads.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Diagnostics;

using SyriRen.Logging;
using SyriRen.Evrotec.Utilities;
using SyriRen.Controls;
using System.Xml;
using System.Reflection;
using System.IO;

namespace SyriRen.Evrotec
{
    public class UrlManager
    {
        #region Constants

        private const string _xmlFileResourceName = @"SyriRen.Evrotec.Configuration.Urls.xml";
        /// <summary>
        /// The {0} placeholder in the remote and local names is filled with the UI culture name, so
        /// for fr-CA the local file is Urls.fr-CA.xml inside the per-application settings folder.
        /// </summary>
        private const string _xmlFileRemoteUrl = @"http://www.vendor.example/configs/Urls.{0}.xml";
        private const string _xmlFileLocalName = @"Urls.{0}.xml";

        /// <summary>
        /// This prefix is bound to the namespace URI below, and every XPath built in GetUrl
        /// qualifies the Urls, Culture and Url elements with it, so both must match the namespace
        /// used in the XML file.
        /// </summary>
        private const string _selectionNamespacePrefix = @"u";
        private const string _selectionNamespaceUri = @"urn:syriren-com:configuration:urls";

        /// <summary>
        /// GetUrl returns this in both out values whenever no configuration exists, no Url element
        /// matches or the lookup throws.
        /// </summary>
        private const string _defaultUrl = @"http://www.vendor.example";
        #endregion


        #region Private data

        // Urls Config File
        private static XmlConfigurationFile m_urlsConfig;

        #endregion

        #region Events

        /// <summary>
        /// Raised through EventHelper.FireEventAsync, with one thread-pool work item per handler,
        /// whenever the configuration object reports a new revision; the sender handlers receive is
        /// that configuration object, not UrlManager.
        /// </summary>
        public static event EventHandler NewXmlFileDownloaded;

        #endregion

        #region Public methods

        public static void Initialize()
        {
            // A non-null configuration marks initialization as done, so a second call throws
            // instead of building and subscribing a second configuration object.
            if (m_urlsConfig != null)
            {
                throw new InvalidOperationException("UrlManager.Initialize should only be called once.");
            }

            // Construct the xml selection namespace dictionary.
            Dictionary<string, string> xmlSelectionNamespaces = new Dictionary<string, string>();
            xmlSelectionNamespaces.Add(_selectionNamespacePrefix, _selectionNamespaceUri);

            // Both the remote URL and the local file name are fixed from the UI culture at the
            // moment of this call; a later UI culture change does not switch files.
            string remoteUrl = string.Format(CultureInfo.InvariantCulture, _xmlFileRemoteUrl,
                SyriRenCultureManager.UICulture.Name);
            string filename = string.Format(CultureInfo.InvariantCulture, _xmlFileLocalName,
                SyriRenCultureManager.UICulture.Name);
            string localFilename = Path.Combine(G.GetSettingsPerApplicationFolder(), filename);

            // Construct the xml configuration file
            m_urlsConfig = new XmlConfigurationFile(xmlSelectionNamespaces,
                _xmlFileResourceName,
                localFilename,
                remoteUrl);
            // The handler is attached before Load, so if Load itself reports a new revision it is
            // already forwarded to NewXmlFileDownloaded.
            m_urlsConfig.NewRevisionDownloaded += new EventHandler(m_urlsConfig_NewRevisionDownloaded);

            m_urlsConfig.Load();
        }

        public static void Uninitialize()
        {
            if (m_urlsConfig != null)
            {
                // Removing a freshly created delegate works because delegate equality compares the
                // target method, and this one is static, so this detaches the handler added in
                // Initialize.
                m_urlsConfig.NewRevisionDownloaded -= new EventHandler(m_urlsConfig_NewRevisionDownloaded);
                m_urlsConfig.Dispose();
            }
        }

        public static void LaunchUrlInWebBrowser(UrlName urlName)
        {
            // The enum member's name is the lookup key. If the XML has an empty value attribute,
            // nothing is launched. A missing entry launches the default URL instead.
            string url = GetUrl(urlName.ToString());
            if (!string.IsNullOrEmpty(url))
            {
                LaunchUrlInWebBrowser(url);
            }
        }

        public static void LaunchUrlInWebBrowser(Uri url)
        {
            if (url != null)
            {
                string uriString = url.ToString();
                LaunchUrlInWebBrowser(uriString);
            }
        }

        public static void LaunchUrlInWebBrowser(string url)
        {
            // Without a main form nothing is launched and no error is shown, because both the
            // thread marshalling and the error dialog depend on it.
            if (G.MainForm != null)
            {
                // Off the UI thread the call is re-posted to the main form with BeginInvoke and
                // this call returns at once, so launch errors surface on the UI thread rather than
                // to the caller.
                if (G.MainForm.InvokeRequired)
                {
                    G.MainForm.BeginInvoke(new LaunchLinkInWebBrowserDelegate(LaunchUrlInWebBrowser), url);
                    return;
                }

                Process url_process;
                try
                {
                    // The using block restores the cursor even when Process.Start throws. The
                    // returned Process, if any, is disposed at once, which releases only its
                    // handle and leaves the browser running.
                    using (WaitCursor wc = new WaitCursor())
                    {
                        // This is working fine on Windows XP, but I don't know about Vista.
                        using (Process.Start(url))
                        {
                        }
                    }
                }
                catch (Exception)
                {
                    // This second attempt runs only after the shell launch of the URL has thrown:
                    // iexplore.exe is started through the shell with the URL as its argument.
                    try
                    {
                        using (WaitCursor wc = new WaitCursor())
                        {
                            using (url_process = new Process())
                            {
                                url_process.StartInfo.UseShellExecute = true;
                                url_process.StartInfo.Verb = "open";
                                url_process.StartInfo.FileName = "iexplore.exe";
                                url_process.StartInfo.Arguments = url;

                                url_process.Start();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // A modal error appears only when both launch attempts throw, and it shows
                        // the URL formatted into the resource message.
                        G.MainForm.ShowModalMessageBox(
                            string.Format(CultureInfo.CurrentCulture,
                                Properties.Resources.UrlManager_LaunchUrlInWebBrowser_Error_Message, url),
                                    Properties.Resources.UrlManager_LaunchUrlInWebBrowser_Error_Title,
                                    MessageBoxButtons.OK,
                                    MessageBoxIcon.Error);
                    }
                }
            }
        }

        public static string GetUrl(UrlName urlName)
        {
            return GetUrl(urlName.ToString());
        }

        /// <summary>
        /// Both string-name overloads resolve against the current UI culture at call time, not the
        /// culture captured during Initialize.
        /// </summary>
        public static string GetUrl(string urlName)
        {
            string urlValue, urlDisplayValue;
            GetUrl(urlName, SyriRenCultureManager.UICulture, out urlValue, out urlDisplayValue);
            return urlValue;
        }

        public static string GetUrlDisplayValue(UrlName urlName)
        {
            return GetUrlDisplayValue(urlName.ToString());
        }

        public static string GetUrlDisplayValue(string urlName)
        {
            string urlValue, urlDisplayValue;
            GetUrl(urlName, SyriRenCultureManager.UICulture, out urlValue, out urlDisplayValue);
            return urlDisplayValue;
        }

        /// <summary>
        /// For culture fr-CA the lookup order is: a Culture with xml:lang fr-CA; then the parent
        /// culture fr; then any Culture whose xml:lang starts with the two-letter name fr, such as
        /// fr-BE; finally the same Url name under any culture. It returns true only when an element
        /// is found, and then the value and displayValue attributes replace the defaults; a missing
        /// attribute gives an empty string, not the default.
        /// </summary>
        public static bool GetUrl(string urlName, CultureInfo cultureInfo, out string urlValue, out string urlDisplayValue)
        {
            // The defaults are set first, so both out values hold the default URL on every false
            // return, including when Initialize was never called.
            urlValue = _defaultUrl;
            urlDisplayValue = _defaultUrl;

            if (m_urlsConfig != null)
            {
                try
                {
                    string xpath = string.Format(CultureInfo.InvariantCulture,
                        @"/{0}:Urls/{0}:Culture[@xml:lang='{1}']/{0}:Url[@name='{2}']",
                        _selectionNamespacePrefix, cultureInfo.Name, urlName);

                    XmlNode urlNode = m_urlsConfig.SelectSingleNode(xpath);
                    if (urlNode == null && cultureInfo.Parent != null)
                    {
                        // See if we are just missing a variation in our culture for example: for locale fr-CA, see if we have a
                        // url for the local fr. We don't want to bother with en because we know we defined it by name for fr-CA.
                        xpath = string.Format(CultureInfo.InvariantCulture,
                            @"/{0}:Urls/{0}:Culture[@xml:lang='{1}']/{0}:Url[@name='{2}']",
                            _selectionNamespacePrefix, cultureInfo.Parent.Name, urlName);

                        urlNode = m_urlsConfig.SelectSingleNode(xpath);
                    }
                    if (urlNode == null)
                    {
                        // Try two-letter iso culture name
                        xpath = string.Format(CultureInfo.InvariantCulture,
                            @"/{0}:Urls/{0}:Culture[starts-with(@xml:lang,'{1}')]/{0}:Url[@name='{2}']",
                            _selectionNamespacePrefix, cultureInfo.TwoLetterISOLanguageName, urlName);

                        urlNode = m_urlsConfig.SelectSingleNode(xpath);
                    }
                    if (urlNode == null)
                    {
                        // Fall back on any culture that defines the url
                        xpath = string.Format(CultureInfo.InvariantCulture,
                            @"/{0}:Urls/{0}:Culture/{0}:Url[@name='{1}']", _selectionNamespacePrefix, urlName);

                        urlNode = m_urlsConfig.SelectSingleNode(xpath);
                    }

                    if (urlNode != null)
                    {
                        XmlElement urlElement = urlNode as XmlElement;
                        urlValue = urlElement.GetAttribute("value");
                        urlDisplayValue = urlElement.GetAttribute("displayValue");
                        return true;
                    }
                }
                catch (Exception e)
                {
                    // Exceptions from building or running the XPath queries are logged with this
                    // class and method name and swallowed, which leaves the default values and a
                    // false result.
                    G.EvrotecEventLog.Write(string.Format(CultureInfo.InvariantCulture,
                        "Unexpected exception in {0}.{1}.\r\n{2}",
                        MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, e));
                }
            }

            return false;
        }

        #endregion

        #region Private methods

        private static void m_urlsConfig_NewRevisionDownloaded(object sender, EventArgs e)
        {
            // Forwards the revision event without blocking the configuration object's thread;
            // handler exceptions go to the Evrotec event log.
            EventHelper.FireEventAsync(NewXmlFileDownloaded, sender, e, G.EvrotecEventLog);
        }
        #endregion

        #region Delegate proxy methods

        /// <summary>
        /// The signature matches LaunchUrlInWebBrowser(string), which lets BeginInvoke bind to that
        /// overload when marshalling to the UI thread.
        /// </summary>
        private delegate void LaunchLinkInWebBrowserDelegate(string url);

        #endregion

        #region Url names

        /// <summary>
        /// GetUrl searches for each member's ToString name in the XML name attribute, so renaming a
        /// member changes which Url element it finds; the lookup never uses the numeric values.
        /// </summary>
        public enum UrlName
        {
            Gmail = 0,
            KnowledgeBase = 1,
            KnowledgeBase_CannotFindCamera = 2,
            KnowledgeBase_DirectAndRelayMode = 3,
            KnowledgeBase_MobileMessagingAddresses = 4,
            KnowledgeBase_VideoDriverProblem = 5,
            KnowledgeBase_SyriRenOnlineCommunicationError = 6,
            KnowledgeBase_SyriRenOnlineDataError = 7,
            KnowledgeBase_SyriRenOnlineSetup = 8,
            OnlineDocumentation = 9,
            PrivacyPolicy = 10,
            SubmitDiagnosticsToSupport = 11,
            SupportSite = 12,
            SyriRenAccessories = 13,
            SyriRenCameraTypes = 14,
            SyriRenIrIlluminator = 15,
            SyriRenPlatinumFindOutAbout = 16,
            SyriRenPlatinumSubscribe = 17,
            SyriRenPlatinumRenew = 18,
            SyriRenPlatinumManageSubscription = 19,
            SyriRenPlatinumUpgradeStorage = 20,
            SyriRenPlatinumViewStorage = 21,
            SyriRenHomePage = 22,
            SyriRenOnline = 23,
            SyriRenOnlineLiveCameraView = 24,
            SyriRenOnlineRecordedVideoView = 25,
            SyriRenOnlineForgottenPassword = 26,
            SyriRenOnlineRegister = 27,
        }

        #endregion
    }
}

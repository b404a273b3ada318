/*
 * Keeps one XML configuration document in memory and answers XPath queries against it using a
 * fixed set of namespace prefixes. Load parses an embedded resource, then an optional local file.
 * When a URL is set, Load also arms a one-shot timer whose handler downloads the remote copy and
 * rearms itself: a long refresh delay after success, a growing randomized delay after failure. A
 * later source replaces the held document only when its root revision attribute parses to a number
 * greater than the held revision. The document, namespace manager, revision and timer settings are
 * shared between callers and the timer thread and guarded by m_lock.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using System.Net;
using System.Timers;

using SyriRen.Logging;
using System.Threading;
using SyriRen.Evrotec.Utilities;
using SyriRen.Evrotec.RemoteViewing;

namespace SyriRen.Evrotec
{
    /// <summary>
    /// Call Dispose to detach and stop the refresh timer; afterwards the document is cleared and
    /// queries return null.
    /// </summary>
    public class XmlConfigurationFile : IDisposable
    {
        /// <summary>
        /// Root-element attribute holding an integer revision; it decides whether a newly parsed
        /// document replaces the held one.
        /// </summary>
        private const string _revisionAttr = "revision";

        //multithread synchronization object
        private object m_lock = new object();

        /// <summary>
        /// Name passed to the resource loader for the baseline document; null or empty skips that
        /// source.
        /// </summary>
        private string m_embeddedResourceName = null;
        /// <summary>
        /// Read by Load, and overwritten when a newer revision is downloaded; null or empty skips
        /// reading it.
        /// </summary>
        private string m_localFileFullPath = null;
        /// <summary>
        /// Must be non-empty when Load runs for polling to start; the timer handler rereads it on
        /// every tick.
        /// </summary>
        private string m_remoteFileUrl = null;

        private XmlDocument m_document = null;
        /// <summary>
        /// Prefix-to-URI pairs added to each new namespace manager; held by reference and reread on
        /// every load.
        /// </summary>
        private Dictionary<string, string> m_namespaceMapping = null;
        /// <summary>
        /// Built from the same document's name table and swapped together with m_document, so
        /// queries use a matching pair.
        /// </summary>
        private XmlNamespaceManager m_namespaceManager = null;

        /// <summary>
        /// Stays -1 until a revision is read, so any nonnegative parsed revision wins. A
        /// non-numeric resource revision sets it to 0, because TryParse writes 0 on failure.
        /// </summary>
        private int m_revision = -1;

        // schedule automated fetches of the remote file
        private System.Timers.Timer m_refreshTimer = new System.Timers.Timer();

        private TimeSpan m_firstAttemptInterval = new TimeSpan(0, 0, 5); //number of seconds on initial startup before updating the file

        private TimeSpan m_refreshInterval = new TimeSpan(7, 0, 0, 0); //number of days after a 'successful' download before checking for a new file

        // min 5 minutes.  start checking at 5 minutes after startup or after a successful download.  each 
        // failure multiplies by a growth rate (this number), until the random number
        // generator picks a number within the periphery window defined by % of total seconds following
        // this growth rate (1.5 times 5 minutes is 7.5 minutes).  the random number generator defines the
        // point in the periphery window 
        private RandomizedRetryInterval m_randomRetryInterval = new RandomizedRetryInterval(
            300,            //5 mins, expressed in seconds
            86400,  //1 day, expressed in seconds
            1.5, // retry interval grows by 50% each time
            0.25,   // attempt time semi-randomly selected within 25% of exponentially grown time
            1); // treat data as dates - 1 day as min

        //event to report that a new file has been downloaded from URI
        public event EventHandler NewRevisionDownloaded;

        #region Constructors

        /// <summary>
        /// Resource-only instance: with no local path or URL, Load reads just the embedded document
        /// and never starts the timer.
        /// </summary>
        public XmlConfigurationFile(
            Dictionary<string, string> namespaceMapping,
            string embeddedResourceName)
        {
            m_namespaceMapping = namespaceMapping;

            m_embeddedResourceName = embeddedResourceName;
        }

        /// <summary>
        /// Manage local file and URL auto-updates 
        /// </summary>
        /// <param name="namespaceMapping"></param>
        /// <param name="embeddedResourceName"></param>
        /// <param name="localFileFullPath"></param>
        public XmlConfigurationFile(
            System.Collections.Generic.Dictionary<string, string> namespaceMapping,
            string embeddedResourceName,
            string localFileFullPath)
        {
            // Without a URL, this instance reads the resource and the local file once and never
            // polls.
            m_namespaceMapping = namespaceMapping;

            m_embeddedResourceName = embeddedResourceName;
            m_localFileFullPath = localFileFullPath;
        }

        /// <summary>
        /// Manage local file and URL auto-updates
        /// </summary>
        /// <param name="namespaceMapping"></param>
        /// <param name="embeddedResourceName"></param>
        /// <param name="localFileFullPath"></param>
        /// <param name="remoteFileUrl"></param>
        public XmlConfigurationFile(
            Dictionary<string, string> namespaceMapping,
            string embeddedResourceName,
            string localFileFullPath,
            string remoteFileUrl)
        {
            // With all three sources set, Load also schedules downloads from the URL, and a newer
            // download overwrites the local file.
            m_namespaceMapping = namespaceMapping;

            m_embeddedResourceName = embeddedResourceName;
            m_localFileFullPath = localFileFullPath;
            m_remoteFileUrl = remoteFileUrl;
        }

        #endregion

        /// <summary>
        /// Detaching the handler and stopping the timer end polling. Clearing the document makes
        /// queries and DocumentElement return null. Errors are swallowed so that disposal itself
        /// does not throw.
        /// </summary>
        public void Dispose()
        {
            lock (m_lock)
            {
                try
                {
                    m_refreshTimer.Elapsed -= new ElapsedEventHandler(m_refreshTimer_Elapsed);

                    m_refreshTimer.Stop();

                    m_document = null;
                    m_namespaceManager = null;
                }
                catch (Exception)
                {
                    //ignore errors while disposing
                }
            }
        }

        #region Properties

        public string EmbeddedResourceName
        {
            get
            {
                return m_embeddedResourceName;
            }
        }

        public string LocalFileFullPath
        {
            get
            {
                return m_localFileFullPath;
            }
        }
        public string RemoteFileUrl
        {
            get
            {
                return m_remoteFileUrl;
            }
            // The timer handler reads the new URL on its next tick. Setting a URL after a Load
            // that ran without one does not start polling.
            set
            {
                lock (m_lock)
                {
                    m_remoteFileUrl = value;
                }
            }
        }

        /// <summary>
        /// Root of whichever document is current; null before any successful load and after
        /// Dispose.
        /// </summary>
        public XmlElement DocumentElement
        {
            get
            {
                lock (m_lock)
                {
                    if (m_document != null)
                    {
                        return m_document.DocumentElement;
                    }

                    return null;
                }
            }
        }

        #endregion

        #region Public

        /// <summary>
        /// Updates the interval used to retry a failed automatic download
        /// </summary>
        /// <param name="minimum"></param>
        /// <param name="maximum"></param>
        /// <param name="growthRate"></param>
        /// <param name="percentRandomWindow"></param>
        public void ChangeAutoDownloadFailedRetryInterval(
            TimeSpan minimum,
            TimeSpan maximum,
            double growthRate,
            double percentRandomWindow)
        {
            lock (m_lock)
            {
                // The UInt32 cast truncates fractional seconds, e.g. 90.7 s becomes 90. Replacing
                // the object also restarts the growth from the new minimum.
                m_randomRetryInterval =
                    new RandomizedRetryInterval(
                        (UInt32)minimum.TotalSeconds,
                        (UInt32)maximum.TotalSeconds,
                        growthRate,
                        percentRandomWindow,
                        1);
            }
        }

        /// <summary>
        /// Updates auto download success refresh interval, used after a file is downloaded successfully
        /// </summary>
        /// <param name="interval"></param>
        public void ChangeAutoDownloadSuccessRefreshInterval(
            TimeSpan interval)
        {
            lock (m_lock)
            {
                // Takes effect only when the timer is next rearmed after a success; a wait already
                // running keeps its old interval.
                m_refreshInterval = interval;
            }
        }

        /// <summary>
        /// load embedded resource first, then attempt to load local cached file and auto refresh
        /// 
        /// do not return an error if we are auto reloading after some defined time interval
        /// </summary>
        /// <returns></returns>
        public bool Load()
        {
            // The resource sets the baseline document and revision that the local file is then
            // compared against.
            bool bResult = LoadFromResource();

            if (!String.IsNullOrEmpty(m_localFileFullPath))
            {
                // The local file replaces the resource only when its revision is higher. For
                // example, resource 3 and file 5 adopts the file, while file 3 keeps the resource.
                bool bLocalFileResult = LoadFromLocalFile();

                // The result is true when either source parsed. A local file that parses but is
                // not newer still counts as success.
                if (bResult == false)
                {
                    bResult = bLocalFileResult;
                }
            }

            if (!String.IsNullOrEmpty(m_remoteFileUrl))
            {
                // One-shot mode: the handler rearms the timer itself after each attempt that
                // completes, choosing the next delay from the outcome.
                m_refreshTimer.AutoReset = false;

                //wait for 5 seconds first
                m_refreshTimer.Interval = m_firstAttemptInterval.TotalMilliseconds;

                // Subscribed here rather than in a constructor, so only instances that have a URL
                // at Load time poll.
                m_refreshTimer.Elapsed += new ElapsedEventHandler(m_refreshTimer_Elapsed);

                m_refreshTimer.Start();
            }

            return bResult;
        }

        /// <summary>
        /// Evaluates against the whole document with the configured prefixes; returns null, not an
        /// empty list, when nothing is loaded.
        /// </summary>
        public XmlNodeList SelectNodes(string xpathQuery)
        {
            lock (m_lock)
            {
                if (m_document != null)
                {
                    return m_document.SelectNodes(xpathQuery, m_namespaceManager);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Evaluates relative to contextNode using this instance's prefixes; returns null when
        /// either the document or the node is missing.
        /// </summary>
        public XmlNodeList SelectNodes(XmlNode contextNode, string xpathQuery)
        {
            lock (m_lock)
            {
                if ((m_document != null) && (contextNode != null))
                {
                    return contextNode.SelectNodes(xpathQuery, m_namespaceManager);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the first match or null; also null when no document is loaded.
        /// </summary>
        public XmlNode SelectSingleNode(string xpathQuery)
        {
            lock (m_lock)
            {
                if (m_document != null)
                {
                    return m_document.SelectSingleNode(xpathQuery, m_namespaceManager);
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Same as the overload above, but relative to contextNode; a null node yields null.
        /// </summary>
        public XmlNode SelectSingleNode(XmlNode contextNode, string xpathQuery)
        {
            lock (m_lock)
            {
                if ((m_document != null) && (contextNode != null))
                {
                    return contextNode.SelectSingleNode(xpathQuery, m_namespaceManager);
                }
                else
                {
                    return null;
                }
            }
        }
        #endregion

        #region Private

        /// <summary>
        /// Replaces the document unconditionally, ignoring revision, then reads the new revision
        /// from the root. The lock is held throughout, so queries wait for the rebuild.
        /// </summary>
        private bool LoadFromResource()
        {
            bool bResult = false;

            lock (m_lock)
            {
                try
                {
                    if (!String.IsNullOrEmpty(m_embeddedResourceName))
                    {
                        // A null stream is logged and leaves any previous document in place,
                        // because m_document is only reset in the else branch.
                        Stream resourceStream = ResourceLoader.Current.TryLoadLocalizedStreamResource(m_embeddedResourceName, false);

                        if (resourceStream == null)
                        {
                            //log it!
                            G.EvrotecEventLog.Write(String.Format(
                                CultureInfo.InvariantCulture,
                                "Unable to load a default XML configuration file from a resource embedded by the name '{0}'.",
                                m_embeddedResourceName));
                        }
                        else
                        {
                            //reset document to rebuild
                            m_document = new System.Xml.XmlDocument();
                            m_document.PreserveWhitespace = true;

                            try
                            {
                                m_document.Load(resourceStream);
                            }
                            finally
                            {
                                // The stream is disposed even when parsing throws; the outer catch
                                // then clears the half-built state.
                                resourceStream.Dispose();
                            }

                            if (m_document != null)
                            {
                                m_namespaceManager = new System.Xml.XmlNamespaceManager(m_document.NameTable);

                                if (m_namespaceMapping != null)
                                {
                                    foreach (string key in m_namespaceMapping.Keys)
                                    {
                                        m_namespaceManager.AddNamespace(key, m_namespaceMapping[key]);
                                    }
                                }

                                // GetAttribute returns an empty string when the attribute is
                                // absent, which leaves the revision unchanged.
                                string sRevision = m_document.DocumentElement.GetAttribute(_revisionAttr);
                                if (!String.IsNullOrEmpty(sRevision))
                                {
                                    Int32.TryParse(sRevision, out m_revision);
                                }

                                bResult = true;
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // A failed parse leaves no document rather than a partial one. With no log
                    // available, the exception propagates to the caller of Load.
                    m_document = null;
                    m_namespaceManager = null;

                    if (G.EvrotecEventLog != null)
                    {
                        //log the error
                        G.EvrotecEventLog.Write(String.Format(
                            CultureInfo.InvariantCulture,
                            "Unexpected exception loading a default XML configuration file from a resource embedded by the name '{0}'.\r\n{1}",
                            m_embeddedResourceName,
                            ex));
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            return bResult;
        }

        private bool LoadFromLocalFile()
        {
            //does not log if file not found - this is okay if we supply embedded resource
            return LoadFromLocalFileOrUrl(m_localFileFullPath, false, false);
        }

        private bool LoadFromUrl()
        {
            //logs by default for url version - we don't want to hide that the server web server doesn't work anymore!
            return LoadFromLocalFileOrUrl(m_remoteFileUrl, true, true);
        }

        /// <summary>
        /// Parses into a separate document outside the lock, so readers keep using the current one
        /// during a slow read or download; only the swap is locked. Returns true whenever parsing
        /// succeeds, whether or not the result is adopted.
        /// </summary>
        private bool LoadFromLocalFileOrUrl(string urlOrPath, bool saveLocalIfNewer, bool logIfNotFound)
        {
            bool bResult = false;

            try
            {
                System.Xml.XmlDocument localDocument = new System.Xml.XmlDocument();
                localDocument.PreserveWhitespace = true;
                // A null resolver stops the parser from fetching external DTDs or entities.
                localDocument.XmlResolver = null;

                // XmlDocument.Load(string) accepts either a file path or a URL, which lets one
                // method serve both sources.
                localDocument.Load(urlOrPath);

                if (localDocument != null)
                {
                    System.Xml.XmlNamespaceManager localNamespaceManager = new System.Xml.XmlNamespaceManager(localDocument.NameTable);

                    if (m_namespaceMapping != null)
                    {
                        foreach (string key in m_namespaceMapping.Keys)
                        {
                            localNamespaceManager.AddNamespace(key, m_namespaceMapping[key]);
                        }
                    }

                    // use the loaded document only if it is a newer revision
                    String sRevision = localDocument.DocumentElement.GetAttribute(_revisionAttr);
                    // A missing or non-numeric revision discards the parsed document, yet the call
                    // still reports success.
                    if (!String.IsNullOrEmpty(sRevision))
                    {
                        Int32 revision = -1;

                        if (Int32.TryParse(sRevision, out revision))
                        {
                            // The comparison is strictly greater: an equal revision is ignored, so
                            // fetching the same file again changes nothing and raises no event.
                            if (revision > m_revision)  
                            {
                                // Document, manager and revision change together under the lock,
                                // so a query never mixes an old manager with a new document.
                                lock (m_lock)
                                {
                                    m_document = localDocument;
                                    m_namespaceManager = localNamespaceManager;

                                    // After adoption, NewRevisionDownloaded is raised
                                    // asynchronously, including when Load adopts a newer local
                                    // file, so subscribers should re-run their queries.
                                    m_revision = revision;
                                }
                                // Only URL loads pass true, so the local file is rewritten only
                                // from downloads. A null or unwritable path is logged below and
                                // does not undo the adoption.
                                if (saveLocalIfNewer)
                                {
                                    //save new file to disk
                                    try
                                    {
                                        lock (m_lock)
                                        {
                                            m_document.Save(m_localFileFullPath);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        G.EvrotecEventLog.Write(String.Format(
                                            CultureInfo.InvariantCulture,
                                            "Unexpected exception saving newer XML configuration file (revision {0}) to {1}.\r\n{2}",
                                            m_revision,
                                            m_localFileFullPath,
                                            ex));
                                    }
                                }

                                //notify a subscriber of the Load() methods that they should pull new xpath.  This only happens when local file is updated from web
                                EventHelper.FireEventAsync<EventHandler, EventArgs>(NewRevisionDownloaded, null, EventArgs.Empty, G.EvrotecEventLog);
                            }
                        }
                    }
                }

                // Reached for any document that parsed, adopted or not.
                bResult = true;
            }
            catch (WebException web_ex)
            {
                bResult = false;

                // log if requested - this will be the case for automatic downloads from server
                if (logIfNotFound)
                {
                    //see http://msdn.microsoft.com/en-us/library/system.net.webexceptionstatus.aspx for error codes
                    //bug #3853
                    if (web_ex.Status == WebExceptionStatus.NameResolutionFailure)
                    {
                        // Name-resolution failures get a short notice-level line with the method
                        // name, status and message; other web errors log the full exception.
                        G.EvrotecEventLog.Write(LogLevel.Notice, String.Format(
                                        CultureInfo.InvariantCulture,
                                        "{0}, {1} loading XML configuration file from {2} - {3}",
                                        MethodInfo.GetCurrentMethod().Name,
                                        web_ex.Status,
                                        urlOrPath,
                                        web_ex.Message));
                    }
                    else
                    {
                        G.EvrotecEventLog.Write(String.Format(
                            CultureInfo.InvariantCulture,
                            "Unexpected exception loading XML configuration file from {0}.\r\n{1}",
                            urlOrPath,
                            web_ex));
                    }
                }
            }
            catch (Exception ex)
            {
                // Other failures, such as a missing file or malformed XML, are silent for the
                // local file and logged for downloads.
                bResult = false;

                // log if requested - this will be the case for automatic downloads from server
                if (logIfNotFound)
                {
                    G.EvrotecEventLog.Write(String.Format(
                        CultureInfo.InvariantCulture,
                        "Unexpected exception loading XML configuration file from {0}.\r\n{1}",
                        urlOrPath,
                        ex));
                }
            }

            return bResult;
        }

        /// <summary>
        /// Runs on a timer thread, so the thread culture is set first. When the application is
        /// terminating, the timer is not rearmed and polling stops.
        /// </summary>
        private void m_refreshTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            SyriRenCultureManager.SetThreadCulture();

            if (!G.bAppTerminating)
            {
                try
                {
                    bool success = LoadFromUrl();

                    lock (m_lock)
                    {
                        if (success)
                        {
                            // Success resets the retry growth, so a later failure starts again
                            // from the minimum delay.
                            m_randomRetryInterval.Reset();

                            //restart timer for refreshInterval period!
                            m_refreshTimer.Interval = m_refreshInterval.TotalMilliseconds;

                            //restart the timer
                            m_refreshTimer.AutoReset = false;
                            m_refreshTimer.Start();
                        }
                        else
                        {
                            // Failure arms the timer with the next randomized retry delay instead
                            // of the long refresh interval.
                            m_refreshTimer.Interval = m_randomRetryInterval.GetNextInterval() * C.s64_1MS_Per_Second;
                            m_refreshTimer.AutoReset = false;
                            m_refreshTimer.Start();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // An exception here leaves the timer stopped, because the timer is rearmed
                    // only inside the try block.
                    G.EvrotecEventLog.Write(String.Format(
                        CultureInfo.InvariantCulture,
                        "Unexpected exception in {0}.{1}.\r\n{2}",
                        MethodInfo.GetCurrentMethod().DeclaringType.Name,
                        MethodInfo.GetCurrentMethod().Name,
                        ex));
                }
            }
        }
        #endregion
    }
}

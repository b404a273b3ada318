/*
 * Uploads a recorded video segment to a remote server as a multipart/form-data POST on a
 * background thread, optionally after a forms-authentication login whose cookies are carried into
 * the upload request. UploadVideoAsync captures the camera, segment, file path, video id and a
 * fresh boundary into fields, then starts a worker thread running UploadVideoCallback, which
 * gathers the form fields and files, logs in, uploads and raises UploadCompleted with either the
 * server's reply bytes or the exception. The body is produced twice by the same
 * WriteUploadFormData chain: first into Stream.Null to count its bytes for Content-Length, then
 * into the real request stream, with the shared m_bytesUploaded counter keeping both passes in
 * step. Progress goes out through UploadProgressChanged on a fixed percentage scale: 2 for
 * metadata, 4 for login, 8 to 80 while uploading and 95 once the reply arrives.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Cache;
using System.Net.Security;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Web;
using System.Xml;

using SyriRen.Interop;
using SyriRen.Logging;
using SyriRen.Evrotec.RecordedVideo;
using SyriRen.Evrotec.Utilities;
using SyriRen.WindowsMedia.Common;
using SyriRen.WindowsMedia.MetaData;
using SyriRen.WindowsMedia.Readers;

namespace SyriRen.Evrotec.RemoteViewing
{
    /// <summary>
    /// Uploads a video file to the server and (optionally) login with a forms-based authentication system first.
    /// </summary>
    public class UploadVideoFile
    {
        /// <summary>
        /// Stage percentages for UploadProgressChanged; ReportUploadProgress maps upload bytes onto
        /// the span from _progressFileUploadStart to _progressFileUploadEnd using the literal 72
        /// (80 minus 8), so moving either end means changing that literal too.
        /// </summary>
        private const int _progressMetaDataExtract = 2;
        private const int _progressLogin = 4;
        private const int _progressFileUploadStart = 8;
        private const int _progressFileUploadEnd = 80;
        private const int _progressFileDownloadStart = 80;
        private const int _progressFileDownloadEnd = 95;

        private string m_uploadUrl;
        private string m_loginUrl;
        private CCamera m_camera;
        private VideoSegment m_segment;
        private string m_videoId;
        private string m_fullFilePath;
        private string m_userAgent;
        /// <summary>
        /// Set by UploadVideoAsync and cleared by the worker on both success and failure; the
        /// per-upload fields below are overwritten on every call and describe only the current
        /// upload.
        /// </summary>
        private bool m_uploading;
        private string m_boundary;
        /// <summary>
        /// Zero during the counting pass, which is what makes the write helpers skip progress
        /// reporting; holds the counted body size during the real pass.
        /// </summary>
        private long m_uploadContentLength;
        /// <summary>
        /// Running count of body bytes, reset at the start of each WriteUploadFormData pass and
        /// advanced by every helper, including FileToUpload.WriteToStream through its ref
        /// parameter.
        /// </summary>
        private int m_bytesUploaded;
        /// <summary>
        /// Filled as a side effect of PrepareUploadNameValueData and read by PrepareUploadFileData,
        /// so those two calls must keep that order.
        /// </summary>
        private byte[] m_thumbnailImageData;
        private byte[] m_crlfBytes = Encoding.ASCII.GetBytes("\r\n");
        /// <summary>
        /// Used only to log how long the upload took, both on success and on failure.
        /// </summary>
        private DateTime m_uploadStartTime = DateTime.MinValue;
        /// <summary>
        /// Starts at MinValue so the first call to ReportUploadProgress always passes its 200 ms
        /// throttle.
        /// </summary>
        private DateTime m_lastUploadProgressReportTime = DateTime.MinValue;

        /// <summary>
        /// Both events are raised through EventHelper.FireEventAsync, from the caller's thread at
        /// the start and from the worker thread afterwards.
        /// </summary>
        public event EventHandler<UploadVideoFileProgressChangedArgs> UploadProgressChanged;
        public event EventHandler<UploadVideoFileCompletedEventArgs> UploadCompleted;

        /// <summary>
        /// A null or empty loginUrl makes LoginWithFormsAuthentication return at once, so the
        /// upload then goes out without a login.
        /// </summary>
        public UploadVideoFile(string uploadUrl, string loginUrl)
        {
            m_uploadUrl = uploadUrl;
            m_loginUrl = loginUrl;

            // The user agent is built once here and reused for both the login and the upload
            // requests.
            m_userAgent = string.Format(System.Globalization.CultureInfo.InvariantCulture, "SyriRen Command Center {0:3}", G.GetEvrotecVersion());
        }

        /// <summary>
        /// Returns as soon as the worker thread has started; the result arrives later only through
        /// UploadCompleted, and a second call while a previous upload is still running throws
        /// InvalidOperationException.
        /// </summary>
        public void UploadVideoAsync(CCamera camera, VideoSegment segment)
        {
            if (m_uploading)
            {
                // this class only supports uploading a single file at a time, so throw an exception if we are already uploading
                throw new InvalidOperationException("This class only currently supports uploading one video file at a time");
            }

            m_uploading = true;
            m_uploadStartTime = DateTime.Now;
            m_uploadContentLength = 0L;
            m_camera = camera;
            m_segment = segment;
            // The boundary is the current tick count in hex after a run of equals signs; for
            // example, a Ticks value of 255 would give "=====================ff". It is used by
            // every part header and by the closing delimiter.
            m_boundary = "=====================" + DateTime.Now.Ticks.ToString("x", System.Globalization.NumberFormatInfo.InvariantInfo);
            m_fullFilePath = G.VideoFileManager.GetFullFilePathForVideoSegment(m_camera, m_segment);
            // The video id also becomes the base of the uploaded file names in
            // PrepareUploadFileData.
            m_videoId = m_camera.VideoSegments.VideoIdFromVideoSegment(m_segment);
            m_thumbnailImageData = null;
            m_lastUploadProgressReportTime = DateTime.MinValue;

            G.EvrotecEventLog.Write(LogLevel.Info, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Started uploading video '{0}'.", m_videoId));

            // Reports 0 percent before the thread starts, so listeners see a status before
            // metadata extraction begins.
            EventHelper.FireEventAsync(UploadProgressChanged, this, new UploadVideoFileProgressChangedArgs(Properties.Resources.UploadVideoFile_PreparingToUpload, 0), G.EvrotecEventLog);

            Thread workerThread = new Thread(UploadVideoCallback);
            // A background thread does not keep the process alive if the application exits
            // mid-upload.
            workerThread.IsBackground = true;
            workerThread.Name = "UploadVideo";

            // synchronize the creation of threads so that we don't end up with too many threads all trying to access one database connection
            lock (G.Lock_ThreadCreation)
            {
                workerThread.Start();
            }
        }

        /// <summary>
        /// Worker thread entry point: it runs the whole pipeline in order and turns every exception
        /// into an UploadCompleted event instead of letting it escape the thread.
        /// </summary>
        public void UploadVideoCallback()
        {
            // Sets the thread culture before any resource strings or CurrentCulture formatting are
            // used on this thread.
            SyriRenCultureManager.SetThreadCulture();

            RemoteCertificateValidationCallback prevCertificateValidationDelegate = null;
            try
            {
                // ServicePointManager.ServerCertificateValidationCallback is process-wide, so the
                // replacement applies to every HTTPS request made while the upload runs; the
                // finally block puts the previous callback back.
                prevCertificateValidationDelegate = ServicePointManager.ServerCertificateValidationCallback;
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CertificateValidationDelegate);

                // Must run before PrepareUploadFileData because reading the metadata is what fills
                // m_thumbnailImageData.
                NameValueCollection nameValues = PrepareUploadNameValueData();
                List<FileToUpload> filesToUpload = PrepareUploadFileData();

                // One cookie container is shared by the login and the upload, carrying the
                // authentication cookie from the first request into the second.
                CookieContainer authCookieContainer = new CookieContainer();
                TimeSpan loginTimeout = new TimeSpan(0, 5, 0);
                // The upload timeout is also sent to the login page as its Timeout field,
                // converted to whole minutes (1440 for 24 hours).
                TimeSpan uploadTimeout = new TimeSpan(24, 0, 0);
                LoginWithFormsAuthentication(authCookieContainer, G.RemoteViewing.UserName, G.RemoteViewing.Password, loginTimeout, uploadTimeout);
                byte[] serverReplyData = Upload(authCookieContainer, nameValues, filesToUpload, uploadTimeout);

                // Cleared before UploadCompleted is raised so that a handler can start the next
                // upload without hitting the busy check.
                m_uploading = false;
                G.EvrotecEventLog.Write(LogLevel.Info, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Finished uploading video '{0}' ({1} from start of upload).", m_videoId, DateTime.Now - m_uploadStartTime));

                EventHelper.FireEventAsync(UploadCompleted, this, new UploadVideoFileCompletedEventArgs(serverReplyData), G.EvrotecEventLog);
            }
            catch (Exception ex)
            {
                // The exception is logged with the elapsed time and handed to listeners in the
                // event args; it is not rethrown, so the thread ends normally.
                G.EvrotecEventLog.Write(LogLevel.Error, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unexpected exception in {0}.{1} ({2} from start of upload): {3}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, DateTime.Now - m_uploadStartTime, ex));

                m_uploading = false;
                EventHelper.FireEventAsync(UploadCompleted, this, new UploadVideoFileCompletedEventArgs(ex, true, null), G.EvrotecEventLog);
            }
            finally
            {
                ServicePointManager.ServerCertificateValidationCallback = prevCertificateValidationDelegate;
            }
        }

        /// <summary>
        /// Accepts only server certificates that validate without errors.
        /// </summary>
        private bool CertificateValidationDelegate(object callbackSender, System.Security.Cryptography.X509Certificates.X509Certificate callbackCertificate, System.Security.Cryptography.X509Certificates.X509Chain callbackChain, System.Net.Security.SslPolicyErrors callbackSslPolicyErrors)
        {
            // Any reported policy error, such as a name mismatch or an untrusted chain, rejects
            // the certificate, and the request then fails with an exception that reaches the catch
            // in UploadVideoCallback.
            if (callbackSslPolicyErrors == System.Net.Security.SslPolicyErrors.None)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Builds the text form fields in the order in which they are written to the body; width,
        /// height, frame rate, data rate, title and description stay null when the file's metadata
        /// cannot be read.
        /// </summary>
        private NameValueCollection PrepareUploadNameValueData()
        {
            // extract meta data from the video file
            EventHelper.FireEventAsync(UploadProgressChanged, this, new UploadVideoFileProgressChangedArgs(Properties.Resources.UploadVideoFile_ExtractingMetadata, _progressMetaDataExtract), G.EvrotecEventLog);

            string width, height, frameRate, dataRate, title, description;
            ReadVideoSegmentMetaData(out width, out height, out frameRate, out dataRate, out title, out description, out m_thumbnailImageData);

            NameValueCollection nameValues = new NameValueCollection(16);
            nameValues.Add("Username", G.RemoteViewing.UserName);
            nameValues.Add("SiteGUID", G.GetSiteGuid());
            nameValues.Add("CameraMAC", m_camera.strMacAddress_Camera);
            nameValues.Add("CameraName", m_camera.strCamNameNotNullOrEmpty);
            nameValues.Add("VideoId", m_videoId);
            DateTime segmentStartTime = m_segment.StartTime;
            // Unspecified mode writes the start time without any offset, so the offset travels
            // separately in TzOffset, in minutes, worked out for that start time; for example, a
            // segment recorded at UTC-5 sends "-300".
            string segmentStartTimeText = XmlConvert.ToString(segmentStartTime, XmlDateTimeSerializationMode.Unspecified);
            nameValues.Add("StartTime", segmentStartTimeText);
            nameValues.Add("TzOffset", TimeZone.CurrentTimeZone.GetUtcOffset(segmentStartTime).TotalMinutes.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // Durations are stored in 100 ns units and converted to milliseconds by integer
            // division, which drops any fractional millisecond.
            nameValues.Add("DurationMs", (m_segment.Duration100ns / C.s64_100NS_Per_Millisecond).ToString(System.Globalization.CultureInfo.InvariantCulture));
            nameValues.Add("AmountOfMotionMs", (m_segment.AmountOfMotion100ns / C.s64_100NS_Per_Millisecond).ToString(System.Globalization.CultureInfo.InvariantCulture));
            nameValues.Add("FileSize", m_segment.FileSizeBytes.ToString(System.Globalization.CultureInfo.InvariantCulture));
            nameValues.Add("Width", width);
            nameValues.Add("Height", height);
            nameValues.Add("FrameRate", frameRate);
            nameValues.Add("DataRate", dataRate);
            nameValues.Add("FileMIME", "video/x-ms-wmv");
            nameValues.Add("ThumbnailMIME", "image/jpeg");
            // Null values are still added; AppendNameValue writes them as empty parts.
            nameValues.Add("Title", title);
            nameValues.Add("Description", description);
            nameValues.Add("TriggeredAlert", m_segment.TriggeredEmailAlert ? "1" : "0");
            nameValues.Add("OverQuotaAction", "Fail");

            return nameValues;
        }

        private List<FileToUpload> PrepareUploadFileData()
        {
            // Backslashes in the video id become underscores before sanitising, for example
            // "Cam1\clip" becomes "Cam1_clip". Path.ChangeExtension then replaces anything after
            // the last dot, so an id such as "a.b" uploads as "a.wmv".
            string safeFilePath = FileSystemHelpers.SanitizeStringForUseInFileName(m_videoId.Replace('\\', '_'));
            List<FileToUpload> filesToUpload = new List<FileToUpload>();
            filesToUpload.Add(new FileToUploadFromFileSystem("VideoFile", Path.ChangeExtension(safeFilePath, ".wmv"), "video/x-ms-wmv", m_fullFilePath));
            // The thumbnail part is sent only when the metadata held a non-empty picture;
            // otherwise the body has just the video part.
            if (m_thumbnailImageData != null && m_thumbnailImageData.Length > 0)
            {
                filesToUpload.Add(new FileToUploadFromMemory("ThumbnailFile", Path.ChangeExtension(safeFilePath, ".jpg"), "image/jpeg", m_thumbnailImageData));
            }

            return filesToUpload;
        }

        /// <summary>
        /// Reads in two independent passes: tag attributes and the thumbnail through the metadata
        /// editor, then the frame size through a sync reader. Every out value is first set to null,
        /// so anything not found stays null, and a failed OpenFileForRead still leaves the
        /// frame-size pass to run.
        /// </summary>
        private void ReadVideoSegmentMetaData(out string width, out string height, out string frameRate, out string dataRate, out string title, out string description, out byte[] thumbnailImageData)
        {
            width = null;
            height = null;
            frameRate = null;
            dataRate = null;
            title = null;
            description = null;
            thumbnailImageData = null;

            using (WMFSDKMetadataEditor metaData = new WMFSDKMetadataEditor(G.EvrotecEventLog))
            {
                if (metaData.OpenFileForRead(m_fullFilePath))
                {
                    metaData.GetAttribute("Title", 0, out title);
                    metaData.GetAttribute("Description", 0, out description);
                    // Frame rate and bitrate come from custom attributes and are passed on as the
                    // text stored in the file.
                    metaData.GetAttribute("LukFramerate", 0, out frameRate);
                    metaData.GetAttribute("LukBitrate", 0, out dataRate);
                    if (dataRate != null)
                    {
                        long dataRateInBPS = 0L;
                        // Only a bitrate that parses as a whole number is converted, by
                        // multiplying by C.s64OneKB; any other text is sent exactly as read.
                        if (long.TryParse(dataRate, out dataRateInBPS))
                        {
                            // the server expects the datarate in bytes (not KB) per second
                            dataRate = (dataRateInBPS * C.s64OneKB).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                    WM_PICTURE picture;
                    // Only the picture at index 0 is taken as the thumbnail.
                    if (metaData.GetAttribute(0, out picture))
                    {
                        thumbnailImageData = picture.data;
                    }
                    // Closes without saving, so reading the metadata leaves the video file
                    // unchanged.
                    metaData.CloseFileWithoutSavingChanges();
                }
            }
            {
                using (WMFSDKSyncReader wmReader = new WMFSDKSyncReader())
                {
                    wmReader.Open(m_fullFilePath);
                    // If more than one output reports the VideoInfo format, the last one's size
                    // wins.
                    foreach (WindowsMediaType mediaType in wmReader.GetOutputMediaTypes())
                    {
                        if (mediaType.MediaType.formattype == WindowsMedia.MediaTypes.MediaTypes.WMFORMAT_VideoInfo)
                        {
                            width = mediaType.WindowsMediaVideoInfoHeader.bmiHeader.biWidth.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            height = mediaType.WindowsMediaVideoInfoHeader.bmiHeader.biHeight.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        }
                    }
                    wmReader.Close();
                }
            }
        }

        /// <summary>
        /// Posts URL-encoded credentials and treats the login as accepted only when the response is
        /// HTTP 200 and carries at least one cookie, which the shared container keeps for the
        /// upload. Every failure surfaces as UnauthorizedAccessException, which UploadVideoCallback
        /// catches and reports.
        /// </summary>
        protected void LoginWithFormsAuthentication(CookieContainer authCookieContainer, string username, string password, TimeSpan loginTimeout, TimeSpan uploadTimeout)
        {
            if (string.IsNullOrEmpty(m_loginUrl))
            {
                return;
            }

            EventHelper.FireEventAsync(UploadProgressChanged, this, new UploadVideoFileProgressChangedArgs(Properties.Resources.UploadVideoFile_LoggingInToServer, _progressLogin), G.EvrotecEventLog);

            bool connectionAccepted = false;
            HttpStatusCode httpStatusCode = HttpStatusCode.BadRequest;
            string httpStatusDescription = "(Unknown error)";

            try
            {
                Uri loginUri = new Uri(m_loginUrl);
                // The password is URL-encoded like the user name, so characters such as '&' or '='
                // cannot split the form fields.
                string loginPostData = string.Format(System.Globalization.CultureInfo.InvariantCulture, "UserName={0}&Password={1}&Timeout={2}", HttpUtility.UrlEncode(username), HttpUtility.UrlEncode(password), (int)(uploadTimeout.TotalMinutes));
                byte[] loginPostDataBytes = Encoding.UTF8.GetBytes(loginPostData);
                HttpWebRequest connection = WebRequest.Create(loginUri) as HttpWebRequest;
                connection.Method = "POST";
                connection.Accept = "*/*";
                connection.CookieContainer = authCookieContainer;
                connection.AllowAutoRedirect = true;
                // At most one automatic redirect is followed; a longer redirect chain makes
                // GetResponse throw, and the catch below wraps that.
                connection.MaximumAutomaticRedirections = 1;
                // With buffering off, ContentLength must be set before the request stream is
                // opened, which is why it is taken from the encoded byte count.
                connection.AllowWriteStreamBuffering = false;
                connection.KeepAlive = true;
                connection.CachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                connection.ContentType = "application/x-www-form-urlencoded";
                connection.ContentLength = loginPostDataBytes.Length;
                connection.UserAgent = m_userAgent;
                connection.Headers.Add(HttpRequestHeader.AcceptLanguage, SyriRenCultureManager.UICulture.Name);
                connection.Timeout = (int)loginTimeout.TotalMilliseconds;
                connection.ReadWriteTimeout = (int)loginTimeout.TotalMilliseconds;
                using (Stream loginPostStream = connection.GetRequestStream())
                {
                    // write login post data
                    loginPostStream.Write(loginPostDataBytes, 0, loginPostDataBytes.Length);
                    loginPostStream.Flush();
                }

                using (HttpWebResponse connectionResponse = connection.GetResponse() as HttpWebResponse)
                {
                    httpStatusCode = connectionResponse.StatusCode;
                    httpStatusDescription = connectionResponse.StatusDescription;

                    // successful if we've got an auth cookie and we got an HTTP 200 response
                    if (httpStatusCode == HttpStatusCode.OK && connectionResponse.Cookies.Count > 0)
                    {
                        connectionAccepted = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Wraps anything thrown while connecting, writing or reading the response,
                // including an error status that makes GetResponse throw, keeping the original
                // exception as the inner one.
                throw new UnauthorizedAccessException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.UploadVideoFile_LoginFailed2, ex.Message), ex);
            }

            // Only reached when a response came back without throwing: a 200 without cookies
            // reports the server's status description, and any other status gets the redirect
            // message.
            if (!connectionAccepted)
            {
                switch (httpStatusCode)
                {
                    case HttpStatusCode.OK:
                        throw new UnauthorizedAccessException(string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.UploadVideoFile_LoginFailed, httpStatusDescription));

                    case HttpStatusCode.Found:
                    default:
                        throw new UnauthorizedAccessException(Properties.Resources.UploadVideoFile_302Redirect);
                }
            }
        }

        // this function must return add the end byte array (binary) returned from the server across to the UploadVideoFileCompleted event
        protected byte[] Upload(CookieContainer authCookieContainer, NameValueCollection nameValues, List<FileToUpload> filesToUpload, TimeSpan uploadTimeout)
        {
            EventHelper.FireEventAsync(UploadProgressChanged, this, new UploadVideoFileProgressChangedArgs(Properties.Resources.UploadVideoFile_UploadingVideoAndThumb, _progressFileUploadStart), G.EvrotecEventLog);

            // first we're going to iterate over our data cataloging how much we are going to upload which we need to calculate our content-length
            m_uploadContentLength = 0L;
            // Counting pass: m_uploadContentLength is zero here, so no progress events fire, and
            // when it finishes m_bytesUploaded holds the full body size.
            WriteUploadFormData(Stream.Null, nameValues, filesToUpload);
            m_uploadContentLength = m_bytesUploaded;

            byte[] serverReplyData = null;

            HttpWebRequest connection = WebRequest.Create(m_uploadUrl) as HttpWebRequest;
            connection.Method = "POST";
            connection.Accept = "*/*";
            connection.CookieContainer = authCookieContainer;
            // Redirects are not followed, so a redirect reply is returned to the caller as it is.
            connection.AllowAutoRedirect = false;
            // Unbuffered streaming sends exactly ContentLength bytes, so the second pass has to
            // write the same bytes the counting pass counted; a mismatch makes the request fail.
            connection.AllowWriteStreamBuffering = false;
            connection.KeepAlive = false;
            connection.PreAuthenticate = true;
            connection.CachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
            connection.ContentType = "multipart/form-data; boundary=" + m_boundary;
            connection.ContentLength = m_uploadContentLength;
            connection.UserAgent = m_userAgent;
            connection.Headers.Add(HttpRequestHeader.AcceptLanguage, SyriRenCultureManager.UICulture.Name);
            connection.Timeout = (int)uploadTimeout.TotalMilliseconds;
            connection.ReadWriteTimeout = (int)uploadTimeout.TotalMilliseconds;

            // now write the data to post to the uploadUrl
            using (Stream postDataStream = connection.GetRequestStream())
            {
                try
                {
                    // Real pass; m_bytesUploaded starts from zero again and now drives the
                    // progress reports.
                    WriteUploadFormData(postDataStream, nameValues, filesToUpload);
                }
                catch (Exception ex)
                {
                    G.EvrotecEventLog.Write(LogLevel.Error, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Unexpected exception in {0}.{1}: {2}", MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, ex));
                    // Aborting releases the half-written connection before the exception is
                    // rethrown to UploadVideoCallback.
                    connection.Abort();

                    throw;
                }
                postDataStream.Flush();
            }

            // no cross-thread exceptions check since we're using EventHelper
            EventHelper.FireEventAsync(UploadProgressChanged, this, new UploadVideoFileProgressChangedArgs(string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.UploadVideoFile_WaitingForResponse, Shlwapi.StrFormatByteSize(m_uploadContentLength)), _progressFileUploadEnd), G.EvrotecEventLog);

            using (HttpWebResponse connectionResponse = connection.GetResponse() as HttpWebResponse)
            {
                long contentLength = connectionResponse.ContentLength;
                Stream input = connectionResponse.GetResponseStream();

                // read reply into reply buffer
                serverReplyData = (contentLength >= 0) ? new byte[contentLength] : ReadAllReplyBytes(input);
                int totalRead = 0;
                int bytesRead;
                // Read can return fewer bytes than asked for, so it is repeated until the buffer
                // is full or the stream ends; if it ends early, the unfilled tail stays zero.
                while (totalRead < contentLength && (bytesRead = input.Read(serverReplyData, totalRead, (int)contentLength - totalRead)) > 0)
                {
                    totalRead += bytesRead;
                }
            }

            EventHelper.FireEventAsync(UploadProgressChanged, this, new UploadVideoFileProgressChangedArgs(Properties.Resources.UploadVideoFile_ReceivedResponseFromServer, _progressFileDownloadEnd), G.EvrotecEventLog);

            return serverReplyData;
        }

        /// <summary>
        /// Reads in 64 KB chunks until Read returns 0 and returns everything collected, so an empty
        /// reply gives an empty array.
        /// </summary>
        private static byte[] ReadAllReplyBytes(Stream input)
        {
            using (MemoryStream replyStream = new MemoryStream())
            {
                byte[] chunk = new byte[FileToUpload._chunkSize];
                int chunkRead;
                while ((chunkRead = input.Read(chunk, 0, chunk.Length)) > 0)
                {
                    replyStream.Write(chunk, 0, chunkRead);
                }
                return replyStream.ToArray();
            }
        }

        /// <summary>
        /// Resets the counter and writes the parts in fixed order: leading CRLF, one part per field
        /// value, one part per file, then the closing delimiter. Both passes go through here, so
        /// whatever it writes must be identical on each call.
        /// </summary>
        protected void WriteUploadFormData(Stream postDataStream, NameValueCollection nameValues, List<FileToUpload> filesToUpload)
        {
            m_bytesUploaded = 0;

            WritePrologPostData(postDataStream);
            WriteNameValueCollectionPostData(postDataStream, nameValues);
            WriteFilesToUploadPostData(postDataStream, filesToUpload);
            WriteFinalBoundaryPostData(postDataStream);
        }

        protected void WritePrologPostData(Stream postDataStream)
        {
            // A CRLF before the first delimiter acts as the multipart preamble, which parsers
            // skip; it still counts toward Content-Length.
            postDataStream.Write(m_crlfBytes, 0, m_crlfBytes.Length);
            m_bytesUploaded += m_crlfBytes.Length;
        }

        protected void WriteNameValueCollectionPostData(Stream postDataStream, NameValueCollection nameValues)
        {
            int count = nameValues.Count;
            for (int i = 0; i < count; i++)
            {
                string key = nameValues.GetKey(i);
                // A key added more than once holds several values, and each value becomes a
                // separate part with the same name.
                string[] values = nameValues.GetValues(key);

                if (values == null)
                {
                    AppendNameValue(postDataStream, key, "");
                }
                else
                {
                    foreach (string value in values)
                    {
                        AppendNameValue(postDataStream, key, value);
                    }
                }
            }

            // One progress report after all the text fields, during the real pass only.
            if (m_uploadContentLength > 0L)
            {
                ReportUploadProgress(m_bytesUploaded, (int)m_uploadContentLength);
            }
        }

        /// <summary>
        /// Each file is written as a header block, its raw bytes, then a CRLF so that the next
        /// delimiter starts on its own line.
        /// </summary>
        protected void WriteFilesToUploadPostData(Stream postDataStream, List<FileToUpload> filesToUpload)
        {
            foreach (FileToUpload fileToUpload in filesToUpload)
            {
                AppendFileFormDataProlog(postDataStream, fileToUpload.Name, fileToUpload.FileName, fileToUpload.ContentType);

                // During the real pass the file streams its bytes with progress callbacks; the
                // else branch is the counting pass, where the stream is Stream.Null and only
                // Length is added to the count.
                if (m_uploadContentLength > 0L)
                {
                    fileToUpload.WriteToStream(postDataStream, ref m_bytesUploaded, (int)m_uploadContentLength, ReportUploadProgress);
                }
                else
                {
                    // it's important to write data even if we're not reporting upload progress, otherwise the length will be incorrect
                    postDataStream.Write(null, 0, (int)fileToUpload.Length);
                    m_bytesUploaded += (int)fileToUpload.Length;
                }

                AppendFileFormDataEpilog(postDataStream);
            }
        }

        protected void WriteFinalBoundaryPostData(Stream postDataStream)
        {
            // The closing delimiter adds two trailing hyphens, giving "--boundary--" followed by
            // CRLF, which marks the end of the multipart body.
            string finalBoundary = string.Format(System.Globalization.CultureInfo.InvariantCulture, "--{0}--\r\n", m_boundary);
            byte[] finalBoundaryBytes = Encoding.UTF8.GetBytes(finalBoundary);
            postDataStream.Write(finalBoundaryBytes, 0, finalBoundaryBytes.Length);
            m_bytesUploaded += finalBoundaryBytes.Length;
        }

        protected void AppendNameValue(Stream stream, string name, string value)
        {
            // Produces one part such as "--boundary", then Content-Disposition with name="Title",
            // a blank line, the value and a CRLF. The count is taken from UTF-8 bytes, not
            // characters, so non-ASCII titles are sized correctly.
            string nameValue = string.Format(System.Globalization.CultureInfo.InvariantCulture, "--{0}\r\nContent-Disposition: form-data; name=\"{1}\"\r\n\r\n{2}\r\n", m_boundary, name, (value != null) ? value : "");
            byte[] valueBytes = Encoding.UTF8.GetBytes(nameValue);
            stream.Write(valueBytes, 0, valueBytes.Length);
            m_bytesUploaded += valueBytes.Length;
        }

        protected void AppendFileFormDataProlog(Stream stream, string name, string fileName, string contentType)
        {
            // Headers for a file part, declaring the form name, the file name sent to the server,
            // its MIME type and binary transfer; the blank line ends the headers, and the file
            // bytes follow directly.
            string fileFormDataProlog = string.Format(System.Globalization.CultureInfo.InvariantCulture, "--{0}\r\nContent-Disposition: form-data; name=\"{1}\"; filename=\"{2}\"\r\nContent-Type: {3}\r\nContent-Transfer-Encoding: binary\r\n\r\n", m_boundary, name, fileName, contentType);
            byte[] fileFormDataPrologBytes = Encoding.UTF8.GetBytes(fileFormDataProlog);
            stream.Write(fileFormDataPrologBytes, 0, fileFormDataPrologBytes.Length);
            m_bytesUploaded += fileFormDataPrologBytes.Length;
        }

        protected void AppendFileFormDataEpilog(Stream stream)
        {
            stream.Write(m_crlfBytes, 0, m_crlfBytes.Length);
            m_bytesUploaded += m_crlfBytes.Length;
        }

        /// <summary>
        /// Drops any call within 200 ms of the last reported one, the final chunk included, then
        /// maps bytes onto the 8 to 80 range; for example, 50 MB written of 100 MB gives 8 + 36 =
        /// 44 percent.
        /// </summary>
        protected void ReportUploadProgress(int bytesWritten, int totalToWrite)
        {
            // this helps to prevent us from reporting too much progress so that we don't totally flood the UI thread with updates
            DateTime now = DateTime.Now;
            if (now - m_lastUploadProgressReportTime > new TimeSpan(0, 0, 0, 0, 200))
            {
                m_lastUploadProgressReportTime = now;
                // scale from the _progressFileUploadStart to _progressFileUploadEnd
                int scaledPercentComplete = _progressFileUploadStart + (int)((72.0 * (bytesWritten * 1.0) / totalToWrite));
                string fileSizeText = string.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.UploadVideoFile_ProgressString, Shlwapi.StrFormatByteSize(bytesWritten), Shlwapi.StrFormatByteSize(totalToWrite));
                EventHelper.FireEventAsync(UploadProgressChanged, this, new UploadVideoFileProgressChangedArgs(fileSizeText, scaledPercentComplete), G.EvrotecEventLog);
            }
        }

        /// <summary>
        /// One file part of the body. Length must be known before sending because the counting pass
        /// uses it instead of reading the data, and WriteToStream advances the caller's byte
        /// counter by ref so the count runs across all parts.
        /// </summary>
        protected abstract class FileToUpload
        {
            /// <summary>
            /// Also sets the read chunk size used by ReadAllReplyBytes.
            /// </summary>
            public const int _chunkSize = 65536;

            private string m_name;
            private string m_fileName;
            private string m_contentType;
            private long m_length;

            public FileToUpload(string name, string fileName, string contentType)
            {
                m_name = name;
                m_fileName = fileName;
                m_contentType = contentType;
            }

            public string Name
            {
                get { return m_name; }
                protected set { m_name = value; }
            }

            public string FileName
            {
                get { return m_fileName; }
                protected set { m_fileName = value; }
            }

            public string ContentType
            {
                get { return m_contentType; }
                protected set { m_contentType = value; }
            }

            public long Length
            {
                get { return m_length; }
                protected set { m_length = value; }
            }

            public abstract void WriteToStream(Stream stream, ref int bytesWritten, int totalToWrite, ReportUploadProgressDelegate callback);
        }

        /// <summary>
        /// Takes Length from the file at construction, leaving it 0 if the file does not exist; the
        /// file is opened again when written, so its size must not change between the two passes.
        /// </summary>
        protected class FileToUploadFromFileSystem : FileToUpload
        {
            private string m_fullFilePath;

            public FileToUploadFromFileSystem(string name, string fileName, string contentType, string fullFilePath)
                : base(name, fileName, contentType)
            {
                m_fullFilePath = fullFilePath;
                if (File.Exists(m_fullFilePath))
                {
                    FileInfo finfo = new FileInfo(m_fullFilePath);
                    Length = finfo.Length;
                }
            }

            public override void WriteToStream(Stream stream, ref int bytesWritten, int totalToWrite, ReportUploadProgressDelegate callback)
            {
                // FileShare.Read lets other readers open the file at the same time but blocks
                // writers while it is streamed.
                using (FileStream wmvFileStream = new FileStream(m_fullFilePath, FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    int buffer_size = _chunkSize;
                    byte[] buffer = new byte[buffer_size];
                    int n = 0;
                    while ((n = wmvFileStream.Read(buffer, 0, buffer_size)) > 0)
                    {
                        stream.Write(buffer, 0, n);
                        bytesWritten += n;

                        if (callback != null)
                        {
                            // Reports the running total for the whole body after each chunk, not
                            // just this file's bytes.
                            callback(bytesWritten, totalToWrite);
                        }
                    }
                }
            }

            public string FullFilePath
            {
                get { return m_fullFilePath; }
            }
        }

        /// <summary>
        /// Length stays 0 when no data is given; PrepareUploadFileData creates it only with a
        /// non-empty thumbnail array.
        /// </summary>
        protected class FileToUploadFromMemory : FileToUpload
        {
            private byte[] m_data;

            public FileToUploadFromMemory(string name, string fileName, string contentType, byte[] data)
                : base(name, fileName, contentType)
            {
                m_data = data;
                if (data != null)
                {
                    Length = data.Length;
                }
            }

            /// <summary>
            /// Writes in chunks of at most 64 KB; for example, 150,000 bytes go out as 65,536,
            /// 65,536 and 18,928, each followed by a progress callback.
            /// </summary>
            public override void WriteToStream(Stream stream, ref int bytesWritten, int totalToWrite, ReportUploadProgressDelegate callback)
            {
                int bytesRemaining = m_data.Length;
                int chunkSize = 0;
                int offset = 0;
                // how much do we write in this round
                chunkSize = (bytesRemaining > _chunkSize) ? _chunkSize : bytesRemaining;

                while (chunkSize > 0)
                {
                    // write our data
                    stream.Write(m_data, offset, chunkSize);
                    bytesWritten += chunkSize;

                    if (callback != null)
                    {
                        callback(bytesWritten, totalToWrite);
                    }

                    // adjust offsets
                    offset += chunkSize;
                    bytesRemaining -= chunkSize;

                    // how much do we write next go round
                    chunkSize = (bytesRemaining > _chunkSize) ? _chunkSize : bytesRemaining;
                }
            }
        }

        /// <summary>
        /// Matches ReportUploadProgress, which is passed as the callback during the real pass.
        /// </summary>
        protected delegate void ReportUploadProgressDelegate(int written, int total);
    }

    /// <summary>
    /// Adds a status message to the standard percentage and user state of ProgressChangedEventArgs.
    /// </summary>
    public class UploadVideoFileProgressChangedArgs : ProgressChangedEventArgs
    {
        private string m_message;

        public UploadVideoFileProgressChangedArgs(string message, int progressPercentage, object userState)
            : base(progressPercentage, userState)
        {
            m_message = message;
        }

        /// <summary>
        /// Used by every progress report in UploadVideoFile, with no user state.
        /// </summary>
        public UploadVideoFileProgressChangedArgs(string message, int progressPercentage)
            : base(progressPercentage, null)
        {
            m_message = message;
        }

        public string Message
        {
            get { return m_message; }
            set { m_message = value; }
        }
    }
}

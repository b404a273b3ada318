/*
 * Holds the e-mail account settings (server, account, sender address, password and two recipient
 * lists), validates them, saves and restores them as colon-separated lines, and sends mail on one
 * background worker thread. QueueUpMessageToSend validates the settings, builds one message per
 * recipient, enqueues each under m_MessageQueueLock and signals a static wake-up event.
 * MailMessageSender_WorkerThread takes one message per pass, sends it with the shared SmtpClient,
 * reports the result through OnSendMessageResult and hands the first failure of each recipient
 * group to HandleEmailSendErrors on the UI thread. Changing the server name reloads port, SSL and
 * timeout from the XML server table, and changing the account name, password or server rebuilds
 * the SMTP credentials. SaveState and RestoreState depend on the same fixed line order.
 */
using System;
using System.Text;
using System.IO;
using System.Web.Security;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Globalization;
using System.Security.Cryptography;
using System.Threading;
using System.Windows.Forms;
using System.Resources;
using System.Xml;
using System.Net;
using System.Net.Mail;
using System.Security.Cryptography.X509Certificates;

using MindFusion.Scheduling;

using SyriRen.Interop;
using SyriRen.Logging;
using SyriRen.Evrotec.Properties;
using SyriRen.Evrotec.Utilities;

namespace SyriRen.Evrotec
{
    // ***********************************************************
    // **********************  CLASS  ****************************
    // ***********************************************************

    public class CMail
    {
        #region Private Fields

        /// <summary>
        /// The resource name, the remote location and the local file name are all handed to
        /// XmlConfigurationFile in the constructor as the sources of the e-mail server table, which
        /// Load() then reads.
        /// </summary>
        private const string _xmlFileResourceName = "SyriRen.Evrotec.Configuration.EmailServers.xml";
        private const string _xmlFileRemoteUrl = "https://config.vendor.example/configs/EmailServers.xml";
        /// <summary>
        /// This is only a file name; the constructor joins it with the per-application settings
        /// folder to form the full local path.
        /// </summary>
        private const string _xmlFileLocalName = "EmailServers.xml";
        /// <summary>
        /// Every XPath query in this class uses this prefix (ems:EmailServers/...). The constructor
        /// binds it to the URI on the next line through its namespace dictionary, so the two must
        /// match the namespace used in the XML file.
        /// </summary>
        private const string _selectionNamespacePrefix = "ems";
        private const string _selectionNamespaceUri = "urn:syriren-com:configuration:e-mail:servers";

        // More CDO Errors that are not in the CDOSYS MD.
        // https://support.microsoft.com/en-us/help/263345/how-to-interpret-extended-error-messages-from-cdosys
        // 
        // http://www.microsoft.com/msdownload/platformsdk/cdosys/docs/_cdo_extended_blats_error_messages.htm
        // http://www.microsoft.com/msdownload/platformsdk/cdosys/docs/_cdo_extended_messages_errors.htm
        //
        // In case we need to get into specific CDO error codes in the exceptions.
        // Currently we are handling exceptions manually, and have a message window
        // that pops up and tells people what to do, and don't do anymore than that.
        //
        private const UInt32 CDO_E_RECIPIENTS_REJECTED = 0x8004020F;
        /// <summary>
        /// These codes are compared only in SetLastSendErrorFromCDOException.
        /// CDO_E_SMTP_SEND_FAILED is the one case that looks for a further code inside the error
        /// message text.
        /// </summary>
        private const UInt32 CDO_E_SMTP_SEND_FAILED = 0x80040211;
        private const UInt32 CDO_E_CONNECTION_DROPPED = 0x80040212;
        private const UInt32 CDO_E_FAILED_TO_CONNECT = 0x80040213;
        private const UInt32 CDO_E_LOGON_FAILURE = 0x80040217;

        /// <summary>
        /// This tag is written as the first field of every saved line and is set to PersObj.Email
        /// in the constructor.
        /// </summary>
        private PersObj m_PersObj;
        private String m_strEmailServerName;
        private String m_strEmailAccountName;
        private String m_strMyEmailAddress;
        /// <summary>
        /// The password is held as plain text in memory; only SaveState passes it through DPAPI
        /// encryption before writing it.
        /// </summary>
        private String m_strEmailPassword;
        private String m_strEmailComment;
        /// <summary>
        /// The constructor creates the alerts list empty. The send-to list starts null and is only
        /// created by RestoreState, when it reads a positive count, or by its property setter.
        /// </summary>
        private MailAddressCollection m_EmailDestinations_AlertsList;
        private MailAddressCollection m_EmailDestinations_SendToList;
        /// <summary>
        /// This is the parsed server table. AutoConfigureAdvancedSettings,
        /// CheckIfEmailServerRequiresPayService and AutoDetectSmtpServer query it by XPath, and
        /// each checks it for null first.
        /// </summary>
        private XmlConfigurationFile m_emailServersAutoConfig;
        private ItemToSendToRecipient m_ItemToSendToRecipient;
        private RecipientsType m_RecipientsType;
        /// <summary>
        /// Holds the result of the latest validation that reached the change check. It starts as
        /// Undefined, a value validation never returns, so the first completed validation always
        /// counts as a change.
        /// </summary>
        private EmailSetupResult m_LastEmailSetupResult;
        /// <summary>
        /// Guards m_MessagesToSend, which callers of QueueUpMessageToSend fill and the worker
        /// thread drains.
        /// </summary>
        private object m_MessageQueueLock;
        private Queue<SyriRenMailMessage> m_MessagesToSend;
        /// <summary>
        /// The constructor starts this thread; the worker sets the field to null itself when the
        /// terminating event fires.
        /// </summary>
        private Thread m_MessageSender_WorkerThread;
        /// <summary>
        /// A single client is shared by the property setters (host, credentials, advanced settings)
        /// and by the worker thread's Send calls.
        /// </summary>
        private System.Net.Mail.SmtpClient m_SmtpClient;
        /// <summary>
        /// The worker sets this on the first send failure so that only one error dialog appears per
        /// group of per-recipient messages. It is cleared after the message flagged
        /// bIsLastRecipient has been handled.
        /// </summary>
        private bool m_bErrorMessageSentForThisMessageGroup;

        #endregion

        /// <summary>
        /// The signature matches HandleEmailSendErrors, so that method can re-post itself to the UI
        /// thread with BeginInvoke.
        /// </summary>
        private delegate void Delegate_HandleEmailSendErrors
            (
            Exception ex,
            string From,
            string To,
            string Subject,
            string AttachmentName,
            bool bIsLastRecipient
            );

        /// <summary>
        /// This is the outcome of ValidateEmailValues. The checks run in a fixed order and the
        /// first failure wins, so a bad sender address hides a blank password, for example.
        /// </summary>
        public enum EmailSetupResult
        {
            /// <summary>
            /// ValidateEmailValues never returns this value; it only seeds m_LastEmailSetupResult.
            /// </summary>
            Undefined = -1, // not defined
            NoErrors,                // no errors found while validating
            BadMyEmailAddress,       // email account format is wrong
            BadAccountName,          // account name is zero length
            BadPassword,             // password is zero length
            BadServerName,           // server name is zero length
            BadRecipientsList,       // at least one recipient is not in right format
            EmptyRecipientsList,     // ResRecipient is empty
            UnspecifiedError         // for future growth
        }

        /// <summary>
        /// Stored in m_ItemToSendToRecipient through MyItemToSendToRecipient; SaveState does not
        /// write it.
        /// </summary>
        public enum ItemToSendToRecipient
        {
            StillFrame,             // Just a still frame
            Excerpt,                // Just a segment
            EntireSegment           // Entire segment
        }

        /// <summary>
        /// Selects which list the first ValidateEmailValues overload checks. SaveState writes it by
        /// name and RestoreState parses it back with Enum.Parse.
        /// </summary>
        public enum RecipientsType
        {
            AlertsRecipients,       // the user's list of email destinations for alerts
            SendToRecipients        // the list of recipients for the send "to" function
        }

        // The following represents the default Mail class data and the 
        //  save/restore file's organization: 
        //      general           :0   :general:serverName    :<server name>
        //      general           :0   :general:accountName   :<account name>
        //      general(alert)    :0   :general:myEmailAddress:<my email address>
        //      general           :0   :general:password      :xxxxx
        //      general(alert)    :0   :general:destinations  :2              <-- num email dests found for alert
        //      general(alert)    :1   :general:destinations  :<destination address>
        //      general(alert)    :1   :general:destinations  :<destination address>
        //      general           :0   :general:sendtorecip_ty:1              <-- just an index
        //      general           :0   :general:sendtorecip_cn:2              <-- num email sendto found
        //      general(sendto)   :0   :general:sendto_email  :<recipient address>
        //      general(sendto)   :1   :general:sendto_email  :<recipient address>
        // 
        private enum PersSubObj
        {
            /// <summary>
            /// Each member name is written as the third field of a saved line. RestoreState reads
            /// only the last field of each line and relies purely on line order, so reordering
            /// these members or the writes in SaveState breaks restoring.
            /// </summary>
            ServerName = 0,
            AccountName,
            EmailAddress,
            EmailPassword,
            NumDestinations,
            Destination,
            SendToRecipients_Type,
            SendToRecipients_Count,
            SendToRecipients_email,
        }

        /// <summary>
        /// Raised asynchronously through EventHelper, with null event arguments, whenever
        /// ValidateEmailValues produces a result different from the previous one.
        /// </summary>
        public event EventHandler OnEmailValidationStateChanged;

        public static bool ValidateEmailAddress(string strEmailAddress)
        {
            if (strEmailAddress == null || strEmailAddress.Length < 5)
            {
                return false;
            }

            // Taken from http://regexlib.com/REDetails.aspx?regexp_id=29 (reviewed Oct-26-2006)
            // This expression allows both characters and numbers.
            // Fixes problem where Email passes through character numbers.
            string _regex = "^([a-zA-Z0-9_\\-\\.]+)@((\\[[0-9]{1,3}\\.[0-9]{1,3}\\.[0-9]{1,3}\\.)|(([a-zA-Z0-9\\-]+\\.)+))([a-zA-Z]{2,}|[0-9]{1,3})(\\]?)$";

            System.Text.RegularExpressions.Regex _regx = new System.Text.RegularExpressions.Regex(_regex);

            return _regx.IsMatch(strEmailAddress);
        }

        /// <summary>
        /// Picks the recipient list by type and forwards it with the stored account fields. An
        /// unknown type is logged and returns UnspecifiedError without updating
        /// m_LastEmailSetupResult or firing the event.
        /// </summary>
        public EmailSetupResult ValidateEmailValues(RecipientsType recipentsType, bool bCheckRecipients)
        {
            if (recipentsType == RecipientsType.AlertsRecipients)
            {
                return this.ValidateEmailValues(this.m_strMyEmailAddress,
                                                this.m_strEmailAccountName,
                                                this.m_strEmailPassword,
                                                this.m_strEmailServerName,
                                                EmailDestinations_AlertsList,
                                                bCheckRecipients);
            }
            else if (recipentsType == RecipientsType.SendToRecipients)
            {
                return this.ValidateEmailValues(this.m_strMyEmailAddress,
                                                this.m_strEmailAccountName,
                                                this.m_strEmailPassword,
                                                this.m_strEmailServerName,
                                                EmailDestinations_SendToList,
                                                bCheckRecipients);
            }
            else
            {
                G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "Mail.ValidateEmailValues(), unexpected recipients type!"), true);
                return EmailSetupResult.UnspecifiedError;
            }
        }

        /// <summary>
        /// Validates a caller-supplied list, such as a message's To list, against the stored
        /// account settings. QueueUpMessageToSend uses this overload before queuing.
        /// </summary>
        public EmailSetupResult ValidateEmailValues(MailAddressCollection recipients, bool bCheckRecipients)
        {
            return this.ValidateEmailValues(this.m_strMyEmailAddress,
                                            this.m_strEmailAccountName,
                                            this.m_strEmailPassword,
                                            this.m_strEmailServerName,
                                            recipients,
                                            bCheckRecipients);
        }

        /// <summary>
        /// The checks run in order: sender address, account name, password, server, then
        /// recipients. Account name, password and server are trimmed, so whitespace-only values
        /// fail. All three strings must be non-null because Trim is called on them. When
        /// bCheckRecipients is false, the recipient list is not looked at.
        /// </summary>
        public EmailSetupResult ValidateEmailValues(string strEmailAddress,
                                                string strEmailAccountName,
                                                string strEmailAccountPassword,
                                                string strEmailServer,
                                                MailAddressCollection recipients,
                                                bool bCheckRecipients)
        {
            EmailSetupResult retresult = EmailSetupResult.NoErrors;

            if (CMail.ValidateEmailAddress(strEmailAddress) == false)
            {
                retresult = EmailSetupResult.BadMyEmailAddress;
            }
            else if (strEmailAccountName.Trim().Length < 1)
            {
                retresult = EmailSetupResult.BadAccountName;
            }
            else if (strEmailAccountPassword.Trim().Length < 1)
            {
                retresult = EmailSetupResult.BadPassword;
            }
            else if (strEmailServer.Trim().Length < 1)
            {
                retresult = EmailSetupResult.BadServerName;
            }
            else if (bCheckRecipients == true)
            {
                // An empty list sets BadRecipientsList, but the method does not return here; the
                // loop below has nothing to visit, and the result still reaches the change check
                // at the end.
                if (recipients.Count < 1)
                {
                    retresult = EmailSetupResult.BadRecipientsList;
                }

                foreach (Object o in recipients)
                {
                    if (o is string)
                    {
                        string s = o as string;

                        // The first address that fails ValidateEmailAddress returns at once. That
                        // skips the update of m_LastEmailSetupResult and the
                        // OnEmailValidationStateChanged event below.
                        if (CMail.ValidateEmailAddress(s) == false)
                        {
                            //
                            //  FOUND AT LEAST ONE BAD ADDRESS
                            //
                            return EmailSetupResult.BadRecipientsList;
                        }
                    }
                }
            }

            // The event fires only on a change. NoErrors followed by NoErrors raises nothing,
            // while NoErrors followed by BadPassword raises one event. It is fired asynchronously,
            // so setters that validate do not wait on the handlers.
            if (this.m_LastEmailSetupResult != retresult)
            {
                this.m_LastEmailSetupResult = retresult;
                EventHelper.FireEventAsync<EventHandler, EventArgs>(OnEmailValidationStateChanged, this, null, G.EvrotecEventLog);
            }

            return retresult;
        }

        /// <summary>
        /// The worker thread raises this once for every dequeued message after the send attempt,
        /// whether the send succeeded or failed.
        /// </summary>
        public delegate void SendMessageResult(object sender, SendMessageResultEventArgs e);
        public event SendMessageResult OnSendMessageResult;

        /// <summary>
        /// Carries the outcome of one per-recipient send. bIsLastRecipient lets listeners tell when
        /// a whole group of messages has been processed.
        /// </summary>
        public class SendMessageResultEventArgs : EventArgs
        {
            private bool m_bSuccess;
            private bool m_bIsLastRecipient;
            private Exception m_exception;

            public SendMessageResultEventArgs(bool bSuccess, bool bIsLastRecipient)
            {
                this.m_bSuccess = bSuccess;
                this.m_bIsLastRecipient = bIsLastRecipient;
                this.m_exception = null;
            }

            /// <summary>
            /// ResultException can only be set through this constructor. The worker thread uses the
            /// two-argument form, so the results it reports carry a null exception.
            /// </summary>
            public SendMessageResultEventArgs(bool bSuccess, bool bIsLastRecipient, Exception ex)
            {
                this.m_bSuccess = bSuccess;
                this.m_bIsLastRecipient = bIsLastRecipient;
                this.m_exception = ex;
            }

            public bool bIsLastRecipient
            {
                get
                {
                    return this.m_bIsLastRecipient;
                }
            }

            public bool Success
            {
                get
                {
                    return this.m_bSuccess;
                }
            }

            public Exception ResultException
            {
                get
                {
                    return this.m_exception;
                }
            }
        }

        /// <summary>
        /// Because it is static, all CMail instances share this one wake-up signal. Because it is
        /// manual-reset, it stays signalled until the worker resets it, so several Set calls made
        /// while the worker is busy merge into one wake-up.
        /// </summary>
        private static ManualResetEvent m_MessageToSend_WakeupEvent = new ManualResetEvent(false);

        /// <summary>
        /// Throws if the stored settings or the message's To list fail validation. Otherwise it
        /// builds a separate message for each recipient, each with the same sender, its own
        /// Attachment opened from the same file, and either the short or the long text. The
        /// messages are enqueued in recipient order, so the single worker sends them one at a time
        /// in that order.
        /// </summary>
        public void QueueUpMessageToSend
            (
            SyriRenMailMessageInfo MailMsgInfo
            )
        {
            EmailSetupResult er = this.ValidateEmailValues(MailMsgInfo.To, true);

            if (er != CMail.EmailSetupResult.NoErrors)
            {
                throw new Exception(String.Format(CultureInfo.InvariantCulture, "Email setup incomplete"));
            }

            // The log line uses the long subject if there is one, otherwise the short subject, and
            // an empty subject if neither is set.
            String loggedSubject = "";
            if (!String.IsNullOrEmpty(MailMsgInfo.LongSubject))
            {
                loggedSubject = MailMsgInfo.LongSubject;
            }
            else if (!String.IsNullOrEmpty(MailMsgInfo.ShortSubject))
            {
                loggedSubject = MailMsgInfo.ShortSubject;
            }
            G.EvrotecEventLog.Write(LogLevel.Informational, String.Format(CultureInfo.InvariantCulture, "MAIL:  sending message '{0}'", loggedSubject));

            bool bDeleteAttachmentsAfterSending = MailMsgInfo.bDeleteAttachmentWhenComplete;
            SyriRenMailMessage WMailMessage;
            int i = 0;


            foreach (MailAddress MailAddr in MailMsgInfo.To)
            {
                WMailMessage = new SyriRenMailMessage();

                // As far as bodies go we prefer to keep everything plain text, not HTML text
                //
                WMailMessage.IsBodyHtml = false;

                // The sender is read through G.Mail.strMyEmailAddress. The MailAddress constructor
                // throws if that text is empty or not a valid address.
                WMailMessage.From = new MailAddress 
                            (
                            G.Mail.strMyEmailAddress
                            );

                //From and Sender are same by default.
                WMailMessage.Sender = new MailAddress 
                            (
                            G.Mail.strMyEmailAddress
                            );

                // Each message has exactly one recipient, so a failure for one address does not
                // stop delivery to the others.
                WMailMessage.To.Add(MailAddr);

                if (!String.IsNullOrEmpty(MailMsgInfo.AttachmentFileName))
                {
                    // A fresh Attachment is opened from the file for every recipient. If the file
                    // is missing, the constructor throws, which ends the loop; messages already
                    // enqueued for earlier recipients stay in the queue.
                    Attachment attachSend = new Attachment(
                       MailMsgInfo.AttachmentFileName,
                       MailMsgInfo.AttachmentContentType);

                    if (attachSend != null)
                    {
                        // Marks the part as an attachment and copies the content type's name
                        // parameter into the disposition file name, so mail clients show the
                        // file's own name.
                        attachSend.ContentDisposition.DispositionType = System.Net.Mime.DispositionTypeNames.Attachment;

                        //Sets given file name to the attachment.
                        attachSend.ContentDisposition.FileName = attachSend.ContentType.Parameters["name"];

                        WMailMessage.Attachments.Add(attachSend);

                    }
                }

                // Only the boolean result of ParseMobilePhoneNumber is used here; the phone number
                // parts, domain and domain flag it returns are ignored.
                bool bIsCellPhoneDestination = false;
                string areaCode;
                string firstPart;
                string secondPart;
                string wholePhoneNumber;
                string domain;
                bool bRecognizedDomian;

                // first check if destination address may be a cell phone receiving string data.
                bIsCellPhoneDestination = this.ParseMobilePhoneNumber
                    (
                    MailAddr.Address,
                    out areaCode,
                    out firstPart,
                    out secondPart,
                    out wholePhoneNumber,
                    out domain,
                    out bRecognizedDomian
                    );

                // An address whose user part is seven or more digits, for example 5551234567@...,
                // counts as a phone destination and gets the short subject and body.
                if (bIsCellPhoneDestination)
                {
                    // send short, no url, message and NO attachment to cell phones.
                    WMailMessage.Subject = MailMsgInfo.ShortSubject;
                    WMailMessage.Body = MailMsgInfo.ShortBody;
                }
                else
                {
                    // Every other address gets the long subject and body.
                    WMailMessage.Subject = MailMsgInfo.LongSubject;
                    WMailMessage.Body = MailMsgInfo.LongBody;
                }

                // We allow UTF8 here as we allow people to place any character in 
                // alert email. We also want to allow for fancy characters that might make emails DOA.
                //
                WMailMessage.BodyEncoding = Encoding.UTF8;
                // The subject switches to UTF-8 only when it contains a character above 127, so
                // pure ASCII subjects keep the default encoding; the body is always UTF-8. The
                // chosen subject must not be null, because it is enumerated here.
                foreach (char c in WMailMessage.Subject)
                {
                    if (c > 127)
                    {
                        WMailMessage.SubjectEncoding = Encoding.UTF8;
                        break;
                    }
                }

                // i counts the recipients processed so far, so it equals To.Count only on the
                // final address. With three recipients, the third message is the one flagged as
                // last.
                ++i;

                // Mark if last. Used to delete attachment.
                if (i == MailMsgInfo.To.Count)
                {
                    // The worker uses the last flag to clear the per-group error flag, and
                    // OnSendMessageResult listeners use it to detect the end of the group.
                    WMailMessage.bIsLastRecipient = true;
                    if (WMailMessage.Attachments != null && WMailMessage.Attachments.Count > 0)
                    {
                        // Only the last recipient's message is marked to delete the file. Because
                        // the queue is first in, first out and one worker sends, every earlier
                        // message in the group has been sent and disposed before the file is
                        // removed.
                        if (bDeleteAttachmentsAfterSending == true)
                        {
                            WMailMessage.bDeleteAttachmentAfterSend = true;
                        }
                    }
                }

                // The constructor creates the queue. The lock is held only for the Enqueue, so the
                // worker is blocked for a very short time.
                if (this.m_MessagesToSend != null)
                {
                    lock (this.m_MessageQueueLock)
                    {
                        // Set is called after the lock is released. A signal that arrives between
                        // the worker's Reset and its Dequeue is still covered, because the worker
                        // re-checks the queue under the lock at the end of each pass.
                        this.m_MessagesToSend.Enqueue(WMailMessage);
                    }

                    // wake up the worker thread
                    m_MessageToSend_WakeupEvent.Set();
                }

            }
        }


        // The following is executed by a thread which waits until there is
        //  something to do or the application terminates.
        //
        private void MailMessageSender_WorkerThread()
        {
            // The loop runs until the global terminating event fires. Each pass sends at most one
            // message, and the worker re-signals itself while the queue still holds messages.
            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "MAIL:  MailMessageSender_WorkerThread starting"), false);


            // WaitAny returns the lowest index among the signalled handles. With the terminating
            // event first, shutdown wins over pending mail when both are set.
            WaitHandle[] AllWaitHandles = new WaitHandle[] {
                G.EvrotecTerminatingEvent, 
                m_MessageToSend_WakeupEvent };

            // Starts from an unsignalled state before the first wait.
            m_MessageToSend_WakeupEvent.Reset();

            while (true)
            {
                int waitEvent = WaitHandle.WaitAny(AllWaitHandles);
                // On shutdown, messages still in the queue are not sent, and the thread field is
                // cleared before returning.
                if (waitEvent == C.s32_WaitObject_0)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "MAIL:  MailMessageSender_WorkerThread exiting"), false);
                    this.m_MessageSender_WorkerThread = null;
                    return;
                }

                // The reset happens before dequeuing, so a Set from a producer after this point is
                // not lost and causes another pass.
                m_MessageToSend_WakeupEvent.Reset();

                SyriRenMailMessage nextMessage = null;
                // The lock is held only to take one message. The slow SMTP send runs outside it,
                // so producers can keep enqueuing in the meantime.
                lock (this.m_MessageQueueLock)
                {
                    if (this.m_MessagesToSend.Count > 0)
                    {
                        nextMessage = this.m_MessagesToSend.Dequeue();
                    }
                }

                if (nextMessage != null)
                {
                    bool bSuccess = false;
                    bool bIsLastRecipient = nextMessage.bIsLastRecipient;
                    string attachmentFileName = "";
                    // The file name is recovered from the first attachment by casting its content
                    // stream to FileStream; messages built by QueueUpMessageToSend carry at most
                    // one attachment. The name is captured now because it is needed after Dispose,
                    // for logging and for deleting the file.
                    if (nextMessage.Attachments != null && nextMessage.Attachments.Count > 0)
                    {
                        Attachment attach = nextMessage.Attachments[0];
                        if (attach != null)
                        {
                            attachmentFileName = ((FileStream)attach.ContentStream).Name;
                        }
                    }
                    // Send is synchronous and blocks for up to the client's Timeout, which
                    // AutoConfigureAdvancedSettings sets whenever the server changes.
                    try
                    {
                        // This is the critical action part of the message send:
                        //
                        this.m_SmtpClient.Send(nextMessage);
                        bSuccess = true;
                    }
                    catch (Exception ex)
                    {
                        // Only the first failure in a group reaches the user. Later failures for
                        // other recipients in the same group show up only as Success false in
                        // OnSendMessageResult.
                        if (!this.m_bErrorMessageSentForThisMessageGroup)
                        {
                            this.m_bErrorMessageSentForThisMessageGroup = true;
                            HandleEmailSendErrors(ex, nextMessage.From.Address, nextMessage.To[0].Address, nextMessage.Subject, attachmentFileName, bIsLastRecipient);
                        }
                    }
                    finally
                    {
                        // Disposing the message releases the attachment's file stream. That has to
                        // happen before the file can be deleted just below.
                        nextMessage.Dispose();
                        if (nextMessage.bDeleteAttachmentAfterSend)
                        {
                            G.DeleteFile(attachmentFileName, false);
                        }
                        // Fired for every dequeued message, success or failure, after cleanup, so
                        // listeners never see the attachment file still open.
                        EventHelper.FireEventAsync(OnSendMessageResult, this, new SendMessageResultEventArgs(bSuccess, bIsLastRecipient), G.EvrotecEventLog);
                        // Clearing the flag after the group's last message lets the next group
                        // show its own error dialog.
                        if (bIsLastRecipient)
                        {
                            this.m_bErrorMessageSentForThisMessageGroup = false; //reset for next group
                        }
                    }
                }

                // Re-signals while messages remain, because one pass sends only one message and a
                // producer's Set may have been absorbed by the Reset above. For example, three
                // messages queued under a single Set still take three passes.
                lock (this.m_MessageQueueLock)
                {
                    if (this.m_MessagesToSend.Count > 0) //check issue with problem where set followed by reset finishes before loop checks for terminate
                    {
                        m_MessageToSend_WakeupEvent.Set();
                    }
                }
            }


        }

        ///////////////////////////////////////////////
        //
        private void HandleEmailSendErrors
            (
            Exception ex,
            string From,
            string To,
            string Subject,
            string AttachmentName,
            bool bIsLastRecipient
            )
        {
            // Called from the worker thread. The first call re-posts itself to the UI thread with
            // BeginInvoke and returns at once, so the worker does not wait for the dialog.
            if (G.MainForm.InvokeRequired)
            {
                G.MainForm.BeginInvoke(new Delegate_HandleEmailSendErrors(this.HandleEmailSendErrors),
                    ex, From, To, Subject, AttachmentName, bIsLastRecipient);
                return;
            }

            // If the error message box is already visible, a new error is neither shown nor logged
            // by this method.
            if (G.MBox_EmailError.Visible == false)
            {
                try
                {
                    if (G.MainForm != null)
                    {
                        // A short notice goes to the main form's info panel before the detailed
                        // message box is built.
                        G.MainForm.TextToInfoPanel(Resources.Mail_ErrorSendingEmail_ShortMsg, true, 30);
                    }

                    StringBuilder builder = new StringBuilder();
                    bool bHandledError = false;
                    // strMsgToUser stays "Not determined" in the log unless one of the specific
                    // cases below is recognised.
                    string strMsgToUser = "Not determined";

                    string payServiceName;
                    // If the configuration table marks the server as needing a paid service, that
                    // explanation is added first, with the service name taken from the table.
                    if (CheckIfEmailServerRequiresPayService(out payServiceName))
                    {
                        bHandledError = true;
                        builder.AppendFormat(CultureInfo.CurrentCulture, Resources.Mail_EmailCouldNotBeSent_PaidSubscriptionRequired_Format, payServiceName);
                    }

                    if (ex != null)
                    {
                        // A blank line separates the paid-service text from the exception text.
                        if (builder.Length > 0)
                        {
                            builder.Append(Environment.NewLine + Environment.NewLine);
                        }

                        if (ex is SmtpException)
                        {
                            SmtpException sEx = ex as SmtpException;

                            // A GeneralFailure wrapping a WebException with NameResolutionFailure
                            // means the server name could not be resolved, and it gets its own
                            // message. Other GeneralFailure causes fall through to the generic
                            // text.
                            if (sEx.StatusCode == SmtpStatusCode.GeneralFailure)
                            {
                                if (sEx.InnerException != null && sEx.InnerException is WebException && (sEx.InnerException as WebException).Status == WebExceptionStatus.NameResolutionFailure)
                                {
                                    bHandledError = true;
                                    builder.Append(Resources.Mail_UnableToLocateOutgoingMailServer);
                                }
                            }
                            else if ((sEx.StatusCode == SmtpStatusCode.MustIssueStartTlsFirst) || (sEx.StatusCode == SmtpStatusCode.ClientNotPermitted))
                            {
                                // MustIssueStartTlsFirst and ClientNotPermitted are both reported
                                // to the user as a username or password problem.
                                bHandledError = true;
                                builder.Append(Resources.Mail_AuthenticationFailure_CheckUsernameAndPassword);
                            }
                            else if (sEx.StatusCode == SmtpStatusCode.MailboxUnavailable)
                            {
                                // MailboxUnavailable maps to the same credentials message.
                                bHandledError = true;
                                builder.Append(Resources.Mail_AuthenticationFailure_CheckUsernameAndPassword);
                            }
                        }

                        // Unrecognised failures get the generic "please check" text. For
                        // recognised ones, the specific text built so far also becomes the summary
                        // that is logged.
                        if (!bHandledError)
                        {
                            builder.Append(Resources.Mail_EmailCouldNotBeSent_PleaseCheck);
                        }
                        else
                        {
                            strMsgToUser = builder.ToString();
                        }
                        // The raw exception message, plus the inner exception message one level
                        // down, is appended after a blank line, so the user sees both the advice
                        // and the technical detail.
                        builder.Append(Environment.NewLine + Environment.NewLine);

                        string strErrorMsg = ex.Message;

                        if (ex.InnerException != null)
                            strErrorMsg += Environment.NewLine + ex.InnerException.Message;

                        builder.AppendFormat(CultureInfo.CurrentCulture, Resources.Mail_Error_Format, strErrorMsg);
                    }

                    // The dialog shows the full builder content: the paid-service note, the advice
                    // and the raw error, in that order.
                    G.MBox_EmailError.SetInstructionText(builder.ToString());
                    G.MBox_EmailError.ShowMe();

                    // Logs the summary, sender, recipient, subject, attachment name and exception
                    // texts. ex.Message is read directly, so ex must be non-null, and any
                    // exception in this block is caught and logged below.
                    G.EvrotecEventLog.Write(LogLevel.Error,
                        String.Format(CultureInfo.InvariantCulture,
                        "MAIL:  Failure sending email message, Message to User: '{0}', From: '{1}', To: '{2}', Subject: '{3}', Attachment: '{4}', Exception Message: '{5}', Inner Exception Message: '{6}'",
                        strMsgToUser,
                        From,
                        To,
                        Subject,
                        AttachmentName,
                        ex.Message,
                        ((ex.InnerException != null) ? ex.InnerException.Message : "(no inner exception)")));
                }
                catch (Exception exc)
                {
                    // Failures while building or showing the dialog are only logged, so this
                    // UI-thread callback does not throw.
                    G.EvrotecEventLog.Write(LogLevel.Error,
                        String.Format(CultureInfo.InvariantCulture, "MAIL:  Unexpected exception in HandleEmailSendErrors.  {0}",
                        exc.Message));
                }
            } ///////////////////////////////////////  WinMessageBox Form is not previously visible detected
        }



        /// <summary>
        /// Assigning a new value revalidates the alerts configuration and rebuilds the SMTP
        /// credentials; assigning the same value does nothing.
        /// </summary>
        public String strEmailAccountName
        {
            get
            {
                return this.m_strEmailAccountName;
            }
            set
            {
                if (this.m_strEmailAccountName != value)
                {
                    this.m_strEmailAccountName = value;
                    this.ValidateEmailValues(RecipientsType.AlertsRecipients, true);
                    UpdateCredentials();
                }
            }
        }

        /// <summary>
        /// Replaces the client's credentials with the current account name and password.
        /// UseDefaultCredentials is set first because setting that property also replaces
        /// Credentials; in the reverse order the new credentials would be cleared.
        /// </summary>
        private void UpdateCredentials()
        {
            if (this.m_SmtpClient != null)
            {
                // We are using credentials so set the flag so default user profile credentials are never passed.
                this.m_SmtpClient.UseDefaultCredentials = false;
                this.m_SmtpClient.Credentials = new System.Net.NetworkCredential(this.m_strEmailAccountName, this.m_strEmailPassword);
            }
        }

        /// <summary>
        /// Returns the stored result, which is not updated by an early bad-recipient return or an
        /// unknown recipients type.
        /// </summary>
        public EmailSetupResult LastEmailSetupResult
        {
            get
            {
                return this.m_LastEmailSetupResult;
            }
        }

        /// <summary>
        /// Follows the same pattern as the account name: on a change, revalidate and refresh the
        /// credentials. RestoreState also assigns through this setter, so a restored password
        /// reaches the SMTP client.
        /// </summary>
        public String strEmailPassword
        {
            get
            {
                return this.m_strEmailPassword;
            }
            set
            {
                if (this.m_strEmailPassword != value)
                {
                    this.m_strEmailPassword = value;
                    this.ValidateEmailValues(RecipientsType.AlertsRecipients, true);
                    UpdateCredentials();
                }
            }
        }

        /// <summary>
        /// On a change, points the SMTP client at the new host, reloads port, SSL and timeout for
        /// that host from the server table (resetting them to defaults first) and reapplies the
        /// credentials. Validation runs even when no client exists.
        /// </summary>
        public String strEmailServer
        {
            get
            {
                return this.m_strEmailServerName;
            }
            set
            {
                if (this.m_strEmailServerName != value)
                {
                    this.m_strEmailServerName = value;
                    if (this.m_SmtpClient != null)
                    {
                        this.m_SmtpClient.Host = value;
                        AutoConfigureAdvancedSettings(value);
                        UpdateCredentials();
                    }

                    this.ValidateEmailValues(RecipientsType.AlertsRecipients, true);
                }
            }
        }

        /// <summary>
        /// Only revalidates. QueueUpMessageToSend reads the sender address again for every message
        /// it queues.
        /// </summary>
        public String strMyEmailAddress
        {
            get
            {
                return this.m_strMyEmailAddress;
            }
            set
            {
                if (this.m_strMyEmailAddress != value)
                {
                    this.m_strMyEmailAddress = value;
                    this.ValidateEmailValues(RecipientsType.AlertsRecipients, true);
                }
            }
        }

        /// <summary>
        /// Replaces the whole list and revalidates every time, even when the same list object is
        /// assigned again.
        /// </summary>
        public MailAddressCollection EmailDestinations_AlertsList
        {
            get
            {
                return this.m_EmailDestinations_AlertsList;
            }
            set
            {
                this.m_EmailDestinations_AlertsList = value;
                this.ValidateEmailValues(RecipientsType.AlertsRecipients, true);
            }
        }


        /// <summary>
        /// Looks up the current server among Smtp entries marked requiresPayService='true'. Returns
        /// false with an empty name when the server is blank, the table is missing or nothing
        /// matches. Returns true with an empty name when the matching entry has no payServiceName
        /// attribute.
        /// </summary>
        public bool CheckIfEmailServerRequiresPayService(out string payServiceName)
        {
            payServiceName = String.Empty;
            bool requiresPayService = false;

            if ((m_strEmailServerName != null) && (m_strEmailServerName.Length > 0)
                && (this.m_emailServersAutoConfig != null))
            {
                // The server name is placed inside single quotes in the XPath literal, so only an
                // exact, case-sensitive serverAddress match is found.
                String xpathToSmtpServerConfig = String.Format(CultureInfo.InvariantCulture,
                    "/ems:EmailServers/ems:EmailServer/ems:Smtp[@serverAddress='{0}'][@requiresPayService='true']",
                    m_strEmailServerName);
                XmlNode ndSmtpServerConfigNode = m_emailServersAutoConfig.SelectSingleNode(xpathToSmtpServerConfig);
                if (ndSmtpServerConfigNode != null)
                {
                    requiresPayService = true;
                    XmlAttribute payServiceNameAttrib = ndSmtpServerConfigNode.Attributes["payServiceName"];
                    if (payServiceNameAttrib != null)
                    {
                        payServiceName = payServiceNameAttrib.Value;
                    }
                }
            }

            return requiresPayService;
        }

        ///////////////////////
        //
        private bool SetLastSendErrorFromCDOException
            (
            String destinationAddress,
            UInt32 errorCode,
            String errorMessage
            )
        {
            // Logs a recognised CDO code and returns true. Any other code returns false.
            bool handledException = false;
            String hex;


            switch (errorCode)
            {
                case CDO_E_RECIPIENTS_REJECTED:
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SetLastSendErrorFromCDOException: CDO_E_RECIPIENTS_REJECTED"), true);
                    handledException = true;
                    break;

                case CDO_E_SMTP_SEND_FAILED:
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SetLastSendErrorFromCDOException: CDO_E_SMTP_SEND_FAILED"), true);

                    // For CDO_E_SMTP_SEND_FAILED, the underlying code is looked for in the message
                    // text. The first "0x" and the hex digits after it are parsed, and the method
                    // calls itself with that code. For example, a message containing 0x80040217
                    // resolves to CDO_E_LOGON_FAILURE and returns true. If the text has no "0x",
                    // the result stays false.
                    int hex_start = errorMessage.IndexOf("0x");

                    if (hex_start >= 0)
                    {
                        StringBuilder hexSb = new StringBuilder("0x", 10);
                        bool continue_copy = true;

                        for (int i = hex_start + 2;
                            i < errorMessage.Length && continue_copy;
                            ++i)
                        {
                            char c = Char.ToUpper(errorMessage[i],
                                CultureInfo.InvariantCulture);
                            // Copying stops at the first character that is not 0-9 or A-F;
                            // lower-case hex is accepted because each character goes through
                            // ToUpper first.
                            continue_copy =
                                (Char.IsDigit(c) ||
                                 (c >= 'A' && c <= 'F'));
                            if (continue_copy)
                            {
                                hexSb.Append(c);
                            }
                        } //for i

                        hex = hexSb.ToString();

                        // Convert.ToUInt32 with base 16 accepts the 0x prefix. A bare "0x" or more
                        // than eight hex digits throws, and the exception leaves this method.
                        UInt32 newerrorCode =
                            Convert.ToUInt32(hex, 16);

                        handledException = SetLastSendErrorFromCDOException(destinationAddress,
                            newerrorCode,
                            errorMessage);
                    }
                    break;

                case CDO_E_CONNECTION_DROPPED:
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SetLastSendErrorFromCDOException: CDO_E_CONNECTION_DROPPED"), true);
                    handledException = true;
                    break;

                case CDO_E_FAILED_TO_CONNECT:
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SetLastSendErrorFromCDOException: CDO_E_FAILED_TO_CONNECT"), true);
                    handledException = true;
                    break;

                case CDO_E_LOGON_FAILURE:
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture, "SetLastSendErrorFromCDOException: CDO_E_LOGON_FAILURE"), true);
                    handledException = true;
                    break;

                default:
                    handledException = false;
                    break;
            } //switch (errorCode)

            return handledException;
        }


        /// <summary>
        /// These are the names accepted for the authenticate attribute of an Smtp entry.
        /// </summary>
        enum AuthenticationMethod
        {
            Anonymous = 0,
            Basic = 1,
            NTLM = 2
        }

        /// <summary>
        /// First resets the client to port 25, no SSL and a timeout of 100 × C.s32_1MS_Per_Second.
        /// If the server appears in the table, each of these is then overridden from the matching
        /// Smtp element's attributes, and a malformed value is logged while the reset value is
        /// kept. Because the strEmailServer setter calls this, the defaults are reapplied on every
        /// server change.
        /// </summary>
        private void AutoConfigureAdvancedSettings(string emailServerName)
        {
            this.m_SmtpClient.Port = 25;  // default is 25 (precedence if different auto-configured value found)
            this.m_SmtpClient.EnableSsl = false;
            this.m_SmtpClient.Timeout = 100 * C.s32_1MS_Per_Second;

            if (this.m_emailServersAutoConfig != null)
            {
                String xpathToSmtpServer = String.Format(CultureInfo.InvariantCulture,
                    "/ems:EmailServers/ems:EmailServer/ems:Smtp[@serverAddress='{0}']",
                    emailServerName);

                XmlNode ndSmtpServer = this.m_emailServersAutoConfig.SelectSingleNode(xpathToSmtpServer);
                XmlElement elSmtpServer = ndSmtpServer as XmlElement;
                if (elSmtpServer != null)
                {
                    G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                       "MAIL:  Found SMTP server '{0}' in Email Servers auto-config file. Using advanced settings.", emailServerName),
                       false);

                    // portTLS takes priority over port when both are present; for example,
                    // port='25' together with portTLS='587' gives 587.
                    XmlAttribute portAttrib = elSmtpServer.GetAttributeNode("portTLS"); //newest version exists we know about?
                    if (portAttrib == null)
                    {
                        portAttrib = elSmtpServer.GetAttributeNode("port"); //old version exists we know about?
                    }
                    XmlAttribute sslAttrib = elSmtpServer.GetAttributeNode("useSsl");
                    XmlAttribute authAttrib = elSmtpServer.GetAttributeNode("authenticate");
                    XmlAttribute timeoutAttrib = elSmtpServer.GetAttributeNode("sendTimeout");

                    StringBuilder configInfoSb = new StringBuilder("MAIL: ");
                    if (portAttrib != null)
                    {
                        try
                        {
                            // If the value fails to parse, the port stays at the reset value, but
                            // the raw attribute text is still added to the summary line below.
                            this.m_SmtpClient.Port = System.Xml.XmlConvert.ToInt32(portAttrib.Value);
                        }
                        catch (System.Exception ex)
                        {
                            // use defaults below
                            G.MsgToEventLog(
                               String.Format(CultureInfo.InvariantCulture, "Port exception in {0}, value={1}, {2}",
                               System.Reflection.MethodInfo.GetCurrentMethod().Name, portAttrib.Value, ex),
                               true);
                        }
                        configInfoSb.AppendFormat(" SMTP port: {0}.", portAttrib.Value);
                    }
                    if (sslAttrib != null)
                    {
                        try
                        {
                            // XmlConvert.ToBoolean accepts only true, false, 1 or 0; any other
                            // value is logged and leaves SSL off.
                            this.m_SmtpClient.EnableSsl = System.Xml.XmlConvert.ToBoolean(sslAttrib.Value);
                        }
                        catch (System.Exception ex)
                        {
                            // use defaults below
                            G.MsgToEventLog(
                               String.Format(CultureInfo.InvariantCulture, "SSL node exception in {0}, value={1}, {2}",
                               System.Reflection.MethodInfo.GetCurrentMethod().Name, sslAttrib.Value, ex),
                               true);
                        }
                        configInfoSb.AppendFormat(" Use SSL: {0}.", sslAttrib.Value);
                    }
                    if (authAttrib != null)
                    {
                        try
                        {
                            // An unknown name makes Enum.Parse throw, and the error text then goes
                            // into the summary line rather than being logged separately.
                            AuthenticationMethod authMethod =
                                (AuthenticationMethod)Enum.Parse(typeof(AuthenticationMethod),
                                authAttrib.Value);
                            switch (authMethod)
                            {
                                case AuthenticationMethod.Anonymous:
                                    {
                                        break;
                                    }
                                case AuthenticationMethod.Basic:
                                    {
                                        break;
                                    }
                                case AuthenticationMethod.NTLM:
                                    {
                                        break;
                                    }
                            } //switch
                            configInfoSb.AppendFormat(" Authentication Method: {0} ({1}).", authAttrib.Value, authMethod);
                        }
                        catch (Exception ex)
                        {
                            configInfoSb.AppendFormat(" AutoConfigureAdvancedSettings, Unknown authenticate method: {0}.", ex.Message);
                        }
                    }
                    if (timeoutAttrib != null)
                    {
                        try
                        {
                            // The attribute value is multiplied by C.s32_1MS_Per_Second, the same
                            // factor as the default above. Unlike port and SSL, the value is added
                            // to the summary only when it parses.
                            this.m_SmtpClient.Timeout =
                                C.s32_1MS_Per_Second *
                                System.Xml.XmlConvert.ToInt32(timeoutAttrib.Value);
                            configInfoSb.AppendFormat(" Send Timeout: {0}.", timeoutAttrib.Value);
                        }
                        catch (System.Exception ex)
                        {
                            // use defaults below
                            G.MsgToEventLog(
                               String.Format(CultureInfo.InvariantCulture, "Timeout setting exception in {0}, value {1}, {2}",
                               System.Reflection.MethodInfo.GetCurrentMethod().Name, timeoutAttrib.Value, ex),
                               true);
                        }
                    }
                    // A single log line summarises every attribute found for the server.
                    G.MsgToEventLog(configInfoSb.ToString(), false);
                }
            }
        }

        // Saving current state
        public void SaveState(StreamWriter sw)
        {
            // Writes one line per setting in the form object:version:sub-object:value, in the
            // fixed order RestoreState reads, and ends the block with a "/" line.
            String strPersLine;

            String strPasswordEncodedText = null;
            string strEncryptedPwd = null;
            try
            {
                // The password is encrypted through DPAPI with KeyType.MachineKey. If encryption
                // throws, an empty password field is written, and RestoreState then restores an
                // empty password.
                strEncryptedPwd = SyriRen.Interop.DPAPI.Encrypt
                    (
                    SyriRen.Interop.DPAPI.KeyType.MachineKey,
                    this.m_strEmailPassword,
                    strPasswordEncodedText,
                    "My Email Password"
                    );
            }
            catch (Exception ex)
            {
                String logMsg = String.Format(CultureInfo.InvariantCulture, "Mail:SaveState, exception using DPAPI to encrypt email password, {0}", ex.Message);
                G.MsgToEventLog(logMsg, true);
                strEncryptedPwd = ""; // not saved
            }

            // The integer version key is the second field; enum values in the other fields are
            // written with their names, so the third field here reads ServerName.
            strPersLine = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
                this.m_PersObj, (int)CPers.Version_Key.Current, PersSubObj.ServerName, this.m_strEmailServerName);
            sw.WriteLine(strPersLine);

            strPersLine = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
                this.m_PersObj, (int)CPers.Version_Key.Current, PersSubObj.AccountName, this.m_strEmailAccountName);
            sw.WriteLine(strPersLine);

            strPersLine = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
                this.m_PersObj, (int)CPers.Version_Key.Current, PersSubObj.EmailAddress, this.m_strMyEmailAddress);
            sw.WriteLine(strPersLine);

            strPersLine = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
                this.m_PersObj, (int)CPers.Version_Key.Current, PersSubObj.EmailPassword, strEncryptedPwd);

            sw.WriteLine(strPersLine);

            // The count tells RestoreState how many destination lines follow, so it must match the
            // number of lines the loop below writes.
            strPersLine = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
                this.m_PersObj, (int)CPers.Version_Key.Current, PersSubObj.NumDestinations, m_EmailDestinations_AlertsList.Count);

            sw.WriteLine(strPersLine);

            foreach (MailAddress EmailDestination in m_EmailDestinations_AlertsList)
            {
                strPersLine = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
                    this.m_PersObj, (int)CPers.Version_Key.Current, PersSubObj.Destination, EmailDestination.Address);
                sw.WriteLine(strPersLine);
            }
            ////////////  SendTo Recipients List ("...to.." could be email, SIPP, etc.)
            strPersLine = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
                this.m_PersObj, (int)CPers.Version_Key.Current, PersSubObj.SendToRecipients_Type, this.m_RecipientsType);
            // The recipients type is written by enum name, for example AlertsRecipients, which
            // RestoreState parses case-insensitively.
            sw.WriteLine(strPersLine);

            // A null send-to list is saved as a count of 0 with no address lines, and RestoreState
            // then leaves its list as it was.
            int n32_send_to_resip_count = 0;
            if (this.m_EmailDestinations_SendToList != null)
            {
                n32_send_to_resip_count = this.m_EmailDestinations_SendToList.Count;
            }
            strPersLine = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
                this.m_PersObj, (int)CPers.Version_Key.Current, PersSubObj.SendToRecipients_Count, n32_send_to_resip_count);
            sw.WriteLine(strPersLine);
            if (n32_send_to_resip_count > 0)
            {
                foreach (MailAddress EmailDestination in m_EmailDestinations_SendToList)
                {
                    strPersLine = String.Format(CultureInfo.InvariantCulture, "{0}:{1}:{2}:{3}",
                        this.m_PersObj, (int)CPers.Version_Key.Current, PersSubObj.SendToRecipients_email, EmailDestination.Address);
                    sw.WriteLine(strPersLine);
                }
            }
            // Closing marker line for this object's block.
            sw.WriteLine("/");
        }

        // restoring current state
        public void RestoreState(StreamReader sr)
        {
            // Only PersString, the value field, is used. The other out parameters receive the
            // remaining fields and are ignored.
            String ServerName, AccountName, FromWho, DestinationAddress, PersString;

            // Values are applied through the public setters, so each one revalidates, and the
            // server line also reconfigures the SMTP client. When GetParamsFromNextLine returns
            // false, that setting keeps its current value.
            if (CPers.GetParamsFromNextLine(sr, out ServerName, out AccountName, out FromWho, out PersString))
            {
                this.strEmailServer = PersString;
            }
            if (CPers.GetParamsFromNextLine(sr, out ServerName, out AccountName, out FromWho, out PersString))
            {
                this.strEmailAccountName = PersString;
            }
            if (CPers.GetParamsFromNextLine(sr, out ServerName, out AccountName, out FromWho, out PersString))
            {
                this.strMyEmailAddress = PersString;
            }

            String strEncryptedPwd = null;
            if (CPers.GetParamsFromNextLine(sr, out ServerName, out AccountName, out FromWho, out PersString))
            {
                strEncryptedPwd = PersString;
            }
            // An empty field, written when encryption failed at save time, and a failed decrypt
            // both end with an empty password rather than an error.
            if (strEncryptedPwd != null && strEncryptedPwd.Length > 0)
            {
                String strPasswordEncodedText = null;
                String strDecryptedPwd;
                try
                {
                    // The decrypted text comes back both as the return value and through the out
                    // argument; the return value is the one kept.
                    strDecryptedPwd = SyriRen.Interop.DPAPI.Decrypt(
                        strEncryptedPwd,
                        strPasswordEncodedText,
                        out strDecryptedPwd
                       );
                    this.strEmailPassword = strDecryptedPwd;
                }
                catch (System.Exception)
                {
                    this.strEmailPassword = ""; // we didn't save a valid blob and should not pass it to DPAPI to decrypt
                }
            }
            else
            {
                this.strEmailPassword = "";
            }

            Int32 numDestinations = 0;
            if (CPers.GetParamsFromNextLine(sr, out ServerName, out AccountName, out FromWho, out PersString))
            {
                // Convert.ToInt32 throws on a non-numeric count, and the exception leaves
                // RestoreState.
                numDestinations = Convert.ToInt32(PersString, CultureInfo.InvariantCulture);
            }
            // Reads exactly numDestinations lines. Duplicates are logged and skipped, so a saved
            // count of 3 with one repeated address leaves 2 new entries.
            for (int i = 0; i < numDestinations; i++)
            {
                if (CPers.GetParamsFromNextLine(sr, out ServerName, out AccountName, out FromWho, out PersString))
                {
                    DestinationAddress = PersString; // note: PersString has MailAddress ready in string form.  No need for string -> MailAddress conversion.
                    if (DestinationAddress != null)
                    {
                        // DestinationAddressExists parses the text into a MailAddress, so a line
                        // that is not a valid address throws from here.
                        if (this.DestinationAddressExists(DestinationAddress) == true)
                        {
                            G.MsgToEventLog(String.Format(CultureInfo.InvariantCulture,
                                "Duplicate email destination {0} skipped in CMail:RestoreState.", DestinationAddress), true);
                        }
                        else
                        {
                            // Appends to the existing alerts list, which is not cleared first;
                            // MailAddressCollection.Add(string) parses the text into address
                            // entries.
                            this.m_EmailDestinations_AlertsList.Add(DestinationAddress);
                        }
                    }
                }
            }
            // The send-to block is read only for files at version 2.0.3 or later. For older files,
            // the recipients type and the send-to list keep their current values.
            if (CPers.CompareFileVersionToVersion(2, 0, 3) >= 0)
            {
                // sendto recip type
                if (CPers.GetParamsFromNextLine(sr, out ServerName, out AccountName, out FromWho, out PersString))
                {
                    // Enum.Parse ignores case here and throws on an unknown name.
                    this.m_RecipientsType = (RecipientsType)Enum.Parse(typeof(RecipientsType), PersString, true);
                    int sendtoRecipientsCount = 0;
                    //num SendTo Recipients (could be email, SIPP)
                    if (CPers.GetParamsFromNextLine(sr, out ServerName, out AccountName, out FromWho, out PersString))
                    {
                        sendtoRecipientsCount = Convert.ToInt32(PersString, CultureInfo.InvariantCulture);
                    }
                    // A positive count replaces the send-to list with a new collection; zero
                    // leaves the previous list (null after construction) in place. Unlike the
                    // alerts list, duplicates are not filtered here.
                    if (sendtoRecipientsCount > 0)
                    {
                        this.m_EmailDestinations_SendToList = new MailAddressCollection();
                        for (int i = 0; i < sendtoRecipientsCount; i++)
                        {
                            if (CPers.GetParamsFromNextLine(sr, out ServerName, out AccountName, out FromWho, out PersString))
                            {
                                DestinationAddress = PersString; // note: PersString has MailAddress ready in string form.  No need for string -> MailAddress conversion.
                                if (DestinationAddress != null)
                                {
                                    this.m_EmailDestinations_SendToList.Add(DestinationAddress);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The order matters. Fields are initialised and the server table is loaded before the SMTP
        /// client is configured, and the worker thread is started last, once the queue, lock and
        /// client it uses all exist.
        /// </summary>
        public CMail()
        {
            if (G.bWantSplashScreen == true)
            {
                G.EvrotecSplashScreen.ChangeProgressText(Resources.SplashScreenMsg_InitEMail);
                G.EvrotecSplashScreen.UpdateProgress(G.s32InitProgress++, (int)CInitProgress.Reg_Init_Email);
            }
            // The same value is written as the first field of every line SaveState produces.
            this.m_PersObj = PersObj.Email; // mark class instance for save/restore to/from file
            this.m_strEmailPassword = String.Empty;

            this.m_strEmailAccountName = String.Empty;
            this.m_strEmailServerName = String.Empty;
            this.m_strMyEmailAddress = String.Empty;

            this.m_ItemToSendToRecipient = ItemToSendToRecipient.StillFrame;
            this.m_RecipientsType = RecipientsType.AlertsRecipients;
            this.m_EmailDestinations_SendToList = null;

            this.m_EmailDestinations_AlertsList = new MailAddressCollection();

            // Undefined ensures that the first validation to reach the change check records its
            // result and raises the change event.
            this.m_LastEmailSetupResult = EmailSetupResult.Undefined;

            // Maps the ems prefix to its namespace URI so the XPath queries in this class resolve
            // against the table.
            Dictionary<string, string> autoConfiguringNamespaces =
                new Dictionary<string, string>();
            autoConfiguringNamespaces.Add(CMail._selectionNamespacePrefix,
                CMail._selectionNamespaceUri);
            String emailCfgFullPathInEvrotecFolder =
                Path.Combine(G.GetSettingsPerApplicationFolder(), _xmlFileLocalName);
            // The server table is given the embedded resource, the local settings path and the
            // remote location; the order in which Load uses them is decided by
            // XmlConfigurationFile.
            this.m_emailServersAutoConfig =
                new XmlConfigurationFile(autoConfiguringNamespaces,
                    CMail._xmlFileResourceName,
                    emailCfgFullPathInEvrotecFolder,
                    CMail._xmlFileRemoteUrl);

            // Reads the
            //  a) application defined default config. file from the remote location,
            //
            //  b) Evrotec supplied (embedded) default configuration file,
            //  
            //  c) user modified copy for this installation of Evrotec, from the platform 
            //     specific, application data protected folder.  For example:
            //     C:\Documents and Settings\All Users\Application Data\SyriRen\Evrotec++\settings\EmailServers.Xml
            //     or
            //     C\Program Data\SyriRen\Evrotec++\settings\EmailServers.Xml
            //
            //  d) default settings
            //
            this.m_emailServersAutoConfig.Load();


            this.m_MessageQueueLock = new object();
            this.m_SmtpClient = new System.Net.Mail.SmtpClient();
            if (this.m_SmtpClient == null)
            {
                G.EvrotecEventLog.Write(LogLevel.Error, String.Format(CultureInfo.InvariantCulture, "Failure creating SMTP client"));
                throw new Exception(String.Format(CultureInfo.InvariantCulture, "Failure creating smtp client"));
            }
            // Default credentials are off from the start. Real credentials are attached only when
            // the account name, password or server setter calls UpdateCredentials.
            this.m_SmtpClient.UseDefaultCredentials = false;
            this.m_SmtpClient.DeliveryMethod = SmtpDeliveryMethod.Network;
            this.m_MessagesToSend = new Queue<SyriRenMailMessage>();
            this.m_MessageSender_WorkerThread = new Thread(new ThreadStart(this.MailMessageSender_WorkerThread));
            this.m_MessageSender_WorkerThread.Name = String.Format(CultureInfo.InvariantCulture, "MailMessageSender_WorkerThread");
            // Starting the thread is serialised with other thread creation through the shared
            // G.Lock_ThreadCreation lock.
            lock (G.Lock_ThreadCreation)
            {
                this.m_MessageSender_WorkerThread.Start();
            }
        }

        /// <summary>
        /// Not validated when changed; SaveState writes this value.
        /// </summary>
        public RecipientsType MyRecipientsType
        {
            get
            {
                return this.m_RecipientsType;
            }
            set
            {
                this.m_RecipientsType = value;
            }
        }

        /// <summary>
        /// Kept only in memory. SaveState does not write it, so after construction it is StillFrame
        /// again.
        /// </summary>
        public ItemToSendToRecipient MyItemToSendToRecipient
        {
            get
            {
                return this.m_ItemToSendToRecipient;
            }
            set
            {
                this.m_ItemToSendToRecipient = value;
            }
        }

        /// <summary>
        /// Free text held in memory only; this class neither saves it nor puts it into messages.
        /// </summary>
        public String strEmailComment
        {
            get
            {
                return this.m_strEmailComment;
            }
            set
            {
                this.m_strEmailComment = value;
            }
        }

        /// <summary>
        /// Unlike the alerts setter, this one does not revalidate or raise
        /// OnEmailValidationStateChanged, and the value may be null.
        /// </summary>
        public MailAddressCollection EmailDestinations_SendToList
        {
            get
            {
                return m_EmailDestinations_SendToList;
            }
            set
            {
                m_EmailDestinations_SendToList = value;
            }
        }


        /// <summary>
        /// Both overloads check only the alerts list, not the send-to list.
        /// </summary>
        public bool DestinationAddressExists(MailAddress AddressToCheck)
        {
            return this.m_EmailDestinations_AlertsList.Contains(AddressToCheck);
        }

        //
        public bool DestinationAddressExists(string AddressToCheck)
        {
            // Parsing into MailAddress throws for text that is not an address, so callers such as
            // RestoreState must pass well-formed text.
            return m_EmailDestinations_AlertsList.Contains(new MailAddress(AddressToCheck));
        }

        /// <summary>
        /// Sends a test alert to a user to see if the user's email configuration is properly setup.
        /// </summary>
        public void SendTestMessage()
        {
            // Builds a text-only test message with no attachment, passing
            // RecipientsType.AlertsRecipients to the message info. A validation failure in
            // QueueUpMessageToSend is logged and turned into a prompt asking the user to fix the
            // setup.
            string subject = Resources.Mail_SuccessfulTestMessageFromSyriRenCommandCenter;

            string shortBody = subject;

            string longBody = Resources.Mail_CongratulationsYourEmailAccountInformationIsSetUpProperly;

            string testEmailReason = Resources.Mail_EmailIsSetUpProperly;

            SyriRenMailMessageInfo sendMailParams = new SyriRenMailMessageInfo
                (
                subject, // shortSubject
                shortBody, //  shortMessage
                longBody, //  longMessage
                testEmailReason, // reason
                null, // attachmentPath
                null, // attachmentContentTypeString
                RecipientsType.AlertsRecipients,
                false); // bDeleteAttachmentWhenComplete

            // This try covers only queuing. Send failures happen later on the worker thread and
            // surface through HandleEmailSendErrors and OnSendMessageResult.
            try
            {
                this.QueueUpMessageToSend(sendMailParams);
            }
            catch (Exception ex)
            {
                G.MsgToEventLog(
                    String.Format(CultureInfo.InvariantCulture, "Mail:Exception in SendTestMessage, {0}", ex), true);
                this.PromptUserToFixEmailSetupProblems();
            }
        }

        public string AutoDetectSmtpServer(string emailAddress)
        {
            string attemptServer = null;
            if (this.m_emailServersAutoConfig != null)
            {
                string[] emailParts = emailAddress.Split('@');
                if (emailParts.Length > 1)
                {
                    string domain = emailParts[1];
                    // look for exact domain match in config file.
                    // ignore entries for SMTP servers that require payment (we can't guess login credentials here).
                    string xpathSmtpAddressForDomain =
                        String.Format(CultureInfo.InvariantCulture,
                        "/ems:EmailServers/ems:EmailServer[@defaultDomain='{0}']/ems:Smtp[not(@requiresPayService) or @requiresPayService='false']/@serverAddress",
                        domain);
                    // SelectSingleNode returns the first match in document order, so the order of
                    // the table decides between several entries for one domain.
                    XmlNode smtpServerNode = m_emailServersAutoConfig.SelectSingleNode(xpathSmtpAddressForDomain);
                    if (smtpServerNode != null)
                    {
                        attemptServer = smtpServerNode.Value;
                    }
                }
            }

            return attemptServer;
        }

        public bool ParseMobilePhoneNumber
            (
                String emailAddress,
            out string areaCodeOut,
            out string firstPartOut,
            out string secondPartOut,
            out string wholePhoneNumberOut,
            out string domainOut,
            out bool bDomainRecognizedOut
            )
        {
            // Every output starts empty or false, so callers get defined values on every return
            // path.
            areaCodeOut = String.Empty;
            firstPartOut = String.Empty;
            secondPartOut = String.Empty;
            wholePhoneNumberOut = String.Empty;
            domainOut = String.Empty;
            bDomainRecognizedOut = false;

            if ((emailAddress == null) || (emailAddress.Length < 1))
            {
                return false;
            }

            bool bIsCellPhoneDestination = false;

            // Splits on '@'. An address without one is not a phone destination, and its outputs
            // stay empty.
            string [] components = emailAddress.Split('@');
            if (components.Length > 1) // if it can't be broken into two portions;
                // nothing more to do.
            {
                string emailUser = components[0];
                string emailDomain = components[1];

                // now check the first portion of the email address.
                if (((emailUser != null) && (emailUser.Length >= 7)))
                {
                    // Note: may be enough to only require 7 digits in case a campus
                    //  phone number is used.  But is that too coarse of a grid?

                    // it is a phone number because it's length is at least 7 digits and
                    // all are digits.
                    bool bIsNumeric = true;
                    //goes thru each char in c and then checks if it is a digit
                    foreach (char c in emailUser)
                    {
                        // Any non-digit in the user part rules out a phone address. Char.IsDigit
                        // also accepts Unicode decimal digits outside ASCII.
                        if (!Char.IsDigit(c))
                        {
                            bIsNumeric = false;
                            break;
                        }
                    }
                    if (bIsNumeric == true)
                    {
                        // the first portion is all digits, but may NOT be a cell phone number!

                        // copy the parts of the phone number off into their separate buckets
                        try
                        {
                            // Splits the user part as 3-3-4 digits, so 5551234567 gives 555, 123
                            // and 4567. With 7 to 9 digits the third Substring throws and a
                            // warning is logged; the area code and first part stay set, the second
                            // part stays empty, and the address still counts as a phone
                            // destination. Digits past the tenth are left out of the parts.
                            areaCodeOut = emailUser.Substring(0, 3);
                            firstPartOut = emailUser.Substring(3, 3);
                            secondPartOut = emailUser.Substring(6, 4);
                        }
                        catch
                        {
                            G.EvrotecEventLog.Write(LogLevel.Warning,
                                String.Format(CultureInfo.InvariantCulture, 
                                "User entered cell phone number '{0}' (less than 10 digits) as email address",
                                emailUser));
                        }

                        // The whole user part and the domain are returned for any all-digit user
                        // part of at least seven characters.
                        wholePhoneNumberOut = emailUser;
                        domainOut = emailDomain;

                        bIsCellPhoneDestination = true;
                    }
                }

                //
                // check for recognized domain ...
                //
                bDomainRecognizedOut = true;
            }
            return bIsCellPhoneDestination;
        }

        /// <summary>
        /// Returns true as soon as any open form is an EmailConfigurationForm, including a form of
        /// a derived type.
        /// </summary>
        public bool EmailSettingsFormAlreadyUp()
        {
            bool emailFormFoundOpen = false;
            System.Windows.Forms.FormCollection forms = Application.OpenForms;
            foreach (Form form in forms)
            {
                if (form is EmailConfigurationForm)
                {
                    emailFormFoundOpen = true;
                    break;
                }
            }

            return emailFormFoundOpen;
        }
        /// <summary>
        /// When called from another thread, this re-posts itself to the UI thread and returns. On
        /// the UI thread it selects the Alerts tab of the setup controls, shows them, and displays
        /// a message asking for the account details.
        /// </summary>
        public void PromptUserToFixEmailSetupProblems()
        {
            if (G.MainForm.InvokeRequired)
            {
                G.MainForm.BeginInvoke(new MethodInvoker(this.PromptUserToFixEmailSetupProblems));
                return;
            }

            G.SetupControls.SetActiveTabPageIndex(CSetupControls.TabPageIndex.Alerts);
            G.SetupControls.ShowFormRequest();
            G.MainForm.ShowModalMessageBox(Resources.Mail_EmailHasNotBeenSetUpPleaseEnterYourEmailAccountInformation);
        }

    }
}

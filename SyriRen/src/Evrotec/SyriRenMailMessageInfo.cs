/*
 * Carries the content of one outgoing e-mail, with a short and a long version of the subject and
 * body, plus an optional attachment path and content type. The recipients come from one of two
 * global destination lists, chosen once in the constructor. All values are set at construction and
 * exposed read-only. A separate MailMessage subclass adds two settable flags that are false until
 * a caller sets them.
 */
using System;
using System.Reflection;
using SyriRen.Logging;
using System.Net.Mail;




namespace SyriRen.Evrotec
{
    public class SyriRenMailMessageInfo
    {
        private string m_ShortSubject;
        private string m_LongSubject;
        private string m_ShortBody;
        private string m_LongBody;
        private bool m_bDeleteAttachmentWhenComplete;
        /// <summary>
        /// Created before anything else in the constructor, so it is non-null even when adding
        /// addresses fails.
        /// </summary>
        private MailAddressCollection m_To;

        private string m_AttachmentFileName;
        private string m_AttachmentContentType;

        public SyriRenMailMessageInfo(string LongSubject, string ShortSubject, string LongBody, string ShortBody, string AttachmentFileName, string AttachmentContentType, CMail.RecipientsType recipientsListToUse, bool bDeleteAttachmentWhenComplete)
        {
            try
            {
                m_To = new MailAddressCollection();
                // Only SendToRecipients uses the send-to list; every other RecipientsType value
                // falls back to the alerts list.
                if (recipientsListToUse == CMail.RecipientsType.SendToRecipients)
                {
                    // MailAddressCollection.Add(string) parses a comma-separated string, so one
                    // list value can hold several recipients; a malformed address throws and skips
                    // to the catch.
                    m_To.Add(G.Mail.EmailDestinations_SendToList.ToString());
                }
                else
                {
                    m_To.Add(G.Mail.EmailDestinations_AlertsList.ToString());
                }
                // These assignments run only after the recipients are added, so if Add throws they
                // keep their defaults: null strings and false.
                m_ShortSubject = ShortSubject;
                m_LongSubject = LongSubject;
                m_ShortBody = ShortBody;
                m_LongBody = LongBody;
                m_AttachmentFileName = AttachmentFileName;
                m_AttachmentContentType = AttachmentContentType;
                m_bDeleteAttachmentWhenComplete = bDeleteAttachmentWhenComplete;
            }
            catch (Exception ex1)
            {
                // The exception is logged and not rethrown, so the constructor never throws and
                // callers may receive an object with empty fields.
                G.EvrotecEventLog.Write(LogLevel.Error, string.Format(System.Globalization.CultureInfo.InvariantCulture, "Exception in {0}, {1}", MethodBase.GetCurrentMethod().Name, ex1));
            }
        }

        public MailAddressCollection To
        {
            get 
            {
                return m_To;
            }
        }

        public string ShortSubject
        {
            get
            {
                return m_ShortSubject;
            }
        }
        public string LongSubject
        {
            get
            {
                return m_LongSubject;
            }
        }
        public string ShortBody
        {
            get
            {
                return m_ShortBody;
            }
        }
        public string LongBody
        {
            get
            {
                return m_LongBody;
            }
        }
        public bool bDeleteAttachmentWhenComplete
        {
            get
            {
                return m_bDeleteAttachmentWhenComplete;
            }
        }
        public string AttachmentFileName
        {
            get
            {
                return m_AttachmentFileName;
            }
        }
        public string AttachmentContentType
        {
            get
            {
                return m_AttachmentContentType;
            }
        }
    }

    public class SyriRenMailMessage : MailMessage
    {
        private bool m_bDeleteAttachmentAfterSend;
        private bool m_bIsLastRecipient;

        /// <summary>
        /// Both flags start false; a caller must set them explicitly for each message.
        /// </summary>
        public SyriRenMailMessage()
        {
            m_bDeleteAttachmentAfterSend = false;
            m_bIsLastRecipient = false;
        }

        public bool bDeleteAttachmentAfterSend
        {
            get
            {
                return m_bDeleteAttachmentAfterSend;
            }
            set
            {
                m_bDeleteAttachmentAfterSend = value;
            }
        }

        public bool bIsLastRecipient
        {
            get
            {
                return m_bIsLastRecipient;
            }
            set
            {
                m_bIsLastRecipient = value;
            }
        }
    }
}

/*
 * Carries the result of an asynchronous video file upload: an error or cancellation goes to the
 * base event args, and a successful upload keeps its raw response bytes, with optional caller
 * state, readable through Response.
 */
namespace SyriRen.Evrotec.RemoteViewing
{
    using System;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    public class UploadVideoFileCompletedEventArgs : AsyncCompletedEventArgs
    {
        private byte[] m_response;

        /// <summary>
        /// Response stays null on this path, so this overload suits failed or cancelled uploads.
        /// </summary>
        public UploadVideoFileCompletedEventArgs(Exception error, bool cancelled, object userState) : base(error, cancelled, userState)
        {
        }

        public UploadVideoFileCompletedEventArgs(byte[] response) : base(null, false, null)
        {
            this.m_response = response;
        }

        public UploadVideoFileCompletedEventArgs(byte[] response, object userState) : base(null, false, userState)
        {
            this.m_response = response;
        }

        public byte[] Response
        {
            get
            {
                return this.m_response;
            }
        }
    }
}

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Syriren.Core.Types.RemoteViewing;

namespace SyriRen.Evrotec.XMPP
{
    /// <summary>
    /// Custom event args that are used when a collection of VideoFiles are being deleted, 
    /// or when a collection of Video Files are being requested.
    /// </summary>
    public class VideoCollectionEventArgs : AsyncCompletedEventArgs
    {
        #region Member Variables
        private Collection<VideoFile> _files;

        #endregion  // Member Variables

        #region Constructors and Destructors
        /// <summary>
        /// Creates a new object to contain either a collection of videos being requested, or an error
        /// if the collection is not available.
        /// </summary>
        /// <param name="exception">If there is an error this parameter will contain an exception</param>
        public VideoCollectionEventArgs(Exception exception, bool canceled)
            : base(exception, canceled, null)
        {
        }
        /// <summary>
        /// Creates a new object to contain a collection of VideoFiles being requested.
        /// </summary>
        public VideoCollectionEventArgs(Collection<VideoFile> files)
            : base(null, false, null)
        {
            _files = files;
        }
        #endregion //COnstructors and Destructors

        #region Properties
        /// <summary>
        /// A collection of VideoFiles that are being requested.
        /// </summary>
        public Collection<VideoFile> Files
        {
            get { return _files; }
        }
        #endregion //Properties
    }
}

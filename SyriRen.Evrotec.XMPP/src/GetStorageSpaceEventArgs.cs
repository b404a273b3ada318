using System;
using System.ComponentModel;
using Syriren.Core.Types;

namespace SyriRen.Evrotec.XMPP
{
    public class GetStorageSpaceEventArgs : AsyncCompletedEventArgs
    {
        #region Member Variables
        private StorageSpace _storageSpace;
        private byte[] _authChallenge;

        #endregion  // Member Variables


        #region Constructors and Destructors
        /// <summary>
        /// Used to communicate errors that might occur while requesting available storage space.  
        /// If this is used, neither the available storage space or authChallenge values are available.
        /// </summary>
        /// <param name="exception">The exception that occurred while attempting to retrieve storage space.</param>
        /// <param name="canceled">Whether the operation was canceled or not.</param>
        public GetStorageSpaceEventArgs(Exception exception, bool canceled)
            : base(exception, canceled, null)
        {
        }
        /// <summary>
        /// Includes the difference between available space and used space (if technicallyCanDelete is false then some 
        /// protected space is used).  Also, provides the authChallenge, which is used by the system to authenticate and grant privileges.
        /// </summary>
        /// <param name="storageSpace">A storage space object that breakdown the storage space into its available components.</param> 
        /// <param name="authChallenge">A random byte array, if this is cached then the Delete Videos operation will fail</param>
        public GetStorageSpaceEventArgs(StorageSpace storageSpace, byte[] authChallenge)
            : base(null, false, null)
        {
            _storageSpace = storageSpace;
            _authChallenge = authChallenge;
        }

        /// <summary>
        /// Includes the difference between available space and used space (if technically CanDelete is false then some 
        /// protected space is used).  Also, provides the authChallenge, which is used by the system to authenticate and grant privileges.
        /// </summary>
        /// <param name="total">The total available space on the system</param>
        /// <param name="prot">The amount of protected space currently used on the system</param>
        /// <param name="unprotected">the quantity of unprotected space currently used by the system</param>
        /// <param name="authChallenge">A random byte array, if this is cached then the Delete Videos operation will fail</param>
        public GetStorageSpaceEventArgs(long total, long prot, long unprotected, byte[] authChallenge)
            : base(null, false, null)
        {
            _storageSpace = new StorageSpace(total, prot, unprotected);
            _authChallenge = authChallenge;
        }
        #endregion //Constructors and Destructors

        #region Properties
        /// <summary>
        /// Provides the information about the storage space to the caller.
        /// </summary>
        public StorageSpace AvailableStorageSpace
        {
            get { return _storageSpace; }
        }
        /// <summary>
        /// Retrieves a random selection of bytes, and then is used if the send authentication
        /// action is called.
        /// </summary>
        public byte[] AuthChallenge
        {
            get { return _authChallenge; }
        }
        #endregion //Properties

    }
}

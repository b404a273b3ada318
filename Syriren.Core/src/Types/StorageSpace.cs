/*
 * Byte counts for storage, with used and available totals derived from them. The + and - operators
 * combine two spaces field by field into a new object.
 */
using System;

namespace Syriren.Core.Types
{
    /// <summary>
    /// Storage quota or usage in bytes: the total, and the protected and unprotected bytes used.
    /// </summary>
    [Serializable]
    public class StorageSpace
    {
        public StorageSpace(long totalBytes, long protectedBytes, long unprotectedBytes)
        {
            TotalBytes = totalBytes;
            ProtectedBytes = protectedBytes;
            UnprotectedBytes = unprotectedBytes;
        }

        public long TotalBytes { get; set; }
        public long ProtectedBytes { get; set; }
        public long UnprotectedBytes { get; set; }

        /// <summary>
        /// Used is protected plus unprotected, e.g. 3 + 2 = 5 bytes.
        /// </summary>
        public long UsedBytes
        {
            get { return ProtectedBytes + UnprotectedBytes; }
        }

        /// <summary>
        /// Available goes negative when used exceeds total, e.g. total 4 and used 5 give -1.
        /// </summary>
        public long AvailableBytes
        {
            get { return TotalBytes - UsedBytes; }
        }

        /// <summary>
        /// Neither operand is changed, and a null operand throws on member access.
        /// </summary>
        public static StorageSpace operator +(StorageSpace a, StorageSpace b)
        {
            return new StorageSpace(a.TotalBytes + b.TotalBytes, a.ProtectedBytes + b.ProtectedBytes, a.UnprotectedBytes + b.UnprotectedBytes);
        }

        public static StorageSpace operator -(StorageSpace a, StorageSpace b)
        {
            return new StorageSpace(a.TotalBytes - b.TotalBytes, a.ProtectedBytes - b.ProtectedBytes, a.UnprotectedBytes - b.UnprotectedBytes);
        }
    }
}

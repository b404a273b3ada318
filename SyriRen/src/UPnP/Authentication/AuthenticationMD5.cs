/*
 * Computes 16-byte MD5 digests of UTF-8 strings or raw byte buffers using one shared hash
 * instance. Both overloads reject null or empty input with ArgumentException and hash under a
 * common lock.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;

namespace SyriRen.UPnP.Authentication
{
	public class AuthenticationMD5
	{
        /// <summary>
        /// A single hash instance is not safe for concurrent ComputeHash calls, so every use of it
        /// goes through s_md5Lock.
        /// </summary>
        private static MD5 s_md5 = new MD5CryptoServiceProvider();
        private static object s_md5Lock = new object ();

		/// <summary>
		/// The private constructor prevents instances; every member is static.
		/// </summary>
		private AuthenticationMD5()
		{
		}

        // Helper function that produces an MD5 hash of the given input string encoded in UTF-8.
        public static byte[] GenerateMD5Hash(string input)
        {
            if (input == null || input.Length < 1)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "GenerateMD5Hash requires a non-empty input string"),
                    "input");
            }

            // Encoding is done outside the lock, so only the hash step is serialized.
            byte[] inputBuffer = Encoding.UTF8.GetBytes(input);

            lock (s_md5Lock)
            {
                return s_md5.ComputeHash(inputBuffer);
            }
        }

        // Helper function that produces an MD5 hash of the given input buffer.
        public static byte[] GenerateMD5Hash(byte[] inputBuffer)
        {
            if (inputBuffer == null || inputBuffer.Length < 1)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "GenerateMD5Hash requires a non-empty input string"),
                    "inputBuffer");
            }

            lock (s_md5Lock)
            {
                return s_md5.ComputeHash(inputBuffer);
            }
        }
	}
}

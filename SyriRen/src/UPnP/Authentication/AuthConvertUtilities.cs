namespace SyriRen.UPnP.Authentication
{
    using System;
    using System.Globalization;
    using System.Text;


    /// <summary>
    /// This class implements various utility methods for converting to and from various
    /// encodings
    /// </summary>
    public class AuthConvertUtilities
    {

        private AuthConvertUtilities() { }
        /// <summary>
        /// Convert a byte buffer to a base64 encoded string.
        /// </summary>
        /// <param name="buffer">buffer containing the bytes to convert</param>
        /// <returns>base64 encoded string</returns>
        public static string Base64Encode(byte[] buffer)
        {
            if (buffer == null || buffer.Length < 1)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "ConvertToBase64 requires a non-empty buffer"), "buffer");
            }

            return Convert.ToBase64String(buffer);
        }

        /// <summary>
        /// Convert a base64 encoded string to a byte buffer
        /// </summary>
        /// <param name="input">string containing base64 encoded bytes</param>
        /// <returns>resulting byte array buffer</returns>
        public static byte[] Base64Decode(string input)
        {
            if (input == null || input.Length < 1)
            {
                throw new ArgumentException(string.Format(
                    CultureInfo.InvariantCulture,
                    "ConvertFromBase64 requires a non-empty input string"),
                    "input");
            }

            return Convert.FromBase64String(input);
        }

        /// <summary>
        /// Convert a byte buffer as an hexadecimal encoded string.
        /// </summary>
        /// <param name="buffer">buffer to convert</param>
        /// <returns>string containing the buffer represented in HEX characters (uppercase)</returns>
        public static string ConvertToBinHex(byte[] buffer)
        {
            if (buffer == null || buffer.Length < 1)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "ConvertToBinHex requires a non-empty buffer"), "buffer");
            }
            
            StringBuilder builder = new StringBuilder(buffer.Length * 2);
            foreach (byte currentByte in buffer)
            {
                builder.AppendFormat(CultureInfo.InvariantCulture, "{0:X2}", currentByte);
             }

            return builder.ToString();
        }

    }
}

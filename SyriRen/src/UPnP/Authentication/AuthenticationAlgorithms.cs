namespace SyriRen.UPnP.Authentication
{
    using System;
    using System.Security.Cryptography;
    using System.Globalization;
    
    
    /// <summary>
    /// Class that provides a de facto UPnP authentication library.  Supports the following actions:
    ///     * Sending new password over the wire
    ///     * Receiving new password over the wire and persisting it locally
    ///     * Authenticating an authorization code given a challenge, and a current password.
    /// </summary>
    public class AuthenticationAlgorithms
    {
        
        public const int PASSWORD_HASH_SIZE = 16;
        public const int AUTHENTICATION_CODE_SIZE_INT_CHALLENGE = 12;
        public const int BASE64_SIZE_OF_INT = 8;

        // A private constructor means this class cannot be instantiated.
        private AuthenticationAlgorithms() { }

        public static byte[] ConvertChallengeToBytes(string challenge)
        {
            if (challenge == null || challenge.Length < 1)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "ConvertChallengeToByteArray requires a non-empty challenge"), "challenge");
            }

            try
            {
                return AuthConvertUtilities.Base64Decode(challenge);
            }
            catch (Exception)
            {
                throw new UnauthorizedAccessException(string.Format(CultureInfo.InvariantCulture, "Invalid challenge string. Not properly base 64 encoded."));
            }
       }


        /// <summary>
        /// Convert an authentication code to a challenge byte array
        /// </summary>
        /// <param name="authenticationCode">the base 64 encoded authentication code</param>
        /// <returns>the resulting decrypted converted challenge buffer</returns>
        public static byte[] ExtractChallengeFromAuthenticationCodeString(string authenticationCode)
        {
            byte[] authenticationCodeBuffer = ParseAuthenticationCode(authenticationCode);
            return ExtractChallengeFromAuthenticationCode(authenticationCodeBuffer);
        }

        /// <summary>
        /// Check if the current password hash equals the hash of the specified password by
        /// the caller of the action.
        /// </summary>
        /// <param name="left">current password hash</param>
        /// <param name="right">the specified password to verify</param>
        /// <returns>boolean result</returns>
        public static bool CompareByteArrays(byte[] left, byte[] right)
        {
            if (left == null && right == null)
            {
                return true;
            }

            if (left == null || right == null || left.Length != right.Length)
            {
                return false;
            }
            
            int length = left.Length;
            bool result = true;
            for (int i = 0; result && i < length; ++i)
            {
                result = left[i] == right[i];
            }

            return result;
        }

        internal static byte[] GenerateAuthenticationCode(byte[] passwordHash, string challenge)
        {
	        if (passwordHash == null || passwordHash.Length < 1)
	        {
                    throw new ArgumentException(string.Format(
                            CultureInfo.InvariantCulture,
                            "GenerateAuthenticationCode requires a non-empty password"),
                            "password");
            }

            byte[] challengeAsByteArray = ConvertChallengeToBytes(challenge);

	        return GenerateAuthenticationCode(passwordHash, challengeAsByteArray);
        }

        /// <summary>
        /// encrypt a challenge with a given password hash.
        /// </summary>
        /// <param name="passwordHash">16 byte MD5 hash of password</param>
        /// <param name="challenge">the challenge buffer in byte form</param>
        /// <returns>an 'encrypted' authentication code in byte form</returns>
        internal static byte[] GenerateAuthenticationCode(byte[] passwordHash, byte[] challenge)
        {
            if (passwordHash == null || passwordHash.Length < 1)
            {
                throw new ArgumentException(string.Format(
                        CultureInfo.InvariantCulture,
                        "GenerateAuthenticationCode requires a non-empty password hash"),
                        "password");
            }

            if (challenge == null || challenge.Length < 1)
            {
                throw new ArgumentException(string.Format(
                        CultureInfo.InvariantCulture,
                        "GenerateAuthenticationCode requires a non-empty challenge"),
                        "challenge");
            }
        
            byte[] step1Buffer = new byte[passwordHash.Length];
            int passwordBufferLength = passwordHash.Length;
            int challengeBufferLength = challenge.Length;
            
            //--- Step1: XOR the 'digested' user password with the challenge string ---
            for (int i = 0; i < passwordBufferLength; ++i)
            {
                step1Buffer[i] = (byte)(passwordHash[i] ^ challenge[i % challengeBufferLength]);
            }

            //--- Step2: MD5 the result of step1
            byte[] step2Buffer = AuthenticationMD5.GenerateMD5Hash(step1Buffer);
            int step2BufferLength = step2Buffer.Length;

            //--- Step3: XOR the result of step2 in 1st, 3rd ... positions
            //           with the text in 2nd, 4th ...
            int step3BufferLength = challengeBufferLength * 3;
            byte[] step3Buffer = new byte[step3BufferLength];
            int challengeBufferIndex = 0; // challenge buffer index
            int step2BufferIndex = 0; // step2 index (+=2 because XORing with 2nd position
            int step2BufferIndex2 = 1;// step2 index2 (+=2 because XORing with 2nd position
                                      // uses the same index as 1st position's index)
            
            for (int i = 0; i < step3BufferLength; ++i)
            {
                if ((i % 3) == 1)
                {
                    //A. XOR the challenge with the resulting buffer
                    step3Buffer[i] = (byte)(challenge[challengeBufferIndex] ^ step3Buffer[i-1]);
                    challengeBufferIndex++;
                }
                else
                {
                    //B. XOR the resulting md5 buffer with itself
                    step3Buffer[i] = (byte)(step2Buffer[step2BufferIndex] ^ step2Buffer[(step2BufferIndex + step2BufferIndex2) % step2BufferLength]);
                    //B. Each time jump 2 indexes in the resulting md5 buffer
                    step2BufferIndex += 2;
                }

                //C. If there are no more indexes left in the resulting md5 buffer
                // jump back to the beginning
                if (step2BufferIndex >= step2BufferLength)
                {
                    step2BufferIndex = 0;

                    //D. The 2nd index should go up by one each time 1. B,C has happened
                    //   The 2nd index should go up by one.
                    step2BufferIndex2++;
                }
            }

            return step3Buffer;
        }

        internal static byte[] ParseAuthenticationCode(string authenticationCode)
        {
            if (authenticationCode == null || authenticationCode.Length < 1)
            {
                throw new ArgumentException(string.Format(
                        CultureInfo.InvariantCulture,
                        "ValidateAuthenticationCode requires a non-empty input string"),
                        "authenticationCode");
            }

            byte[] authenticationCodeBuffer = null;
            try
            {
                authenticationCodeBuffer = AuthConvertUtilities.Base64Decode(authenticationCode);
            }
            catch (Exception)
            {
                throw new UnauthorizedAccessException(string.Format(CultureInfo.InvariantCulture, "Invalid authentication code. Not properly base 64 encoded."));
            }
            
            if (((authenticationCodeBuffer.Length)%3) != 0)
            {
                throw new UnauthorizedAccessException(string.Format(CultureInfo.InvariantCulture, "Invalid authentication code. Expected a length divisible by 3, got a length of {0}.", authenticationCodeBuffer.Length));
            }

            return authenticationCodeBuffer;
        }

        internal static byte[] ExtractChallengeFromAuthenticationCode(byte[] authenticationCodeBuffer)
        {
           
            // if the encrypted buffer length is 0 OR the encrypted buffer length can not be evenly divided by 3, immediately return null
	        if (authenticationCodeBuffer.Length == 0 || ((authenticationCodeBuffer.Length)%3) != 0)
	        {
		        return null;
	        }

            // Allocate a buffer to hold the byte-wise decrypted challenge
	        int challengeBufferLength = authenticationCodeBuffer.Length/3;
	        byte[] challengeBuffer = new byte[challengeBufferLength];

	        // Iterate through the challenge, constructing the byte array
            int authenticationCodeIndex = 0;
	        for (int i = 0; i < challengeBufferLength; ++i)
	        {
		        // Copy the nth byte, which becomes the string[n].  Made it so that the
                // base64 decode is in between the calling function, and this function
		        challengeBuffer[i] = (byte)(authenticationCodeBuffer[authenticationCodeIndex + 1] ^ authenticationCodeBuffer[authenticationCodeIndex]);
		        authenticationCodeIndex += 3;
	        }

            return challengeBuffer;
        }

	    internal static byte[] EncryptNewPasswordHashForTransit(byte[] newPasswordHash, byte[] currentPasswordHash)
	    {
            if (newPasswordHash == null || newPasswordHash.Length < 1)
            {
                throw new ArgumentException(string.Format(
                        CultureInfo.InvariantCulture,
                        "EncryptNewPasswordHashForTransit requires a non-empty new password hash"),
                        "newPasswordHash");
            }

            if (currentPasswordHash == null || currentPasswordHash.Length < 1)
            {
                throw new ArgumentException(string.Format(
                        CultureInfo.InvariantCulture,
                        "EncryptNewPasswordHashForTransit requires a non-empty current password hash"),
                        "currentPasswordHash");
            }


		    if (newPasswordHash.Length != AuthenticationAlgorithms.PASSWORD_HASH_SIZE ||
			    currentPasswordHash.Length != AuthenticationAlgorithms.PASSWORD_HASH_SIZE)
		    {
                throw new ArgumentException(string.Format(
                    CultureInfo.InvariantCulture,
                    "EncryptNewPasswordHashForTransit requires the password hashes to be {0} bytes in length",
                    AuthenticationAlgorithms.PASSWORD_HASH_SIZE),
                    "currentPasswordHash,newPasswordHash");
		    }

		    // Iterate through the newPasswordHash, encrypting each byte by the current password hash
            int bufferLength = newPasswordHash.Length;
            byte[] encryptedNewPasswordHash = new byte[bufferLength];

            for (int i = 0; i < bufferLength; i++)
            {
                encryptedNewPasswordHash[i] = (byte)(currentPasswordHash[i] ^ newPasswordHash[bufferLength - 1 - i]);
            }

		    // Return the outgoing newPasswordHashTransfer
            return encryptedNewPasswordHash;
	    }

	    internal static byte[] DecryptTransitPasswordHash(byte[] transitPasswordHash, byte[] currentPasswordHash)
	    {
            if (transitPasswordHash == null || transitPasswordHash.Length < 1)
            {
                throw new ArgumentException(string.Format(
                        CultureInfo.InvariantCulture,
                        "DecryptTransitPasswordHash requires a non-empty transit password hash"),
                        "transitPasswordHash");
            }

            if (currentPasswordHash == null || currentPasswordHash.Length < 1)
            {
                throw new ArgumentException(string.Format(
                        CultureInfo.InvariantCulture,
                        "DecryptTransitPasswordHash requires a non-empty current password hash"),
                        "currentPasswordHash");
            }

		    if (transitPasswordHash.Length != AuthenticationAlgorithms.PASSWORD_HASH_SIZE ||
			    currentPasswordHash.Length != AuthenticationAlgorithms.PASSWORD_HASH_SIZE)
		    {
                throw new ArgumentException(string.Format(
                    CultureInfo.InvariantCulture,
                    "DecryptTransitPasswordHash requires the password hashes to be {0} bytes in length",
                    AuthenticationAlgorithms.PASSWORD_HASH_SIZE),
                    "currentPasswordHash,transitPasswordHash");
		    }

		    // Iterate through the transit password hash, decrypting each byte by the current password hash
            int bufferLength = transitPasswordHash.Length;
            byte[] decryptedNewPasswordHash = new byte[bufferLength];
            for (int i = 0; i < bufferLength; i++)
            {
                decryptedNewPasswordHash[bufferLength - 1 - i] = (byte)(currentPasswordHash[i] ^ transitPasswordHash[i]);
            }

		    // Return the outgoing newPasswordHash
		    return decryptedNewPasswordHash;
	    }

    }
}

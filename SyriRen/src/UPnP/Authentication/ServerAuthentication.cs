using System;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;

namespace SyriRen.UPnP.Authentication
{
	public class ServerAuthentication
	{
        private byte[] m_passwordHash;
        private OutstandingChallenges m_outstandingChallenges = new OutstandingChallenges();
        private RandomNumberGenerator m_random = RandomNumberGenerator.Create();
        private readonly object m_challengeLock = new object();

        public ServerAuthentication()
		{
		}

        // Method that stores the password given to it in its internal password hash. This internal
        // password hash is used to handle the authentication and password change requests.
        // Note that typically, StorePassword should be done just once for a set of interactions with
        // the 'other' party.
        public byte[] StorePassword(string password)
        {
            if (password == null || password.Length < 1)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "StorePassword requires a non-empty password"),
                    "password");
            }

            m_passwordHash = AuthenticationMD5.GenerateMD5Hash(Encoding.UTF8.GetBytes(password));
            return m_passwordHash;
        }

        // Method that stores the password given to it in its internal password hash. This internal
        // password hash is used to handle the authentication and password change requests.
        // Note that typically, StorePassword should be done just once for a set of interactions with
        // the 'other' party.
        public byte[] StorePassword(byte[] passwordUtf8Buffer)
        {
            if (passwordUtf8Buffer == null || passwordUtf8Buffer.Length < 1)
            {
                throw new ArgumentException(
                    string.Format(CultureInfo.InvariantCulture,
                        "StorePassword requires a non-empty password"),
                    "passwordBuffer");
            }

            m_passwordHash = AuthenticationMD5.GenerateMD5Hash(passwordUtf8Buffer);
            return m_passwordHash;
        }

        // Method that compares a password given to it with the stored password hash. This is 
        // primarily used to verify if a user input is the same as a request for correctness.
        public bool ComparePasswordToStoredPassword(string password)
        {
            byte[] calculatedPasswordHash = null;

            if (password != null && password.Length > 0)
            {
                calculatedPasswordHash = AuthenticationMD5.GenerateMD5Hash(Encoding.UTF8.GetBytes(password));
            }

            return AuthenticationAlgorithms.CompareByteArrays(calculatedPasswordHash, m_passwordHash);
        }

        // Method that compares a password given to it with the stored password hash. This is 
        // primarily used to verify if a user input is the same as a request for correctness.
        public bool ComparePasswordToStoredPassword(byte[] passwordUtf8Buffer)
        {
            byte[] calculatedPasswordHash = null;

            if (passwordUtf8Buffer != null)
            {
                calculatedPasswordHash = AuthenticationMD5.GenerateMD5Hash(passwordUtf8Buffer);
            }

            return AuthenticationAlgorithms.CompareByteArrays(calculatedPasswordHash, m_passwordHash);
        }

        // Generates a random challenge.
        public string GenerateChallenge()
        {
            byte[] randomBytes = new byte[4];
            m_random.GetBytes(randomBytes);
            uint nextInt = BitConverter.ToUInt32(randomBytes, 0);
            if (nextInt == 0)
            {
                nextInt = 1;
            }
            else if (nextInt == uint.MaxValue)
            {
                nextInt = uint.MaxValue - 1;
            }

            byte[] challenge = BitConverter.GetBytes(nextInt);
            m_outstandingChallenges.RegisterChallenge(challenge);

            return AuthConvertUtilities.Base64Encode(challenge);
        }

        // Validates an authentication code.
        public void ValidateAuthenticationCode(string authenticationCode)
        {
            byte[] incomingAuthCode = AuthenticationAlgorithms.ParseAuthenticationCode(authenticationCode);
            byte[] challenge = AuthenticationAlgorithms.ExtractChallengeFromAuthenticationCode(incomingAuthCode);

            lock (m_challengeLock)
            {
            m_outstandingChallenges.ValidateChallenge(challenge);

            byte[] calculatedAuthenticationCode =
                AuthenticationAlgorithms.GenerateAuthenticationCode(m_passwordHash, challenge);

            bool result = AuthenticationAlgorithms.CompareByteArrays(incomingAuthCode, calculatedAuthenticationCode);

            if (!result)
            {
                throw new System.UnauthorizedAccessException(
                    string.Format(CultureInfo.InvariantCulture,
                        @"Invalid authentication code. Authentication code generated using stored password with incoming challenge doesn't match incoming authentication code."));
            }

            m_outstandingChallenges.RevokeChallenge(challenge);
            }
        }

        // Method to set an already encrypted new password. authenticationCode must be valid.
        public byte[] SetPassword(string authenticationCode, string transitPasswordHash)
        {
            ValidateAuthenticationCode(authenticationCode);

            byte[] transitPasswordHashBuffer = AuthConvertUtilities.Base64Decode(transitPasswordHash);
            m_passwordHash =
                AuthenticationAlgorithms.DecryptTransitPasswordHash(
                transitPasswordHashBuffer,
                m_passwordHash);
            return m_passwordHash;
        }
	}
}

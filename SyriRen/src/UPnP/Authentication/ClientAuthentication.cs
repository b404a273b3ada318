using System;
using System.Text;
using System.Security.Cryptography;
using System.Globalization;

namespace SyriRen.UPnP.Authentication
{
	public class ClientAuthentication
	{
        private byte[] m_passwordHash;

        public ClientAuthentication()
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

        // Method that generates authentication code from a passed in challenge using internal 
        // password hash.
        public byte[] GenerateAuthenticationCode(string challenge)
        {
            return AuthenticationAlgorithms.GenerateAuthenticationCode(m_passwordHash, challenge);
        }

        // Method that generates authentication code from a passed in challenge using internal 
        // password hash in Base64Encoding
        public string GenerateAuthenticationCodeString(string challenge)
        {
            byte[] authCode = GenerateAuthenticationCode(challenge);
            return AuthConvertUtilities.Base64Encode(authCode);
        }

        // Encrypts new password hash using current password hash.
        public byte[] EncryptNewPasswordHashForTransit(byte[] newPasswordHash)
        {
            return AuthenticationAlgorithms.EncryptNewPasswordHashForTransit(newPasswordHash, m_passwordHash);
        }

        // Encrypts new password hash using current password hash.
        public string EncryptNewPasswordForTransit(string newPassword)
        {
            byte[] newPasswordHash = AuthenticationMD5.GenerateMD5Hash(Encoding.UTF8.GetBytes(newPassword));
            byte[] encryptedPassword = EncryptNewPasswordHashForTransit(newPasswordHash);

            return AuthConvertUtilities.Base64Encode(encryptedPassword);
        }
    }
}

using System;
using System.Security.Cryptography;
using System.Text;

namespace SyriRen.Interop
{
	/// <summary>
	/// Encrypts and decrypts text with the Data Protection API (System.Security.Cryptography.ProtectedData).
	/// The cipher text is Base64; the description travels inside the protected data, as with CryptProtectData.
	/// </summary>
	public static class DPAPI
	{
		public enum KeyType
		{
			UserKey = 1,
			MachineKey
		}

		public static string Encrypt(KeyType keyType, string plainText, string entropy, string description)
		{
			byte[] data = Encoding.UTF8.GetBytes((description ?? String.Empty) + "\0" + (plainText ?? String.Empty));
			DataProtectionScope scope = keyType == KeyType.MachineKey ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser;
			return Convert.ToBase64String(ProtectedData.Protect(data, EntropyBytes(entropy), scope));
		}

		public static string Decrypt(string cipherText, string entropy, out string description)
		{
			byte[] data = Convert.FromBase64String(cipherText);
			byte[] plain;
			try
			{
				plain = ProtectedData.Unprotect(data, EntropyBytes(entropy), DataProtectionScope.LocalMachine);
			}
			catch (CryptographicException)
			{
				plain = ProtectedData.Unprotect(data, EntropyBytes(entropy), DataProtectionScope.CurrentUser);
			}
			string text = Encoding.UTF8.GetString(plain);
			int separator = text.IndexOf('\0');
			description = text.Substring(0, separator);
			return text.Substring(separator + 1);
		}

		private static byte[] EntropyBytes(string entropy)
		{
			return String.IsNullOrEmpty(entropy) ? null : Encoding.UTF8.GetBytes(entropy);
		}
	}
}

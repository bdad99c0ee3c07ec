/*
 * Turns text into Base64 AES ciphertext and back, using one key and one IV derived per process by
 * hashing fixed strings. Every caller therefore shares the same pair. Encrypt goes UTF-8 to
 * Transform to Base64, and Decrypt runs the same path in reverse.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Cydarel.Core.Crypto
{
	/// <summary>
	/// Encrypts and decrypts the licence, machine and client records (AES, text out as Base64).
	/// Bad input throws; the callers catch.
	/// </summary>
	public sealed class CryptoManager
	{
		/// <summary>
		/// SHA-256 gives 32 bytes, an AES-256 key, and MD5 gives 16 bytes, the AES block size that
		/// an IV must have.
		/// </summary>
		private static readonly byte[] _key = new SHA256Managed().ComputeHash(Encoding.UTF8.GetBytes("Cydarel.Core.Crypto.Key"));
		private static readonly byte[] _iv = new MD5CryptoServiceProvider().ComputeHash(Encoding.UTF8.GetBytes("Cydarel.Core.Crypto.IV"));

		private CryptoManager()
		{
		}

		public static string Encrypt(string text)
		{
			byte[] data = Encoding.UTF8.GetBytes(text);

			return Convert.ToBase64String(Transform(data, true));
		}

		public static string Decrypt(string encryptedText)
		{
			byte[] data = Convert.FromBase64String(encryptedText);

			return Encoding.UTF8.GetString(Transform(data, false));
		}

		private static byte[] Transform(byte[] data, bool encrypt)
		{
			using (Aes aes = Aes.Create())
			using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor(_key, _iv) : aes.CreateDecryptor(_key, _iv))
			{
				// Handles the whole input in one call. The Aes default of PKCS7 padding is added
				// on encrypt and checked on decrypt, where wrong data throws
				// CryptographicException.
				return transform.TransformFinalBlock(data, 0, data.Length);
			}
		}
	}
}

/*
 * Encrypts and decrypts strings with AES and returns the ciphertext as Base64 text. Create turns
 * arbitrary key and IV strings into fixed-length byte arrays, while the Base64 constructor decodes
 * raw bytes directly. Both paths end in one AesCryptoServiceProvider, from which each Encrypt and
 * Decrypt call creates a fresh transform. Null and empty inputs pass through unchanged in both
 * directions. Dispose releases the provider, after which neither method can be used.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.DAL
{
	public sealed class AESEncryptor : IEncryptor
	{
		public const string PublicKey = "<AES_KEY_PLACEHOLDER>";
		public const string PublicIv = "<AES_IV_PLACEHOLDER>";

		private readonly ILog log = DaldeZaLogManager.GetLogger(typeof (AESEncryptor));
		private readonly AesCryptoServiceProvider aesCryptoServiceProvider;

		public static AESEncryptor Create(string key, string iv)
		{
			if (key == null)
			{
				throw new ArgumentNullException("key");
			}

			if (iv == null)
			{
				throw new ArgumentNullException("iv");
			}

			// UTF-32 gives 4 bytes per code point, so the key uses at most the first 8 characters
			// (32 bytes, AES-256) and the IV the first 4 (16 bytes).
			var keyByteView = ConvertToByteArrayView(key, 32);
			var ivByteView = ConvertToByteArrayView(iv, 16);

			return new AESEncryptor(keyByteView, ivByteView);
		}

		protected internal AESEncryptor(string base64Key, string base64Iv) : this(Convert.FromBase64String(base64Key), Convert.FromBase64String(base64Iv))
		{
		}

		private AESEncryptor(byte[] key, byte[] iv)
		{
			aesCryptoServiceProvider = new AesCryptoServiceProvider
			{
				Key = key,
				IV = iv,
				Padding = PaddingMode.PKCS7
			};
		}

		public string Encrypt(string plainText)
		{
			if (plainText == null)
			{
				return null;
			}

			if (plainText == string.Empty)
			{
				return string.Empty;
			}

			using (var encryptor = aesCryptoServiceProvider.CreateEncryptor())
			{
				using (var msEncrypt = new MemoryStream())
				{
					using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
					using (var swEncrypt = new StreamWriter(csEncrypt))
					{
						try
						{
							swEncrypt.Write(plainText);
						}
						catch (Exception ex)
						{
							throw new InvalidOperationException(string.Format("Can't encrypt text {0}", plainText), ex);
						}
					}

					// Disposing the CryptoStream at the end of the inner using writes the final
					// PKCS7-padded block, so the bytes are read only after that. ToArray still
					// works on the closed MemoryStream.
					return Convert.ToBase64String(msEncrypt.ToArray());
				}
			}
		}

		public string Decrypt(string encryptedText)
		{
			// Any failure is logged as a warning and rethrown unchanged. This includes a
			// FormatException from invalid Base64 and the wrapped read error.
			try
			{
				if (encryptedText == null)
				{
					return null;
				}

				if (encryptedText == string.Empty)
				{
					return string.Empty;
				}

				using (var decryptor = aesCryptoServiceProvider.CreateDecryptor())
				{
					using (var msDecrypt = new MemoryStream(Convert.FromBase64String(encryptedText)))
					using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
					using (var srDecrypt = new StreamReader(csDecrypt))
					{
						try
						{
							return srDecrypt.ReadToEnd();
						}
						catch (Exception ex)
						{
							throw new InvalidOperationException(string.Format("Cannot decrypt text {0}", encryptedText), ex);
						}
					}
				}
			}
			catch (Exception)
			{
				log.Warn("Cannot decrypt:" + encryptedText);
				throw;
			}
		}

		private static byte[] ConvertToByteArrayView(string keyInStringView, int length)
		{
			// For length 32, a 5-character string gives 20 bytes and bytes 20 to 31 stay zero. A
			// 10-character string gives 40 bytes and is cut to 32.
			var cleanKey = Encoding.UTF32.GetBytes(keyInStringView);
			if (cleanKey.Length >= length)
			{
				return cleanKey.Take(length).ToArray();
			}

			var result = new byte[length];
			Array.Copy(cleanKey, result, cleanKey.Length);
			return result;
		}

		public void Dispose()
		{
			aesCryptoServiceProvider.Dispose();
		}
	}
}

/*
 * Encrypts strings with AES into Base64 text and decrypts them back, using one provider built from
 * a key and IV. Create turns any strings into fixed-size key and IV bytes, the Base64 constructor
 * takes ready-made bytes, and both end in the private constructor. Encrypt and Decrypt each make
 * their own transform from the shared provider, return null and empty input unchanged, and wrap
 * stream failures in InvalidOperationException. Dispose releases the provider.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Hibernate.DAL
{
	public sealed class AESEncryptor : IEncryptor, IDisposable
	{
		public const string PublicKey = "<AES_PUBLIC_KEY_PLACEHOLDER>";
		public const string PublicIv = "<AES_PUBLIC_IV_PLACEHOLDER>";

		private readonly AesCryptoServiceProvider aesCryptoServiceProvider;
		private readonly string generatedKey;
		private readonly string generatedIv;

		public static AESEncryptor Create(string key, string iv)
		{
			if (key == null)
				throw new ArgumentNullException("key");
			if (iv == null)
				throw new ArgumentNullException("iv");
			// UTF-32 gives four bytes per character, so the 32-byte key uses the first eight
			// characters and the 16-byte IV the first four.
			var keyBytes = ConvertToByteArrayView(key, 32);
			var ivBytes = ConvertToByteArrayView(iv, 16);
			return new AESEncryptor(keyBytes, ivBytes);
		}

		protected internal AESEncryptor(string base64Key, string base64Iv)
			: this(Convert.FromBase64String(base64Key), Convert.FromBase64String(base64Iv))
		{
		}

		private readonly ILog log = DaldeZaLogManager.GetLogger(typeof(AESEncryptor));
		private AESEncryptor(byte[] key, byte[] iv)
		{
			generatedKey = Convert.ToBase64String(key);
			generatedIv = Convert.ToBase64String(iv);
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
				return null;
			if (plainText == String.Empty)
				return String.Empty;
			using (var encryptor = aesCryptoServiceProvider.CreateEncryptor())
			using (var msEncrypt = new MemoryStream())
			using (var csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
			{
				// The writer is disposed before ToArray is called; that closes the CryptoStream,
				// which writes the final padded block, so reading the bytes any earlier would miss
				// it.
				using (var swEncrypt = new StreamWriter(csEncrypt))
				{
					try
					{
						swEncrypt.Write(plainText);
					}
					catch (Exception exc)
					{
						throw new InvalidOperationException(String.Format("Can't encrypt text {0}", plainText), exc);
					}
				}

				var bytes = msEncrypt.ToArray();
				return Convert.ToBase64String(bytes);
			}
		}

		public string Decrypt(string encryptedText)
		{
			try
			{
				if (encryptedText == null)
					return null;
				if (encryptedText == String.Empty)
					return String.Empty;
				using (var decryptor = aesCryptoServiceProvider.CreateDecryptor())
				using (var msDecrypt = new MemoryStream(Convert.FromBase64String(encryptedText)))
				using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
				using (var srDecrypt = new StreamReader(csDecrypt))
				{
					try
					{
						return srDecrypt.ReadToEnd();
					}
					catch (Exception exc)
					{
						throw new InvalidOperationException(String.Format("Cannot decrypt text {0}", encryptedText), exc);
					}
				}
			}
			catch (Exception)
			{
				// Logs and rethrows any failure, including Base64 format errors that are raised
				// before the inner try.
				log.Warn("Cannot decrypt:" + encryptedText);
				throw;
			}
		}

		private static byte[] ConvertToByteArrayView(string keyInStringView, int length)
		{
			var keyInByteView = System.Text.Encoding.UTF32.GetBytes(keyInStringView);
			// Longer input is cut to the given length, and shorter input is padded with zeros:
			// "abc" gives 12 bytes followed by 20 zeros for a key.
			if (keyInByteView.Length >= length)
				return keyInByteView.Take(length).ToArray();
			var result = new byte[length];
			Array.Copy(keyInByteView, result, keyInByteView.Length);
			return result;
		}

		public void Dispose()
		{
			aesCryptoServiceProvider.Dispose();
		}
	}
}

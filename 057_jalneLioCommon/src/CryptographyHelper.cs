using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace jalneLio.Common
{
    /// <summary>
    /// Symmetric (AES) encryption of strings with a key derived from a password and a salt. The
    /// cipher text is Base64.
    /// </summary>
    public static class CryptographyHelper
    {
        private const int KeyDerivationIterations = 1000;

        /// <summary>
        /// AES whose key and IV are derived from the password and salt (PBKDF2). A null or short
        /// salt is stretched with SHA-256, since PBKDF2 needs at least 8 bytes.
        /// </summary>
        public static SymmetricAlgorithm InitializeAlgorithm(string password, string salt)
        {
            var saltBytes = Encoding.UTF8.GetBytes(salt ?? string.Empty);
            if (saltBytes.Length < 8)
            {
                using (var sha = SHA256.Create())
                {
                    saltBytes = sha.ComputeHash(saltBytes);
                }
            }

            using (var derive = new Rfc2898DeriveBytes(password ?? string.Empty, saltBytes, KeyDerivationIterations))
            {
                var algorithm = Aes.Create();
                algorithm.Key = derive.GetBytes(algorithm.KeySize / 8);
                algorithm.IV = derive.GetBytes(algorithm.BlockSize / 8);
                return algorithm;
            }
        }

        public static string Encrypt(SymmetricAlgorithm algorithm, string text)
        {
            using (var encryptor = algorithm.CreateEncryptor())
            using (var buffer = new MemoryStream())
            {
                using (var crypto = new CryptoStream(buffer, encryptor, CryptoStreamMode.Write))
                {
                    var bytes = Encoding.UTF8.GetBytes(text);
                    crypto.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(buffer.ToArray());
            }
        }

        public static string Decrypt(SymmetricAlgorithm algorithm, string cipherText)
        {
            using (var decryptor = algorithm.CreateDecryptor())
            using (var buffer = new MemoryStream(Convert.FromBase64String(cipherText)))
            using (var crypto = new CryptoStream(buffer, decryptor, CryptoStreamMode.Read))
            using (var reader = new StreamReader(crypto, Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}

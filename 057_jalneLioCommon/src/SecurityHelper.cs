/*
 * Signs and verifies data with RSA using SHA-512 and PKCS#1 v1.5 padding, and generates key pairs.
 * Keys travel as base64 text that wraps the ASCII bytes of the key's XML form. GenerateRsaKeyPair
 * produces that form, TryConvertToRsaKeyXml unwraps it, and RsaSigner and RsaVerifier keep only
 * the unwrapped XML string. Each sign or verify call builds a fresh RSACryptoServiceProvider from
 * that XML, so no provider is shared between calls. CalculateRsaSignatureFromFile takes the XML
 * key directly rather than base64.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace jalneLio.Common {
    public static class SecurityHelper {
        // Хэшируемое сообщение равно 64 байтам, но т.к. кормить нам приходится файлом, то выбираем 512 бит, т.е. 512/8 = 64 байта.
		static readonly HashAlgorithmName Algorithm = HashAlgorithmName.SHA512;

        /// <summary>
        /// The signer, verifier and file signer all read these two fields, so a signature verifies
        /// only when both sides use the same hash and padding; changing either makes signatures
        /// already stored fail to verify.
        /// </summary>
        static readonly RSASignaturePadding Padding = RSASignaturePadding.Pkcs1;

        /// <summary>
        /// Holds a private key decoded once in the constructor; a blank key gives an instance with
        /// CanSign false whose Sign calls throw InvalidOperationException.
        /// </summary>
        public class RsaSigner {
            private readonly string privateRsaKeyXml;

            public RsaSigner(string privateKeyBase64) {
                CanSign = !string.IsNullOrWhiteSpace(privateKeyBase64);

                if (CanSign) {
                    // Malformed base64 makes Convert.FromBase64String throw FormatException here,
                    // so construction fails instead of yielding a signer with CanSign true.
                    privateRsaKeyXml = TryConvertToRsaKeyXml(privateKeyBase64);
                }
            }

            public bool CanSign { get; }

            public byte[] Sign(byte[] data) {
                if (privateRsaKeyXml == null) {
                    throw new InvalidOperationException("Private key is not defined.");
                }

                using (var cryptoServiceProvider = new RSACryptoServiceProvider()) {
                    cryptoServiceProvider.FromXmlString(privateRsaKeyXml);
                    return cryptoServiceProvider.SignData(data, Algorithm, Padding);
                }
            }

            public byte[] Sign(string data) {
                // Strings are signed as their UTF-8 bytes, so a verifier must encode the same text
                // as UTF-8 for the signature to match.
                return Sign(Encoding.UTF8.GetBytes(data));
            }

            public string SignBase64(string data) {
                return Convert.ToBase64String(Sign(data));
            }

            public string SignBase64(byte[] data) {
                return Convert.ToBase64String(Sign(data));
            }
        }

        public class RsaVerifier {
            private readonly string publicRsaKeyXml;

            public RsaVerifier(string publicKeyBase64) {
                // A blank key leaves the XML null, which makes CanVerify false, and ComputeKeyHash
                // then gives 0.
                publicRsaKeyXml = TryConvertToRsaKeyXml(publicKeyBase64);
                // The hash is taken over the base64 text as passed in, not over the decoded XML.
                KeyHash = ComputeKeyHash(publicKeyBase64);
            }

            public int KeyHash { get; }

            public bool CanVerify => publicRsaKeyXml != null;

            public bool VerifyKeyHash(int hash) {
                // A KeyHash of 0, which ComputeKeyHash returns for a blank key, never matches,
                // even when the caller passes 0.
                return KeyHash != 0 && hash.Equals(KeyHash);
            }

            public bool Verify(byte[] data, string signatureBase64) {
                byte[] signature = Convert.FromBase64String(signatureBase64);

                return Verify(data, signature);
            }

            public bool Verify(byte[] data, byte[] signature) {
                if (publicRsaKeyXml == null) {
                    throw new InvalidOperationException("Public key is not defined.");
                }

                using (var cryptoServiceProvider = new RSACryptoServiceProvider()) {
                    cryptoServiceProvider.FromXmlString(publicRsaKeyXml);

                    return cryptoServiceProvider.VerifyData(data, signature, Algorithm, Padding);
                }
            }
        }

        public static string CalculateRsaSignatureFromFile(string privateRsaKey, string fileName) {
            if (privateRsaKey.IsNullOrWhiteSpace()) {
                return null;
            }
            using (var cryptoServiceProvider = new RSACryptoServiceProvider()) {
                cryptoServiceProvider.FromXmlString(privateRsaKey);
                byte[] signatureBytes = cryptoServiceProvider.SignData(System.IO.File.ReadAllBytes(fileName), Algorithm, Padding);
                var signature = Convert.ToBase64String(signatureBytes);
                return signature;
            }
        }

        /// <summary>
        /// Blank input returns null, while non-blank malformed base64 throws FormatException from
        /// Convert.FromBase64String.
        /// </summary>
        public static string TryConvertToRsaKeyXml(string rsaKeyBase64) {
            if (!string.IsNullOrWhiteSpace(rsaKeyBase64)) {
                return Encoding.ASCII.GetString(Convert.FromBase64String(rsaKeyBase64));
            }

            return null;
        }

        public static int ComputeKeyHash(string key) {
            if (String.IsNullOrWhiteSpace(key)) {
                return 0;
            }
            using (var sha = SHA256.Create()) {
                // Reduces the 32-byte SHA-256 digest to an int by reading only its first four
                // bytes, in the machine's byte order.
                return BitConverter.ToInt32(sha.ComputeHash(Encoding.UTF8.GetBytes(key)), 0);
            }
        }

        /// <returns> Приватный и публичный ключи в формате base64 </returns>
        public static (string privateKeyEncodedBase64, string publicKeyEncodedBase64) GenerateRsaKeyPair(int keyLengthInBits = 2048) {
            // Setting KeySize on the fresh instance makes it produce a key of that size, 2048 bits
            // by default, when first exported. Both exports describe the same key, and the private
            // XML also carries the public parameters. The returned strings are in the base64 form
            // that RsaSigner and RsaVerifier accept.
            using (var rsa = RSA.Create()) {
                rsa.KeySize = keyLengthInBits;
                var privateKeyXml = rsa.ToXmlString(includePrivateParameters: true);
                var privateRsaKeyEncodedBase64 = Convert.ToBase64String(Encoding.ASCII.GetBytes(privateKeyXml));
                var publicKeyXml = rsa.ToXmlString(includePrivateParameters: false);
                var publicRsaKeyEncodedBase64 = Convert.ToBase64String(Encoding.ASCII.GetBytes(publicKeyXml));
                return (privateRsaKeyEncodedBase64, publicRsaKeyEncodedBase64);
            }
        }
    }
}

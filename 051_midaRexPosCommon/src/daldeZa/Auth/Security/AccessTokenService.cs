using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using jalneLio.Common;
using Loyalty.Common.Limits;
using Newtonsoft.Json;

namespace daldeZa.Auth.Security
{
    /// <summary>
    /// Tokens are the token data as JSON, encrypted with AES and signed with HMAC-SHA256, both keys
    /// derived from the credentials' password and salt; the credentials' marker is written in and
    /// must match on the way back.
    /// </summary>
    public class AccessTokenService : BaseAccessTokenService, IAccessTokenService<IAccessTokenData, IAccessToken>
    {
        /// <summary>
        /// The key is 32 bytes for AES-256, and the HMAC-SHA256 key is another 32. Both come from
        /// one 64-byte derivation.
        /// </summary>
        private const int KeySize = 32;
        /// <summary>
        /// The AES block size. The IV makes up the first 16 bytes of the token.
        /// </summary>
        private const int IvSize = 16;
        /// <summary>
        /// The HMAC-SHA256 output size. The MAC makes up the last 32 bytes of the token.
        /// </summary>
        private const int MacSize = 32;

        private readonly IAccessTokenCredentialsProvider credentialsProvider;
        /// <summary>
        /// Derived once per instance. Changed credentials take effect only in a new instance.
        /// </summary>
        private readonly Lazy<byte[]> keys;

        /// <param name="rateLimits">Limits of the token calls by name, for hosts that limit them; the POS
        /// passes none.</param>
        /// <param name="rateLimitsPrefix">Prefix of the limit names.</param>
        public AccessTokenService(IAccessTokenCredentialsProvider credentialsProvider,
            Dictionary<string, RateLimitSettings> rateLimits, string rateLimitsPrefix)
        {
            this.credentialsProvider = credentialsProvider;
            // The credentials may come from the database, so they are read on first use.
            keys = new Lazy<byte[]>(DeriveKeys);
        }

        public string Encrypt(IAccessTokenData data)
        {
            var token = new TerminalAccessToken
            {
                UserName = data.UserName,
                TerminalId = (data as ITerminalAccessToken)?.TerminalId,
                ValidTillUtc = data.ValidTillUtc,
                TokenMarker = credentialsProvider.Credentials.TokenMarker,
            };
            var plain = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(token));

            using (var aes = Aes.Create())
            {
                aes.Key = keys.Value.Take(KeySize).ToArray();
                // A fresh random IV per token, so equal data still gives different tokens.
                aes.GenerateIV();
                byte[] cipher;
                using (var encryptor = aes.CreateEncryptor())
                {
                    cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                }

                // Token layout is IV (16) | cipher | MAC (32), with the MAC over IV and cipher.
                // For example, 48 cipher bytes give 96 raw bytes before Base64.
                var body = aes.IV.Concat(cipher).ToArray();
                return Convert.ToBase64String(body.Concat(Sign(body)).ToArray());
            }
        }

        public IAccessToken DecryptAndCheck(string token)
        {
            if (string.IsNullOrWhiteSpace(token))
                return null;

            try
            {
                var raw = Convert.FromBase64String(token);
                // A token of at most 48 bytes holds no cipher text, so it is rejected before
                // slicing.
                if (raw.Length <= IvSize + MacSize)
                    return null;

                var body = raw.Take(raw.Length - MacSize).ToArray();
                var mac = raw.Skip(raw.Length - MacSize).ToArray();
                // The MAC is checked before decrypting, so altered bytes never reach AES or the
                // JSON parser.
                if (!FixedTimeEquals(Sign(body), mac))
                    return null;

                byte[] plain;
                using (var aes = Aes.Create())
                {
                    aes.Key = keys.Value.Take(KeySize).ToArray();
                    aes.IV = body.Take(IvSize).ToArray();
                    using (var decryptor = aes.CreateDecryptor())
                    {
                        // The cipher text starts right after the 16-byte IV.
                        plain = decryptor.TransformFinalBlock(body, IvSize, body.Length - IvSize);
                    }
                }

                var data = JsonConvert.DeserializeObject<TerminalAccessToken>(Encoding.UTF8.GetString(plain));
                // The marker must match the current credentials, so changing it invalidates every
                // issued token. A token stops being valid at exactly ValidTillUtc.
                if (data == null
                    || data.TokenMarker != credentialsProvider.Credentials.TokenMarker
                    || data.ValidTillUtc <= SystemTime.UtcNow)
                    return null;

                return data;
            }
            catch (Exception e) when (e is FormatException || e is CryptographicException || e is JsonException)
            {
                // Bad Base64, padding or JSON all give null, like any other rejection. Other
                // exceptions propagate.
                return null;
            }
        }

        private byte[] DeriveKeys()
        {
            var credentials = credentialsProvider.Credentials;
            // 10000 iterations with this constructor's default hash, SHA-1. Changing the password,
            // the salt or the count invalidates all tokens.
            using (var derive = new Rfc2898DeriveBytes(credentials.Password, Encoding.UTF8.GetBytes(credentials.Salt), 10000))
            {
                // 64 bytes: the first 32 encrypt, the last 32 sign.
                return derive.GetBytes(KeySize * 2);
            }
        }

        private byte[] Sign(byte[] body)
        {
            using (var hmac = new HMACSHA256(keys.Value.Skip(KeySize).ToArray()))
            {
                return hmac.ComputeHash(body);
            }
        }

        private static bool FixedTimeEquals(byte[] a, byte[] b)
        {
            // Lengths are not secret, so they are compared directly.
            if (a.Length != b.Length)
                return false;
            // Every byte difference is ORed in, so the time taken does not depend on where the
            // first mismatch is.
            var diff = 0;
            for (var i = 0; i < a.Length; i++)
                diff |= a[i] ^ b[i];
            return diff == 0;
        }
    }
}

/*
 * String and byte extensions that compress with Zstandard to Base64 text and undo that for stored
 * JSON. A string counts as uncompressed only when it starts with '{' or '['; anything else is
 * treated as Base64 of compressed bytes. The decompress methods use Zstandard unless useBrotli is
 * set, and ConvertZStdToBrotli re-encodes plain or Zstandard text as Base64 Brotli.
 */
using System;
using System.Text;
using ZstdNet;
using Brotli;

namespace jalneLio.Common
{
    public static class ZStdCompressionExtensions
    {
        public static string Compress(this string str)
        {
            // The UTF-8 bytes go through a new Zstandard compressor that is disposed after one
            // use, then to Base64 so the result can be stored as text.
            var bytes = Encoding.UTF8.GetBytes(str);

            using (var compressor = new Compressor())
            {
                var compressed = compressor.Wrap(bytes);
                return Convert.ToBase64String(compressed);
            }
        }

        public static string Compress(this byte[] data)
        {
            using (var compressor = new Compressor())
            {
                var compressed = compressor.Wrap(data);
                return Convert.ToBase64String(compressed);
            }
        }

        public static byte[] CompressBytes(this byte[] data)
        {
            using (var compressor = new Compressor())
            {
                return compressor.Wrap(data);
            }
        }

        /// <summary>
        /// Plain JSON is compressed. Any other string, including empty or non-JSON plain text, is
        /// returned unchanged because IsCompressed reports it as compressed.
        /// </summary>
        public static string CompressIfNeeded(this string str)
        {
            if (!str.IsCompressed())
            {
                return str.Compress();
            }

            return str;
        }

        public static string UncompressJsonIfNeeded(this string data, bool useBrotli = false)
        {
            if (!data.IsCompressed())
            {
                return data;
            }

            if (useBrotli)
            {
                return DecompressBrotli(data);
            }

            // A string that fails the JSON check but is not valid Base64 makes
            // Convert.FromBase64String throw FormatException.
            var bytes = Convert.FromBase64String(data);
            using (var decompressor = new Decompressor())
            {
                var unCompressed =  decompressor.Unwrap(bytes);
                return Encoding.UTF8.GetString(unCompressed);
            }
        }

        public static byte[] UncompressJsonToBytesIfNeeded(this string data, bool useBrotli = false)
        {
            if (!data.IsCompressed())
            {
                // Plain JSON comes back as its UTF-8 bytes, with no decompression.
                return Encoding.UTF8.GetBytes(data);
            }

            var bytes = Convert.FromBase64String(data);

            if (useBrotli)
            {
                return bytes.DecompressFromBrotli();
            }

            using (var decompressor = new Decompressor())
            {
                return decompressor.Unwrap(bytes);
            }
        }

        public static string ConvertZStdToBrotli(this string data)
        {
            if (!data.IsCompressed())
            {
                // Plain JSON is Brotli-compressed directly from its UTF-8 bytes; any other input
                // is assumed to be Base64 Zstandard and is unwrapped first.
                return Convert.ToBase64String(Encoding.UTF8.GetBytes(data).CompressToBrotli());
            }

            var bytes = Convert.FromBase64String(data);

            using (var decompressor = new Decompressor())
            {
                return  Convert.ToBase64String(decompressor.Unwrap(bytes).CompressToBrotli());
            }
        }

        public static string DecompressBrotli(this string data)
        {
            var bytes = Convert.FromBase64String(data);
            return Encoding.UTF8.GetString(bytes.DecompressFromBrotli());
        }

        /// <summary>
        /// Unlike the string overload, this makes no check and always unwraps the bytes as
        /// Zstandard.
        /// </summary>
        public static byte[] UncompressJsonIfNeeded(this byte[] data)
        {
            using (var decompressor = new Decompressor())
            {
                return decompressor.Unwrap(data);
            }
        }

        public static bool IsCompressed(this string data)
        {
            // Only the first character is examined, so JSON with leading whitespace counts as
            // compressed; a null string throws NullReferenceException.
            if (data.StartsWith("{") || data.StartsWith("["))
            {
                return false;
            }

            return true;
        }
    }
}

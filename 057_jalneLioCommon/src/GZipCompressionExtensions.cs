/*
 * Converts text or bytes to GZip-compressed data and back, optionally Base64-encoding the
 * compressed bytes so they can travel as strings. Compression encodes strings as UTF-8, writes
 * them through a GZipStream into a MemoryStream, and copies the buffer out only after the
 * GZipStream is disposed. Decompression reverses these steps and decodes the result as UTF-8.
 * DecompressAndDeserialize links to JsonExtensions: it checks the leading bytes against a fixed
 * prefix, then either deserializes the bytes directly or first Base64-decodes and decompresses
 * them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace jalneLio.Common
{
	public static class GZipCompressionExtensions
	{
		/// <summary>
		/// Content type string for callers that label compressed payloads; no method here uses it.
		/// </summary>
		public const string GzipGZipFileContentType = "application/gzip";

		/// <summary>
		/// Prefix tested by the string overload of IsCompressedByGZip.
		/// </summary>
		private const string GzipMagic = "H4sI";

		/// <summary>
		/// Prefix tested by the byte-array overload; it must match at index 0.
		/// </summary>
		private static readonly byte[] GzipMagicBytes = { 0x48, 0x34, 0x73, 0x49 }; // H4sI 

		#region [ GZip Compress]

		/// <summary>
		/// Returns Base64 text of the GZip bytes, which is the form DecodeAndDecompressJsonByGzip
		/// and the compressed branch of DecompressAndDeserialize read back.
		/// </summary>
		public static string GZipCompressAndEncode(this string str)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(str);
			using (var ms = new MemoryStream())
			{
				// The GZipStream must be disposed before ms.ToArray, because disposal writes the
				// final block and footer; reading any earlier yields a truncated archive. Disposal
				// also closes ms, but MemoryStream.ToArray still works on a closed stream.
				using (var gs = new GZipStream(ms, CompressionMode.Compress))
				{
                    gs.Write(bytes, 0, bytes.Length);
                }

				return Convert.ToBase64String(ms.ToArray());
			}
		}

		public static byte[] GZipCompress(this string str)
		{
			return GZipCompress(Encoding.UTF8.GetBytes(str));
		}

		/// <summary>
		/// Same steps as GZipCompressAndEncode but without Base64; an empty array still yields a
		/// valid, non-empty GZip header and footer.
		/// </summary>
		public static byte[] GZipCompress(this byte[] bytes)
		{
			using (var ms = new MemoryStream())
			{
				using (var gs = new GZipStream(ms, CompressionMode.Compress))
				{
					gs.Write(bytes, 0, bytes.Length);
				}

				return ms.ToArray();
			}
		}

		/// <summary>
		/// Compresses a file to zipFilePath, which defaults to the source path plus ".zip", and
		/// returns the path used. FileMode.Create overwrites an existing target. If opening the
		/// source fails, nothing is created or deleted.
		/// </summary>
		public static string GZipFileCompress(this string filePath, 
			bool deleteFileAfterCompression, string zipFilePath = null)
		{
			zipFilePath = zipFilePath ?? filePath + ".zip";
			using (var fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
			using (var compressedFileStream = new FileStream(zipFilePath, FileMode.Create))
			using (var compressionStream = new GZipStream(compressedFileStream,
				System.IO.Compression.CompressionMode.Compress))
			{
				fileStream.CopyTo(compressionStream);
			}

			// Deletion runs only after all three streams are closed, so the source file is no
			// longer held open and the compressed file is complete.
			if (deleteFileAfterCompression)
			{
				File.Delete(filePath);
            }
			return zipFilePath;
		}

		public static async Task<byte[]> GZipCompressAsync(this string str)
		{
			return await GZipCompressAsync(Encoding.UTF8.GetBytes(str));
		}

		/// <summary>
		/// Async twin of GZipCompress(byte[]); the awaited write finishes inside the using block,
		/// so the footer is written before ToArray.
		/// </summary>
		public static async Task<byte[]> GZipCompressAsync(this byte[] bytes)
		{
			using (var outputStream = new MemoryStream())
			{
				using (var gZipStream = new GZipStream(outputStream, CompressionMode.Compress))
				{
					await gZipStream.WriteAsync(bytes, 0, bytes.Length);
				}

				return outputStream.ToArray();
			}
		}

		#endregion

		#region [ GZip Decompress]

		/// <summary>
		/// Inverse of GZipCompressAndEncode: Base64 text to bytes, then gunzip, then UTF-8 decode.
		/// Invalid Base64 throws FormatException, and non-GZip bytes throw from the GZipStream.
		/// </summary>
		public static string DecodeAndDecompressJsonByGzip(this string data)
		{
			var dataBytes = Convert.FromBase64String(data);
			using (var dataStream = new MemoryStream(dataBytes))
			using (var zipStream = new GZipStream(dataStream, System.IO.Compression.CompressionMode.Decompress))
			using (var outputStream = new MemoryStream())
			{
				zipStream.CopyTo(outputStream);
				var outputBuffer = outputStream.ToArray();
				var decompressedJson = Encoding.UTF8.GetString(outputBuffer);
				return decompressedJson;
			}
		}

		/// <summary>
		/// Accepts either raw JSON bytes or the UTF-8 bytes of a GZipCompressAndEncode result.
		/// Anything that does not begin with the four prefix bytes goes to FromJson unchanged.
		/// </summary>
		public static T DecompressAndDeserialize<T>(this byte[] data)
		{
			if (!data.IsCompressedByGZip())
			{
				return data.FromJson<T>();
			}

            // The compressed form arrives as Base64 text, so the bytes are read as UTF-8 and
            // Base64-decoded before decompression.
            data = Convert.FromBase64String(Encoding.UTF8.GetString(data));

            using (var dataStream = new MemoryStream(data))
            using (var zipStream = new GZipStream(dataStream, CompressionMode.Decompress))
            using (var outputStream = new MemoryStream())
            {
	            zipStream.CopyTo(outputStream);
	            // CopyTo leaves the position at the end; without this rewind, FromJson would read
	            // nothing.
	            outputStream.Position = 0;
				return outputStream.FromJson<T>();
            }
        }

		public static async Task<string> DecodeAndDecompressJsonByGzipAsync(this string data)
		{
			var dataBytes = Convert.FromBase64String(data);
			using (var inputStream = new MemoryStream(dataBytes))
			using (var gZipStream = new GZipStream(inputStream, CompressionMode.Decompress))
			using (var outputStream = new MemoryStream())
			{
				await gZipStream.CopyToAsync(outputStream);
				var outputBuffer = outputStream.ToArray();
				var decompressedJson = Encoding.UTF8.GetString(outputBuffer);
				return decompressedJson;
			}
		}

		/// <summary>
		/// Decompresses from the caller's current stream position to the end and decodes the result
		/// as UTF-8. Disposing the GZipStream also closes the passed stream, so the caller cannot
		/// reuse it afterwards.
		/// </summary>
		public static string DecompressByGzip(this Stream data)
		{
			using (var zipStream = new GZipStream(data, CompressionMode.Decompress))
			using (var outputStream = new MemoryStream())
			{
				zipStream.CopyTo(outputStream);
				var outputBuffer = outputStream.ToArray();
				var decompressedJson = Encoding.UTF8.GetString(outputBuffer);
				return decompressedJson;
			}
		}

		public static async Task<string> DecompressByGzipAsync(this Stream data)
		{
			using (var gZipStream = new GZipStream(data, CompressionMode.Decompress))
			using (var outputStream = new MemoryStream())
			{
				await gZipStream.CopyToAsync(outputStream);
				return Encoding.UTF8.GetString(outputStream.ToArray());
			}
		}

		/// <summary>
		/// Returns raw decompressed bytes with no text decoding; the input must be a complete GZip
		/// archive, not Base64 text.
		/// </summary>
		public static byte[] DecompressByGzip(this byte[] data)
		{
			using (var dataStream = new MemoryStream(data))
			using (var zipStream = new GZipStream(dataStream, CompressionMode.Decompress))
			using (var outputStream = new MemoryStream())
			{
				zipStream.CopyTo(outputStream);
				return outputStream.ToArray();
			}
		}

		/// <summary>
		/// Matches only at the start of the string; because no StringComparison is given,
		/// StartsWith uses the current culture's rules.
		/// </summary>
		public static bool IsCompressedByGZip(this string data)
		{
			return data.StartsWith(GzipMagic);
		}

		#endregion

		/// <summary>
		/// True only when IndexOf returns 0, meaning the array begins with all four prefix bytes;
		/// an empty array gives -1.
		/// </summary>
		private static bool IsCompressedByGZip(this byte[] data)
		{
			return IndexOf(data, GzipMagicBytes) == 0;
		}

		/// <summary>
		/// Tries only the first position where pattern[0] occurs and checks the rest of the pattern
		/// there, without searching further on a mismatch. Example: input {1,2,3} with pattern
		/// {2,3} gives 1, but input {2,5,2,3} gives -1 because only the first 2 is tried.
		/// </summary>
		private static int IndexOf(byte[] input, IReadOnlyList<byte> pattern)
		{
			// find the starting element
			// that matches the first elem
			// in the search pattern
			byte findFirst = pattern[0];
			var index = Array.IndexOf(input, findFirst);

			if (index < 0)
				return index;

			// the rest of the pattern must follow the first element
			// without running past the end of the array
			if (pattern.Where((t, i) => index + i >= input.Length || !(t == input[index + i])).Any())
			{
				return -1;
			}

			return index;
		}
	}
}

/*
 * Web API formatter for the application/rawbytes media type that passes request and response
 * bodies through as byte arrays. Reading copies the whole body into memory and returns its bytes;
 * writing puts a byte array directly onto the output stream. Only byte[] is accepted in either
 * direction.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using jalneLio.Common.Logging;

namespace jalneLio.Common.Web
{
	public class RawRequestBodyFormatter : MediaTypeFormatter
	{
		public RawRequestBodyFormatter()
		{
			this.SupportedMediaTypes.Add(new System.Net.Http.Headers.MediaTypeHeaderValue("application/rawbytes"));
		}

		public override async Task<object> ReadFromStreamAsync(Type type, Stream stream, HttpContent content, IFormatterLogger formatterLogger)
		{
			using (var memoryStream = new MemoryStream())
			{
				// The whole body is buffered in memory, so memory use grows with the request size.
				await stream.CopyToAsync(memoryStream);
				return memoryStream.ToArray();
			}
		}

		public override Task WriteToStreamAsync(Type type, object value, Stream stream, HttpContent content, TransportContext transportContext)
		{
			if (value == null)
			{
				throw new ArgumentNullException(nameof(value));
			}
			if (!type.IsSerializable)
			{
				throw new SerializationException($"Type {type} is not marked as serializable");
			}
			// CanWriteType admits only byte[], so this cast matches the types the formatter is
			// offered.
			var bytesToWrite = (byte[])value;

			// Written synchronously; the returned task has already completed.
			stream.Write(bytesToWrite, 0, bytesToWrite.Length);
			return Task.FromResult(true);
		}

		public override bool CanReadType(Type type)
		{
			return type == typeof(byte[]);
		}

		public override bool CanWriteType(Type type)
		{
			return type == typeof(byte[]);
		}
	}
}

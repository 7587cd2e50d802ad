using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace midaRex.Pos.Synchronization.Clients
{
    /// <summary>
    /// Passes raw bytes through unchanged. Both read and write only work with byte[] for the
    /// rawbytes media type.
    /// </summary>
    public class RawRequestBodyFormatter : MediaTypeFormatter
    {
        public RawRequestBodyFormatter()
        {
            // Must match MessagePackContentType in the client, otherwise ReadAsAsync finds no
            // formatter for the response.
            SupportedMediaTypes.Add(new MediaTypeHeaderValue("application/rawbytes"));
        }

        /// <summary>
        /// Reads an object of the specified type from the specified <paramref name="stream">stream</paramref>.
        /// </summary>
        /// <param name="type">The type of object to read.</param>
        /// <param name="stream">The <see cref="T:System.IO.Stream"/> from which to read.</param>
        /// <param name="content">The <see cref="T:System.Net.Http.HttpContent"/> where the content is being read, can be <c>null</c> in case
        ///                 no <see cref="T:System.Net.Http.HttpContent"/> instance was provided while calling <see cref="M:System.Net.Http.HttpContentExtensions.ReadAsAsync``1(System.Net.Http.HttpContent)"/> methods.</param>
        /// <param name="formatterLogger">The <see cref="T:System.Net.Http.Formatting.IFormatterLogger"/> to log events to.</param>
        /// <returns>
        /// A <see cref="T:System.Threading.Tasks.Task"/> whose result is the byte array read from the stream.
        /// </returns>
        public override async Task<object> ReadFromStreamAsync(Type type, Stream stream, HttpContent content, IFormatterLogger formatterLogger)
        {
            using (var memoryStream = new MemoryStream())
            {
                // The whole body is buffered in memory before decoding, so the response size is
                // limited only by available memory.
                await stream.CopyToAsync(memoryStream);
                return memoryStream.ToArray();
            }
        }


        /// <summary>
        /// Writes an object of the specified type to the specified <paramref name="stream">stream</paramref>.
        /// </summary>
        /// <param name="type">The type of object to write.</param>
        /// <param name="value">The object to write.</param>
        /// <param name="stream">The <see cref="T:System.IO.Stream"/> to which to write.</param>
        /// <param name="content">The <see cref="T:System.Net.Http.HttpContent"/> if available. Can be <c>null</c>.</param>
        /// <param name="transportContext">The <see cref="T:System.Net.TransportContext"/> if available. Can be <c>null</c>.</param>
        /// <returns>
        /// A <see cref="T:System.Threading.Tasks.Task"/> that will perform the write.
        /// </returns>
        public override Task WriteToStreamAsync(Type type, object value, Stream stream, HttpContent content, TransportContext transportContext)
        {
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            // byte[] is always serializable, so this check passes for every type allowed by
            // CanWriteType.
            if (!type.IsSerializable)
            {
                throw new SerializationException($"Type {type} is not marked as serializable");
            }

            var buffer = (byte[])value;
            // Writes synchronously and returns a completed task. The stream gets the array exactly
            // as it is, with no framing.
            stream.Write(buffer, 0, buffer.Length);
            return Task.FromResult(true);
        }

        /// <summary>Returns whether this <see cref="T:System.Net.Http.Formatting.MediaTypeFormatter"/> can deserialize objects of the specified <paramref name="type"/>.</summary>
        /// <param name="type">The type of object that will be de-serialized.</param>
        /// <returns>true if objects of this <paramref name="type"/> can be read, otherwise false.</returns>
        public override bool CanReadType(Type type)
        {
            return type == typeof(byte[]);
        }

        /// <summary>Returns whether this <see cref="T:System.Net.Http.Formatting.MediaTypeFormatter"/> can serialize objects of the specified <paramref name="type"/>.</summary>
        /// <param name="type">The type of object that will be serialized.</param>
        /// <returns>true if objects of this <paramref name="type"/> can be written, otherwise false.</returns>
        public override bool CanWriteType(Type type)
        {
            return type == typeof(byte[]);
        }
    }
}

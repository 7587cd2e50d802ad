// Stand-in for Selectel's cloud storage (Keystone + Swift HTTP API): an object it was sent.
using System.Collections.Generic;

namespace SelectelSwift
{
    public sealed class StoredObject
    {
        public StoredObject(byte[] content, string contentType, IReadOnlyDictionary<string, string> headers)
        {
            Content = content;
            ContentType = contentType;
            Headers = headers;
        }

        public byte[] Content { get; }

        public string ContentType { get; }

        /// The request headers, e.g. X-Delete-After.
        public IReadOnlyDictionary<string, string> Headers { get; }
    }
}

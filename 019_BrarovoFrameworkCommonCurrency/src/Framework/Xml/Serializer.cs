using System.IO;
using System.Text;

namespace Brarovo.Framework.Xml
{
    /// <summary>
    /// XML serialization helpers.
    /// </summary>
    public static class Serializer
    {
        /// <summary>
        /// A StringWriter that reports the given encoding, so an XML writer on it declares that
        /// encoding instead of UTF-16.
        /// </summary>
        public sealed class StringWriterWithEncoding : StringWriter
        {
            private readonly Encoding encoding;

            public StringWriterWithEncoding(Encoding encoding)
            {
                this.encoding = encoding;
            }

            public override Encoding Encoding => encoding;
        }
    }
}

using System.Xml.Linq;

namespace Brarovo.Framework.Common.Print.Tags
{
    /// <summary>
    /// Elements of the printer markup of cheques: each tag is an XElement with the markup's name.
    /// </summary>
    public static class Xml
    {
        /// <summary>Block of lines printed one after another.</summary>
        public sealed class Split : XElement
        {
            public Split(params object[] content) : base("split", content) { }
        }

        /// <summary>Empty line.</summary>
        public sealed class Np : XElement
        {
            public Np() : base("np") { }
        }

        /// <summary>QR code of the given text (e.g. an URL).</summary>
        public sealed class QRCode : XElement
        {
            public QRCode(string text) : base("qrcode", text) { }
        }

        /// <summary>Text in the smallest font.</summary>
        public sealed class F0 : XElement
        {
            public F0(string text) : base("f0", text) { }
        }

        /// <summary>Text in the middle font.</summary>
        public sealed class F1 : XElement
        {
            public F1(string text) : base("f1", text) { }
        }

        /// <summary>Text in the largest font.</summary>
        public sealed class F2 : XElement
        {
            public F2(string text) : base("f2", text) { }
        }

        /// <summary>Text aligned left.</summary>
        public sealed class Left : XElement
        {
            public Left(string text) : base("left", text) { }
        }
    }
}

using System;

namespace Brarovo.Framework.Common
{
    public static class ByteArrayExtensions
    {
        /// <summary>Upper-case hex digits, two per byte, no separators: { 0xFF, 0x0A } gives "FF0A".</summary>
        public static string ToHexString(this byte[] bytes)
        {
            if (bytes == null) throw new ArgumentNullException(nameof(bytes));
            return BitConverter.ToString(bytes).Replace("-", string.Empty);
        }
    }
}

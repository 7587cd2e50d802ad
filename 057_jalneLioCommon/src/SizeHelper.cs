/*
 * Formats byte and kilobyte counts with binary 1024 steps, picking the largest unit the value
 * reaches and showing two decimals in the current culture's format.
 */
namespace jalneLio.Common {
    public class SizeHelper
    {
        public static string FormatBytes(long bytes)
        {
            const int scale = 1024;
            const long megs = scale * scale;
            const long gb = scale * megs;
            const long tb = scale * gb;
            // Example: 1536 bytes reaches only the KB threshold, giving 1536/1024 = "1.50 KB";
            // 1023 or any negative value falls through to the plain "B" form.
            if (bytes >= tb)
            {
                return $"{(bytes / (double)tb).ToString("F2")} TB";
            }
            else if (bytes >= gb)
            {
                return $"{(bytes / (double)gb).ToString("F2")} GB";
            }
            else if (bytes >= megs)
            {
                return $"{(bytes / (double)megs).ToString("F2")} MB";
            }
            else if (bytes >= scale)
            {
                return $"{(bytes / (double)scale).ToString("F2")} KB";
            }
            else
            {
                return $"{bytes} B";
            }
        }

        public static string FormatKBytes(long kBytes)
        {
            const int scale = 1024;
            const long megs = scale * scale;
            const long gb = scale * megs;
            // The input is already in KB, so each threshold sits one unit lower: 1048576 KB
            // reaches megs and prints "1.00 GB", and gb here marks a terabyte.
            if (kBytes >= gb)
            {
                return $"{(kBytes / (double)scale / megs).ToString("F2")} TB";
            }
            else if (kBytes >= megs)
            {
                return $"{(kBytes / (double)megs).ToString("F2")} GB";
            }
            else if (kBytes >= scale)
            {
                return $"{(kBytes / (double)scale).ToString("F2")} MB";
            }
            else
            {
                return $"{kBytes} KB";
            }
        }

        public static string TryFormatKBytes(object sourceKBytes)
        {
            if (sourceKBytes is long l)
                return FormatKBytes(l);
            // Anything other than a boxed long, such as a boxed int or a numeric string, is parsed
            // from its ToString text; text that does not parse is returned as is with " KB"
            // appended.
            string s = sourceKBytes.ToString();
            if (long.TryParse(s, out long kBytes))
                return FormatKBytes(kBytes);
            return s + " KB";
        }
    }
}

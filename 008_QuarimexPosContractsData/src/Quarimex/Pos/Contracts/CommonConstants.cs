/*
 * Holds shared constants for request size, timestamps, GUID matching and date serialization, plus
 * two helpers. GetAppDataLocation builds a per-product folder under the user's application data
 * folder, creating each missing level on disk. Mask is a string extension that hides the middle of
 * a value for ToString output.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using Quarimex.Pos.Contracts.Data;

namespace Quarimex.Pos.Contracts
{
    public static class CommonConstants
    {
        /// <summary>
        /// 10485760 is 10 × 1024 × 1024, that is 10 MiB.
        /// </summary>
        public static readonly int EnormousApiRequestBytes = 10485760;
        public static readonly string LogDateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        public static readonly string FileNameDateTimeFormat = "yyyy-MM-dd-HH-mm";
        /// <summary>
        /// Matches uppercase hex digits only and has no anchors, so it also finds a GUID inside a
        /// longer string; lowercase GUIDs need a case-insensitive option.
        /// </summary>
        public static readonly string GuidRegex = "[A-F0-9]{8}(?:-[A-F0-9]{4}){3}-[A-F0-9]{12}";
        public static readonly int DefaultStringColumnMaxLength = 255;
        /// <remarks>
        /// Исторически даты и время сериализуются так, поэтому не стал менять
        /// </remarks>
        public const string DateSerializationFormat = "dd.MM.yyyy";

        /// <remarks>
        /// Исторически даты и время сериализуются так, поэтому не стал менять
        /// </remarks>
        public const string DateTimeSerializationFormat = "dd.MM.yyyy HH:mm:ss";

        /// <remarks>
        /// Исторически даты и время сериализуются так, поэтому не стал менять
        /// </remarks>
        public const string DateTimeAtomSerializationFormat = "yyyy-MM-ddTHH:mm:ss";

        public static readonly ClientProtocol CurrentClientProtocol = ClientProtocol.V29CombosSorting;

        public static string LogsBasePathGlobalContextVariable => "LogsBasePath";

        public static string GetAppDataLocation(string productName)
        {
            // Each level is created only when missing, so repeated calls leave the disk unchanged
            // and return the same path.
            string pathRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "braratro");

            if (!Directory.Exists(pathRoot))
                Directory.CreateDirectory(pathRoot);

            pathRoot = Path.Combine(pathRoot, productName);

            if (!Directory.Exists(pathRoot))
                Directory.CreateDirectory(pathRoot);

            return pathRoot;
        }

        public static string Mask(this string stringToMask)
        {
            if (stringToMask == null)
            {
                return null;
            }

            if (string.IsNullOrEmpty(stringToMask) || stringToMask.Length < 4)
            {
                return stringToMask;
            }

            // maskLength counts visible characters and never exceeds 8: a 16-character value gives
            // 8, so 4 show at each end with 8 stars between; a 7-character value gives 3, rounded
            // up to 4, so 2 show at each end with 3 stars.
            var maskLength = Math.Min(stringToMask.Length / 2, 8);
            maskLength = maskLength % 2 == 0 ? maskLength : maskLength + 1;
            var halfMaskLength = maskLength / 2;

            return stringToMask.Substring(0, halfMaskLength) + new string('*', stringToMask.Length - maskLength) + stringToMask.Substring(stringToMask.Length - halfMaskLength);
        }
    }
}

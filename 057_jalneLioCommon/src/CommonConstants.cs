using System;
using System.Collections.Generic;
using System.IO;
using Loyalty.Brand.Resources;

namespace jalneLio.Common
{
    public static class CommonConstants
    {
        /// <summary>log4net GlobalContext property that log4net.config reads as %property{LogsBasePath}.</summary>
        public const string LogsBasePathGlobalContextVariable = "LogsBasePath";

        /// <summary>log4net GlobalContext property that log4net.config reads as %property{LogsFileNamePrefix}.</summary>
        public const string LogsFileNamePrefixGlobalContextVariable = "LogsFileNamePrefix";

        public const string PosServerProductName = BrandInfo.PosServerProductName;

        /// <summary>Date and time in file names (backups), e.g. 2024-03-01-09-05.</summary>
        public const string FileNameDateTimeFormat = "yyyy-MM-dd-HH-mm";

        /// <summary>Longest string (nvarchar(4000)) a long text column takes; values must stay below it.</summary>
        public const int LongStringColumnMaxLength = 4000;

        /// <summary>Latin letters, digits, underscores and dots only (callers add IgnoreCase).</summary>
        public const string LatinSymbolsWithNumbersAndUnderscoresAndDotsRegex = "^[a-z0-9_.]+$";

        /// <summary>
        /// Image MIME types that may be stored, with the extension FileUtil.GetImageExtension gives
        /// for each.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, string> AllowedMimeTypeImages = new Dictionary<string, string>
        {
            { "image/jpeg", "jpg" },
            { "image/tiff", "tiff" },
            { "image/bmp", "bmp" },
            { "image/gif", "gif" },
            { "image/png", "png" }
        };

        /// <summary>
        /// %APPDATA%\braratro\&lt;productName&gt;, each level created when missing. Returns the full path.
        /// </summary>
        public static string GetAppDataLocation(string productName)
        {
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), BrandInfo.Brand, productName);
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>Earliest date of an operation (transaction) the server keeps; archiving and statistics start from it.</summary>
        public static readonly DateTime MinOperationDateUtc = new DateTime(2010, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>Earliest guest birthday accepted.</summary>
        public static readonly DateTime MinBirthdayDate = new DateTime(1900, 1, 1);

        /// <summary>Latest guest birthday accepted.</summary>
        public static DateTime MaxBirthdayDate => DateTime.Today;

        /// <summary>
        /// Full path of the POS installer that the server hands out when it serves the installer from a
        /// local file: the "PosInstallerLocation" app setting, else the branded installer name in the
        /// program's folder.
        /// </summary>
        public static readonly Lazy<string> PosInstallerLocation = new Lazy<string>(() =>
            System.Configuration.ConfigurationManager.AppSettings["PosInstallerLocation"]
            ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, BrandResourcesHelper.GetString("PosInstallerName")));
    }
}

/*
 * Reports that a database backup needs more disk space than is available. It keeps the path and
 * both byte counts as properties and formats them into the message with SizeHelper.FormatBytes.
 * The log level defaults to Warn.
 */
using System;

namespace jalneLio.Common.Exceptions
{
    public class InsufficientDiskSpaceException : Exception, IExceptionLogLevel
    {
        public string Location { get; }

        public long RequiredBytes { get; }

        public long AvailableBytes { get; }

        public ApiExceptionLogLevel LogLevel { get; set; } = ApiExceptionLogLevel.Warn;

        /// <summary>
        /// The message is built from the arguments before the properties are assigned. The "~"
        /// prefixes only the required size in the text.
        /// </summary>
        public InsufficientDiskSpaceException(
            string location,
            long requiredBytes,
            long availableBytes)
            : base(
                $"Not enough disk space for database backup. "
                + $"Required: ~{SizeHelper.FormatBytes(requiredBytes)}, "
                + $"available: {SizeHelper.FormatBytes(availableBytes)}. "
                + $"Backup path: {location}")
        {
            Location = location;
            RequiredBytes = requiredBytes;
            AvailableBytes = availableBytes;
        }
    }
}

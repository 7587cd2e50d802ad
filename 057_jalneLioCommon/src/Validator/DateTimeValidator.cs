/*
 * Parses date strings against an exact format and checks interval lengths. Failures become an
 * ApiException with HTTP 400 and the date validation error code. The constants are the formats
 * callers pass in.
 */
using System;
using System.Globalization;
using System.Net;
using jalneLio.Common.Exceptions;

namespace jalneLio.Common.Validator
{
    public sealed class DateTimeValidator
    {
        public const string DateFormat = "yyyy-MM-dd";
        public const string DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        public const string DateTimeOffsetFormat = "yyyy-MM-dd HH:mm:ss zzz";
        public const string TimeZoneFormat = "zzz";

        public DateTime ValidateAndGet(string date, string format)
        {
            // Parsing uses the invariant culture and no styles, so the text must match the format
            // exactly; a single-digit month fails against yyyy-MM-dd. The result has DateTimeKind
            // Unspecified.
            if (!DateTime.TryParseExact(date, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result))
                throw new ApiException($"Incorrect date '{date}'.", HttpStatusCode.BadRequest, ErrorCodes.DateValidationError);

            return result;
        }

        public void ValidateDateIntervalLength(DateTime dateFrom, DateTime dateTo, int allowedCountDays)
        {
            // A span of exactly allowedCountDays passes and only a longer one throws; a negative
            // span, with dateTo before dateFrom, also passes.
            if ((dateTo - dateFrom).TotalDays > allowedCountDays)
                throw new ApiException($"Interval between date_to and date_from must be less {allowedCountDays} days", HttpStatusCode.BadRequest, ErrorCodes.DateValidationError);
        }
    }
}

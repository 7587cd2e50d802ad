/*
 * Parses GUID strings for request input. A value that does not parse throws an ApiException
 * validation error with HTTP 400 and the GUID error code, logged at warning level. The nullable
 * variant returns null for null input.
 */
using System;
using System.Net;
using jalneLio.Common.Exceptions;

namespace jalneLio.Common.Validator
{
    public sealed class GuidValidator
    {
        public Guid ValidateAndGet(string guid, string fieldName = null)
        {
            // Guid.TryParse accepts the standard formats with or without hyphens, braces or
            // parentheses; null or empty input fails and leads to the throw.
            if (Guid.TryParse(guid, out var result))
                return result;

            // When a field name is given, it is appended in parentheses after the quoted value.
            var ex = ApiException.ValidationError(
                $"Invalid format for GUID: '{guid}' " + (fieldName != null ? $"({fieldName})" : string.Empty),
                HttpStatusCode.BadRequest,
                "217",
                ErrorCodes.GuidValidationError);
            ex.LogLevel = ApiExceptionLogLevel.Warn;
            throw ex;
        }

        public static Guid? ValidateAndGetNullable(string guid, string fieldName = null)
        {
            // Only null is passed through; an empty string still fails TryParse and throws.
            if (guid == null)
                return null;

            if (Guid.TryParse(guid, out var result))
                return result;

            var ex = ApiException.ValidationError(
                $"Invalid format for GUID: '{guid}' " + (fieldName != null ? $"({fieldName})" : string.Empty),
                HttpStatusCode.BadRequest,
                "217",
                ErrorCodes.GuidValidationError);
            ex.LogLevel = ApiExceptionLogLevel.Warn;
            throw ex;
        }
    }
}

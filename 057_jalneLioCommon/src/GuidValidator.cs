/*
 * Parses GUID strings and turns a malformed value into an ApiException with HTTP 400, whose
 * message quotes the input and, when given, the field name in parentheses.
 */
using System;
using System.Net;
using jalneLio.Common.Exceptions;

namespace jalneLio.Common
{
	public sealed class GuidValidator
	{
		public Guid ValidateAndGet(string guid, string fieldName = null)
		{
			if (!Guid.TryParse(guid, out var parsedGuid))
			{
				throw new ApiException(string.Format("Invalid format for GUID: '{0}' {1}", guid, fieldName != null ? string.Format("({0})", fieldName) : string.Empty),
					HttpStatusCode.BadRequest);
			}
			return parsedGuid;
		}

		public static Guid? ValidateAndGetNullable(string guid, string fieldName = null)
		{
			// Only a null input short-circuits to null; any other string that fails to parse still
			// throws.
			if (guid == null)
				return null;

			if (!Guid.TryParse(guid, out var parsedGuid))
			{
				throw new ApiException(string.Format("Invalid format for GUID: '{0}' {1}", guid, fieldName != null ? string.Format("({0})", fieldName) : string.Empty),
					HttpStatusCode.BadRequest);
			}
			return parsedGuid;
		}
	}
}

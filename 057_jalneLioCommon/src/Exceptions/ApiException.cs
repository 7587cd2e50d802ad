/*
 * Builds the exceptions the API layer throws, each carrying an HTTP status, an error-code string,
 * a description and a log level. Constructors that take an ErrorCodes value read its description
 * attribute through FillDescription, which can replace the status and set the integration flag.
 * Where an explicit status is also passed, it is assigned afterwards and wins. The ValidationError
 * factories and ThrowIfNull mark validation failures. Status, Code, Description and ErrorCode
 * survive serialization.
 */
using System;
using System.ComponentModel;
using System.Net;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Text;
using jalneLio.Common.Enums.Attributes;

namespace jalneLio.Common.Exceptions
{
	public class ApiException : ApplicationException, IExceptionLogLevel
	{
		/// <summary>
		/// Log4NetLogWrapper.Error reads this and writes the exception at Warn when it is Warn.
		/// </summary>
		public ApiExceptionLogLevel LogLevel { get; set; } = ApiExceptionLogLevel.Error;

		private const HttpStatusCode DefaultStatusCode = HttpStatusCode.BadRequest;

		public ApiException(string message) : base(message)
		{
			Status = DefaultStatusCode;
		}

		/// <summary>
		/// A call with only a message binds to the one-argument constructor, so this overload runs
		/// only when a log level is passed.
		/// </summary>
		public ApiException(string message, ApiExceptionLogLevel logLevel = ApiExceptionLogLevel.Error)
			: this(message)
		{
			LogLevel = logLevel;
		}

		public ApiException(string message, HttpStatusCode status) : base(message)
		{
			Status = status;
		}

		public ApiException(string message, HttpStatusCode status, ApiExceptionLogLevel logLevel = ApiExceptionLogLevel.Error)
			: this(message, status)
		{
			LogLevel = logLevel;
		}
		
		[Obsolete("Use constructor without code instead")]
		public ApiException(string message, string code, ErrorCodes errorCode) : this(message, HttpStatusCode.BadRequest, errorCode)
		{
			Code = code;
			// The chained constructors set Status to BadRequest after the first FillDescription.
			// This second call restores the attribute's status if there is one, so the result is
			// the attribute status or BadRequest.
			FillDescription(errorCode);
		}
		
		[Obsolete("Use constructor without code instead")]
		public ApiException(string message, string code, ErrorCodes errorCode, ApiExceptionLogLevel logLevel = ApiExceptionLogLevel.Error)
			: this(message, code, errorCode)
		{
			LogLevel = logLevel;
		}

		/// <summary>
		/// The explicit status stays in force, because the chained constructor assigns it after
		/// FillDescription.
		/// </summary>
		[Obsolete("Use constructor without code instead")]
		public ApiException(string message, HttpStatusCode status, string code, ErrorCodes errorCode) : this(message, status, errorCode)
		{
			Code = code;
		}
		
		[Obsolete("Use constructor without code instead")]
		public ApiException(string message, HttpStatusCode status, string code, ErrorCodes errorCode, ApiExceptionLogLevel logLevel = ApiExceptionLogLevel.Error)
			: this(message, status, code, errorCode)
		{
			LogLevel = logLevel;
		}

		public ApiException(string message, HttpStatusCode status, ErrorCodes errorCode) : this(message, errorCode)
		{
			Status = status;
		}

		public ApiException(string message, ErrorCodes errorCode) : base(message)
		{
			// Without a description attribute, Status is never assigned on this path and keeps
			// default(HttpStatusCode), not DefaultStatusCode.
			ErrorCode = errorCode.GetErrorCode();
			FillDescription(errorCode);
		}
		
		public ApiException(string message, ErrorCodes errorCode, ApiExceptionLogLevel logLevel = ApiExceptionLogLevel.Error)
			: this(message, errorCode)
		{
			LogLevel = logLevel;
		}
		
		public ApiException(string message, HttpStatusCode status, ErrorCodes errorCode, ApiExceptionLogLevel logLevel = ApiExceptionLogLevel.Error)
			: this(message, status, errorCode)
		{
			LogLevel = logLevel;
		}

		/// <summary>
		/// The error code's description becomes the exception message.
		/// </summary>
		public ApiException(ErrorCodes errorCode) : this(errorCode.GetDescription(), errorCode) { }

		protected ApiException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Key names must match GetObjectData. LogLevel and the two flags are not stored, so a
			// deserialized instance has their defaults.
			Status = (HttpStatusCode)info.GetValue("Status", typeof(HttpStatusCode));
			Code = info.GetString("Code");
			Description = info.GetString("Description");
			ErrorCode = info.GetString("ErrorCode");
		}

		/// <summary>
		/// This is the only constructor here that keeps an inner exception.
		/// </summary>
		protected ApiException(string message, HttpStatusCode status, Exception innerException) : base(message, innerException)
		{
			Status = status;
		}

		public HttpStatusCode Status { get; protected set; }
		
		[Obsolete("Use ErrorCode instead")]
		public string Code { get; protected set; }

		public string ErrorCode { get; set; }

		/// <summary>
		/// Public way to set Code, whose setter is protected.
		/// </summary>
		public void SetCode(string code)
		{
			Code = code;
		}

		public string Description { get; set; }
		
		public bool IsIntegrationError { get; protected set; }
		
		/// <summary>
		/// Set only by the ValidationError factories and ThrowIfNull.
		/// </summary>
		public bool IsValidationError { get; private set; }
		
		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("Status", Status);
			info.AddValue("Code", Code);
			info.AddValue("Description", Description);
			info.AddValue("ErrorCode", ErrorCode);
		}

		/// <summary>
		/// Status and IsIntegrationError change only when the attribute exists. Description is set
		/// either way.
		/// </summary>
		private void FillDescription(ErrorCodes errorCode)
		{
			var errorAttribute = errorCode.GetErrorDescriptionAttribute();
			if (errorAttribute != null)
			{
				Status = errorAttribute.StatusCode;
				IsIntegrationError = errorAttribute.IsIntegrationError;
			}
			Description = errorCode.GetDescription();
		}

		/// <summary>
		/// The validation factories never call FillDescription. Status is the given one, or
		/// BadRequest for the overloads without a status; IsIntegrationError stays false; the log
		/// level is Warn.
		/// </summary>
		public static ApiException ValidationError(string message, HttpStatusCode status, string code, ErrorCodes errorCode) =>
			new ApiException(message, status)
			{
				IsValidationError = true,
				Code = code,
				ErrorCode = errorCode.GetErrorCode(),
				Description = errorCode.GetDescription(),
				LogLevel = ApiExceptionLogLevel.Warn
			};

		public static ApiException ValidationError(string message, HttpStatusCode status, ErrorCodes errorCode) =>
			new ApiException(message, status)
			{
				IsValidationError = true,
				ErrorCode = errorCode.GetErrorCode(),
				Description = errorCode.GetDescription(),
				LogLevel = ApiExceptionLogLevel.Warn
			};
		
		public static ApiException ValidationError(string message, string code, ErrorCodes errorCode) =>
			new ApiException(message)
			{
				IsValidationError = true,
				Code = code,
				ErrorCode = errorCode.GetErrorCode(),
				Description = errorCode.GetDescription(),
				LogLevel = ApiExceptionLogLevel.Warn
			};

		public static ApiException ValidationError(string message, ErrorCodes errorCode) =>
			new ApiException(message)
			{
				IsValidationError = true,
				ErrorCode = errorCode.GetErrorCode(),
				Description = errorCode.GetDescription(),
				LogLevel = ApiExceptionLogLevel.Warn
			};

		public static void ThrowIfNull(object argument, ErrorCodes errorCode = ErrorCodes.RequestParsingError)
		{
			if (argument == null)
				throw new ApiException(errorCode) { IsValidationError = true, ErrorCode = errorCode.GetErrorCode(), Description = errorCode.GetDescription() };
		}
	}
}

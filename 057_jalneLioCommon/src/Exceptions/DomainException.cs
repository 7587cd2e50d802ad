/*
 * Business-logic exception carrying a developer message, an optional end-user message, an optional
 * enum error code and a log level defaulting to Error. Constructors chain down to the base message
 * constructors, adding the end-user message and the code on the way. Binary serialization writes
 * and reads back the end-user message and the log level. ErrorCodeValue and Code are not written.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;


namespace jalneLio.Common.Exceptions
{
	/// <summary>
	///     Базовый класс исключения уровня бизнес-логики.
	/// </summary>
	[Serializable]
	public class DomainException : ApplicationException, IEndUserException, IExceptionLogLevel
	{
		public ApiExceptionLogLevel LogLevel { get; set; } = ApiExceptionLogLevel.Error;

		public DomainException() { }

		public DomainException(string message) : base(message) { }

		public DomainException(string message, string endUserMessage) : this(message)
		{
			this.endUserMessage = endUserMessage;
		}

		public DomainException(string message, Exception innerException) : base(message, innerException) { }

		public DomainException(string message, string endUserMessage, Exception innerException) : this(message, innerException)
		{
			this.endUserMessage = endUserMessage;
		}

		/// <summary>
		/// This sets only ErrorCodeValue; ErrorCode derives its string from it on each read.
		/// </summary>
		public DomainException(string message, string endUserMessage, Enum errorCode) : this(message, endUserMessage)
		{
			ErrorCodeValue = errorCode;
		}

		public DomainException(string message, string endUserMessage, Enum errorCode, Exception innerException) : this(message, endUserMessage, innerException)
		{
			ErrorCodeValue = errorCode;
		}

		/// <summary>
		/// Passes a null end-user message, so EndUserMessage stays null.
		/// </summary>
		public DomainException(string message, Enum errorCode, Exception innerException) : this(message, null, errorCode, innerException) { }

		public DomainException(string message, Enum errorCode) : this(message, null, errorCode) { }

		/// <summary>
		/// The message is whatever EnumUtils.GetDescription returns for the code, and the code is
		/// also stored as ErrorCodeValue.
		/// </summary>
		public DomainException(Enum errorCode) : this(EnumUtils.GetDescription(errorCode), null, errorCode) { }

		protected DomainException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// Prefers a FrontText entry when it exists and holds a string. Otherwise it reads
			// EndUserMessage, and GetString throws SerializationException if that entry is absent.
			endUserMessage = GetOptionalString(info, "FrontText") ?? info.GetString(nameof(EndUserMessage));
			// GetValue also throws when LogLevel is missing, while a stored null maps to Default.
			var logLevelObj = info.GetValue("LogLevel", typeof(ApiExceptionLogLevel));
			LogLevel = logLevelObj == null ? ApiExceptionLogLevel.Default : (ApiExceptionLogLevel)logLevelObj;
		}

		/// <summary>
		/// Scans the entries instead of calling GetString, so a missing name yields null rather
		/// than an exception. A non-string value also yields null.
		/// </summary>
		private static string GetOptionalString(SerializationInfo info, string name)
		{
			foreach (var entry in info)
			{
				if (entry.Name == name)
					return entry.Value as string;
			}

			return null;
		}

		#region IEndUserException

		#region Строковая версия

		public string EndUserMessage => endUserMessage;

		private readonly string endUserMessage;

		#endregion

		#region Enum версия

		public Enum ErrorCodeValue { get; }

		[Obsolete("Use ErrorCode instead")]
		public string Code { get; set; }

		public string ErrorCode
		{
			get
			{
				// Null when no enum code was given; otherwise it is the string
				// EnumUtils.GetErrorCode produces.
				return ErrorCodeValue == null ? null : EnumUtils.GetErrorCode(ErrorCodeValue);
			}
		}

		#endregion

		#endregion

		/// <summary>
		/// Returns the instance itself, so IEndUserException callers can reach it as an Exception.
		/// </summary>
		public Exception BaseException => this;

		#region ISerializable members

		[SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Base data goes first, then the two entries the deserializing constructor reads back.
			base.GetObjectData(info, context);
			info.AddValue(nameof(EndUserMessage), EndUserMessage);
			info.AddValue("LogLevel", LogLevel);
		}

		#endregion
	}
}

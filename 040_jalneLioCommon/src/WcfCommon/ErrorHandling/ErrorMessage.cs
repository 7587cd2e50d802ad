/*
 * Data contract for an error body built from an exception. It always carries the message and the
 * exception's short type name, and fills in the code, error code and description only when the
 * exception is an ApiException.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Exceptions;

namespace jalneLio.Common.WcfCommon.ErrorHandling
{
	[DataContract]
	public class ErrorMessage
	{
		public ErrorMessage(Exception exception)
		{
			this.Message = exception.Message;
			this.Exception = exception.GetType().Name;
			if (exception is ApiException apiException)
			{
				Code = apiException.Code;
				ErrorCode = apiException.ErrorCode;
				Description = apiException.Description;
			}
		}

		[DataMember(Name = "message")]
		public string Message { get; set; }

		[DataMember(Name = "exception")]
		public string Exception { get; set; }

		/// <summary>
		/// Left out of the serialized output when null, whereas errorCode and description are
		/// written even when they are null.
		/// </summary>
		[DataMember(Name = "code", IsRequired = false, EmitDefaultValue = false)]
		public string Code { get; set; }

		[DataMember(Name = "errorCode", IsRequired = false)]
		public string ErrorCode { get; set; }


		[DataMember(Name = "description", IsRequired = false)]
		public string Description { get; set; }
	}
}

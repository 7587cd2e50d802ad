/*
 * Warning entry with a code, an error code and a message. Unlike the other contracts here, its
 * wire names are capitalized: Code, ErrorCode, Message.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class WarningInfo
	{
		public WarningInfo(string code, string errorCode, string message)
		{
			Code = code;
			ErrorCode = errorCode;
			Message = message;
		}

		[DataMember(Name = "Code")]
		public string Code { get; private set; }

		[DataMember(Name = "ErrorCode")]
		public string ErrorCode { get; private set; }

		[DataMember(Name = "Message")]
		public string Message { get; private set; }
	}
}

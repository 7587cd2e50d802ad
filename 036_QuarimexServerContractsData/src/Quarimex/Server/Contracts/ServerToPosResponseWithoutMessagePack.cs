/*
 * Builds the server's reply to a point-of-sale request; the private constructor means instances
 * come only from the three factory methods, each setting Status to Error, Ok or Maintenance.
 */
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts
{
	[DataContract]
	public sealed class ServerToPosResponse
	{
		[Obsolete("Use ResponseStatus instead")]
		[DataMember(Name = "isError", IsRequired = true)]
		public bool IsError { get; private set; }
		[DataMember(Name = "errorText", IsRequired = true)]
		public string ErrorText { get; private set; }
		[DataMember(Name = "body")]
		public string Body { get; private set; }
		[DataMember(Name = "status")]
		public ResponseStatus Status { get; private set; }
		/// <summary>
		/// Has no DataMember attribute, so it is not serialized and only travels with the
		/// in-process object.
		/// </summary>
		public Exception Exception { get; private set; }
		private ServerToPosResponse() { }
		public static ServerToPosResponse CreateErrorResult(string errorText, Exception ex = null)
		{
			return new ServerToPosResponse
				{
					IsError = true,
					ErrorText = errorText,
					Exception = ex,
					Status = ResponseStatus.Error
				};
		}
		public static ServerToPosResponse CreateResult(string body)
		{
			return new ServerToPosResponse
				{
					IsError = false,
					Body = body,
					Status = ResponseStatus.Ok
				};
		}
		public static ServerToPosResponse CreateMaintenance()
		{
			// IsError stays false and ErrorText and Body stay null, so only Status marks
			// maintenance.
			return new ServerToPosResponse { Status = ResponseStatus.Maintenance };
		}
	}
}

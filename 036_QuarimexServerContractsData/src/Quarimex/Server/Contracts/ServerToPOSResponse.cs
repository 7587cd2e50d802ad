/*
 * Server reply to a POS, serializable both as a data contract and with MessagePack, where only the
 * keyed members are written. Factory methods build error, text body, byte body and maintenance
 * replies. Each sets the status, and all but the maintenance reply also set the legacy error flag
 * and the error details.
 */
using System;
using MessagePack;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts
{
	
	/// <summary>
	/// False maps members by integer key, not by name. Body, IsError and Exception are ignored, so
	/// a string body never reaches MessagePack readers.
	/// </summary>
	[MessagePackObject(false)]
	[DataContract]
	public sealed class ServerToPOSResponse
	{
		[Obsolete("Use ResponseStatus instead")]
		[IgnoreMember]
		[DataMember(Name = "isError", IsRequired = true)]
		public bool IsError { get; protected set; }

		[Key(0)]
		[DataMember(Name = "errorText", IsRequired = true)]
		public string ErrorText { get; protected set; }

		[IgnoreMember]
		[DataMember(Name = "body")]
		public string Body { get; protected set; }

		[Key(1)]
		[DataMember(Name = "bodyRaw")]
		public byte[] BodyRaw { get; protected set; }

		[Key(2)]
		[DataMember(Name = "status")]
		public ResponseStatus Status { get; protected set; }

		[Key(3)]
		[DataMember(Name = "errorDetails")]
		public ErrorDetails ErrorDetails { get; set; }

		[IgnoreMember] 
		public Exception Exception { get; protected set; }

		/// <summary>
		/// The exception stays in memory only; neither serializer writes it.
		/// </summary>
		public static ServerToPOSResponse CreateErrorResult(string errorText, Exception ex = null)
		{
			return new ServerToPOSResponse
			{
				IsError = true,
				ErrorText = errorText,
				Exception = ex,
				Status = ResponseStatus.Error,
				ErrorDetails = ErrorDetails.GeneralError
			};
		}

		public static ServerToPOSResponse CreateResult(string body)
		{
			return new ServerToPOSResponse
			{
				IsError = false,
				Body = body,
				Status = ResponseStatus.Ok,
				ErrorDetails = ErrorDetails.None
			};
		}

		public static ServerToPOSResponse CreateResult(byte[] body)
		{
			return new ServerToPOSResponse
			{
				IsError = false,
				BodyRaw = body,
				Status = ResponseStatus.Ok,
				ErrorDetails = ErrorDetails.None
			};
		}

		/// <summary>
		/// Only Status is set, so the other members keep their defaults.
		/// </summary>
		public static ServerToPOSResponse CreateMaintenance()
		{
			return new ServerToPOSResponse
			{
				Status = ResponseStatus.MaintenanceOnServer
			};
		}

		public ServerToPOSResponse()
		{
		}
	}
}

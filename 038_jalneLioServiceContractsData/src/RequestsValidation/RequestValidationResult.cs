/*
 * Base result of a request validation, holding a success flag, a message and a status code for
 * both data contract and protobuf serialization. The ProtoInclude tag 1010 lets protobuf restore
 * an UpdateUocIdResult from a base-typed message.
 */
using System.Runtime.Serialization;
using jalneLio.Common.Enums;
using jalneLio.Service.Contracts.Data.AdminActions;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.RequestsValidation
{
	[DataContract]
	[ProtoContract]
	[ProtoInclude(1010, typeof(UpdateUocIdResult))]
	public class RequestValidationResult
	{
		[DataMember]
		[ProtoMember(1)]
		public bool IsSuccess { get; set; }

		[DataMember]
		[ProtoMember(2)]
		public string Message { get; set; }

		[DataMember]
		[ProtoMember(3)]
		public RequestValidationStatusCode StatusCode { get; set; }
	}
}

/*
 * Adds a nullable UocId, under protobuf tag 1, to the inherited request validation result.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;
using jalneLio.Service.Contracts.Data.RequestsValidation;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
	[DataContract]
	[ProtoContract]
	public class UpdateUocIdResult: RequestValidationResult
	{
		[DataMember]
		[ProtoMember(1)]
		public Guid? UocId { get; set; }
	}
}

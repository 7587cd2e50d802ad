/*
 * Basic description of a running task for both serializers: its id, operation name, creation time
 * and progress text, and whether it can be cancelled.
 */
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Task
{
    [DataContract]
    [ProtoContract]
    public class TaskInfo
    {
		/// <summary>
		/// Every member is marked required for protobuf, so each must be set before the object is
		/// sent.
		/// </summary>
		[DataMember]
		[ProtoMember(1, IsRequired = true)]
        public Uuid Id { get; set; }

		[DataMember]
		[ProtoMember(2, IsRequired = true)]
        public string OperationName { get; set; }

		[DataMember]
		[ProtoMember(3, IsRequired = true)]
        public GrpcDateTime Created { get; set; }

		[DataMember]
		[ProtoMember(4, IsRequired = true)]
        public string ProgressStr { get; set; }

		[DataMember]
		[ProtoMember(5, IsRequired = true)]
        public bool IsCancelable { get; set; }
    }
}

using System;
using System.Runtime.Serialization;

using ProtoBuf;

namespace jalneLio.Service.Contracts.CommonGrpc.Data
{
    /// <summary>
    /// A Guid as carried by protobuf (gRPC) and data contracts.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class Uuid
    {
        /// <summary>
        /// For serializers.
        /// </summary>
        private Uuid()
        {
        }

        public Uuid(Guid value)
        {
            Value = value;
        }

        [DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid Value { get; private set; }
    }
}

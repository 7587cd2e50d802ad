/*
 * Identifies a combo category by Id and Name and marks it as deleted when needed, serializable
 * through both data contracts and protobuf-net.
 */
using System;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract, ProtoContract]
    public class ComboCategory
    {
        [DataMember(IsRequired = true), ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true), ProtoMember(2, IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true), ProtoMember(3, IsRequired = true)]
        public bool IsDeleted { get; set; }

        public override string ToString()
        {
            // The ToString output leaves out IsDeleted, so a deleted category and a live one with
            // the same Id and Name print the same.
            return $"Id:{Id}, Name:{Name}";
        }
    }
}

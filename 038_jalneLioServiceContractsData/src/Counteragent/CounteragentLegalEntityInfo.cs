/*
 * Describes a counteragent legal entity whose values are set once through the public constructor.
 * The private parameterless constructor and private setters let the serializers rebuild an
 * instance.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Counteragent {
	[DataContract]
    [ProtoContract]
	public class CounteragentLegalEntityInfo {
		private CounteragentLegalEntityInfo() { }

		public CounteragentLegalEntityInfo(Guid id, string name, string address, string email, string phone) {
			Id = id;
			Name = name;
			Address = address;
			Email = email;
			Phone = phone;
		}

		[DataMember(IsRequired = true)]
        [ProtoMember(1)]
        public Guid Id { get; private set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2)]
        public string Name { get; private set; }

        /// <summary>
        /// Address, Email and Phone may be absent from the DataContract payload, while Id and Name
        /// must be present.
        /// </summary>
        [DataMember(IsRequired = false)]
        [ProtoMember(3)]
        public string Address { get; private set; }
        
        [DataMember(IsRequired = false)]
        [ProtoMember(4)]
        public string Email { get; private set; }
        
        [DataMember(IsRequired = false)]
        [ProtoMember(5)]
        public string Phone { get; private set; }
	}
}

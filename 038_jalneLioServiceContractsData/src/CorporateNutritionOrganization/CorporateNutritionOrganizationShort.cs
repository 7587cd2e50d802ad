/*
 * Carries the short form of a corporate nutrition program (id, name and active flag) for
 * DataContract and protobuf-net. Its ToString prints these three values in the same format the
 * full record uses.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.CorporateNutritionOrganization {
	[DataContract]
    [ProtoContract]
	public class CorporateNutritionOrganizationShort {
		[DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public string Name { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public bool IsActive { get; set; }

		public override string ToString() {
			return string.Format("Id:{0}, Name:{1}, IsActive:{2}", Id, Name, IsActive);
		}
	}
}

/*
 * A payment type that adds a code and, unlike its sibling types, accepts a null id. The private
 * constructor is there for deserialization.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.DeliveryIntegration {
	[DataContract]
	[ProtoContract]
	public class PaymentType : AbstractApiData {
		private PaymentType() {
		}

		public PaymentType(string name, string code, Guid? id) : base(name, id) {
			Code = code;
		}

		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
        public string Code { get; set; }
	}
}

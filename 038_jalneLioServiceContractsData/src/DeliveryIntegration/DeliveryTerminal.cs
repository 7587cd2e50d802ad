/*
 * A delivery terminal with a name and a non-null id. The private constructor is there for
 * deserialization.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.DeliveryIntegration {
	[DataContract]
	[ProtoContract]
	public class DeliveryTerminal : AbstractApiData {
		private DeliveryTerminal() {
		}

		public DeliveryTerminal(string name, Guid id) : base(name, id) {
		}
	}
}

/*
 * Serves as the base for delivery-integration items that have a name and an optional id.
 * Protobuf-net maps each subtype to its ProtoInclude tag (100, 200, 300 or 400), so those tags
 * must stay fixed for existing data.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.DeliveryIntegration {
	[DataContract]
	[ProtoContract]
    [ProtoInclude(100, typeof(OrderType))]
    [ProtoInclude(200, typeof(PaymentType))]
    [ProtoInclude(300, typeof(MenuFolder))]
    [ProtoInclude(400, typeof(DeliveryTerminal))]
	public abstract class AbstractApiData {
		protected AbstractApiData() {
		}

		protected AbstractApiData(string name, Guid? id) {
			Name = name;
			Id = id;
		}

		[DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public string Name { get; set; }
        
        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public Guid? Id { get; set; }
	}
}

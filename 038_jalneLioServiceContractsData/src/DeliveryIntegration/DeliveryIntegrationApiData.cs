/*
 * Gathers the order types, payment types, menu folders and delivery terminals of a delivery
 * integration into one payload for DataContract and protobuf-net.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.DeliveryIntegration {
	[DataContract]
	[ProtoContract]
	public class DeliveryIntegrationApiData {
		/// <summary>
		/// Each list starts empty, so a newly created default instance has no null lists.
		/// </summary>
		public DeliveryIntegrationApiData() {
			OrderTypes = new List<OrderType>();
			PaymentTypes = new List<PaymentType>();
			MenuFolders = new List<MenuFolder>();
			DeliveryTerminals = new List<DeliveryTerminal>();
		}

		/// <summary>
		/// The arrays become the IList values as given. Arrays are fixed-size, so Add or Remove on
		/// these lists throws NotSupportedException.
		/// </summary>
		public DeliveryIntegrationApiData(OrderType[] orderTypes, PaymentType[] paymentTypes, MenuFolder[] menuFolders, DeliveryTerminal[] deliveryTerminals) {
			OrderTypes = orderTypes;
			PaymentTypes = paymentTypes;
			MenuFolders = menuFolders;
			DeliveryTerminals = deliveryTerminals;
		}

		[DataMember(IsRequired = true)]
        [ProtoMember(1, IsRequired = true)]
        public IList<OrderType> OrderTypes { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(2, IsRequired = true)]
        public IList<PaymentType> PaymentTypes { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(3, IsRequired = true)]
        public IList<MenuFolder> MenuFolders { get; set; }

        [DataMember(IsRequired = true)]
        [ProtoMember(4, IsRequired = true)]
        public IList<DeliveryTerminal> DeliveryTerminals { get; set; }
	}
}

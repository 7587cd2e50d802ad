using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.DeliveryIntegration {
	/// <summary>
	/// Order type with its delivery kind. The JSON names are fixed lowercase. Proto tag 3 is not
	/// used, and tags 4 and 5 must keep their numbers.
	/// </summary>
	[DataContract]
	[ProtoContract]
	public class OrderTypeInfo {
		/// <summary>
		/// Идентификатор типа заказа
		/// </summary>
		[DataMember(IsRequired = true, Name = "id")]
		[ProtoMember(1, IsRequired = true)]
		public Guid Id { get; set; }

		/// <summary>
		/// Название типа заказа
		/// </summary>
		[DataMember(IsRequired = true, Name = "name")]
		[ProtoMember(2, IsRequired = true)]
		public string Name { get; set; }

		/// <summary>
		/// Тип заказа - Самовывоз / Доставка
		/// </summary>
		[DataMember(IsRequired = true, Name = "deliveryType")]
		[ProtoMember(4, IsRequired = true)]
		public DeliveryType DeliveryType { get; set; }

		/// <summary>
		/// Флаг, обозначающий, удален ли тип заказа
		/// </summary>
		[DataMember(IsRequired = true, Name = "isDeleted")]
		[ProtoMember(5, IsRequired = true)]
		public bool IsDeleted { get; set; }

		/// <summary>
		/// Parameterless constructor for the serializers.
		/// </summary>
		public OrderTypeInfo() {
		}

		/// <summary>
		/// Sets every required field at once.
		/// </summary>
		public OrderTypeInfo(Guid id, string name, DeliveryType deliveryType, bool isDeleted) {
			Id = id;
			Name = name;
			DeliveryType = deliveryType;
			IsDeleted = isDeleted;
		}
	}
}

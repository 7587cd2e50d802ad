/*
 * Describes one application-market product for both the data-contract serializer and protobuf-net.
 * It carries identity, name, description and logo, price and order-count limits, license type,
 * free and hide-price flags, and the applications bundled in the product. Protobuf field numbers 1
 * to 11 identify the members on the wire, so they must not be reused or renumbered once data is
 * exchanged.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.ApplicationMarket
{
	[DataContract]
	[ProtoContract]
	public class AppMarketProduct
	{
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public string Name { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(3, IsRequired = false)]
		public virtual string Description { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(4, IsRequired = false)]
		public string LogoUrl { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(5, IsRequired = true)]
		public decimal Price { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(6, IsRequired = true)]
		public decimal MinOrderCount { get; set; }

		/// <summary>
		/// Unlike MinOrderCount this limit is nullable, so a product can carry no maximum value at
		/// all.
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(7, IsRequired = true)]
		public decimal? MaxOrderCount { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(8, IsRequired = true)]
		public ProductLicenseType LicenseType { get; set; }

		[DataMember(IsRequired = true)]
		[ProtoMember(9, IsRequired = true)]
		public bool IsFree { get; set; }

		[DataMember(IsRequired = false)]
		[ProtoMember(10, IsRequired = false)]
		public bool HidePrice { get; set; }

		/// <summary>
		/// Prints only Id and Name, for example "Id:&lt;guid&gt;, Name:&lt;name&gt;". Price, limits
		/// and the application list are left out of log output.
		/// </summary>
		public override string ToString()
		{
			return string.Format("Id:{0}, Name:{1}", Id, Name);
		}

		/// <summary>
		/// Список с информацией о приложениях в составе продукта.
		/// </summary>
		[DataMember(IsRequired = false)]
		[ProtoMember(11, IsRequired = true)]
		public IList<Application> Applications { get; set; } = new List<Application>();
	}
}

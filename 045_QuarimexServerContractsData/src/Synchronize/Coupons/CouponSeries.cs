using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Coupons
{
	/// <summary>
	/// Серия купонов.
	/// </summary>
	[MessagePackObject()]
	public class CouponSeries
	{
		/// <summary>
		/// Идентификатор серии.
		/// </summary>
		[DataMember(Name = "id", IsRequired = true)]
		[Key(0)]
		public Guid Id { get; set; }

		/// <summary>
		/// Наименование.
		/// </summary>
		[DataMember(Name = "name", IsRequired = true)]
		[Key(1)]
		public string Name { get; set; }

		/// <summary>
		/// Дата и время создания.
		/// </summary>
		[DataMember(Name = "whenCreated", IsRequired = true)]
		[Key(2)]
		public DateTime WhenCreated { get; set; }

		/// <summary>
		/// Список купонов.
		/// New POS expect if the property will be NULL. We cannot set as a requered property
		/// to keep the compatibility with old POSes (&lt;v2.9).
		/// 201709018 -- POSes &gt;=v4.3.3 (braratroBonus ver &gt;= 0.2.0) will ignore this property
		/// because coupons may be too big in size (which was the reason to transmit them separately).
		/// </summary>
		[DataMember(Name = "coupons", IsRequired = false)]
		[IgnoreMember]
		[Obsolete("New POSes receive coupons separately. isRequired changed to false from version 7.3.3")]
		public Coupon[] Coupons { get; set; }
	}
}

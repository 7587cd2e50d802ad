using MessagePack;
using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Coupons
{
	/// <summary>
	/// Купон.
	/// </summary>
	[MessagePackObject()]
	public class Coupon
	{
		/// <summary>
		/// Идентификатор купона.
		/// </summary>
		[DataMember(Name = "id", IsRequired = true)]
		[Key(0)]
		public Guid Id { get; set; }

		/// <summary>
		/// Номер.
		/// </summary>
		[DataMember(Name = "number", IsRequired = true)]
		[Key(1)]
		public string Number { get; set; }

		/// <summary>
		/// Дата активации.
		/// </summary>
		[DataMember(Name = "whenActivated", IsRequired = true)]
		[Key(2)]
		public DateTimeOffset? WhenActivated { get; set; }

		/// <summary>
		/// Признак удаления.
		/// </summary>
		[DataMember(Name = "isDeleted", IsRequired = true)]
		[Key(3)]
		public bool IsDeleted { get; set; }

		/// <summary>
		/// Множественное использование.
		/// </summary>
		[DataMember(Name = "reusable", IsRequired = true)]
		[Key(4)]
		public bool Reusable { get; set; }

		/// <summary>
		/// Идентификатор серии купонов.
		/// </summary>
		/// <remarks>
		/// Для обратной совместимости мы не делаем это поле обязательным. В случае отсутствия
		/// поля мы пытаемся угадать связь купона и серии. Бывают ошибки.
		///
		/// 201709016 [4.3.3] Мы начали сохранять серии в кеш POS. Поэтому поле теперь обязательное,
		/// и должно приходить с сервера.
		/// </remarks>
		[DataMember(Name = "couponSerieId", IsRequired = false)]
		[Key(5)]
		public Guid CouponSerieId { get; set; }
	}
}

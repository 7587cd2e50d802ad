using System;
using System.Collections.Generic;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Coupon
{
	public class CouponSeries : BaseSyncedRevisionEntity
	{
		protected CouponSeries() { }

		/// <summary>
		/// The id is given by the caller, as with Coupon.
		/// </summary>
		public CouponSeries(Guid id, string name, DateTime whenCreated)
		{
			Id = id;
			Name = name;
			WhenCreated = whenCreated;
		}


		/// <summary>
		/// Возвращает или задает имя серии купонов.
		/// </summary>
		public virtual string Name { get; set; }

		/// <summary>
		/// Возвращает или задает время создания серии купонов.
		/// </summary>
		public virtual DateTime WhenCreated { get; set; }

		/// <summary>
		/// Коллекция купонов данной серии. Лениво получается при обращении.
		/// </summary>
		public virtual IList<Coupon> Coupons { get; protected set; }
	}
}

using System;
using jalneLio.Common.Domain.BO.DB;
using NHibernate;
using Quarimex.Pos.Domain.BO.Transaction;
using Quarimex.Pos.Domain.DAL;

namespace Quarimex.Pos.Domain.BO.Coupon
{
	/// <summary>
	/// Can be deleted logically: IsDeleted and WhenDeleted are set instead of removing the row.
	/// </summary>
	public class Coupon : BaseEntity,
		ILogicallyDeletable,
		ILogicallyDeletableReadonly
	{
		protected Coupon() { }

		/// <summary>
		/// The id comes from outside instead of being generated, so callers must keep it unique.
		/// </summary>
		public Coupon(Guid id, string number, CouponSeries series)
		{
			Id = id;
			Number = number;
			Series = series;
		}

		public virtual string Number
		{
			get;
			set;
		}

		/// <summary>
		/// Возвращает или задает серию купонов, к которой принадлежит данный купон.
		/// </summary>
		public virtual CouponSeries Series { get; protected set; }

		/// <summary>
		/// Возвращает или задает время активации купона.
		/// </summary>
		public virtual DateTime? WhenActivated { get; set; }

		/// <summary>
		/// Можно ли использовать повторно после первой активации.
		/// </summary>
		public virtual bool Reusable { get; set; }

		public virtual bool IsDeleted { get; set; }

		public virtual DateTime? WhenDeleted { get; set; }
	}
}

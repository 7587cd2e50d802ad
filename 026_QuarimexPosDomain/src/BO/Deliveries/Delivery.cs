using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.Deliveries
{
	/// <summary>
	/// NHibernate entity with only the default constructor; every field is optional and settable.
	/// </summary>
	public class Delivery : BaseEntity
	{
		/// <summary>
		/// Возвращает или задает дату доставки
		/// </summary>
		public virtual DateTime DeliveryDate { get; set; }

		/// <summary>
		/// DeliveryType is an enum or entity defined elsewhere; its values are not constrained
		/// here.
		/// </summary>
		public virtual DeliveryType DeliveryType { get; set; }

		/// <summary>
		/// Улица доставки
		/// </summary>
		public virtual string Street { get; set; }

		/// <summary>
		/// Город доставки
		/// </summary>
		public virtual string City { get; set; }

		/// <summary>
		/// Возвращает или задает регион доставки
		/// </summary>
		public virtual string Region { get; set; }

		/// <summary>
		/// Местоположение источника информации о доставке.
		/// </summary>
		public virtual string SourceKey { get; set; }

		/// <summary>
		/// Возвращает или задает идентификатор источника заказа.
		/// </summary>
		public virtual string MarketingSource { get; set; }
	}
}

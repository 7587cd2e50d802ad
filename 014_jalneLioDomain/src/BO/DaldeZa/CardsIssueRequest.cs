using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.DaldeZa
{
	/// <summary>
	/// Заявка на выдачу магнитных карт на сумму
	/// </summary>
	public class CardsIssueRequest : BaseEntity
	{
		protected CardsIssueRequest() { }

		/// <summary>
		/// Status, quantity and the range are left at defaults; the range bounds stay null until
		/// set.
		/// </summary>
		public CardsIssueRequest(LegalEntity legalEntity, DateTime whenRequested, DateTime expirationDate)
		{
			LegalEntity = legalEntity;
			WhenRequested = whenRequested;
			ExpirationDate = expirationDate;
		}

		/// <summary>
		/// Юридическое лицо
		/// </summary>
		public virtual LegalEntity LegalEntity { get; set; }

		/// <summary>
		/// Статус
		/// </summary>
		public virtual CardsIssueReuqestStatus Status { get; set; }

		/// <summary>
		/// Количество
		/// </summary>
		public virtual long Quantity { get; set; }

		/// <summary>
		/// Диапазон начала
		/// </summary>
		public virtual long? RangeBegining { get; set; }

		/// <summary>
		/// Диапазон окончания
		/// </summary>
		public virtual long? RangeEnd { get; set; }

		/// <summary>
		/// Дата и время подачи заявки
		/// </summary>
		public virtual DateTime WhenRequested { get; set; }

		/// <summary>
		/// Срок действия
		/// </summary>
		public virtual DateTime ExpirationDate { get; set; }
	}
}

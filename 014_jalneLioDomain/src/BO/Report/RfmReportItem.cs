using jalneLio.Common.Domain.BO.DB;
using System;

using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Report
{
	/// <summary>
	/// Строка в списке RFM-отчётов.
	/// </summary>
	public class RfmReportItem : BaseEntity, ILoginEntryLinkedEntity
	{
		protected RfmReportItem()
		{
		}

		/// <summary>
		/// rfmReport must not be null. LastVisitedOrganizationId may be null.
		/// </summary>
		public RfmReportItem(Guid loginEntryId, Guid specificLoginInfoId, Guid? lastVisitedOrganizationId, [NotNull] RfmReport rfmReport, MonetaryGroup monetary, FrequencyGroup frequency, RecencyGroup recency, decimal ordersSum)
		{
			LoginEntryId = loginEntryId;
			SpecificLoginInfoId = specificLoginInfoId;
			LastVisitedOrganizationId = lastVisitedOrganizationId;
			RfmReport = rfmReport;

			Monetary = monetary;
			Frequency = frequency;
			Recency = recency;
			OrdersSum = ordersSum;
		}

		/// <summary>
		/// Идентификатор гостя.
		/// </summary>
		public virtual Guid LoginEntryId
		{
			get; protected set;
		}

		/// <summary>
		/// Идентификатор логина для ресторана с регистрацией гостя.
		/// </summary>
		public virtual Guid SpecificLoginInfoId
		{
			get; protected set;
		}

		/// <summary>
		/// Идентификатор последнего посещённого ресторана.
		/// </summary>
		public virtual Guid? LastVisitedOrganizationId
		{
			get; protected set;
		}

		/// <summary>
		/// RFM-отчёт, к которому относится строка.
		/// </summary>
		public virtual RfmReport RfmReport
		{
			get; protected set;
		}

		/// <summary>
		/// Группа Monetary.
		/// </summary>
		public virtual MonetaryGroup Monetary
		{
			get; protected set;
		}

		/// <summary>
		/// Группа Frequency.
		/// </summary>
		public virtual FrequencyGroup Frequency
		{
			get; protected set;
		}

		/// <summary>
		/// Группа Recency.
		/// </summary>
		public virtual RecencyGroup Recency
		{
			get; protected set;
		}

		/// <summary>
		/// Сумма заказов гостя за 12 месяцев.
		/// </summary>
		public virtual decimal OrdersSum
		{
			get; protected set;
		}
	}
}

/*
 * Persisted RFM report of a company, stamped with its calculation time, that stores the result
 * matrix as a JSON string.
 */
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;
using System;

using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Report
{
	/// <summary>
	/// Отчёт RFM
	/// </summary>
	public class RfmReport : BaseRevisionEntity, ICompanyEntity, ICompanyIdLinkedEntity
	{
		protected RfmReport()
		{
		}

		public RfmReport([NotNull] Company company, DateTime whenCreated)
		{
			Company = company;
			WhenCreated = whenCreated;
		}

		/// <summary>
		/// Read through the Company reference, so it throws when Company is null.
		/// </summary>
		public virtual short CompanyId => Company.Id;

		/// <summary>
		/// Компания
		/// </summary>
		public virtual Company Company
		{
			get; protected set;
		}

		/// <summary>
		/// Дата расчёта
		/// </summary>
		public virtual DateTime WhenCreated
		{
			get; protected set;
		}

		#region Переносимый в JSON результат

		protected virtual string Result { get; set; }

		public virtual RfmReportResult RfmReportResult
		{
			// Result changes only through this setter, so edits to a returned object are stored
			// only once it is assigned back; a null Result or a null value maps to null.
			get => Result?.FromJson<RfmReportResult>();
			set => Result = value?.ToJson();
		}

		#endregion
	}
}

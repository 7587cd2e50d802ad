/*
 * Records a company's archive counter calculation run. It adds no state of its own: the public
 * constructor passes the company id, the optional processed date and the date to process to the
 * shared base, and the type is marked for company export.
 */
using System;
using jalneLio.Common.Domain;

namespace jalneLio.Domain.BO.Archive
{
	public class ArchiveCountersCalculation : BaseArchiveDataProcessing, ICompanyExportEntity
	{
		#region Protected constructors

		protected ArchiveCountersCalculation()
		{
		}

		#endregion

		#region Public constructors

		public ArchiveCountersCalculation(short companyId, DateTime? processedDate, DateTime dateToProcess) 
			: base(companyId, processedDate, dateToProcess)
		{
		}

		#endregion
	}
}

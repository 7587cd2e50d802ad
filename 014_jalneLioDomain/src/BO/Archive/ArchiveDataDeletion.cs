/*
 * Records an archive data deletion run for a company. It adds no state: the public constructor
 * passes the company id, the optional processed date and the date to process to the shared base.
 */
using System;

namespace jalneLio.Domain.BO.Archive
{
	public class ArchiveDataDeletion : BaseArchiveDataProcessing
	{
		#region Protected constructors

		protected ArchiveDataDeletion()
		{
		}

		#endregion

		#region Public constructors

		public ArchiveDataDeletion(short companyId, DateTime? processedDate, DateTime dateToProcess) 
			: base(companyId, processedDate, dateToProcess)
		{
		}

		#endregion
	}
}

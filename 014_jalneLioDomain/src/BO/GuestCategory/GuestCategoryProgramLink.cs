/*
 * Links a guest category to a program id as a revisioned, exportable row.
 */
using System;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.BO.GuestCategory
{
	public class GuestCategoryProgramLink : BaseRevisionEntity, ICompanyExportEntity
	{
		/// <summary>
		/// Stores both values without checks; the public parameterless constructor leaves
		/// GuestCategory null and ProgramId empty.
		/// </summary>
		public GuestCategoryProgramLink(Domain.BO.DaldeZa.GuestCategory guestCategory, Guid programId)
		{
			GuestCategory = guestCategory;
			ProgramId = programId;
		}

		public GuestCategoryProgramLink()
		{
		}

		public virtual Guid ProgramId { get; protected set; }
		public virtual Domain.BO.DaldeZa.GuestCategory GuestCategory { get; protected set; }
	}
}

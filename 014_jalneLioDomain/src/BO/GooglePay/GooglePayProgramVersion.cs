/*
 * Binds a loyalty class id to a Google Pay program, one row per version of that program.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.GooglePay
{
	public class GooglePayProgramVersion : BaseRevisionEntity, ICompanyExportEntity
	{
		protected GooglePayProgramVersion()
		{
		}

		public GooglePayProgramVersion(string loyaltyClassId, GooglePayProgram googlePayProgram)
		{
			LoyaltyClassId = loyaltyClassId;
			GooglePayProgram = googlePayProgram;
		}

		public virtual string LoyaltyClassId { get; protected set; }
		public virtual GooglePayProgram GooglePayProgram { get; set; } = null!;
		/// <summary>
		/// Read from GooglePayProgram, so it throws while the program is null.
		/// </summary>
		public virtual Guid GooglePayProgramId => GooglePayProgram.Id;
	}
}

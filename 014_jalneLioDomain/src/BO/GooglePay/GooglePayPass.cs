/*
 * Records one Google Pay loyalty pass issued for a magnet card under a program, marked as test or
 * not, and stamped with its creation time.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.GooglePay
{
	public class GooglePayPass : BaseRevisionEntity, ICompanyExportEntity
	{
		protected GooglePayPass()
		{
		}

		public GooglePayPass(string loyaltyObjectId, MagnetCard magnetCard, bool isTest,
			GooglePayProgram googlePayProgram)
		{
			LoyaltyObjectId = loyaltyObjectId;
			MagnetCard = magnetCard;
			IsTest = isTest;
			GooglePayProgram = googlePayProgram;
			// Takes the creation time from SystemTime.Now at construction.
			WhenCreated = SystemTime.Now;
		}

		public virtual string LoyaltyObjectId { get; protected set; }
		public virtual MagnetCard? MagnetCard { get; protected set; }
		/// <summary>
		/// Null-propagation yields null when no card is set.
		/// </summary>
		public virtual Guid? MagnetCardId => MagnetCard?.Id;
		public virtual bool IsTest { get; protected set; }
		public virtual DateTime WhenCreated { get; protected set; }
		public virtual GooglePayProgram GooglePayProgram { get; set; } = null!;
		/// <summary>
		/// Dereferences GooglePayProgram, so it throws if the program is null.
		/// </summary>
		public virtual Guid GooglePayProgramId => GooglePayProgram.Id;
		public virtual long? LastSentRevision { get; set; }
	}
}

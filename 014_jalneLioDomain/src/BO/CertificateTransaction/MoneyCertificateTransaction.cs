/*
 * Serves as the base for certificate transactions that move money. It stores the sum, the balance
 * before the operation, the guest and the program. ProgramId is left out of the export. Each
 * subclass decides how to find the related order.
 */
using System;
using jalneLio.Common.Domain;
using jalneLio.Domain.BO.Certificate;
using jalneLio.Domain.BO.JalneLioOperations;
using jalneLio.Domain.Helpers;

namespace jalneLio.Domain.BO.CertificateTransaction
{
	public abstract class MoneyCertificateTransaction : CertificateTransaction
	{
		protected MoneyCertificateTransaction()
		{
		}

		/// <summary>
		/// Sum is stored as given, without a sign check; subclasses such as the payment
		/// cancellation add their own rules.
		/// </summary>
		protected MoneyCertificateTransaction(Guid id, Certificate.Certificate certificate, Guid? sliId, decimal sum, decimal? balanceBefore,
			Organization organization, DateTimeOffset? createdOn, Guid? programId, Guid? terminalGroupId) 
			: base(id, certificate, organization, createdOn, terminalGroupId)
		{
			Sum = sum;
			BalanceBefore = balanceBefore;
			SpecificLoginInfoId = sliId;
			ProgramId = programId;
		}

		public virtual decimal Sum { get; protected set; }
		public virtual decimal? BalanceBefore { get; set; }

		public virtual Guid? SpecificLoginInfoId { get; protected set; }
		
		[CompanyExportIgnore("Not exists in DB.")]
		public virtual Guid? ProgramId { get; protected set; }

		/// <summary>
		/// Subclasses return the related order, or null when there is none.
		/// </summary>
		public abstract JalneLioOrder TryGetOrderById(IOrderProvider orderProvider);
	}
}

using System;
using System.Runtime.Serialization;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	/// <summary>
	/// A payment made from a certificate; it adds nothing to MoneyCertificateTransaction and
	/// reorders constructor arguments into the base call.
	/// </summary>
	[DataContract]
	public class PayFromCertificateTransaction : MoneyCertificateTransaction
	{
		public PayFromCertificateTransaction(Guid id, Guid certificateId, decimal sum, decimal? balanceBefore, DateTimeOffset createdOn, Guid? programId) : base(id, createdOn, certificateId, sum, balanceBefore, programId)
		{
		}

		public PayFromCertificateTransaction()
		{
		}
	}
}

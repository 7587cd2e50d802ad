/*
 * Records a change to a certificate's description. The description is stored as given, with no
 * check, so it may be null or empty. All other fields come from the shared certificate snapshot.
 */
using System;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.BO.CertificateTransaction
{
	public class ChangeCertificateTransaction : BizOrApiCertificateTransaction
	{
		protected ChangeCertificateTransaction()
		{
		}

		public ChangeCertificateTransaction(Guid id, Certificate.Certificate certificate, string description,
			Organization organization, DateTimeOffset? createdOn = null, IBizUserOrApiClient user = null, Guid? terminalGroupId = null)
			: base(id : id, certificate : certificate, organization : organization, createdOn : createdOn, user : user, terminalGroupId : terminalGroupId)
		{
			Description = description;
		}

		public virtual string Description { get; set; }

		public override TransactionType TransactionType => TransactionType.ChangeCertificateDescription;
	}
}

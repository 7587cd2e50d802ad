/*
 * Serves as the base for certificate transactions that a business user or an API client can start.
 * After the shared certificate snapshot is taken, it records which kind of user acted by setting
 * at most one of two ids, and rejects any other user type.
 */
using System;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.BO.Certificate;
using jalneLio.Domain.BO.DaldeZa;

namespace jalneLio.Domain.BO.CertificateTransaction
{
	public abstract class BizOrApiCertificateTransaction : CertificateTransaction
	{
		protected BizOrApiCertificateTransaction()
		{
		}

		protected BizOrApiCertificateTransaction(Guid id, Certificate.Certificate certificate, Organization organization,
			DateTimeOffset? createdOn = null, IBizUserOrApiClient user = null, Guid? terminalGroupId = null) 
			: base(id : id, certificate : certificate, initiatorOrganization : organization, createdOn : createdOn, terminalGroupId : terminalGroupId)
		{
			// With no user, both ids stay null and the transaction is still valid.
			if (user == null)
				return;

			// Each branch sets its own id and returns, so at most one of ApiClientId and
			// DaldeZaLoginEntryId is ever filled.
			if (user is ApiClientLoginEntry apiClientLoginEntry)
			{
				ApiClientId = apiClientLoginEntry.Id;
				return;
			}

			if (user is DaldeZaLoginEntry daldeZaLoginEntry)
			{
				DaldeZaLoginEntryId = daldeZaLoginEntry.Id;
				return;
			}

			// Any other IBizUserOrApiClient implementation throws, so adding a new user type
			// requires a new branch here.
			throw new ArgumentOutOfRangeException(nameof(user), $"Unknown type of user with Id={user.Id}.");
		}

		public virtual Guid? DaldeZaLoginEntryId { get; protected set; }
		public virtual Guid? ApiClientId { get; protected set; }
	}
}

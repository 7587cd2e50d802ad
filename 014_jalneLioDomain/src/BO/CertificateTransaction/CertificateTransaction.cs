/*
 * Defines the base of all certificate transactions. The constructor takes a snapshot of the
 * certificate at the time of the transaction: its counteragent, guest, company, block reason and
 * status, along with the initiating organization, the creation time and the terminal group.
 * Subclasses then overwrite the status or guest where their operation changes them. The abstract
 * TransactionType serves as the discriminator column named dtype for company export, and some
 * derived properties are read live from the certificate and left out of the export.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.Api;
using jalneLio.Domain.BO.Certificate;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.BO.JalneLioOperations;
using jalneLio.Domain.BO.Transaction;
using jalneLio.Domain.Helpers;

namespace jalneLio.Domain.BO.CertificateTransaction
{
	[CompanyExportAggregateClass]
	public abstract class CertificateTransaction : BaseRevisionEntity, ITransaction, ICompanyEntity
	{
		/// <summary>
		/// Each subclass returns a fixed TransactionType, and that value distinguishes the rows in
		/// export under the column name dtype.
		/// </summary>
		[CompanyExportDiscriminator]
		[CompanyExportDbColumnName("dtype")]
		public abstract TransactionType TransactionType { get; }

		protected CertificateTransaction()
		{
		}

		/// <summary>
		/// Everything except id, organization and terminal group is copied from the certificate, so
		/// the record keeps the values the certificate had when the transaction was created.
		/// </summary>
		protected CertificateTransaction(Guid id, Certificate.Certificate certificate, Organization initiatorOrganization,
			DateTimeOffset? createdOn = null, Guid? terminalGroupId = null)
		{
			if (certificate == null)
				throw new ArgumentNullException(nameof(certificate));

			Id = id;
			// When no time is given, the current time from SystemTime.NowOffset is used.
			CreatedOn = createdOn ?? SystemTime.NowOffset;
			Certificate = certificate;
			// This runs the counteragent validation, so a certificate that is not guest-typed and
			// has no counteragent makes the constructor throw.
			SetCounteragent(certificate.CounteragentType, certificate.Counteragent);
			CertificateGuestId = certificate.SpecificLoginInfo?.Id;
			Organization = initiatorOrganization;
			Company = certificate.Company;
			BlockReason = certificate.BlockReason;
			Status = certificate.Status;
			TerminalGroupId = terminalGroupId;
		}
		
		[CompanyExportCanBeNull]
		public virtual Organization Organization { get; protected set; }
		
		/// <summary>
		/// These are read from the current Certificate on each access rather than stored, and they
		/// are left out of the export.
		/// </summary>
		[CompanyExportIgnore]
		public virtual Organization Emitent => Certificate.Emitent;


		public virtual DateTimeOffset CreatedOn { get; protected set; }
		public virtual Certificate.Certificate Certificate { get; set; }

		public virtual CertificateCounteragentType CounteragentType { get; set; }
		public virtual Guid? CertificateGuestId { get; protected set; }
		public virtual Guid? CounteragentOrganizationId { get; protected set; }
		public virtual Guid? CounteragentLegalEntityId { get; protected set; }
		public virtual string BlockReason { get; set; }
		public virtual CertificateStatus Status { get; set; }
		
		[CompanyExportIgnore]
		public virtual Guid OrganizationNetworkId => Certificate.OrganizationNetworkId;

		public virtual Company Company { get; protected set; }
		/// <summary>
		/// This is derived from Company, so reading it when Company is null throws.
		/// </summary>
		public virtual short CompanyId => Company.Id;
		public virtual Guid? TerminalGroupId { get; set; }

		/// <summary>
		/// This only reassigns Company; the certificate and the other copied fields are left
		/// unchanged.
		/// </summary>
		public virtual void MigrateToCompany(Company company) => Company = company;

		/// <summary>
		/// Clears both counteragent ids, then sets the one that matches the type. For example,
		/// Organization with a counteragent id of X gives CounteragentOrganizationId X and
		/// CounteragentLegalEntityId null. Guest stores neither, and an unknown type throws.
		/// </summary>
		protected virtual void SetCounteragent(CertificateCounteragentType counteragentType, ICertificateCounteragent counteragent)
		{
			ValidateCounteragent(counteragentType, counteragent);

			CounteragentLegalEntityId = null;
			CounteragentOrganizationId = null;
			CounteragentType = counteragentType;

			var guid = counteragent?.CertificateCounteragentId;

			switch (CounteragentType)
			{
				case CertificateCounteragentType.LegalEntity:
					CounteragentLegalEntityId = guid;
					break;
				case CertificateCounteragentType.Organization:
					CounteragentOrganizationId = guid;
					break;
				case CertificateCounteragentType.Guest:
					break;
				default:
					throw new ArgumentOutOfRangeException(nameof(counteragentType));
			}
		}

		/// <summary>
		/// A null counteragent is allowed only when the type is Guest.
		/// </summary>
		protected virtual void ValidateCounteragent(CertificateCounteragentType counteragentType, ICertificateCounteragent counteragent)
		{
			if (counteragent == null && counteragentType != CertificateCounteragentType.Guest)
				throw new InvalidOperationException("Counteragent can't be null for non-guest counteragent type.");
		}
	}
}

using System;
using System.Diagnostics.CodeAnalysis;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Exceptions;
using JetBrains.Annotations;

// ReSharper disable once CheckNamespace
namespace jalneLio.Domain.BO
{
	/// <summary>
	/// A guest's balance in one wallet. The guest profile and the wallet must belong to the same
	/// company.
	/// </summary>
	public class UserWallet : BaseRevisionEntity, IEvreRiaCompanyEntity, IMigratableToCompanyEntity, ISpecificLoginInfoEntity, ICompanyEntity
	{
		[UsedImplicitly]
		protected UserWallet()
		{
		}

		public UserWallet(Guid id, SpecificLoginInfo specificLoginInfo, Wallet wallet)
		{
			// Rejects profiles and wallets from different companies before any field is set.
			if (specificLoginInfo.CompanyId != wallet.CompanyId) {
				throw new CommonInvalidOperationException($"Specific login's company ({specificLoginInfo.CompanyId}) differs from wallet's company ({wallet.CompanyId}).");
			}
			Id = id;
			Wallet = wallet;
			WalletId = wallet.Id;
			SpecificLoginInfo = specificLoginInfo;
			SpecificLoginInfoId = specificLoginInfo.Id;
			// Company is taken from the wallet, which the check above makes equal to the profile's
			// company.
			Company = wallet.Company;
			CompanyId = Company.Id;
		}

		public virtual Guid WalletId { get; [UsedImplicitly] protected set; }

		[NotNull]
		public virtual Wallet Wallet { get; [UsedImplicitly] protected set; }

		/// <summary>
		/// Balance is changed directly by callers. This class keeps no transaction history.
		/// </summary>
		public virtual decimal Balance { get; set; }



		/// <summary>
		/// It is guaranteed that parent organization will also be bound to user wallet
		/// </summary>
		public virtual Guid SpecificLoginInfoId { get; [UsedImplicitly] protected set; }

		public virtual SpecificLoginInfo SpecificLoginInfo { get; [UsedImplicitly] protected set; }

		public virtual bool IsDeleted { get; set; }

		[CanBeNull]
		public virtual DateTime? WhenDeleted { get; set; }

		/// <summary>
		/// The time when this wallet was last reset. Thus, represents the lowest time resolution of the lastConfirmationTime \ confirmationAge (depending on which value is older)
		/// </summary>
		[CanBeNull]
		public virtual DateTimeOffset? WhenLastNullified { get; set; }

		/// <summary>
		/// Reads through Wallet.Company, so the wallet and its company must be loaded.
		/// </summary>
		[CompanyExportIgnore]
		public virtual Guid OrganizationNetworkId => Wallet.Company.OrganizationOrNetworkId;

		public virtual short CompanyId { get; protected set; }


		public virtual Company Company { get; protected set; }

		/// <summary>
		/// Rebind this <see cref="UserWallet"/> to another guest.
		/// It is assumed that this is an error correction operation, and all other user
		/// entitites (like consents) will have been bound already to the correct guest.
		/// Therefore, this method just binds to another guest, no other things will be tried.
		/// </summary>
		public virtual void BindToAnotherGuest(SpecificLoginInfo newSli)
		{
			SpecificLoginInfo = newSli;
			SpecificLoginInfoId = newSli.Id;
			Company = newSli.Company;
			CompanyId = Company.Id;
		}

		/// <summary>
		/// Identity is the Id alone, which keeps NHibernate proxies and loaded instances equal.
		/// </summary>
		public override int GetHashCode() => Id.GetHashCode();

		/// <summary>
		/// Goes through SpecificLoginInfo, so that navigation must be loaded.
		/// </summary>
		[CompanyExportIgnore]
		public virtual Guid LoginEntryId => SpecificLoginInfo.LoginEntryId;


		/// <summary>
		/// Only the company moves. Wallet and SpecificLoginInfo keep their own company values.
		/// </summary>
		public virtual void MigrateToCompany(Company newCompany)
		{
			Company = newCompany;
			CompanyId = Company.Id;
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) {
				return false;
			}

			if (ReferenceEquals(this, obj)) {
				return true;
			}

			// ReSharper disable once SuspiciousTypeConversion.Global
			if (obj is UserWallet that) {
				return Id.Equals(that.Id);
			}

			return false;
		}

		[NotNull]
		public override string ToString()
		{
			return $"{nameof(Id)} : {Id} {nameof(WalletId)} : {WalletId} {nameof(SpecificLoginInfoId)}: {SpecificLoginInfoId} {nameof(CompanyId)} : {CompanyId} {nameof(Balance)}: {Balance}";
		}
	}
}

/*
 * A wallet that belongs to a corporate nutrition organization and its company; equality and
 * hashing use Id alone. The constructor copies the company and its id from the organization, and
 * both migrate methods reassign the pair together. The program type, program name and integer flag
 * are read through the linked organization on every access.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.DAL;
using JetBrains.Annotations;

// ReSharper disable once CheckNamespace
namespace jalneLio.Domain.BO
{
	public class Wallet : BaseRevisionEntity, IWallet, ICompanyIdLinkedEntity, IMigratableToCompanyEntity
	{
		[UsedImplicitly]
		protected Wallet()
		{

		}

		public Wallet(CorporateNutritionOrganization cno, string customBonusName = null)
		{
			Company = cno.Company;
			CompanyId = cno.CompanyId;
			CorporateNutritionOrganization = cno;
			CorporateNutritionOrganizationId = cno.Id;
			CustomBonusName = customBonusName;
		}

		public virtual bool IsActive { get; set; }
		public virtual string CustomBonusName { get; set; }

		public virtual CorporateNutritionOrganization CorporateNutritionOrganization { get; [UsedImplicitly] protected set; }

		public virtual Guid CorporateNutritionOrganizationId { get; [UsedImplicitly] protected set; }

		public override int GetHashCode() => Id.GetHashCode();

		public virtual short CompanyId { get; protected set; }

		/// <inheritdoc />
		public virtual Company Company { get; protected set; }

		/// <inheritdoc />
		public virtual void MigrateToCompany(Company company)
		{
			Company = company;
			CompanyId = company.Id;
		}

		/// <inheritdoc />
		public virtual void MigrateToNetwork(Network network)
		{
			// Takes the network's company, then derives CompanyId from it so the two stay
			// consistent.
			Company = network.Company;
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
			if (obj is Wallet that) {
				return Id.Equals(that.Id);
			}

			return false;
		}

		/// <summary>
		/// Copies only Id and IsActive and leaves the company, organization and bonus name
		/// unchanged. Because Id changes, equality and the hash code change with it.
		/// </summary>
		public virtual void UpdateFrom([NotNull] Wallet from)
		{
			Id = from.Id;
			IsActive = from.IsActive;
		}


		/// <summary>
		/// Dereferences CorporateNutritionOrganization, so that link must be loaded.
		/// </summary>
		[CompanyExportIgnore]
		public virtual bool IsInteger => CorporateNutritionOrganization.ProgramType == ProgramType.Integer;

		[CompanyExportIgnore]
		public virtual ProgramType ProgramType => CorporateNutritionOrganization.ProgramType;

		[CompanyExportIgnore]
		public virtual string ProgramName => CorporateNutritionOrganization.Name;
	}
}

using System;
using System.Diagnostics.CodeAnalysis;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.BO.DaldeZa;
using jalneLio.Domain.DAL;
using JetBrains.Annotations;

// ReSharper disable once CheckNamespace
namespace jalneLio.Domain.BO
{
	/// <summary>
	/// Также известна как GuestCompanyInfo.
	/// </summary>
	public class SpecificLoginInfo : BaseSyncedRevisionEntity, IEvreRiaCompanyEntity, IMigratableToCompanyEntity, IPeriodicSpecificLoginInfo, ICompanyEntity
	{
		/// <summary>
		/// Parameterless constructor used by NHibernate when it materializes the entity.
		/// </summary>
		[UsedImplicitly]
		protected SpecificLoginInfo()
		{
		}

		/// <summary>
		/// Creates a guest's profile within one company. Company and CompanyId are set together and
		/// must stay in step.
		/// </summary>
		public SpecificLoginInfo(JalneLioLoginEntry loginEntry, Company company, GuestRegistrationSourceDetails sourceDetails)
		{
			// A null company fails here, before anything is assigned.
			Company = company ?? throw new NullReferenceException("company");
			CompanyId = company.Id;
			LoginEntry = loginEntry;
			LoginEntryId = loginEntry.Id;
			// Creation time comes from SystemTime, so tests can fix the clock.
			WhenCreated = SystemTime.Now;
			RegistrationSource = sourceDetails.SourceOfChange;
			RegistrationOrganizationId = sourceDetails.OrganizationId;
			// The registration source details are also kept as one storage string next to the
			// split fields.
			RegistrationSourceInfo = sourceDetails.ToStorageString();
		}
		
		[NotNull]
		public virtual JalneLioLoginEntry LoginEntry { get; [UsedImplicitly] protected set; }

		public virtual Guid LoginEntryId { get; [UsedImplicitly] protected set; }

		public virtual DateTime WhenCreated { get; set; }

		public virtual DateTime? FirstOrderDate { get; set; }

		public virtual DateTime? LastProcessedOrderDate { get; set; }

		[NotNull]
		public virtual Company Company { get; [UsedImplicitly] protected set; }

		public virtual short CompanyId { get; [UsedImplicitly] protected set; }

		/// <summary>
		/// Derived from Company and not exported, so Company must be loaded.
		/// </summary>
		[CompanyExportIgnore]
		public virtual Guid OrganizationNetworkId => Company.OrganizationOrNetworkId;

		public virtual Guid? LastVisitedOrganizationId { get; set; }

		/// <summary>
		/// Bit set of guest categories, one bit per category. It is changed only through the
		/// methods below.
		/// </summary>
		public virtual long CategoriesMask { get; [UsedImplicitly] protected set; }

		public virtual string EmployeeNumber { get; set; }

		/// <summary>
		/// Дата последней отправки СМС
		/// </summary>
		public virtual DateTime? LastSendSubscriptionSmsDate { get; set; }

		/// <summary>
		/// Дата последней отправки Push сообщения
		/// </summary>
		public virtual DateTime? LastSendSubscriptionPushDate { get; set; }

		/// <summary>
		/// True only when every bit of the category's mask is set. For example, mask 0b0110 with
		/// CategoriesMask 0b0010 gives false.
		/// </summary>
		public virtual bool IsInCategory(IGuestCategory category)
		{
			return (category.Mask & CategoriesMask) == category.Mask;
		}

		/// <summary>
		/// Unlike the overload above, this is true when any bit matches. Mask 0b0110 with
		/// CategoriesMask 0b0010 gives true.
		/// </summary>
		public virtual bool IsInCategory(long mask)
		{
			return (mask & CategoriesMask) != 0;
		}

		/// <summary>
		/// Returns true only if the mask actually changed. A zero mask is a no-op and returns
		/// false.
		/// </summary>
		public virtual bool AddCategoryToMask(long mask)
		{
			if (mask == 0) {
				return false;
			}
			DaldeZa.GuestCategory.ValidateMask(mask);
			// Uses the any-bit check, so if one bit is already present nothing is added and the
			// result is false.
			if (IsInCategory(mask)) {
				return false;
			}
			CategoriesMask |= mask;
			return true;
		}

		/// <summary>
		/// Not checking if categories are already in this guest or not, just adding
		/// Use sparingly!
		/// </summary>
		public virtual void AddMultipleCategoriesToMask(long inclusionMask)
		{
			CategoriesMask |= inclusionMask;
		}

		/// <summary>
		/// Returns true only if something was cleared. A zero mask returns false without
		/// validation.
		/// </summary>
		public virtual bool RemoveCategoryFromMask(long mask)
		{
			if (mask == 0) {
				return false;
			}
			DaldeZa.GuestCategory.ValidateMask(mask);
			// Any overlapping bit counts as present, so every bit in the mask is then cleared.
			if (!IsInCategory(mask)) {
				return false;
			}
			CategoriesMask &= ~mask;
			return true;
		}

		/// <summary>
		/// Not checking if categories are already in this guest or not, just removing
		/// Use sparingly!
		/// </summary>
		public virtual void RemoveMultipleCategoriesFromMask(long exclusionMask)
		{
			CategoriesMask &= ~exclusionMask;
		}

		/// <summary>
		/// Removing ALL categories from this guest. Used for shortcode cleanup.
		/// </summary>
		public virtual void RemoveAllCategoriesFromMask()
		{
			CategoriesMask = 0;
		}

		/// <summary>
		/// Removing one category from a mask without checking its existance in the first place. Used for removing a category when we already know that this guest has it.
		/// </summary>
		public virtual void RemoveCategoryFromMaskWithoutCheck(long mask)
		{
			CategoriesMask &= ~mask;
		}

		/// <summary>
		/// Both Company and CompanyId are replaced so they stay consistent.
		/// </summary>
		public virtual void MigrateToCompany(Company company)
		{
			Company = company;
			CompanyId = company.Id;
		}

        [CompanyExportIgnore("Not exists in db.")]
        public virtual System.Nullable<DateTime> WhenDeleted { get; set; }
        public virtual bool IsDeleted { get; set; }

		public virtual bool IsDelivery { get; set; }

		public virtual SourceOfChange? RegistrationSource { get; set; }

		public virtual Guid? RegistrationOrganizationId { get; set; }

		public virtual string RegistrationSourceInfo { get; set; }



		public override string ToString()
		{
			return $"SliId: {Id}";
		}
	}
}

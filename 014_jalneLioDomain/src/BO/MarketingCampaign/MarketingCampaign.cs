/*
 * Defines a marketing campaign and its rule structure. A MarketingCampaignActionConditionBinding
 * points at one campaign, and MarketingCampaignAction and MarketingCampaignActionCondition records
 * point at a binding. Actions and conditions store a full TypeName plus a settings string, and
 * every type carries a company id. A binding copies CompanyId from its campaign when built. It
 * holds no collections and instead fetches its actions and conditions through the per-company DAL
 * by its own Id on each access.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Iesi.Collections.Generic;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.Nomenclature;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.BO.MarketingCampaign
{
	public class MarketingCampaign : BaseRevisionEntity, IEvreRiaCompanyEntity, IMainToPosSyncedEntity, IMarketingCampaign, IMigratableToCompanyEntity, ICompanyExportEntity
	{
		protected MarketingCampaign()
		{
		}

		/// <summary>
		/// Network, organization and company come from organizationOrNetwork, and the id from cno;
		/// both organizationOrNetwork.Company and cno must be non-null because their Id is read
		/// here.
		/// </summary>
		public MarketingCampaign(OrganizationOrNetwork organizationOrNetwork, CorporateNutritionOrganization cno)
		{
			OriginNetwork = organizationOrNetwork.Network;
			OriginOrganization = organizationOrNetwork.Organization;
			Company = organizationOrNetwork.Company;
			CompanyId = organizationOrNetwork.Company.Id;

			CorporateNutritionOrganization = cno;
			CorporateNutritionOrganizationId = cno.Id;
		}

		public virtual bool CanHoldMoney { get; set; }

		public virtual Company Company { get; protected set; }

		public virtual short CompanyId { get; protected set; }

		public virtual CorporateNutritionOrganization CorporateNutritionOrganization { get; protected set; }

		public virtual Guid CorporateNutritionOrganizationId { get; protected set; }

		public virtual string Description { get; set; }

		public virtual string DescriptionForUsers { get; set; }

		[CompanyExportIgnore]
		public virtual CorporateNutritionOrganization GetCorporateNutritionOrganization => CorporateNutritionOrganization;

		public virtual Guid? HoldCampaignId { get; set; }

		/// <summary>
		/// Throws NullReferenceException rather than yielding a default Guid when HoldCampaignId
		/// has no value.
		/// </summary>
		[CompanyExportIgnore]
		public virtual Guid HoldCampaignIdOrThrow =>
			HoldCampaignId ?? throw new NullReferenceException("HoldCampaignId is null.");

		[CompanyExportCanBeNull]
		public virtual ImageInfo Image { get; set; }

		public virtual bool IsActive { get; set; }

		public virtual string Name { get; set; }

		public virtual BraratroWebPromotionType BraratroWebPromotionType { get; set; }

		public virtual string NameForUser { get; set; }

		/// <summary>
		/// Read-only alias of OriginNetwork; unlike the field it reads, it is marked
		/// CompanyExportIgnore.
		/// </summary>
		[CompanyExportIgnore]
		public virtual Network Network => OriginNetwork;

		[CompanyExportIgnore]
		public virtual Organization Organization => OriginOrganization;

		/// <summary>
		/// Comes from the company, not from the origin organization or network stored on this
		/// campaign.
		/// </summary>
		[CompanyExportIgnore]
		public virtual Guid OrganizationOrNetworkId => Company.OrganizationOrNetworkId;

		[CompanyExportCanBeNull]
		public virtual Organization OriginOrganization { get; set; }

		[CompanyExportCanBeNull]
		public virtual Network OriginNetwork { get; set; }

		public virtual DateTime PeriodFrom { get; set; }

		public virtual DateTime? PeriodTo { get; set; }

		[CompanyExportCanBeNull]
		public virtual ImageInfo SmallImage { get; set; }

		/// <summary>
		/// Replaces the company reference and CompanyId together so they stay consistent; origin
		/// organization and network are left unchanged.
		/// </summary>
		public virtual void MigrateToCompany(Company company)
		{
			Company = company;
			CompanyId = company.Id;
		}

		public override string ToString() => $"id:{Id},name:{Name}";
	}

	public class MarketingCampaignAction : BaseRevisionEntity, IMarketingCampaignAction, ICompanyIdLinkedEntity, ICompanyExportEntity
	{
		protected MarketingCampaignAction()
		{
		}

		/// <summary>
		/// The overload below chains to this constructor and then sets a caller-supplied Id.
		/// </summary>
		public MarketingCampaignAction(MarketingCampaignActionConditionBinding binding, string typeName, string settings, short companyId)
		{
			Binding = binding;
			TypeName = typeName;
			Settings = settings;
			CompanyId = companyId;
		}

		public MarketingCampaignAction(Guid id, MarketingCampaignActionConditionBinding binding, string typeName, string settings, short companyId)
			: this(binding, typeName, settings, companyId)
		{
			Id = id;
		}

		public virtual MarketingCampaignActionConditionBinding Binding { get; protected set; }
		public virtual Guid? BindingId => Binding?.Id;
		public virtual string TypeName { get; protected set; }

		/// <summary>
		/// Last dot-separated segment of TypeName, e.g. "A.B.OrderAction" gives "OrderAction"; a
		/// name without dots is returned whole.
		/// </summary>
		[CompanyExportIgnore]
		public virtual string ShortTypeName => TypeName.Split('.').Last();

		public virtual string Settings { get; protected set; }

		public virtual short CompanyId { get; protected set; }

		/// <summary>
		/// CompanyId keeps the value set at construction.
		/// </summary>
		public virtual void Update(MarketingCampaignActionConditionBinding binding, string typeName, string settings)
		{
			Binding = binding;
			TypeName = typeName;
			Settings = settings;
		}

		public virtual void UpdateSettings(string settings)
		{
			Settings = settings;
		}

		public override string ToString() => $"id:{Id},type:{ShortTypeName}";
	}

	public class MarketingCampaignActionCondition : BaseRevisionEntity, IMarketingCampaignActionCondition, ICompanyIdLinkedEntity, ICompanyExportEntity
	{
		protected MarketingCampaignActionCondition()
		{
		}

		public MarketingCampaignActionCondition(MarketingCampaignActionConditionBinding binding, string typeName, string settings, short companyId)
		{
			Binding = binding;
			TypeName = typeName;
			Settings = settings;
			CompanyId = companyId;
		}

		public MarketingCampaignActionCondition(Guid id, MarketingCampaignActionConditionBinding binding, string typeName, string settings, short companyId)
			: this(binding, typeName, settings, companyId)
		{
			Id = id;
		}

		public virtual MarketingCampaignActionConditionBinding Binding { get; protected set; }
		public virtual Guid? BindingId => Binding?.Id;
		public virtual string TypeName { get; protected set; }

		/// <summary>
		/// Through the null-conditional call, a null TypeName yields null.
		/// </summary>
		[CompanyExportIgnore]
		public virtual string ShortTypeName => TypeName?.Split('.').LastOrDefault();

		public virtual string Settings { get; protected set; }

		public virtual short CompanyId { get; protected set; }

		public virtual void Update(MarketingCampaignActionConditionBinding binding, string typeName, string settings)
		{
			Binding = binding;
			TypeName = typeName;
			Settings = settings;
		}

		public virtual void UpdateSettings(string settings)
		{
			Settings = settings;
		}

		public override string ToString() => $"id:{Id},type:{ShortTypeName}";
	}

	/// <summary>
	/// Exported under the shorter file name McActionConditionBinding.
	/// </summary>
	[CompanyExportFileName("McActionConditionBinding")]
	public class MarketingCampaignActionConditionBinding : BaseRevisionEntity, IMarketingCampaignActionConditionBinding, ICompanyIdLinkedEntity, ICompanyExportEntity
	{
		protected MarketingCampaignActionConditionBinding()
		{
		}

		/// <summary>
		/// A null campaign throws ArgumentNullException before anything is set. By default the
		/// binding sits in the Order section with priority 0 and does not stop further execution.
		/// </summary>
		public MarketingCampaignActionConditionBinding(MarketingCampaign marketingCampaign, ActionConditionBindingSection section = ActionConditionBindingSection.Order,
			int priority = 0, bool stopFurtherExecution = false)
		{
			MarketingCampaign = marketingCampaign ?? throw new ArgumentNullException(nameof(marketingCampaign));
			CompanyId = MarketingCampaign.CompanyId;
			Section = section;
			Priority = priority;
			StopFurtherExecution = stopFurtherExecution;
		}

		public virtual MarketingCampaign MarketingCampaign { get; protected set; }

		/// <summary>
		/// Not stored on the entity: each read queries the action store for this binding's company
		/// and Id, returning whatever it holds at that moment.
		/// </summary>
		[CompanyExportIgnore]
		public virtual IEnumerable<IMarketingCampaignAction> Actions => DALs.ByCompany.Action[CompanyId].GetAllByBindingId(Id);

		/// <summary>
		/// Same per-access lookup as Actions, against the condition store.
		/// </summary>
		[CompanyExportIgnore]
		public virtual IEnumerable<IMarketingCampaignActionCondition> Conditions => DALs.ByCompany.Condition[CompanyId].GetAllByBindingId(Id);

		public virtual Guid MarketingCampaignId => MarketingCampaign.Id;
		public virtual int Priority { get; protected set; }
		public virtual bool StopFurtherExecution { get; protected set; }
		public virtual ActionConditionBindingSection Section { get; protected set; }
		public virtual short CompanyId { get; protected set; }

		/// <summary>
		/// Changes only section, priority and the stop flag; campaign and company stay fixed after
		/// construction.
		/// </summary>
		public virtual void Update(ActionConditionBindingSection section, int priority, bool stopFurtherExecution)
		{
			Section = section;
			Priority = priority;
			StopFurtherExecution = stopFurtherExecution;
		}

		public override string ToString() => $"id:{Id},name:{MarketingCampaign.Name}";

	}
}

using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Enums;
using jalneLio.Domain.DAL;

namespace jalneLio.Domain.BO
{
	public class CorporateNutritionOrganization : BaseRevisionEntity, ICompanyEntity,
		ICorporateNutritionOrganization,
		IMigratableToCompanyEntity, ICompanyExportEntity
	{
		/// <summary>
		/// Конструктор для NHibernate.
		/// </summary>
		protected CorporateNutritionOrganization()
		{
		}

		/// <summary>
		/// Создает новую организацию.
		/// </summary>
		/// <param name="name">Название организации в системе daldeZa.</param>
		/// <param name="company">Компания.</param>
		public CorporateNutritionOrganization(string name, Company company)
		{
			// CompanyId is copied from the company so it can be read without loading Company;
			// MigrateToCompany keeps the two in step the same way.
			Name = name;
			Company = company;
			CompanyId = company.Id;
		}

		/// <summary>
		/// Действующий договор об оказании услуг.
		/// </summary>
		public virtual bool IsActive { get; set; }

		/// <summary>
		/// Название организации в системе daldeZa.
		/// </summary>
		public virtual string Name { get; set; }

		/// <summary>
		/// Комментарий.
		/// </summary>
		public virtual string Comment { get; set; }

		/// <summary>
		/// Дата начала оказания услуг.
		/// </summary>
		public virtual DateTime ServiceFrom { get; set; }

		/// <summary>
		/// Дата окончания оказания услуг.
		/// </summary>
		public virtual DateTime? ServiceTo { get; set; }

		public virtual ProgramType ProgramType { get; set; }

		public virtual WalletNotificationType WalletNotificationType { get; set; }

		public virtual bool IsSendPush { get; set; }


		/// <summary>
		/// Сущность с адресом push-endpoint'а. 
		/// </summary>
		public virtual GuestChangedSubscription PushEndpoint { get; set; }

		[CompanyExportIgnore]
		public virtual Guid? PushEndpointId => PushEndpoint?.Id;

		public virtual bool IsApplyForAllOrganizations { get; set; }

		public virtual Guid? OriginBonusSettingsId { get; set; }

		public virtual TemplateType TemplateType { get; set; }
		
		#region Overrides of Object
		public override string ToString()
		{
			return $"{Name}({(IsActive ? "active" : "not active")}) [{Id}]";
		}

		public virtual bool IsExchangeRateEnabled { get; set; }

		public virtual RefillType RefillType { get; set; }

		#endregion

		#region Implementation of ICompanyEntity

		public virtual Company Company { get; protected set; }

		public virtual short CompanyId { get; protected set; }

		/// <summary>
		/// Id организации(корпоративного владельца).
		/// </summary>
		[CompanyExportIgnore]
		public virtual Guid OrganizationOrNetworkId => Company.OrganizationOrNetworkId;

		#endregion

		#region Implementation of IMigratableToCompanyEntity

		/// <summary>
		/// Осуществляет миграцию организации к указанной компании.
		/// Такая миграция осуществляется при создании компании.
		/// </summary>
		/// <param name="company">Компаниия.</param>
		public virtual void MigrateToCompany(Company company)
		{
			Company = company;
			CompanyId = company.Id;
		}

		#endregion
	}
}

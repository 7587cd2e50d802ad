using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO.Certificate;

namespace jalneLio.Domain.BO
{
	/// <summary>
	/// Объект Организации
	/// </summary>
	[CompanyExportDoNotGenerateClass]
	public class Organization : BaseRevisionEntity, ICertificateCounteragentOrganization, ICompanyEntity, ICompanyExportEntity, IOrganizationOrNetworkBriefInfo
	{
		/// <summary>
		/// Only NHibernate creates organizations; there is no public constructor.
		/// </summary>
		protected Organization()
		{
		}

		/// <summary>
		/// Получает или задает имя организации
		/// </summary>
		public virtual string Name { get; set; }

		/// <summary>
		/// Получает или задает значение, определяющее, активна ли организация
		/// </summary>
		public virtual bool IsActive { get; set; }

		/// <summary>
		/// Получает или задает идентификатор бара из Клиента
		/// </summary>
		public virtual string ExternalId { get; set; }

		/// <summary>
		/// код из CRM
		/// </summary>
		public virtual string CrmId { get; set; }

		/// <summary>
		/// Settable only by the mapping or subclasses.
		/// </summary>
		public virtual Guid LegalEntityId { get; protected set; }


		/// <summary>
		/// Получает или задает ID организации из Uniform Organization Control
		/// </summary>
		public virtual Guid? UocId { get; set; }

        public virtual Company Company { get; set; }

        public override string ToString()
		{
			return $"Id: {Id}, CrmId: {CrmId}";
		}

		/// <summary>
		/// Equality operators use object.Equals; two nulls compare equal.
		/// </summary>
		public static bool operator ==( Organization left, Organization right )
		{
			return Equals( left, right );
		}

		public static bool operator !=( Organization left, Organization right )
		{
			return !Equals( left, right );
		}

		[CompanyExportIgnore]
		public virtual Guid CertificateCounteragentId => Id;

		[CompanyExportIgnore]
		public virtual string CounteragentName => Name;

		/// <summary>
		/// Derived from Company, which is publicly settable; a null Company makes this throw.
		/// </summary>
		public virtual short CompanyId => Company.Id;
	}
}

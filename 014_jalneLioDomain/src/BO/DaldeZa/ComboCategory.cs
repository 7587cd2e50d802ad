using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO.DaldeZa
{
	/// <summary>
	/// Категория комбо.
	/// </summary>
	public class ComboCategory : BaseRevisionEntity, ILogicallyDeletable, IOrganizationAndNetworkLinkedEntity, IMigratableToNetwork, IMigratableToCompanyEntity
	{
		/// <summary>
		/// Организация.
		/// </summary>
		/// <remarks>
		/// Не может быть равно Null если <see cref="Network"/> равно Null.
		/// </remarks>
		[CompanyExportCanBeNull]
		public virtual Organization? Organization { get; set; }

		/// <summary>
		/// Сеть.
		/// </summary>
		/// <remarks>
		/// Не может быть равно Null если <see cref="Organization"/> равно Null.
		/// </remarks>
		[CompanyExportCanBeNull]
		public virtual Network? Network { get; set; }

		/// <summary>
		/// Must be set after the hibernate constructor; the null-forgiving initializer does not
		/// supply a value.
		/// </summary>
		public virtual string Name { get; set; } = null!;

		/// <summary>
		/// Для Hibernate.
		/// </summary>
		protected ComboCategory()
		{
		}

		/// <summary>
		/// Создает новый экземпляр класса <see cref="ComboCategory"/> с указанными свойствами.
		/// </summary>
		/// <param name="organizationOrNetwork">Организация или сеть.</param>
		/// <param name="name">Название.</param>
		public ComboCategory(IOrganizationAndNetworkLinkedEntity organizationOrNetwork, string name)
		{
			// Copies both references; the comments require at least one of them to be non-null.
			Organization = organizationOrNetwork.Organization;
			Network = organizationOrNetwork.Network;
			Name = name;
			Company = OrganizationAndNetworkLinkedEntityBoHelper.GetCompany(organizationOrNetwork);
		}

		/// <summary>
		/// Создает новый экземпляр класса <see cref="ComboCategory"/> с указанными свойствами.
		/// </summary>
		/// <param name="organization">Организация.</param>
		/// <param name="network">Сеть.</param>
		/// <param name="comboCategoryId">GUID комбо-категории.</param>
		/// <param name="name">Название.</param>
		public ComboCategory(Organization organization, Network network, Guid comboCategoryId, string name) :
			this(new OrganizationOrNetwork(organization, network), name)
		{
			// Overrides the id chosen by the base entity with the given one after the chained
			// constructor runs.
			Id = comboCategoryId;
		}

		/// <summary>
		/// Переопределенный Get hash code.
		/// </summary>
		/// <returns>Hash code.</returns>
		public override int GetHashCode()
		{
			// Hash and equality use only Id, so two instances with the same id are equal whatever
			// their other fields.
			return Id.GetHashCode();
		}

		public virtual void MigrateToNetwork(Network network)
		{
			Network = network;
			// A network-level category drops its organization, and its company follows the
			// network's company.
			Organization = null;
			MigrateToCompany(network.Company);
		}

		/// <summary>
		/// Сравнивает текущий объект с другим объектом.
		/// </summary>
		/// <param name="obj">Объект для сравнения.</param>
		/// <returns>True если объекты совпадают.</returns>
		public override bool Equals(object? obj)
		{
			if (obj is null) return false;
			if (ReferenceEquals(this, obj)) return true;
			return obj is ComboCategory other && Id.Equals(other.Id);
		}

		public virtual void UpdateFrom(ComboCategory from)
		{
			// Copies Id too, so this instance afterwards compares equal to from; Company is not
			// copied.
			Id = from.Id;
			Organization = from.Organization;
			Name = from.Name;
			Network = from.Network;
			this.MarkDeleted(from.IsDeleted);
		}

		public override string ToString()
		{
			return $"id:{Id},name:{Name}";
		}

		public virtual bool IsDeleted { get; set; }
        
		[CompanyExportIgnore("Not exist in db.")]
		public virtual DateTime? WhenDeleted { get; set; }

		public virtual short CompanyId => Company.Id;
        
		public virtual Company Company { get; protected set; } = null!;
        
		public virtual void MigrateToCompany(Company company)
		{
			Company = company;
		}
	}
}

/*
 * Holds a certificate series: its name, an optional product code and the owning company. The
 * constructor rejects names containing a comma or semicolon before storing anything.
 * MigrateToNetwork moves the series to the network's company, and both CompanyId and
 * OrganizationNetworkId follow it because they are read from Company.
 */
using System;
using jalneLio.Common;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using JetBrains.Annotations;

namespace jalneLio.Domain.BO.Certificate
{
	/// <summary>
	/// Серия сертификата.
	/// </summary>
	public class CertificateSeries : BaseRevisionEntity, ILogicallyDeletable, IMainToPosSyncedEntity
	{
		private readonly char[] forbiddenCharacters = {',', ';'};

		protected CertificateSeries()
		{}

		public CertificateSeries(string name, string productCode, Company company)
		{
			// A name such as "A;B" throws here, and a null name fails on the IndexOfAny call.
			if (name.IndexOfAny(forbiddenCharacters) >= 0)
			{
				throw new ArgumentException("Incorrect series name '" + name + "'. Series name can't contain comma or semicolon.", nameof(name));
			}

			Name = name.Cut(255);
			// A null product code stays null because of the null-conditional call; the name has no
			// such guard.
			ProductCode = productCode?.Cut(255);
			Company = company;
		}

		/// <summary>
		/// Название серии.
		/// </summary>
		public virtual string Name { get; protected set; }

		/// <summary>
		/// Артикул(для нулевого продукта при продаже).
		/// </summary>
		public virtual string ProductCode { get; set; }

		public virtual Company Company { get; protected set; }
		public virtual short CompanyId => Company.Id;

		[CompanyExportIgnore]
		public virtual Guid OrganizationNetworkId => Company.OrganizationOrNetworkId;

		public virtual bool IsDeleted { get; set; }
		public virtual DateTime? WhenDeleted { get; set; }

		/// <summary>
		/// Переносит серию сертификата в сеть.
		/// </summary>
		/// <param name="network">Сеть.</param>
		public virtual void MigrateToNetwork(Network network)
		{
			Company = network.Company;
		}

		/// <summary>
		/// Обновляет название серии.
		/// </summary>
		/// <param name="name">Новое название серии.</param>
		public virtual void UpdateName(string name)
		{
			// An equal name skips the write, and the comma and semicolon check from the
			// constructor is not repeated here.
			if (Name != name)
			{
				Name = name.Cut(255);
			}
		}

		public override string ToString()
		{
			return $"Id:{Id}, name:({Name}), productCode:{ProductCode}";
		}
	}
}

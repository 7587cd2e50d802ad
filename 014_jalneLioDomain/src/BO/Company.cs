/*
 * A company entity with an explicitly assigned short Id, plus CompanyLink, a bare ICompany that
 * carries just an Id. Two companies are equal only when both Id and OrganizationOrNetworkId match,
 * and the == and != operators follow the same rule.
 */
using System;
using System.Collections.Generic;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Domain.BO
{
	/// <summary>
	/// Компания.
	/// </summary>
	[CompanyExportIgnore("Data contract for this type is not needed.")]
	public class Company : BaseGenericEntity<short>, ICompany, ICompanyExportEntity
	{
		/// <summary>
		/// Конструктор для NHibernate.
		/// </summary>
		public Company()
		{
		}

		/// <summary>
		/// Id организации или гипер-организации, к которой принадлежит компания.
		/// </summary>
		public virtual Guid OrganizationOrNetworkId { get; set; }

		#region Equality

		public override bool Equals(object obj)
		{
			var company = obj as Company;
			return company != null &&
			       Id == company.Id &&
			       OrganizationOrNetworkId.Equals(company.OrganizationOrNetworkId);
		}

		/// <summary>
		/// The Id alone is a valid hash because equal companies always share an Id. Companies that
		/// differ only in OrganizationOrNetworkId get the same hash but remain unequal.
		/// </summary>
		public override int GetHashCode()
		{
			return Id;
		}

		public override void GenerateIdIfEmpty()
		{
			// Id здесь всегда назначается явно.
		}

		/// <summary>
		/// EqualityComparer.Default handles null on either side, treating two nulls as equal,
		/// before it calls Equals.
		/// </summary>
		public static bool operator ==(Company company1, Company company2)
		{
			return EqualityComparer<Company>.Default.Equals(company1, company2);
		}

		public static bool operator !=(Company company1, Company company2)
		{
			return !(company1 == company2);
		}

		#endregion

		#region Overrides of Object

		public override string ToString()
		{
			return $"Company {Id} ({OrganizationOrNetworkId})";
		}

		#endregion
	}

	/// <summary>
	/// Implements ICompany with only an Id and none of the Company entity's data.
	/// </summary>
	public class CompanyLink : ICompany
	{
		#region Implementation of ICompany

		/// <summary>
		/// Id компании.
		/// </summary>
		public short Id { get; }

		#endregion

		public CompanyLink(short id)
		{
			Id = id;
		}
	}
}

/*
 * Builds NHibernate QueryOver restrictions that limit a query to rows of one organization, one
 * network or one company. It also builds a raw SQL condition text for the same
 * organization-or-network choice. Four cached projections name the mapped id paths, and each
 * filter method turns its argument into an equality or is-null criterion on one of them and passes
 * it to Where. Most filters come in pairs with identical bodies, one extending IQueryOver and one
 * extending the QueryOver class, so callers get back the type they passed in. Overloads that take
 * a filter entity unpack it and delegate to the overload that takes an organization and a network.
 */
using System;
using System.Linq;
using System.Linq.Expressions;

using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO;

using JetBrains.Annotations;

using NHibernate;
using NHibernate.Criterion;

namespace jalneLio.Domain.DAL
{
	/// <summary>
	/// Holds no state apart from the readonly projections, so the extension methods share nothing
	/// between calls beyond those cached objects.
	/// </summary>
	public static class OrganizationAndNetworkLinkedEntityHelper
	{
		/// <summary>
		/// Built once from a property expression and reused by every call. The path is resolved
		/// against the query's root entity when the criteria run, so methods without a generic
		/// constraint still need an entity that maps an Organization property.
		/// </summary>
		[NotNull] private static readonly IProjection OrganizationProperty =
			Projections.Property<IOrganizationAndNetworkLinkedEntity>(mc => mc.Organization.Id);
	
		[NotNull] private static readonly IProjection NetworkProperty =
			Projections.Property<IOrganizationAndNetworkLinkedEntity>(mc => mc.Network.Id);

		[NotNull] private static readonly IProjection CompanyProperty =
			Projections.Property<ICompanyEntity>(p => p.Company.Id);

		/// <summary>
		/// Unlike CompanyProperty, which walks the Company reference to its Id, this names a plain
		/// CompanyId property on entities that hold the key directly.
		/// </summary>
		[NotNull] private static readonly IProjection LinkedCompanyProperty =
			Projections.Property<ICompanyIdLinkedEntity>(p => p.CompanyId);

		/// <summary>
		/// Reused by the FilterByCompany overloads that take an ICompany. It is also public, so the
		/// same criterion can be combined by hand elsewhere.
		/// </summary>
		[NotNull]
		public static SimpleExpression GetCompanyRestriction([NotNull] ICompany company) =>
			Restrictions.Eq(CompanyProperty, company.Id);

		[NotNull]
		public static SimpleExpression GetCompanyIdRestriction(short companyId) =>
			Restrictions.Eq(CompanyProperty, companyId);


		[NotNull, PublicAPI]
		public static IQueryOver<T1, T2> FilterByOrganizationOrNetwork<T1, T2>(
			[NotNull] this IQueryOver<T1, T2> query, [NotNull] IOrganizationAndNetworkLinkedEntity filter)
			where T1 : IOrganizationAndNetworkLinkedEntity where T2 : IOrganizationAndNetworkLinkedEntity
		{
			// Delegates to the overload taking an organization and a network, so the filter must
			// carry exactly one of the two or ArgumentException is thrown there.
			return FilterByOrganizationOrNetwork(query, filter.Organization, filter.Network);
		}

		[NotNull, PublicAPI]
		public static QueryOver<T1, T2> FilterByOrganizationOrNetwork<T1, T2>(
			[NotNull] this QueryOver<T1, T2> query, [NotNull] IOrganizationAndNetworkLinkedEntity filter)
			where T1 : IOrganizationAndNetworkLinkedEntity where T2 : IOrganizationAndNetworkLinkedEntity
		{
			return FilterByOrganizationOrNetwork(query, filter.Organization, filter.Network);
		}

		[NotNull, PublicAPI]
		public static IQueryOver<T1, T2> FilterByOrganizationOrNetwork<T1, T2>(
			[NotNull] this IQueryOver<T1, T2> query, [CanBeNull] Organization organization, [CanBeNull] Network network)
			where T1 : IOrganizationAndNetworkLinkedEntity where T2 : IOrganizationAndNetworkLinkedEntity
		{
			// Exactly one of the two must be given: both null and both set are rejected. This
			// means the branch below never has to choose between them.
			if (organization == null && network == null)
			{
				throw new ArgumentException("Organization and network cannot be null at the same time");
			}

			if (organization != null && network != null)
			{
				throw new ArgumentException("Organization and network cannot be not null at the same time");
			}


			// For example, with a network set and no organization, the restriction is Network.Id =
			// network.Id. With only an organization, it falls through to Organization.Id =
			// organization.Id.
			if (network != null)
			{
				return query.Where(Restrictions.Eq(NetworkProperty, network.Id));
			}

			return query.Where(Restrictions.Eq(OrganizationProperty, organization.Id));
		}

		[NotNull, PublicAPI]
		public static QueryOver<T1, T2> FilterByOrganizationOrNetwork<T1, T2>(
			[NotNull] this QueryOver<T1, T2> query, [CanBeNull] Organization organization, [CanBeNull] Network network)
			where T1 : IOrganizationAndNetworkLinkedEntity
			where T2 : IOrganizationAndNetworkLinkedEntity
		{
			// Same checks and branching as the IQueryOver overload above; change the two together.
			if (organization == null && network == null)
			{
				throw new ArgumentException("Organization and network cannot be null at the same time");
			}

			if (organization != null && network != null)
			{
				throw new ArgumentException("Organization and network cannot be not null at the same time");
			}


			if (network != null)
			{
				return query.Where(Restrictions.Eq(NetworkProperty, network.Id));
			}

			return query.Where(Restrictions.Eq(OrganizationProperty, organization.Id));
		}

		/// <summary>
		/// Unpacks the filter like FilterByOrganizationOrNetwork does, but the restriction lands on
		/// the Company.Id path of ICompanyEntity rows, not on the organization or network column.
		/// </summary>
		[NotNull, PublicAPI]
		public static IQueryOver<T1, T2> FilterByCompany<T1, T2>(
			[NotNull] this IQueryOver<T1, T2> query, [NotNull] IOrganizationAndNetworkLinkedEntity filter)
			where T1 : ICompanyEntity where T2 : ICompanyEntity
		{
			return FilterByCompany(query, filter.Organization, filter.Network);
		}

		[NotNull]
		public static QueryOver<T1, T2> FilterByCompany<T1, T2>(
			[NotNull] this QueryOver<T1, T2> query, [NotNull] IOrganizationAndNetworkLinkedEntity filter)
			where T1 : ICompanyEntity where T2 : ICompanyEntity
		{
			return FilterByCompany(query, filter.Organization, filter.Network);
		}

		[NotNull, PublicAPI]
		public static IQueryOver<T1, T2> FilterByCompany<T1, T2>(
			[NotNull] this IQueryOver<T1, T2> query, [CanBeNull] Organization organization, [CanBeNull] Network network)
			where T1 : ICompanyEntity where T2 : ICompanyEntity
		{
			// There is no exactly-one check here. A set network wins even if an organization is
			// also given. When the network is null, the organization must be non-null, because its
			// CompanyId is read.
			if (network != null)
			{
				return query.Where(Restrictions.Eq(CompanyProperty, network.CompanyId));
			}

			return query.Where(Restrictions.Eq(CompanyProperty, organization.CompanyId));
		}

		[NotNull, PublicAPI]
		public static QueryOver<T1, T2> FilterByCompany<T1, T2>(
			[NotNull] this QueryOver<T1, T2> query, [CanBeNull] Organization organization, [CanBeNull] Network network)
			where T1 : ICompanyEntity where T2 : ICompanyEntity
		{
			// Same precedence as the IQueryOver overload: the network's CompanyId first, otherwise
			// the organization's.
			if (network != null)
			{
				return query.Where(Restrictions.Eq(CompanyProperty, network.CompanyId));
			}

			return query.Where(Restrictions.Eq(CompanyProperty, organization.CompanyId));
		}

		/// <summary>
		/// Joins the association reached by path from T2 under an alias of type TAlias. It then
		/// restricts the joined entity's Company.Id to the company of organizationOrNetwork.
		/// </summary>
		[NotNull, PublicAPI]
		public static IQueryOver<T1, T2> FilterByCompany<T1, T2, TAlias>(
			[NotNull] this IQueryOver<T1, T2> query, [NotNull] OrganizationOrNetwork organizationOrNetwork,
			[NotNull] Expression<Func<T2, object>> path)
			where TAlias : class, ICompanyEntity, IEntity
		{
			// The variable stays null at run time. The lambda only names it, so that NHibernate
			// can map alias references in the later Where to the joined association.
			TAlias alias = null;
			// The join must come before the Where that refers to alias; otherwise the criteria
			// would not know that alias.
			query.JoinAlias(path, () => alias);

			if (organizationOrNetwork.IsNetwork)
			{
				query.Where(x => alias.Company.Id == organizationOrNetwork.Company.Id);
			}
			else
			{
				query.Where(x => alias.Company.Id == organizationOrNetwork.Company.Id);
			}

			// The results of JoinAlias and Where are not kept. The same query object is returned,
			// which relies on those calls adding to it.
			return query;
		}

		[NotNull, PublicAPI]
		public static QueryOver<T1, T2> FilterByCompany<T1, T2, TAlias>(
			[NotNull] this QueryOver<T1, T2> query, [NotNull] OrganizationOrNetwork organizationOrNetwork,
			[NotNull] Expression<Func<T2, object>> path)
			where TAlias : class, ICompanyEntity, IEntity
		{
			// As in the IQueryOver overload, the alias exists only to be named in expressions and
			// is never assigned.
			TAlias alias = null;
			query.JoinAlias(path, () => alias);

			if (organizationOrNetwork.IsNetwork)
			{
				query.Where(x => alias.Company.Id == organizationOrNetwork.Company.Id);
			}
			else
			{
				query.Where(x => alias.Company.Id == organizationOrNetwork.Company.Id);
			}

			return query;
		}

		/// <summary>
		/// Tests the network id path for null, so only rows without a linked network remain.
		/// Without a generic constraint, the root entity must still map a Network property.
		/// </summary>
		[NotNull, PublicAPI]
		public static IQueryOver<T1, T2> FilterByNetworkIsNull<T1, T2>([NotNull] this IQueryOver<T1, T2> query)
		{
			return query.Where(Restrictions.IsNull(NetworkProperty));
		}

		[NotNull, PublicAPI]
		public static QueryOver<T1, T2> FilterByNetworkIsNull<T1, T2>([NotNull] this QueryOver<T1, T2> query)
		{
			return query.Where(Restrictions.IsNull(NetworkProperty));
		}

		/// <summary>
		/// Compares the network id with a raw Guid, so the caller needs no Network instance.
		/// </summary>
		[NotNull]
		public static IQueryOver<T1, T2> FilterByNetwork<T1, T2>(
			[NotNull] this IQueryOver<T1, T2> query, Guid networkId)
			where T1 : IOrganizationAndNetworkLinkedEntity where T2 : IOrganizationAndNetworkLinkedEntity
		{
			return query.Where(Restrictions.Eq(NetworkProperty, networkId));
		}

		[NotNull]
		public static QueryOver<T1, T2> FilterByNetwork<T1, T2>(
			[NotNull] this QueryOver<T1, T2> query, Guid networkId)
			where T1 : IOrganizationAndNetworkLinkedEntity where T2 : IOrganizationAndNetworkLinkedEntity
		{
			return query.Where(Restrictions.Eq(NetworkProperty, networkId));
		}

		/// <summary>
		/// No generic constraint, and the organization must be non-null because its Id is read.
		/// </summary>
		[NotNull]
		public static IQueryOver<T1, T2> FilterByOrganization<T1, T2>(
			[NotNull] this IQueryOver<T1, T2> query, [NotNull] Organization organization)
		{
			return query.Where(Restrictions.Eq(OrganizationProperty, organization.Id));
		}

		[NotNull]
		public static QueryOver<T1, T2> FilterByOrganization<T1, T2>(
			[NotNull] this QueryOver<T1, T2> query, [NotNull] Organization organization)
		{
			return query.Where(Restrictions.Eq(OrganizationProperty, organization.Id));
		}

		/// <summary>
		/// Same restriction as the overload above, but built from a bare id.
		/// </summary>
		[NotNull]
		public static IQueryOver<T1, T2> FilterByOrganization<T1, T2>(
			[NotNull] this IQueryOver<T1, T2> query, Guid organizationId)
		{
			return query.Where(Restrictions.Eq(OrganizationProperty, organizationId));
		}

		[NotNull]
		public static QueryOver<T1, T2> FilterByOrganization<T1, T2>(
			[NotNull] this QueryOver<T1, T2> query, Guid organizationId)
		{
			return query.Where(Restrictions.Eq(OrganizationProperty, organizationId));
		}


		/// <summary>
		/// Copies the company from another company-bound entity. Both filter and its Company are
		/// dereferenced, so neither may be null.
		/// </summary>
		[NotNull]
		public static IQueryOver<T1, T2> FilterByCompany<T1, T2>(
			[NotNull] this IQueryOver<T1, T2> query, ICompanyEntity filter)
			where T1 : ICompanyEntity where T2 : ICompanyEntity
		{
			return query.Where(Restrictions.Eq(CompanyProperty, filter.Company.Id));
		}

		[NotNull]
		public static QueryOver<T1, T2> FilterByCompany<T1, T2>(
			[NotNull] this QueryOver<T1, T2> query, ICompanyEntity filter)
			where T1 : ICompanyEntity where T2 : ICompanyEntity
		{
			return query.Where(Restrictions.Eq(CompanyProperty, filter.Company.Id));
		}


		[NotNull]
		public static IQueryOver<T1, T2> FilterByCompany<T1, T2>(
			[NotNull] this IQueryOver<T1, T2> query, ICompany company)
			where T1 : ICompanyEntity
			where T2 : ICompanyEntity
		{
			return query.Where(GetCompanyRestriction(company));
		}

		[NotNull]
		public static QueryOver<T1, T2> FilterByCompany<T1, T2>(
			[NotNull] this QueryOver<T1, T2> query, ICompany company)
			where T1 : ICompanyEntity
			where T2 : ICompanyEntity
		{
			return query.Where(GetCompanyRestriction(company));
		}

		/// <summary>
		/// Goes through GetCompanyIdRestriction, so it matches the Company.Id path rather than a
		/// CompanyId column.
		/// </summary>
		[NotNull]
		public static IQueryOver<T1, T2> FilterByCompany<T1, T2>(
			[NotNull] this IQueryOver<T1, T2> query, short companyId)
			where T1 : ICompanyEntity
			where T2 : ICompanyEntity
		{
			return query.Where(GetCompanyIdRestriction(companyId));
		}

		[NotNull]
		public static QueryOver<T1, T2> FilterByCompany<T1, T2>(
			[NotNull] this QueryOver<T1, T2> query, short companyId)
			where T1 : ICompanyEntity
			where T2 : ICompanyEntity
		{
			return query.Where(GetCompanyIdRestriction(companyId));
		}

		/// <summary>
		/// Matches rows whose own CompanyId equals the given entity's CompanyId, using the plain
		/// key property rather than a Company reference.
		/// </summary>
		[NotNull]
		public static IQueryOver<T1, T2> FilterByCompanyId<T1, T2>(
			[NotNull] this IQueryOver<T1, T2> query, [NotNull] ICompanyIdLinkedEntity companyIdLinkedEntity)
			where T1 : ICompanyIdLinkedEntity
			where T2 : ICompanyIdLinkedEntity
		{
			return query.Where(Restrictions.Eq(LinkedCompanyProperty, companyIdLinkedEntity.CompanyId));
		}


		[NotNull]
		public static QueryOver<T1, T2> FilterByCompanyId<T1, T2>(
			[NotNull] this QueryOver<T1, T2> query, [NotNull] ICompanyIdLinkedEntity companyIdLinkedEntity)
			where T1 : ICompanyIdLinkedEntity
			where T2 : ICompanyIdLinkedEntity
		{
			return query.Where(Restrictions.Eq(LinkedCompanyProperty, companyIdLinkedEntity.CompanyId));
		}

		/// <summary>
		/// Same criterion as FilterByCompanyId, but from a bare short key.
		/// </summary>
		[NotNull]
		public static IQueryOver<T1, T2> FilterByLinkedCompanyId<T1, T2>(
			[NotNull] this IQueryOver<T1, T2> query, short companyId)
			where T1 : ICompanyIdLinkedEntity
			where T2 : ICompanyIdLinkedEntity
		{
			return query.Where(Restrictions.Eq(LinkedCompanyProperty, companyId));
		}

		[NotNull]
		public static QueryOver<T1, T2> FilterByLinkedCompanyId<T1, T2>(
			[NotNull] this QueryOver<T1, T2> query, short companyId)
			where T1 : ICompanyIdLinkedEntity
			where T2 : ICompanyIdLinkedEntity
		{
			return query.Where(Restrictions.Eq(LinkedCompanyProperty, companyId));
		}

		/// <summary>
		///     Получает строковое представление SQL-условия для фильтрации выборки по организации или сети.
		///     Может быть использовано для детального управления запросом, поэтому не требует передачи фильра и отдельные методы
		///     перегрузки.
		/// </summary>
		/// <param name="organizationOrNetwork">Организация или сеть</param>
		/// <param name="tableAlias">
		///     Псевдоним таблицы. Должен указываться там, где это необходимо(например, для запросов к
		///     нескольким таблицам, где обе таблицы содержат необходимый столбец)
		/// </param>
		[NotNull]
		public static string GetOrganizationOrNetworkSqlFilter(
			[NotNull] OrganizationOrNetwork organizationOrNetwork,
			[CanBeNull] string tableAlias = null)
		{
			// A null, empty or whitespace alias gives no prefix; any other alias gets a dot
			// appended. For example, "t" yields "t.NetworkId = '…'" for a network, and null yields
			// "OrganizationId = '…'" for an organization.
			if (string.IsNullOrWhiteSpace(tableAlias))
			{
				tableAlias = string.Empty;
			}
			else
			{
				tableAlias += ".";
			}

			// The branch only picks the column name. The same Id of organizationOrNetwork is
			// written between single quotes in both cases.
			return organizationOrNetwork.IsNetwork
					? tableAlias + $"NetworkId = '{organizationOrNetwork.Id}'"
					: tableAlias + $"OrganizationId = '{organizationOrNetwork.Id}'";
		}
	}
}

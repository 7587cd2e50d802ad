/*
 * Declares the read side of company export as generic projection queries, and every overload
 * requires TResult to derive from CompanyExportDataContract. The overloads differ mainly in how an
 * exported entity is tied to its company: directly, through a child, parent or grandparent,
 * through a company-id link, through an organization or network, or through linked entities. Most
 * overloads combine a revision with a nullable lastKnownId and an optional batchSize. The select
 * projection always comes from the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Domain.BO;
using jalneLio.Service.Contracts.Data;
using NHibernate;
using NHibernate.Criterion;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// The repository for retrieving data for company export.
    /// The projection on the return value should return properties of <see cref="CompanyExportDataContract"/> type instances.
    /// </summary>
    public interface ICompanyExportEntityRepository
    {
        /// <summary>
        /// The simplest case is an entity that is itself a company entity, so companyId and
        /// revision apply to TEntity directly.
        /// </summary>
        IList<TResult> GetForCompanyExport<TEntity, TResult>(ISession session, short companyId, long revision, IProjection selectProjection, Guid? lastKnownId, int? batchSize = null)
            where TEntity : class, IRevisionEntity, ICompanyEntity, ICompanyExportEntity
            where TResult : CompanyExportDataContract;

        /// <summary>
        /// Selects by an explicit array of entity ids with no company, revision or batch arguments,
        /// and TEntity here need not implement ICompanyEntity.
        /// </summary>
        IList<TResult> GetForCompanyExport<TEntity, TResult>(ISession session, Guid[] entityIds, IProjection selectProjection) 
            where TEntity : class, IRevisionEntity, ICompanyExportEntity
            where TResult : CompanyExportDataContract;

        /// <summary>
        /// TEntity reaches the company only through TChild, which carries the company and is linked
        /// back by the named foreign key column.
        /// </summary>
        IList<TResult> GetParentForCompanyExport<TEntity, TChild, TResult>(ISession session, short companyId, long revision, string childFkColumnName, IProjection selectProjection, Guid? lastKnownId, int? batchSize = null)
            where TEntity : class, IRevisionEntity, ICompanyExportEntity
            where TChild : class, ICompanyEntity
            where TResult : CompanyExportDataContract;

        /// <summary>
        /// The company link runs through two property names: one from TChild to TEntity, and one
        /// from TChild to TCompany, which is the type holding the company.
        /// </summary>
        IList<TResult> GetParentForCompanyExport<TEntity, TChild, TCompany, TResult>(ISession session, short companyId, long revision, string childToEntityFkPropertyName, string childFkToCompanyPropertyName, IProjection selectProjection, Guid? lastKnownId, int? batchSize = null)
            where TEntity : class, IRevisionEntity, ICompanyExportEntity
            where TChild : class
            where TCompany : class, ICompanyEntity
            where TResult : CompanyExportDataContract;

        /// <summary>
        /// Scopes by an organization or network Guid instead of a company id, which is why TEntity
        /// must implement IMigratableToNetworkEntity.
        /// </summary>
        IList<TResult> GetForCompanyExportByOrganizationOrNetwork<TEntity, TResult>(ISession session, Guid organizationOrNetworkId, long revision, IProjection selectProjection, Guid? lastKnownId, int? batchSize = null)
            where TEntity : class, IRevisionEntity, IMigratableToNetworkEntity, ICompanyExportEntity
            where TResult : CompanyExportDataContract;

        /// <summary>
        /// The join to TParent, the company-bearing type, is given as a typed expression rather
        /// than a column name.
        /// </summary>
        IList<TResult> GetForCompanyExport<TEntity, TParent, TResult>(ISession session, short companyId, long revision, Expression<Func<TEntity, object>> joinExpression, IProjection selectProjection, Guid? lastKnownId, int? batchSize = null)
            where TEntity : class, IRevisionEntity, ICompanyExportEntity
            where TParent : class, ICompanyEntity
            where TResult : CompanyExportDataContract;

        /// <summary>
        /// Two typed join expressions lead from TEntity through TParent, which only needs IEntity,
        /// to TGrandParent, which carries the company.
        /// </summary>
        IList<TResult> GetForCompanyExport<TEntity, TParent, TGrandParent, TResult>(ISession session, short companyId, long revision, Expression<Func<TEntity, object>> joinExpression, Expression<Func<TEntity, object>> joinToGrandParentExpression, IProjection selectProjection, Guid? lastKnownId, int? batchSize = null)
            where TEntity : class, IRevisionEntity, ICompanyExportEntity
            where TParent : class, IEntity
            where TGrandParent : class, ICompanyEntity
            where TResult : CompanyExportDataContract;

        /// <summary>
        /// Walks three foreign key column names to reach TCompany; note that here lastKnownId comes
        /// before selectProjection, in the reverse order from the other overloads.
        /// </summary>
        IList<TResult> GetForCompanyExport<TEntity, TParent, TGrandParent, TCompany, TResult>(ISession session, short companyId, long revision, string entityFkColumnName, string parentFkColumnName, string grandParentFkColumnName, Guid? lastKnownId, IProjection selectProjection, int? batchSize = null)
            where TEntity : class, IRevisionEntity, ICompanyExportEntity
            where TParent : class, IEntity
            where TGrandParent : class
            where TCompany : class, ICompanyEntity
            where TResult : CompanyExportDataContract;

        /// <summary>
        /// Links to TParent by an entity foreign key column and a named parent column, both given
        /// as strings.
        /// </summary>
        IList<TResult> GetForCompanyExportSpecific<TEntity, TParent, TResult>(ISession session, short companyId, long revision, string entityFkColumnName, string parentColumnName, IProjection selectProjection, Guid? lastKnownId, int? batchSize = null)
            where TEntity : class, IRevisionEntity, ICompanyExportEntity
            where TParent : class, ICompanyEntity
            where TResult : CompanyExportDataContract;

        /// <summary>
        /// For entities linked by company id rather than through a navigable company entity, as the
        /// ICompanyIdLinkedEntity constraint requires.
        /// </summary>
        IList<TResult> GetCompanyIdLinkedEntitiesForCompanyExport<TEntity, TResult>(ISession session, short companyId, long revision, IProjection selectProjection, Guid? lastKnownId, int? batchSize = null)
            where TEntity : class, IRevisionEntity, ICompanyIdLinkedEntity, ICompanyExportEntity
            where TResult : CompanyExportDataContract;

        /// <summary>
        /// Revision is nullable here. The id column is given as a projection, and optional filter
        /// expressions narrow TEntity; TLinkedEntity holds the company.
        /// </summary>
        IList<TResult> GetByLinkedEntitiesForCompanyExport<TEntity, TLinkedEntity, TResult>(
            ISession session, 
            short companyId, 
            long? revision, 
            IProjection entityIdColumnNameProjection,
            IProjection selectProjection, 
            Guid? lastKnownId,
            int? batchSize = null,
            Expression<Func<TEntity, bool>>[] entityFilterExpressions = null)
            where TEntity : class, IRevisionEntity, ICompanyExportEntity
            where TLinkedEntity : class, ICompanyEntity
            where TResult : CompanyExportDataContract;
            
        /// <summary>
        /// Same shape as the overload above, but scoped by an organization or network Guid, so
        /// TLinkedEntity must be linked to both.
        /// </summary>
        IList<TResult> GetByLinkedEntitiesForCompanyExport<TEntity, TLinkedEntity, TResult>(
            ISession session,
            Guid organizationOrNetworkId, 
            long? revision, 
            IProjection entityIdColumnNameProjection,
            IProjection selectProjection, 
            Guid? lastKnownId,
            int? batchSize = null,
            Expression<Func<TEntity, bool>>[] entityFilterExpressions = null)
            where TEntity : class, IRevisionEntity, ICompanyExportEntity
            where TLinkedEntity : class, IOrganizationAndNetworkLinkedToBothEntity
            where TResult : CompanyExportDataContract;
    }
}

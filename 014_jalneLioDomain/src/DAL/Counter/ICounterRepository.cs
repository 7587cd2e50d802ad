/*
 * Declares data access for counters that hold a TValue for a company-linked parent entity, with
 * every operation run inside an NHibernate session supplied by the caller. Reads return a single
 * value, the counters of one or many parents, or POS-shaped projections of them. Writes apply a
 * diff for one parent id through CreateOrUpdate. Recalculation members come as a Before method and
 * two Finalize variants, and staged data is checked and removed per company.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;

using jalneLio.Domain.BO;
using jalneLio.Domain.BO.Counter;
using jalneLio.Common.Domain.DAL;
using CompanyLinkedEntity = jalneLio.Common.Domain.BO.DB.IEvreRiaCompanyEntity;
using jalneLio.Common.Enums;

using NHibernate;

namespace jalneLio.Domain.DAL.Counter
{
    /// <summary>
    /// The constraint ties every parent to a company-linked entity, and the base repository is
    /// typed on AbstractCounter with the same two type arguments.
    /// </summary>
    public interface ICounterRepository<TValue, TParentEntity> :
      IMergedToNetworkRepository<AbstractCounter<TValue, TParentEntity>>
      where TParentEntity : CompanyLinkedEntity
    {
        /// <summary>
        /// Exposes a read-only map that gives one string per CounterPeriod, named as a sum column.
        /// </summary>
        IReadOnlyDictionary<CounterPeriod, string> SumColumnNamesByPeriod { get; }

        TValue GetCounterValue(ISession session, Guid parentEntityId, CounterMetric metricValue, CounterPeriod period);

        TParentEntity GetParentEntity(ISession session, Guid parentEntityId);
        List<AbstractCounter<TValue, TParentEntity>> GetByParentEntity(ISession session, TParentEntity parentEntity);
        List<AbstractCounter<TValue, TParentEntity>> GetByParentEntityId(ISession session, Guid parentEntityId);
        List<AbstractCounter<TValue, TParentEntity>> GetByParentEntities(ISession session, ICollection<Guid> parentEntityIds, ICollection<CounterMetric> metrics);
        IList<AbstractCounterForPos> GetByParentEntityForPos(ISession session, TParentEntity parentEntity);
        IList<AbstractCounterForPos> GetByParentEntitiesForPos(ISession session, ICollection<Guid> parentEntityIds);

        /// <summary>
        /// Takes a diff rather than an absolute value, together with calculation settings, for one
        /// parent id.
        /// </summary>
        void CreateOrUpdate(ISession session, Guid parentEntityId, ICounterCalculationSettings settings, TValue diff);
        void BeforeRecalculate(ISession session, CountersCalculationMode mode);

        IList<Guid> GetParentEntityIdsWithNotZeroValue(ISession session, CounterPeriod period, CounterMetric metric, RecalculationInfo recalculationInfo);
        void FinalizeRecalculate(ISession session, ICounterCalculationSettings settings);

        /// <summary>
        /// The diffs map is keyed by parent entity id and then by period, and holds decimal amounts
        /// whatever TValue is.
        /// </summary>
        void FinalizeBatchedRecalculate(
            ISession session,
            ICounterCalculationSettings settings,
            Dictionary<Guid, Dictionary<CounterPeriod, decimal>> diffs);

        /// <summary>
        /// Staged data is addressed by a short company id. RemoveStagedDataByCompany also takes a
        /// batch size and returns an int.
        /// </summary>
        bool IsStagedDataExistsByCompany(ISession session, short companyId);
        int RemoveStagedDataByCompany(ISession session, short companyId, int batchSize);


        void ResetCountersBySpecificLoginInfo(ISession session, ISpecificLoginInfoLinkedEntity sli, short companyId);
        /// <summary>
        /// Same reset shape as the member above, with an extra SeparateCountersData argument.
        /// </summary>
        void ResetSeparateCountersBySpecificLoginInfo(
            ISession session,
            ISpecificLoginInfoLinkedEntity sli,
            short companyId,
            SeparateCountersData separateCountersData);
    }
}

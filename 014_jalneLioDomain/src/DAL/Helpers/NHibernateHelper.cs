/*
 * Finds, once per process, the NHibernate-mapped entity types that carry Network, Organization or
 * Company properties, and caches three lists of them with their table and column mappings. Each
 * public getter calls FillEntityTypesSafe when its list is still null. That method runs
 * FillEntityTypesInternal under a lock, which reads the session factory metadata, builds an
 * EntityInfo per mapped class, splits the results and fills their SQL details. The three static
 * fields are shared by all callers, so the session passed on the first call decides the contents,
 * and later sessions are used only to check that the lists exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using jalneLio.Common.Hibernate;
using jalneLio.Domain.BO;
using jalneLio.Domain.BO.SystemEvents;
using jalneLio.Domain.BO.Transaction;
using NHibernate;

namespace jalneLio.Domain.DAL.Helpers
{
    public static class NHibernateHelper
    {
        /// <summary>
        /// Types with both network and organization properties that go to the excluded list instead
        /// of the main one. They are also left out of the company list.
        /// </summary>
        private static readonly Type[] ExcludedEntitiesWithNetworkAndOrganization = new[]
        {
            typeof(ApiSystemEvent),
            typeof(BizSystemEvent),
            typeof(SystemEvent),
            typeof(SubscriptionLegalEntityBalanceTransaction),
            typeof(OperationLegalEntityBalanceTransaction),
            typeof(GuestChangedSubscription),
            typeof(BO.DaldeZa.PosSettings.PosSettings)
        };

        /// <summary>
        /// Written once under SyncObject and read without a lock afterwards.
        /// </summary>
        private static IReadOnlyList<EntityInfo> organizationNetworkEntities;
        private static IReadOnlyList<EntityInfo> organizationNetworkExcludedEntities;
        private static IReadOnlyList<EntityInfo> companyEntities;
        private static readonly object SyncObject = new object();

        public static IReadOnlyList<EntityInfo> GetAllTypesWithOrganizationAndNetwork(ISession session)
        {
            if (organizationNetworkEntities is null)
            {
                FillEntityTypesSafe(session);
            }

            return organizationNetworkEntities;
        }

        public static IReadOnlyList<EntityInfo> GetAllExcludedTypesWithOrganizationAndNetwork(ISession session)
        {
            if (organizationNetworkExcludedEntities is null)
            {
                FillEntityTypesSafe(session);
            }

            return organizationNetworkExcludedEntities;
        }

        /// <summary>
        /// Returns the cached List through IEnumerable. After a fill the list is never null, so the
        /// throw is reached only if the fill did not run.
        /// </summary>
        public static IEnumerable<EntityInfo> GetAllTypesWithCompany(ISession session)
        {
            if (companyEntities is null)
            {
                FillEntityTypesSafe(session);
            }

            return companyEntities ?? throw new ArgumentNullException(nameof(companyEntities));
        }

        /// <summary>
        /// Double-checked lock on organizationNetworkEntities. The other two lists count as filled
        /// once that one is set, so FillEntityTypesInternal must keep assigning it last.
        /// </summary>
        private static void FillEntityTypesSafe(ISession session)
        {
            if (organizationNetworkEntities != null)
            {
                return;
            }

            lock (SyncObject)
            {
                if (organizationNetworkEntities != null)
                {
                    return;
                }

                FillEntityTypesInternal(session);
            }
        }

        private static void FillEntityTypesInternal(ISession session)
        {
            // Builds one EntityInfo per mapped class, sorted by simple type name, so each list
            // comes out in a stable alphabetical order.
            var result = session.SessionFactory.GetAllClassMetadata()
                .Select(m => m.Value.MappedClass)
                .ToList().Select(t => new EntityInfo(t)).OrderBy(t => t.EntityType.Name)
                .ToArray();

            // An entity qualifies only when both a Network property and an Organization property
            // were found; one without the other is dropped from both network lists.
            var filledResult = result.Where(r =>
                !string.IsNullOrWhiteSpace(r.NetworkPropertyName) && !string.IsNullOrWhiteSpace(r.OrganizationPropertyName))
                .ToArray();


            var networkEntities = filledResult
                .Where(r => !ExcludedEntitiesWithNetworkAndOrganization.Contains(r.EntityType))
                .ToList();

            var excludedEntities = filledResult
                .Where(r => ExcludedEntitiesWithNetworkAndOrganization.Contains(r.EntityType))
                .ToList();

            // The company list is drawn from all results, not only from filledResult, so an entity
            // with just a Company property still qualifies.
            var companyList = result
                .Where(r => !string.IsNullOrWhiteSpace(r.CompanyPropertyName) && !ExcludedEntitiesWithNetworkAndOrganization.Contains(r.EntityType))
                .ToList();

            // The lists share EntityInfo objects, so an entity in both the network list and the
            // company list is filled twice on the same instance.
            foreach (var entityInfos in new[]{networkEntities, excludedEntities, companyList})
            {
                foreach (var entityInfo in entityInfos)
                {
                    entityInfo.FillTypeAndSqlInfo(session);
                }
            }

            companyEntities = companyList;
            organizationNetworkExcludedEntities = excludedEntities;
            organizationNetworkEntities = networkEntities;
        }
        

        /// <summary>
        /// The constructor picks property names by property type through reflection. TableName and
        /// PropertyColumnMapping stay null until FillTypeAndSqlInfo runs.
        /// </summary>
        public  class EntityInfo
        {
            public readonly string CompanyPropertyName;
            public readonly string NetworkPropertyName;
            public readonly string OrganizationPropertyName;

            public readonly Type EntityType;
            public string TableName;

            public Dictionary<string,string> PropertyColumnMapping { get; private set; }
            
            
            public void FillTypeAndSqlInfo(ISession session)
            {
                PropertyColumnMapping = HibernateUtil.GetPropertyAndColumnNames(session.SessionFactory, EntityType);
                TableName = HibernateUtil.GetTableNameForType(session, EntityType);
            }

            public EntityInfo(Type type)
            {
                EntityType = type;

                // Keeps only properties that have a setter of any accessibility; properties with a
                // getter alone are skipped.
                foreach (var property in type.GetProperties().Where(p => p.CanWrite || p.GetSetMethod(true) != null ||
                                                                         p.DeclaringType?.GetProperty(p.Name,
                                                                             BindingFlags.SetProperty)?.GetSetMethod(true) != null))
                {
                    // If several properties match, the last one in GetProperties order wins. Names
                    // starting with Origin are ignored, for example OriginNetwork.
                    if (property.PropertyType == typeof(Network) && !property.Name.StartsWith("Origin"))
                    {
                        NetworkPropertyName = property.Name;
                    }

                    // Names starting with Origin or Counteragent are ignored, so a Counteragent
                    // organization is never taken as the owning organization.
                    if (property.PropertyType == typeof(Organization) && !property.Name.StartsWith("Origin") &&
                        !property.Name.StartsWith("Counteragent"))
                    {
                        OrganizationPropertyName = property.Name;
                    }

                    // No name prefix is excluded here, so any property typed as Company can be
                    // chosen, the last one found winning.
                    if (property.PropertyType == typeof(Company))
                    {
                        CompanyPropertyName = property.Name;
                    }
                }
            }

            /// <summary>
            /// When the table name and type name match ignoring case, only the table is shown:
            /// table orders with type Order gives orders. A table t_order with type Order gives
            /// t_order (Order). Before FillTypeAndSqlInfo runs, TableName is null and the result is
            /// " (Order)".
            /// </summary>
            public override string ToString()
            {
                if (!string.Equals(TableName, EntityType.Name,StringComparison.InvariantCultureIgnoreCase))
                {
                    return $"{TableName} ({EntityType.Name})";
                }

                return TableName;
            }
        }
    }
}

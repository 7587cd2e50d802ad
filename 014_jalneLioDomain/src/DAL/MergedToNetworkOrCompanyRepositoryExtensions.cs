/*
 * Moves entities from an organization into a network, or from one company into another, through
 * repository extension methods. Each method loads the matching entities with QueryOver, limited by
 * ApplyBatchSize, lets every entity reassign itself, writes it back with the repository's Update
 * in the same session, and returns how many it handled.
 */
using System.Collections.Generic;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using jalneLio.Common.Hibernate;
using jalneLio.Domain.BO;
using NHibernate;

namespace jalneLio.Domain.DAL
{
    public static class MergedToNetworkOrCompanyRepositoryExtensions
    {
        public static int MigrateOrganizationToNetwork<T>(this IMergedToNetworkRepository<T> repository, ISession session,
                                                          Organization organization,
                                                          Network network, int? batchSize)
            where T : class, IMigratableToNetworkEntity, IEntity
        {
            var objects = session.QueryOver<T>().
                                  // не надо миграть объекты, которые принадлежат другой организации (в результирующую сеть мы её можем не добавить)
                                  FilterByOrganization(organization).
                                  // не нужно миграть объекты, уже смигрированные в сеть (например, при потенциальном rebase)
                                  FilterByNetworkIsNull<T, T>().
                                  ApplyBatchSize(batchSize).
                                  List();
            foreach (var obj in objects)
            {
                obj.MigrateToNetwork(network);
                // Update runs per entity in the caller's session; nothing here commits or flushes.
                repository.Update(session, obj);
            }
            // Count of entities loaded and updated in this call, zero when none matched.
            return objects.Count;
        }

        public static int MigrateCompanyToCompany<T>(this IMergedToCompanyRepository<T> repository, ISession session,
                                                     Company source, Company target, int? batchSize)
            where T : class, IEntity, IMigratableToCompanyEntity, ICompanyEntity
        {
            // Migrating a company into itself returns 0 before any query runs, so no entity is
            // touched.
            if (source.Id == target.Id)
            {
                return 0;
            }

            var objects = session.QueryOver<T>().
                                  FilterByCompany(source).
                                  ApplyBatchSize(batchSize).
                                  List();
            foreach (var obj in objects)
            {
                obj.MigrateToCompany(target);
                repository.Update(session, obj);
            }
            return objects.Count;
        }
    }
}

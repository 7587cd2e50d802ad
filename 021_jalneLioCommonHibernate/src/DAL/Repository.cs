using System;
using jalneLio.Common.Domain;
using jalneLio.Common.Domain.BO.DB;
using jalneLio.Common.Domain.DAL;
using NHibernate;
using UnitOfWork;

namespace jalneLio.Common.Hibernate.DAL
{
    /// <summary>
    ///     Default repository.
    /// </summary>
    /// <typeparam name="T">Entity type.</typeparam>
    public class Repository<T> : Repository<T, Guid>,
        IRepository<T>,
        IRepository<T, Guid>,
        IEntityRepository,
        IReadonlyRepository<T, Guid>,
        IReadonlyRepository<T>
        where T : class, IEntity
    {
    }
}

using System;
using jalneLio.Common.Domain.BO.DB;

namespace jalneLio.Common.Domain.DAL
{
    /// <summary>
    /// Read operations of a Guid-keyed repository.
    /// </summary>
    public interface IReadonlyRepository<T> : IReadonlyRepository<T, Guid> where T : class, IEntity
    {
    }
}

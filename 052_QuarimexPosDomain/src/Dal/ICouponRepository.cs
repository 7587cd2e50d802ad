using System;
using Quarimex.Pos.Domain.BO.Coupon;
using jalneLio.Common.Domain.DAL;
using NHibernate;

namespace Quarimex.Pos.Domain.Dal
{
    /// <summary>
    /// Репозиторий для купонов
    /// </summary>
    public interface ICouponRepository : IRepository<Coupon, Guid>
    {
        /// <summary>
        /// Получить купон по номеру
        /// </summary>
        /// <param name="session">Сессия</param>
        /// <param name="number">Номер купона</param>
        /// <returns>Найденный купон или null, если не найден</returns>
        Coupon TryGetByNumber(ISession session, String number);

        /// <summary>
        /// Удалить все купоны, помеченные на удаление. На один батч
        /// </summary>
        /// <param name="session">Сессия БД</param>
        /// <param name="batchSize">Размер батча</param>
        /// <param name="startFromId">Id последнего обработанного купона</param>
        /// <returns>Кортеж из двух элементов. Item1 - Кол-во удаленных купонов. Item2 - Id последнего обработанного купона. 
        /// Если купоны закончились, то возвращается Null</returns>
        (Int32 removed, Guid? lastRemovedId) RemoveDeleted(ISession session, Int32 batchSize, Guid? startFromId);

        
    }
}

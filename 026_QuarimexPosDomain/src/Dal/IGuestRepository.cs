using System;
using System.Collections.Generic;

using NHibernate;

using jalneLio.Common.Domain.DAL;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain.Dal
{
    /// <summary>
    /// Methods with Try return null or omit missing entries; the others expect the guest to exist.
    /// </summary>
    public interface IGuestRepository : ISyncedRevisionedRepository<Guest>, IReadonlyRepository<Guest>
    {
        Guest TryGetByMainServerId(ISession session, Guid mainServerGuestId);

        /// <summary>
        /// Expects every requested id to resolve to a guest.
        /// </summary>
        IDictionary<Guid, Guest> GetByMainServerIds(ISession session, ISet<Guid> mainServerGuestIds);

        /// <summary>
        /// Ids without a guest are left out of the result.
        /// </summary>
        IDictionary<Guid, Guest> TryGetByMainServerIds(ISession session, ISet<Guid> mainServerGuestIds);

        /// <summary>
        /// A phone may map to a null server id when the guest is not linked.
        /// </summary>
        IDictionary<string, Guid?> TryGetMainServerIdsByPhones(ISession session, ISet<string> phones);

        Guest GetByMainServerId(ISession session, Guid mainServerGuestId);

        /// <summary>
        /// Maps a local guest id to its server id.
        /// </summary>
        Guid GetMainServerId(ISession session, Guid posGuestId);

        IDictionary<Guid, Guid?> GetMainServerIds(ISession session, ISet<Guid> guestIds);
        
        /// <summary>
        /// Skips logically deleted guests unless asked to include them.
        /// </summary>
        Guest TryGetByPhone(ISession session, string phone, bool includeDeleted = false);

        Guest TryGetByEmail(ISession session, string email);

        Guest GetByPhone(ISession session, string phone);
        
        void UpdateGuestName(ISession session, Guest guest, string name, string lastName);

        /// <summary>
        /// Значения Id гостей из основной базы.
        /// </summary>
        /// <remarks>
        /// Идет выборка только гостей с MainServerId is not null. Гости подключенные к мастер-серверу.
        /// </remarks>
        IList<Guid> GetAllMainServerIds(ISession session);


        /// <summary>
        /// В рамках новых правил срока жизни кошельков, нужно создавать гостям кошельки в соответствие с текущим
        /// балансом гостя на момент обновления POS софта до версии, поддерживающий эти правила жизни.
        /// </summary>
        /// <remarks>
        /// Находим номера телефонов гостей, у которых еще нет кошельков.
        /// </remarks>
        IList<string> GetNewGuestsPhones(ISession session);


        /// <summary>
        /// Получение из защищенной базы гостей, у которых незаполнен MainServerId.
        /// </summary>
        IList<Guest> GetGuestsWithoutMainServerId(ISession session, int batchSize);

        /// <summary>
        /// Categories are bits of a long mask, so at most 64 fit.
        /// </summary>
        IList<GuestCategory> GetCategoriesByMask(ISession session, long categoriesMask);

        /// <summary>
        /// Returns whether the mask changed.
        /// </summary>
        bool AddCategoryToMask(ISession session, Guest guest, GuestCategory category);

        /// <summary>
        /// Returns whether the mask changed.
        /// </summary>
        bool RemoveCategoryFromMask(ISession session, Guest guest, GuestCategory category);
    }
}

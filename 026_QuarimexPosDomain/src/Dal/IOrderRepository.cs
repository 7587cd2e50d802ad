using System;
using System.Collections.Generic;

using NHibernate;

using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Domain.Dal
{
    /// <summary>
    /// POS orders, kept in local LiteDB files.
    /// </summary>
    public interface IOrderRepository : IDisposable
    {
        /// <summary>
        /// The password is optional and defaults to null.
        /// </summary>
        void Initialize(string password = null);

        /// <summary>
        /// EnableEncryption takes the new password and DisableEncryption the old one.
        /// </summary>
        void EnableEncryption(string newPassword);

        void DisableEncryption(string oldPassword);

        void BackupAndDeleteDataBase();

        void BackupOldDatabaseFiles(string path);

        string BackupDatabase();

        ICollection<PosOrder> GetExpiredOrders(TimeSpan expirationPeriod);

        ICollection<PosOrder> GetAll();

        PosOrder Add(PosOrder posOrder);

        void Remove(PosOrder posOrder);

        PosOrder Update(PosOrder posOrder);

        PosOrder GetById(Guid id);

        PosOrder TryGetById(Guid orderId);

        IEnumerable<PosOrder> GetByGuestId(Guid guestId);

        /// <summary>
        /// Try members may return null, unlike GetById.
        /// </summary>
        PosOrder TryGetLastByNumber(int orderNumber);

        bool IsCouponUsedExceptOfSpecificOrder(Guid couponId, Guid orderId);

        int GetCount();

        /// <summary>
        /// Unlike the file-based members, these two work through an NHibernate session. lastKnownId
        /// and count may be null.
        /// </summary>
        IList<PosOrder> GetNotSentToMainEntities(ISession session, long revision, int lastModifiedHash, Guid? lastKnownId, int? count);

        IQueryOver<PosOrder, PosOrder> CreateQueryOver(ISession session);

        void Clean();
    }
}

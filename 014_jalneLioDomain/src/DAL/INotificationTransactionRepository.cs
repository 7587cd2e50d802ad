using jalneLio.Common.Domain.DAL;
using jalneLio.Domain.BO.Transaction;

namespace jalneLio.Domain.DAL
{
    /// <summary>
    /// Transactions of sent notifications (SMS, push, wallet).
    /// </summary>
    public interface INotificationTransactionRepository : IRepository<NotificationTransaction>
    {
    }
}

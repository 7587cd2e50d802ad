using jalneLio.Common;
using jalneLio.Common.DBManagement;
using System.Linq;
using Quarimex.Pos.Domain;

namespace Quarimex.Pos.Upgrades.Scripts
{
    /// <summary>
    /// Обход ошибки, когда был начислен и объединен бонус онлайн пользователю, а миграция
    /// для этих транзакций проходит по анонимному пользователю
    /// </summary>
    [UpgradeScript(
        Date = "2018-04-06",
        Author = "Petrov Oleg",
        Reason = "Миграции резиновых транзакций для анонимных пользователей в этом релизе нет",
        Id = 0
    )]
    internal sealed class SkipInvalidTransactionsForAnonymousOrdersUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            CurrentSessionManager.RunTransacted(s =>
            {
                // список всех транзакций, по которым сервер еще ждет подтверждения
                var pending = Repositories.Transaction.GetNotExported(s, int.MaxValue).Where(t => t.OrderId != null)
                                         .Where(t => Repositories.Order.GetById(t.OrderId.Value).GuestId == null)
                                         .ToList();
                // Only transactions on orders with no guest are marked as sent with the current
                // time, so they are not exported.
                Repositories.TransactionExchangeState.SetStateForTransactions(s, pending, SystemTime.Now);
            });
        }
    }
}

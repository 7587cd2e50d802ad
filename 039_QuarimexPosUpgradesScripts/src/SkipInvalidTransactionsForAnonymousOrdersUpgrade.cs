using System.Linq;

using Quarimex.Pos.Domain;
using Quarimex.Pos.Domain.BO.Transaction;

using jalneLio.Common;

namespace Quarimex.Pos.Upgrades.Scripts
{
	internal sealed class SkipInvalidTransactionsForAnonymousOrdersUpgrade : AbstractPosUpgradeScript
	{
		protected override void UpgradeAfterSchemaUpdated()
		{
			// ПО не выгружает транзакции с анонимными заказами, что привело к возникновению потенциально
			// необработанных транзакций. Чтобы они остались в состоянии, что они "уже" обработаны, проставляем им IsExported
			// Помечаем только транзакции с заказами, у которых не указан гость
			CurrentSessionManager.RunTransacted(s =>
				{
					// Only transactions whose order has no guest are marked. Transactions without
					// an order are left for normal export.
					var notExported = Repositories.Transaction.GetNotExported(s, int.MaxValue)
						.Where(t => t.OrderId.HasValue)
						.Where(t => Repositories.Order.GetById(t.OrderId.Value).GuestId == null)
						.ToList();

					// Marks the selected transactions as already handled, with the current time,
					// so they are never exported.
					Repositories.TransactionExchangeState.SetStateForTransactions(s, notExported, SystemTime.Now);
				});
		}
	}
}

namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
	internal sealed class CreateTransactionIndexesUpgrade : AbstractPosUpgradeScript
	{
		/// <summary>
		/// Runs on fresh databases too, so every installation gets the same indexes.
		/// </summary>
		public override bool RunOnFreshDb
		{
			get { return true; }
		}

		protected override void UpgradeAfterSchemaUpdated()
		{
			// заполняется при обработке новых транзакций схемой Add8968OriginalCustomerIdInLPOrderStates (UnprocessedTransactionInfo)
			// и имморт-транзакциями CheckGuestReview
			CreateIndexIncludeColumns("IDX_TransactionExchangeState_IsExported", "TransactionExchangeState",
				isUnique: false,
				columns: new[] {"IsExported"},
				include: null,
				filter: "IsExported = 0");

			// реализация IsTransactionProcessed
			CreateIndexIncludeColumns("IDX_Transaction_dtype_OrderId_GuestId_CreatedOn", "Transaction",
				isUnique: false,
				columns: new[] {"dtype", "OrderId", "GuestId", "CreatedOn"},
				include: new[] {"Sum", "Count"},
				filter: null);

			// по дтайпу и гостам для получения Sum транзакций RefillWalletFromOrder, CancelRefillWalletFromOrder
			CreateIndexIncludeColumns("IDX_Transaction_dtype_GuestId", "Transaction",
				isUnique: false,
				columns: new[] {"dtype", "GuestId"},
				include: new[] {"Sum"},
				filter: "GuestId IS NOT NULL");
			
			// индекс по дочерним транзакциям
			CreateIndexIncludeColumns("IDX_Transaction_dtype_ParentTransaction", "Transaction",
				isUnique: false,
				columns: new[] { "dtype", "ParentTransaction" },
				include: null,
				filter: "ParentTransaction IS NOT NULL");

			// на основном сервере транзакции фильтруются по сотрудникам в заказе
			CreateIndex("IDX_Transaction_OrderId", "Transaction", isUnique: false, isClustered: false, columns: new[] {"OrderId"});
		}
	}
}

/*
 * Creates five indexes on Transaction and TransactionExchangeState after the schema update, on
 * fresh databases as well.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
    [UpgradeScript(IsSystem = false)]
    internal sealed class CreateTransactionIndexesUpgrade : AbstractPosUpgradeScript
    {
        public override bool RunOnFreshDb => true;

        protected override void UpgradeAfterSchemaUpdated()
        {
            // The IsExported = 0 filter keeps only rows not yet exported in the index, so the
            // index does not grow with exported rows.
            CreateIndexIncludeColumns("IDX_TransactionExchangeState_IsExported", "TransactionExchangeState", false,
                new[]{ "IsExported" }, null, "IsExported = 0");

            // Keyed by dtype, OrderId, GuestId and CreatedOn, with Sum and Count included and no
            // filter, so every transaction row is indexed.
            CreateIndexIncludeColumns("IDX_Transaction_dtype_OrderId_GuestId_CreatedOn", "Transaction", false,
                new[] { "dtype", "OrderId", "GuestId", "CreatedOn" }, new[] { "Sum", "Count" }, null);

            CreateIndexIncludeColumns("IDX_Transaction_dtype_GuestId", "Transaction", false, new[] { "dtype", "GuestId" }, new[] { "Sum" }, 
                "GuestId IS NOT NULL");

            // The filter leaves transactions without a parent out of this index.
            CreateIndexIncludeColumns("IDX_Transaction_dtype_ParentTransaction", "Transaction", false, new[] { "dtype", "ParentTransaction" }, null, "ParentTransaction IS NOT NULL");

            CreateIndex("IDX_Transaction_OrderId", "Transaction", false, false, "OrderId");
        }
    }
}

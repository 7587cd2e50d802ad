/*
 * Supplies shared helpers for the POS upgrade scripts: codes naming each exchange, a reset of
 * exchange revisions and a named unique-index builder. ResetExchangeState checks the code and
 * direction against a fixed support table. It then builds a SET clause that puts ImportedRevision
 * and/or ExportedRevision to -1, and runs it as a parameterised UPDATE on ExchangeState through
 * RunTransacted, but only once every needed column exists. CreateUnique just derives an index name
 * and hands off to the inherited CreateIndex.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NHibernate;
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal abstract class AbstractPosUpgradeScript : AbstractUpgradeScriptWithIndexCreate
    {
        /// <summary>
        /// Each code is a dtype value, matched by ResetExchangeState against the dtype column of
        /// ExchangeState.
        /// </summary>
        protected static readonly string GuestsExchange = "GST";
        protected static readonly string SettingsExchange = "STG";
        protected static readonly string OperationalExchange = "OPR";
        protected static readonly string OrdersExchange = "ORD";
        protected static readonly string GuestCategoryBindingsExchange = "GCB";
        protected static readonly string UserWalletsExchange = "WB";
        protected static readonly string GuestLoyaltyCounterExchange = "GLC";
        protected static readonly string CertificateExchange = "CER";
        protected static readonly string CardMasksExchange = "CM";

        [Flags]
        protected enum ExchangeDirection
        {
            Import = 1,
            Export = 2,
            All = Import | Export,
        }

        protected void ResetExchangeState(string dtype, ExchangeDirection direction)
        {
            // Lists the directions each code supports; for example OrdersExchange allows only
            // Export, so a call with Import throws at the direction check below.
            var dtypes = new Dictionary<string, ExchangeDirection>
            {
                { GuestsExchange, ExchangeDirection.All },
                { SettingsExchange, ExchangeDirection.Import },
                { OperationalExchange, ExchangeDirection.All },
                { OrdersExchange, ExchangeDirection.Export },
                { GuestCategoryBindingsExchange, ExchangeDirection.Import },
                { UserWalletsExchange, ExchangeDirection.Import },
                { GuestLoyaltyCounterExchange, ExchangeDirection.Import },
                { CertificateExchange, ExchangeDirection.Import },
                { CardMasksExchange, ExchangeDirection.Import }
            };

            // An unknown code throws before any SQL is built.
            if (!dtypes.Keys.Contains(dtype))
            {
                throw new ArgumentOutOfRangeException(nameof(dtype), dtype);
            }

            // HasFlag passes only when every bit of direction is supported; SettingsExchange with
            // All fails because its table entry lacks Export.
            if (!dtypes[dtype].HasFlag(direction))
            {
                throw new ArgumentException($"Direction {direction} is not supported for dtype = {dtype}.");
            }

            // dtype is listed so the existence check also covers the column used in the WHERE
            // filter.
            var columns = new List<string> { "dtype" };
            var columnUpdates = new StringBuilder();

            if (direction.HasFlag(ExchangeDirection.Import))
            {
                columns.Add("ImportedRevision");
                columnUpdates.Append("ImportedRevision = -1");
            }

            if (direction.HasFlag(ExchangeDirection.Export))
            {
                columns.Add("ExportedRevision");

                // The comma is added only after an Import part, so All yields "ImportedRevision =
                // -1,ExportedRevision = -1".
                if (columnUpdates.Length > 0)
                {
                    columnUpdates.Append(",");
                }

                columnUpdates.Append("ExportedRevision = -1");
            }

            if (!ColumnsExistAll("ExchangeState", columns.ToArray()))
            {
                return; // Тк колонок может еще не быть
            }

            var queryStr = $"UPDATE [ExchangeState] SET {columnUpdates} WHERE [dtype] = :dtype";
            CurrentSessionManager.RunTransacted(session => session
                .CreateSQLQuery(queryStr)
                .SetString("dtype", dtype)
                .ExecuteUpdate());
        }

        /// <summary>
        /// Makes the columns of the table unique together, by a unique index named
        /// UNQ_table_column1_column2.
        /// </summary>
        protected void CreateUnique(string tableName, params string[] columnNames)
        {
            // For example, CreateUnique("Guest", "A", "B") names the index UNQ_Guest_A_B.
            CreateIndex("UNQ_" + tableName + "_" + string.Join("_", columnNames), tableName, false, true, columnNames);
        }
    }
}

/*
 * Before the schema update, this converts each encrypted column listed by
 * EncryptionUpgradeScriptHelper to nvarchar of that column's length. All columns are handled
 * inside one transacted session. A column that is missing, or whose type already matches, is
 * skipped. String columns have their indexes dropped, the type changed, and the indexes recreated.
 * DateTime columns are converted by a SQL resource query, and any other property type throws.
 */
using Quarimex.Pos.Upgrades.Properties;
using jalneLio.Common.Domain;
using NHibernate;
using System;
using System.Collections.Generic;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class ChangeTypeOfEncryptedColumnsIfNeededUpgrade : AbstractPosUpgradeScriptWithBefore
    {
        protected override void UpgradeBeforeSchemaUpdated()
        {
            CurrentSessionManager.RunTransacted(session =>
            {
                foreach (var encryptedColumnInfo in EncryptionUpgradeScriptHelper.GetEncryptedColumnsInfo())
                {
                    ChangeColumn(session, encryptedColumnInfo);
                }
            });
        }

        private void ChangeColumn(ISession session, EncryptionUpgradeScriptHelper.EncryptedColumnInfo info)
        {
            if (!ColumnExists(info.TableName, info.ColumnName))
                return;

            var neededNvarchar = $"nvarchar({info.Length})";

            var currentType = MetaTablesHelper.GetColumnType(session, info.TableName, info.ColumnName);
            // The type text is compared exactly, ignoring case. For a Length of 256 the target is
            // nvarchar(256), so a returned NVARCHAR(256) stops here, and any other text goes on to
            // conversion.
            if (string.Equals(currentType, neededNvarchar, StringComparison.InvariantCultureIgnoreCase))
                return;

            if (info.PropertyType == typeof(string))
            {
                // The list is taken before any drop so that the same names can be rebuilt
                // afterwards. Each index is recreated with its captured name, nonclustered flag
                // and unique-constraint flag on this one column.
                IList<IndexInfo> indexes = GetIndexesIncludingColumn(info.TableName, info.ColumnName);
                foreach (var index in indexes)
                {
                    DropIndex(index.Name, info.TableName);
                }
                ChangeColumn(info.TableName, info.ColumnName, $"nvarchar({info.Length})", info.NotNull);
                foreach (var index in indexes)
                {
                    CreateIndex(index.Name, info.TableName, index.Type == IndexInfo.IndexType.Nonclustered, index.IsUniqueConstraint, info.ColumnName);
                }
            }
            else if (info.PropertyType == typeof(DateTime?) || info.PropertyType == typeof(DateTime))
            {
                // The table and column fill the resource query's first two format slots.
                var query = string.Format(SQL.ChangeDateTimeTypeToStringQuery, info.TableName, info.ColumnName);
                session.CreateSQLQuery(query).ExecuteUpdate();
            }
            else
                throw new InvalidOperationException($"Unsupported column type '{info.PropertyType}'");
        }
    }
}

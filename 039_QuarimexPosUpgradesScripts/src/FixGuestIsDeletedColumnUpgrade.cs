/*
 * Merges guests that share a phone number and then tightens Guest.IsDeleted. One SQL batch ranks
 * guests per phone, moves magnet cards and transactions to the chosen destination, deletes the
 * other guests' wallets and category bindings, marks those guests deleted and returns the mapping.
 * The column and the filtered unique phone index are then rebuilt if needed. The same mapping is
 * applied to the GuestId of orders in the Order repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quarimex.Pos.Upgrades;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class FixGuestIsDeletedColumnUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            // The batch reads both columns, so without them the script does nothing.
            if (!ColumnsExistAll("Guest", new[] { "IsDeleted", "Phone" }))
            {
                return;
            }

            // CallTransacted returns the mapping, and its transaction ends before the index and
            // column changes below run.
            var guestIdsMap = CurrentSessionManager.CallTransacted(
                session =>
                {
                    // Within each phone, the lowest Revision ranks 1 and the first such guest becomes the destination;
                    // all later ranks are marked deleted. Ties share rank 1 and are not merged.
                    // Null phones form one partition too.
                    const string query = @"
SELECT Id, Phone, rnk, rn
INTO #duplicate
FROM (
		SELECT *, RANK () OVER (PARTITION BY Phone ORDER BY Revision) rnk, ROW_NUMBER () OVER (PARTITION BY Phone ORDER BY Revision, Id) rn
		FROM Guest g
	) T;


SELECT d2.Id AS CorruptedId, d1.Id AS DestinationId
INTO #correction
FROM #duplicate d1
JOIN #duplicate d2 ON d1.Phone = d2.Phone
WHERE d1.rn = 1
AND d2.rnk > 1;


DELETE uw
FROM UserWallet uw
JOIN #correction corr on uw.GuestId = corr.corruptedId;


DELETE gcb
FROM GuestCategoryBinding gcb
JOIN #correction corr on gcb.GuestId = corr.corruptedId;


UPDATE mc
SET mc.GuestId = corr.destinationId
FROM MagnetCard mc
JOIN #correction corr on mc.GuestId = corr.corruptedId;


UPDATE t
SET t.GuestId = corr.destinationId, [Description] = SUBSTRING(ISNULL([Description], '') + ';COR-2664', 1, 1024)
FROM [Transaction] t
JOIN #correction corr on t.GuestId = corr.corruptedId;


UPDATE g
SET g.IsDeleted = 1
FROM Guest g
JOIN #correction corr on g.Id = corr.corruptedId;


UPDATE Guest
SET IsDeleted = 0
WHERE IsDeleted IS NULL;


SELECT CorruptedId, DestinationId FROM #correction";

                    // AliasToBean reads only the final SELECT of #correction. Because the join
                    // uses Phone equality, guests with a null phone never enter #correction.
                    // Transactions of merged guests also get a marker appended to Description, cut
                    // to 1024 characters.
                    var list = session.CreateSQLQuery(query)
                        .SetResultTransformer(NHibernate.Transform.Transformers.AliasToBean<GuestCorrection>())
                        .List<GuestCorrection>();
                    // Only one rn = 1 row exists per phone, so each corrupted Id appears once and
                    // ToDictionary meets no duplicate keys.
                    return list.ToDictionary(kv => kv.CorruptedId, kv => kv.DestinationId);
                });

            // The unique phone index is dropped before ChangeColumn and rebuilt afterwards. The
            // batch already turned NULL IsDeleted values into 0. The new filter Phone IS NOT NULL
            // AND IsDeleted = 0 lets the guests marked deleted keep their duplicate phones.
            if (IsColumnNullable("Guest", "IsDeleted"))
            {
                DropIndexSafe("UNQ_Guest_Phone", "Guest");

                ChangeColumn("Guest", "IsDeleted", "bit", true);

                CreateIndexIncludeColumns("UNQ_Guest_Phone", "Guest", true, new[] { "Phone" },
                    null, "Phone IS NOT NULL AND IsDeleted = 0");
            }

            FixLiteDbData(guestIdsMap);
        }

        /// <summary>
        /// Runs after the SQL transaction has ended, so a failure here leaves the merged SQL data
        /// in place. Example: an order with GuestId X, where the map holds X → Y, is logged and
        /// saved with Y. Orders without a guest, or with an unmerged guest, are skipped.
        /// </summary>
        private void FixLiteDbData(IReadOnlyDictionary<Guid, Guid> dict)
        {
            var ordersFromLiteDb = Quarimex.Pos.Domain.Repositories.Order.GetAll();
            foreach (var orderFromLiteDb in ordersFromLiteDb)
            {
                if (orderFromLiteDb.GuestId.HasValue)
                {
                    if (dict.TryGetValue(orderFromLiteDb.GuestId.Value, out var newGuestId))
                    {
                        Log.Debug($"Fixing GuestId value in LiteDB for orderId = {orderFromLiteDb.Id}. Old: {orderFromLiteDb.GuestId}, new: {newGuestId}.");
                        orderFromLiteDb.GuestId = newGuestId;
                        Quarimex.Pos.Domain.Repositories.Order.Update(orderFromLiteDb);
                    }
                }
            }
        }

        /// <summary>
        /// The property names must match the CorruptedId and DestinationId aliases of the final
        /// SELECT.
        /// </summary>
        private class GuestCorrection
        {
            public Guid CorruptedId { get; set; }
            public Guid DestinationId { get; set; }
        }
    }
}

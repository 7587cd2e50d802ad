/*
 * Before the schema update, this deletes surplus guests that share a MainServerId or a Phone, then
 * reshapes Guest's indexes. One SQL batch ranks the duplicates and collects the losers. It then
 * copies the losers' rows in GuestCategoryBinding, UserWallet, MagnetCard, BonusBalance and Guest
 * into tmp_ tables and deletes those rows. After that, the MainServerId index and unique
 * constraints are removed, and a unique Phone index is added when Phone has none.
 */
using jalneLio.Common.Domain;
using NHibernate;
using System.Linq;

namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class GuestPhoneMainServerIdIndexesUpgrade : AbstractPosUpgradeScriptWithBefore
    {
        public override string Code => "GuestPhoneMainServerIdIndexesUpgrade2";

        protected override void UpgradeBeforeSchemaUpdated()
        {
            CurrentSessionManager.RunTransacted(session =>
            {
                // Within each shared value, guests are ranked by most orders, then lowest
                // LastModifiedHash, then Id. Because Id is unique there are no ties, and only rank
                // 1 survives. For example, three guests on one phone with 5, 2 and 2 orders keep
                // the one with 5; the other two, ordered by hash, get ranks 2 and 3 and are
                // removed. BonusBalance rows are matched by their own Id against guest ids. Guest
                // rows are deleted last, after their dependents. When the union is empty, RETURN
                // ends the batch before any tmp_ table is made.
                session.CreateSQLQuery(@"SELECT Id
INTO #GuestIdsDuplicateMainServerId
FROM (
	SELECT Id, RANK() OVER(PARTITION BY MainServerId ORDER BY ordersCount DESC, LastModifiedHash ASC, Id) rnk
	FROM (
			SELECT g.Id, g.MainServerId, g.LastModifiedHash, COUNT(o.id) ordersCount
			FROM Guest g
			LEFT JOIN PosOrder o ON g.Id = o.GuestId
			WHERE MainServerId IN (SELECT MainServerId
							       FROM Guest
							       WHERE MainServerId IS NOT NULL
							       GROUP BY MainServerId
							       HAVING COUNT(1) > 1)
			GROUP BY g.Id, g.MainServerId, g.LastModifiedHash
	) DuplicateMainServerIdWithOrdersCount
) Ranked
WHERE rnk > 1;

SELECT Id
INTO #GuestIdsDuplicatePhone
FROM (
	SELECT Id, RANK() OVER(PARTITION BY Phone ORDER BY ordersCount DESC, LastModifiedHash ASC, Id) rnk
	FROM (
			SELECT g.Id, g.Phone, g.LastModifiedHash, COUNT(o.id) ordersCount
			FROM Guest g
			LEFT JOIN PosOrder o ON g.Id = o.GuestId
			WHERE Phone IN (SELECT Phone
							FROM Guest
							WHERE Phone IS NOT NULL
							GROUP BY Phone
							HAVING COUNT(1) > 1)
			GROUP BY g.Id, g.Phone, g.LastModifiedHash
	) DuplicatePhonesWithOrdersCount
) Ranked
WHERE rnk > 1;


SELECT Id FROM #GuestIdsDuplicateMainServerId UNION SELECT Id FROM #GuestIdsDuplicatePhone;
IF (@@ROWCOUNT = 0)
   RETURN;


SELECT *
INTO tmp_GuestCategoryBinding_GuestPhoneMainServerIdIndexesUpgrade
FROM GuestCategoryBinding
WHERE GuestId IN (SELECT Id FROM #GuestIdsDuplicateMainServerId UNION SELECT Id FROM #GuestIdsDuplicatePhone);

DELETE FROM GuestCategoryBinding
WHERE GuestId IN (SELECT Id FROM #GuestIdsDuplicateMainServerId UNION SELECT Id FROM #GuestIdsDuplicatePhone);


SELECT *
INTO tmp_UserWallet_GuestPhoneMainServerIdIndexesUpgrade
FROM UserWallet
WHERE GuestId IN (SELECT Id FROM #GuestIdsDuplicateMainServerId UNION SELECT Id FROM #GuestIdsDuplicatePhone);

DELETE FROM UserWallet
WHERE GuestId IN (SELECT Id FROM #GuestIdsDuplicateMainServerId UNION SELECT Id FROM #GuestIdsDuplicatePhone);


SELECT *
INTO tmp_MagnetCard_GuestPhoneMainServerIdIndexesUpgrade
FROM MagnetCard
WHERE GuestId IN (SELECT Id FROM #GuestIdsDuplicateMainServerId UNION SELECT Id FROM #GuestIdsDuplicatePhone);

DELETE FROM MagnetCard
WHERE GuestId IN (SELECT Id FROM #GuestIdsDuplicateMainServerId UNION SELECT Id FROM #GuestIdsDuplicatePhone);


SELECT *
INTO tmp_BonusBalance_GuestPhoneMainServerIdIndexesUpgrade
FROM BonusBalance
WHERE Id IN (SELECT Id FROM #GuestIdsDuplicateMainServerId UNION SELECT Id FROM #GuestIdsDuplicatePhone);

DELETE FROM BonusBalance
WHERE Id IN (SELECT Id FROM #GuestIdsDuplicateMainServerId UNION SELECT Id FROM #GuestIdsDuplicatePhone);


SELECT *
INTO tmp_Guest_GuestPhoneMainServerIdIndexesUpgrade
FROM Guest
WHERE Id IN (SELECT Id FROM #GuestIdsDuplicateMainServerId UNION SELECT Id FROM #GuestIdsDuplicatePhone);

DELETE FROM Guest
WHERE Id IN (SELECT Id FROM #GuestIdsDuplicateMainServerId UNION SELECT Id FROM #GuestIdsDuplicatePhone);").ExecuteUpdate();
            });

            if (IndexExists("IDX_Guest_MainServerId"))
                DropIndex("IDX_Guest_MainServerId", "Guest");

            // Unique MainServerId entries are removed with DropConstraint rather than DropIndex.
            var oldGuestUniqueMainServerIdIdex = GetIndexesIncludingColumn("Guest", "MainServerId").Where(i => i.IsUniqueConstraint).ToList();
            if (oldGuestUniqueMainServerIdIdex.Any())
            {
                oldGuestUniqueMainServerIdIdex.ForEach(i => DropConstraint("Guest", i.Name));
            }


            // The false and true fill the same two flags that the encrypted-column upgrade takes
            // from an index's nonclustered type and unique-constraint state.
            if (!GetIndexesIncludingColumn("Guest", "Phone").ToList().Any())
            {
                CreateIndex("UNQ_Guest_Phone", "Guest", false, true, "Phone");
            }
        }
    }
}

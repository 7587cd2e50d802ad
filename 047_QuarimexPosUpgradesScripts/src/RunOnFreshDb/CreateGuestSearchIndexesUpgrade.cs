/*
 * Creates three covering indexes: Guest by Phone, MagnetCard by Track, and MagnetCard by Number,
 * each including its IsDeleted column.
 */
using jalneLio.Common.DBManagement;

namespace Quarimex.Pos.Upgrades.Scripts.RunOnFreshDb
{
	[UpgradeScript(IsSystem = false)]
	internal sealed class CreateGuestSearchIndexesUpgrade : AbstractPosUpgradeScript
	{
		public override bool RunOnFreshDb => true;

		protected override void UpgradeAfterSchemaUpdated()
		{
			
			// Only non-null phones are indexed, and IsDeleted and IsDirty ride along as included
			// columns so a phone lookup can test them from the index alone.
			CreateIndexIncludeColumns("IDX_Guest_Phone_Include_IsDeleted_IsDirty", "Guest", false,
				new [] {"Phone"}, new [] {"IsDeleted", "IsDirty"}, "Phone IS NOT NULL");

			CreateIndexIncludeColumns("IDX_MagnetCard_Track_Include_IsDeleted", "MagnetCard", new[] { "Track" }, new[] { "IsDeleted" });
			CreateIndexIncludeColumns("IDX_MagnetCard_Number_Include_IsDeleted", "MagnetCard", new[] { "Number" }, new[] { "IsDeleted" });
		}
	}
}

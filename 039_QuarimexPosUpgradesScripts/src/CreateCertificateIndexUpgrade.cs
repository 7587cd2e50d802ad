/*
 * Creates the unique index UNQ_Certificate_Number on Certificate.Number, filtered to IsDeleted =
 * 0, and also runs on a fresh database.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class CreateCertificateIndexUpgrade : AbstractPosUpgradeScript
    {
        public override bool RunOnFreshDb => true;

        protected override void UpgradeAfterSchemaUpdated()
        {
            CreateIndexIncludeColumns("UNQ_Certificate_Number", "Certificate", true, new[] { "Number" }, null, "IsDeleted = 0");
        }
    }
}

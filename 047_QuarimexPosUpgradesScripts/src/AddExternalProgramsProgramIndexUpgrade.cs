/*
 * Builds the Program index over TemplateType and ExternalRevision twice: before the schema update
 * when the Program table already exists, and after it unconditionally. It also runs on fresh
 * databases and appends V2 to the inherited Code.
 */
namespace Quarimex.Pos.Upgrades.Scripts
{
    internal sealed class AddExternalProgramsProgramIndexUpgrade : AbstractPosUpgradeScriptWithBefore
    {
        public override string Code => base.Code + "V2";

        public override bool RunOnFreshDb => true;

        protected override void UpgradeBeforeSchemaUpdated()
        {
            if (TableExists("Program"))
            {
                CreateIndexes();
            }
        }

        protected override void UpgradeAfterSchemaUpdated()
        {
            CreateIndexes();
        }

        private void CreateIndexes()
        {
            CreateIndex("IDX_Program_ExternalRevision_TemplateType", "Program", "TemplateType", "ExternalRevision");
        }
    }
}

/*
 * Inside one transaction, resets the settings exchange's import state and sets RefillType on
 * Program rows of ProgramType Product whose RefillType is Unspecified.
 */
using jalneLio.Common.DBManagement;
using jalneLio.Common.Enums;
using NHibernate.Linq;
using System.Linq;
using Quarimex.Pos.Domain.BO;

namespace Quarimex.Pos.Upgrades.Scripts
{
    [UpgradeScript(
        Date = "2017-10-05",
        Author = "Sidorov Ivan",
        Reason = "При миграции на unlim произошла ошибка, и refill у многих проставлен как WriteOffOnly вместо Unlim"
    )]
    internal sealed class SetRefillTypeAndResetRevisionUpgrade : AbstractPosUpgradeScript
    {
        protected override void UpgradeAfterSchemaUpdated()
        {
            CurrentSessionManager.RunTransacted(session =>
            {
                ResetExchangeState(SettingsExchange, ExchangeDirection.Import);
                // UpdateBuilder issues one UPDATE statement for all matching rows, so no Program
                // entities are loaded into the session.
                session.Query<Program>().Where(x => x.RefillType == RefillType.Unspecified && x.ProgramType == ProgramType.Product).UpdateBuilder().Set(x => x.RefillType, x => RefillType.DontRefillWithPayment).Update();
                session.Query<Program>().Where(x => x.RefillType == RefillType.Unspecified && x.ProgramType == ProgramType.Product).UpdateBuilder().Set(x => x.RefillType, x => RefillType.FullSum).Update();
            });
        }
    }
}

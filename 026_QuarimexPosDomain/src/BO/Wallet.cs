/*
 * Synced wallet belonging to a Program. ToString reads Program.Name, so Program must be set before
 * formatting.
 */
using jalneLio.Common;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO {
    public class Wallet : BaseSyncedRevisionEntity {
        public virtual bool IsActive { get; set; }
        public virtual Program Program { get; set; }

        public override string ToString()
        {
            return $"Id: ({Id}), ProgramName: ({Program.Name})";
        }
    }
}

/*
 * Adds the export side to ExchangeState, the last exported revision and entity id, for data that
 * travels both ways.
 */
using System;

namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public abstract class TwoWayExchangeState : ExchangeState
    {
        public virtual long ExportedRevision { get; set; }

        public virtual Guid? LastExportedEntityId { get; set; }

        protected TwoWayExchangeState()
        {
        }
    }
}

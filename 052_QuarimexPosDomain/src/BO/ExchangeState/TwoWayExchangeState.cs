/*
 * Extends ExchangeState with the export side: the last exported revision and the id of the last
 * exported entity.
 */
using System;

namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public abstract class TwoWayExchangeState : ExchangeState
    {
        public virtual Int64 ExportedRevision { get; set; }

        public virtual Guid? LastExportedEntityId { get; set; }

        protected TwoWayExchangeState()
        {
        }
    }
}

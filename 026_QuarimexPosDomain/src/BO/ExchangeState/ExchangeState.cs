/*
 * Abstract persisted progress of importing one kind of data: the last imported revision and entity
 * id, the last exchange and failure times, and a nullable problem flag. Each concrete subclass
 * stands for one kind of data.
 */
using System;

using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.ExchangeState
{
    public abstract class ExchangeState : BaseEntity
    {
        public virtual long ImportedRevision { get; set; }

        public virtual Guid? LastImportedEntityId { get; set; }

        public virtual DateTime? LastExchangeDate { get; set; }

        public virtual DateTime? LastFailDate { get; set; }

        public virtual bool? IsProblemProcessingRequest { get; set; }

        protected ExchangeState()
        {
        }
    }
}

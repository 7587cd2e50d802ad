/*
 * Abstract base for per-entity exchange progress. It stores the last imported revision and entity
 * id, the last exchange and failure times, and a nullable problem flag.
 */
using System;
using jalneLio.Common.Domain.BO.DB;

namespace Quarimex.Pos.Domain.BO.ExchangeState
{
	public abstract class ExchangeState : BaseEntity
	{
        public virtual Int64 ImportedRevision { get; set; }

        public virtual Guid? LastImportedEntityId { get; set; }

        public virtual DateTime? LastExchangeDate { get; set; }

        public virtual DateTime? LastFailDate { get; set; }

        public virtual Boolean? IsProblemProcessingRequest { get; set; }

        protected ExchangeState()
		{
		}
	}
}

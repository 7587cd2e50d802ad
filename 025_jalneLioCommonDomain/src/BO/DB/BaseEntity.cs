/*
 * Gives Guid-keyed entities their ids: a new Guid from MassTransit's NewId on default
 * construction, on GenerateIdIfEmpty when the id is Guid.Empty, and on CloneWithNewId after a
 * shallow field copy.
 */
namespace jalneLio.Common.Domain.BO.DB
{
    using System;

    using MassTransit;

    /// <summary>
    /// Базовая сущность. ID - Guid.
    /// </summary>
    public abstract class BaseEntity : BaseGenericEntity<Guid>, IEntity
    {
        protected BaseEntity()
        {
            this.Id = this.GetNewId();
        }

        protected BaseEntity(Guid id)
            : base(id)
        {
        }

        /// <inheritdoc />
        public override void GenerateIdIfEmpty()
        {
            if (Guid.Empty.Equals(this.Id))
            {
                this.Id = this.GetNewId();
            }
        }

        /// <inheritdoc />
        public virtual IEntity CloneWithNewId()
        {
            var result = (BaseEntity)this.MemberwiseClone();
            // Only the copy gets the new id; setting Id also resets the copy's cached hash code.
            result.Id = this.GetNewId();
            return result;
        }

        protected virtual Guid GetNewId() => NewId.NextGuid();
    }
}

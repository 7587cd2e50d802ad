namespace jalneLio.Common.Domain.BO.DB
{
    using System;

    /// <summary>
    /// Базовая сущность с реализованным <see cref="IEntity{TI}"/> и с ревизией.
    /// </summary>
    public abstract class BaseRevisionEntity : BaseEntity, IRevisionEntity, IChangeableRevision
    {
        /// <summary>
        /// Ctor.
        /// </summary>
        protected BaseRevisionEntity()
        {
            // Nothing here.
        }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="id">ID сущности.</param>
        protected BaseRevisionEntity(Guid id)
            : base(id)
        {
        }

        /// <inheritdoc />
        public virtual long Revision { get; set; }
    }
}

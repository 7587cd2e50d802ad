namespace jalneLio.Common.Domain.BO.DB
{
    /// <summary>
    /// Базовая сущность с добавлением к базовой сущности поля предоставляющего возможность сохранять сущность с заранее определенным автоинкрементным ID.
    /// </summary>
    public abstract class BaseAutoIdRevisionEntity : BaseEntity, IRevisionEntity, IAutoIdEntity
    {
        /// <inheritdoc />
        public virtual long AutoId { get; protected set; }

        /// <inheritdoc />
        public virtual long Revision { get; set; }
    }
}

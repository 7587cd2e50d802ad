namespace jalneLio.Common.Domain.BO.DB
{
    /// <summary>
    /// Базовая сущность, которая синхронизируется между несколькими сущностями. У нее есть <see cref="Revision"/> на котором она синхронизируется.
    /// </summary>
    public abstract class BaseSyncedRevisionEntity : BaseRevisionEntity, ISyncedRevisionEntity
    {
        /// <inheritdoc />
        public virtual int LastModifiedHash { get; set; }
    }
}

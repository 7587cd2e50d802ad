namespace jalneLio.Common.Domain.BO.DB
{
    /// <summary>
    /// Представляет следующую ревизию, которая будет использована для сущности.
    /// </summary>
    /// <remarks>
    /// Нужно отнаследовать данную сущность, используя конкретый идентификатор.
    /// </remarks>
    public class DbRevision
    {
        /// <summary>
        /// Следующая ревизия.
        /// </summary>
        public virtual long Next { get; set; }
    }
}

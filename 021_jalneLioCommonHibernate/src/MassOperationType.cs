namespace jalneLio.Common.Hibernate {
    /// <summary>
    /// Тип операции массового редактирования.
    /// </summary>
    public enum MassOperationType {
        /// <summary>
        /// Добавить элементы.
        /// </summary>
        Add,

        /// <summary>
        /// Изменить элементы.
        /// </summary>
        Update,

        /// <summary>
        /// Удалить элементы.
        /// </summary>
        Delete
    }
}

namespace Quarimex.Pos.Domain.BO
{
    /// <summary>
    /// Режим работы с масками категорий гостей.
    /// </summary>
    public enum GuestCategoryMasksMode : byte
    {
        /// <summary>
        /// Алгоритмы отключены.
        /// </summary>
        Disabled = 0,

        /// <summary>
        /// В процессе обменов поток алгоритмов выполняет расчет масок категорий гостей.
        /// </summary>
        Enabled = 3
    }
}

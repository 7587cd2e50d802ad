namespace Quarimex.Pos.Domain
{
    /// <summary>
    /// Определяет как выбираются ToGuestCategoryId, для указанных категорий гостей. Мапится на sysint в DicEnumEx.
    /// </summary>
    public enum GuestCategoriesSelectType
    {
        /// <summary>
        /// Выбраны все категории гостей
        /// </summary>
        All,
        /// <summary>
        /// Выбраны только указанные категории гостей
        /// </summary>
        OnlySelected,
        /// <summary>
        /// Выбраны все кроме указанных категорий гостей
        /// </summary>
        AllExceptSelected
    }
}

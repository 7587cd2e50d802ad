using Quarimex.Pos.Domain.BO;


namespace Quarimex.Pos.Domain
{
    /// <summary>
    /// Primitive
    /// </summary>
    public interface IBoundedPosSettingsProvider
    {
        /// <summary>
        /// Try get pos settings within bounds
        /// </summary>
        /// <returns>ПОС settings</returns>
        /// <remarks>
        /// Необходимо применять если метод вызывается в магазине во фронт-сервере, 
        /// чтобы гарантировать правильное применение пос-настроек и синхронную (если надо) работу с ними после отправки бонусных операций в облако и
        /// предотвратить нереализуемое выполнение команд которые вызваны из НТП
        /// </remarks>
        PosSettings TryGetPosSettingsWithBoundedWait();
    }
}

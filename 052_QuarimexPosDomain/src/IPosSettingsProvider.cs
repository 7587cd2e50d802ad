using Quarimex.Pos.Domain.BO;


namespace Quarimex.Pos.Domain
{
    /// <summary>
    /// Primitive
    /// </summary>
    public interface IPosSettingsProvider
    {
        /// <summary>
        /// Get pos settings
        /// </summary>
        /// <returns>ПОС settings</returns>
        PosSettings GetPosSettings();

        /// <summary>
        /// Try get pos settings
        /// </summary>
        /// <returns>ПОС settings</returns>
        PosSettings TryGetPosSettings();
    }
}

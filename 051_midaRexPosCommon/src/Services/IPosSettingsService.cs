using Quarimex.Pos.Contracts.Data;

namespace midaRex.Pos.Common.Services
{
    /// <summary>
    /// Stores the POS settings that the front sends and reports what the change requires.
    /// </summary>
    public interface IPosSettingsService
    {
        UpdateSettingsStatus UpdateSettings(QuarimexPosSettings settings);

        void UpdateMainToPosRmqMessagePublicKey(string publicKey);

        bool CanResetWithoutBackup();

        void CleanOrders();
    }
}

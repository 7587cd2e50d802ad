// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Настройки действия <see cref="WelcomeBonusAction"/>: the sum put on the new guest's wallet.
    /// </summary>
    public sealed class WelcomeBonusSettings : IActionConditionSettings
    {
        public decimal WelcomeBonus { get; set; }
    }
}

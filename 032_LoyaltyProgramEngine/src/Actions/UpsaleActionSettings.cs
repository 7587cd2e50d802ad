using System.Collections.Generic;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    /// <summary>
    /// Настройки действия <see cref="UpsaleAction"/>: the text of the suggestion (a template) and
    /// the codes of the suggested products.
    /// </summary>
    public sealed class UpsaleActionSettings : IActionConditionSettings
    {
        public string Suggestion { get; set; }

        public List<string> ProductCodes { get; set; } = new List<string>();
    }
}

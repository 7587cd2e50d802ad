using System;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    public sealed class SendWebHookActionSettings : IActionConditionSettings
    {
        /// <summary>
        /// Nullable. Null is passed on to the operation unchanged.
        /// </summary>
        public Guid? SubscriptionId { get; set; }

        public string WebHookText { get; set; }

        public TimeSpan WebHookTtl { get; set; }
    }
}

using System;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    public sealed class SendPushActionSettings : IActionConditionSettings
    {
        public string PushText { get; set; }

        /// <summary>
        /// How long the push may wait to be delivered.
        /// </summary>
        public TimeSpan PushTtl { get; set; }
    }
}

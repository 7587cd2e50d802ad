using System;

// ReSharper disable once CheckNamespace
namespace LoyaltyProgramEngine.Actions
{
    public partial class SendWebHookSettings
    {
        /// <summary>
        /// Settings with the given subscription and default text; a custom web hook is off until
        /// UseCustom is set.
        /// </summary>
        public SendWebHookSettings(Guid? subscriptionId, string text)
        {
            UseCustom = false;
            SubscriptionId = subscriptionId;
            Text = text;
        }
    }
}

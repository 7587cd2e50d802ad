using System;

namespace LoyaltyProgramEngine.Actions
{
    [Serializable]
    public class DynamicDiscountActionSettings : IActionConditionSettings
    {
        /// <summary>
        /// No fields; the discount value comes from the order context at run time.
        /// </summary>
        public DynamicDiscountActionSettings()
        {
        }
    }
}

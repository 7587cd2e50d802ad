using System;

namespace LoyaltyProgramEngine.Context
{
    public interface IManualConditionsContext
    {
        /// <summary>
        /// True when the manual condition with this id is activated.
        /// </summary>
        bool GetManualConditionActivated(Guid manualConditionId);

        string ActivatedManualConditionsAsStr { get; }
    }
}

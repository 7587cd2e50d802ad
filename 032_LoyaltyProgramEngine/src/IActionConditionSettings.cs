using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine
{
    /// <summary>
    /// Declares no members. Settings classes only mark themselves with it.
    /// </summary>
    public interface IActionConditionSettings
    {
    }
}

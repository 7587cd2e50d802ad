using System;
using System.Collections.Generic;

namespace LoyaltyProgramEngine.Context
{
    /// <summary>
    /// Declares no members. Implementers add their own settings.
    /// </summary>
    public interface INotificationSettings
    {
    }
}

using System;

namespace midaRex.Pos.Common
{
    /// <summary>
    /// Marks a method whose arguments hold personal data (phone, name, e-mail), so call tracing
    /// must not write them to the log.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Constructor)]
    public sealed class DebuggerLoggingHiddenAttribute : Attribute
    {
    }
}

using System;

namespace Brarovo.Framework.Attributes.JetBrains
{
    /// <summary>
    /// Marks a method that changes no observable state (read by code analysis; no effect at run time).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class PureAttribute : Attribute
    {
    }
}

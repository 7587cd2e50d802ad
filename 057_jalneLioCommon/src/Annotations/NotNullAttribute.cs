using System;

namespace jalneLio.Common.Annotations
{
    /// <summary>
    /// Marks a value that must not be null (code-analysis hint, as JetBrains' NotNull).
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.Field
        | AttributeTargets.Delegate | AttributeTargets.ReturnValue)]
    public sealed class NotNullAttribute : Attribute
    {
    }
}

namespace JalneLio.Infrastructure
{
    /// <summary>
    /// DbInitializer imports this namespace but calls nothing from it (its ConfigHelper is
    /// jalneLio.Common.ConfigHelper); this type only makes the namespace exist in the assembly.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}

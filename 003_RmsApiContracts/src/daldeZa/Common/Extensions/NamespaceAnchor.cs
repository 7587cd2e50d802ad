namespace daldeZa.Common.Extensions
{
    /// <summary>
    /// RmsApi contracts and jalneLio.Common.Hibernate import this namespace but call nothing from
    /// it; this type only makes the namespace exist in the assembly.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}

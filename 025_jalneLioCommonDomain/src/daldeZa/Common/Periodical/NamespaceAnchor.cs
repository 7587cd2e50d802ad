namespace daldeZa.Common.Periodical
{
    /// <summary>
    /// DbGuid and ArchivingDateResolver import this namespace but call nothing from it; this type
    /// only makes the namespace exist in the assembly.
    /// </summary>
    internal static class NamespaceAnchor
    {
    }
}

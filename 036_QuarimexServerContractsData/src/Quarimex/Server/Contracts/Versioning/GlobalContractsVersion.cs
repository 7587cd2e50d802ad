namespace Quarimex.Server.Contracts.Versioning
{
    /// <summary>
    /// Version of the POS-to-main contracts; the POS sends the last member.
    /// </summary>
    public enum GlobalContractsVersion
    {
        Version1 = 1
    }
}

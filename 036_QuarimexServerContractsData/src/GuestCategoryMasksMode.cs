namespace Quarimex.Server.Contracts.Data
{
    /// <summary>
    /// Whether guest categories are taken from card masks; values as in the POS domain enum.
    /// </summary>
    public enum GuestCategoryMasksMode : byte
    {
        Disabled = 0,
        Enabled = 3
    }
}

namespace jalneLio.Domain.BO.DaldeZa.PosSettings
{
    /// <summary>
    /// How incoming POS settings are merged into the stored ones.
    /// </summary>
    public enum PosSettingsOverrideOptions
    {
        KeepExisting = 0,
        Override = 1,
        OverrideIfHigher = 2
    }
}

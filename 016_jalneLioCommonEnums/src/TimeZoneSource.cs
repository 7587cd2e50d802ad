namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Values are explicit. Default is 0, the value of an unset field.
    /// </summary>
    public enum TimeZoneSource
    {
        Default = 0,
        Company = 1,
        Organization = 2,
        FixedTimeZone = 3
    }
}

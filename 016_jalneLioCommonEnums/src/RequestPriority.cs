namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Values are explicit. Default is 0, the value of an unset field.
    /// </summary>
    public enum RequestPriority
    {
        Default = 0,
        High = 1
    }
}

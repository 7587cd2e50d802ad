namespace jalneLio.Common.Enums
{
    /// <summary>
    /// How a guest-change notification reaches its subscriber: directly, or through the guest's
    /// wallet pass.
    /// </summary>
    public enum SenderType
    {
        Unknown = 0,
        Directly = 1,
        Wallet = 2
    }
}

/*
 * Not a data contract; Web is 0 and is the default.
 */
namespace jalneLio.Service.Contracts.Data.Guests
{
    public enum SenderType
    {
        Web = 0,
        GooglePay = 1,
        AppleWallet = 2

    }
}

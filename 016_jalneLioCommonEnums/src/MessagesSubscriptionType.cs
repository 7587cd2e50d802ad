/*
 * Kinds of message subscription, stored in a short, with Unknown as zero.
 */
namespace jalneLio.Common.Enums
{
    public enum MessagesSubscriptionType : short
    {
        Unknown = 0,
        Standard = 1,
        WalletMigration = 2
    }
}

/*
 * Amount to pay from one wallet, with value equality over wallet id and sum; UpdateOrderRequest
 * relies on this when it compares its payment arrays element by element.
 */
namespace Quarimex.Pos.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "walletPayment")]
    public sealed class WalletPayment
    {
        /// <summary>
        /// Private, so outside code must supply both the wallet and the sum.
        /// </summary>
        private WalletPayment() { }
        public WalletPayment(Guid walletId, decimal sum)
        {
            WalletId = walletId;
            Sum = sum;
        }

        [DataMember(Name = "walletId")]
        public Guid WalletId { get; set; }

        [DataMember(Name = "sum")]
        public decimal Sum { get; set; }
        public override string ToString()
        {
            return $"WalletId:{WalletId} Sum:{Sum}";
        }

        private bool Equals(WalletPayment other)
        {
            // Decimal == compares by value rather than scale, so a sum of 10 equals 10.00 for the
            // same wallet.
            return WalletId.Equals(other.WalletId) && Sum == other.Sum;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            return obj is WalletPayment && Equals((WalletPayment)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the two hashes with the same multiply-by-397-and-XOR scheme used by the
                // requests, wrapping silently under unchecked.
                return (WalletId.GetHashCode() * 397) ^ Sum.GetHashCode();
            }
        }

        public static bool operator ==(WalletPayment left, WalletPayment right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(WalletPayment left, WalletPayment right)
        {
            return !Equals(left, right);
        }
    }
}

/*
 * Amount refunded to one wallet, with value equality over wallet id and sum. It has no explicit
 * constructor, so an instance whose members were never set holds Guid.Empty and a zero sum.
 */
namespace Quarimex.Pos.Contracts.Data
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Name = "walletRefund")]
    public sealed class WalletRefund
    {
        [DataMember(Name = "walletId")]
        public Guid WalletId { get; set; }

        [DataMember(Name = "sum")]
        public decimal Sum { get; set; }

        public override string ToString()
        {
            return $"WalletId:{WalletId} Sum:{Sum}";
        }

        private bool Equals(WalletRefund other)
        {
            // Decimal == compares by value, so refunds of 5 and 5.0 to the same wallet are equal.
            return WalletId.Equals(other.WalletId) && Sum == other.Sum;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;

            if (ReferenceEquals(this, obj))
                return true;

            return obj is WalletRefund && Equals((WalletRefund)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return (WalletId.GetHashCode() * 397) ^ Sum.GetHashCode();
            }
        }

        /// <summary>
        /// object.Equals returns true for two nulls and false when only one side is null, before
        /// the override runs.
        /// </summary>
        public static bool operator ==(WalletRefund left, WalletRefund right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(WalletRefund left, WalletRefund right)
        {
            return !Equals(left, right);
        }
    }
}

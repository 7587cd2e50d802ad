/*
 * Describes a certificate as a payment balance source that can be serialized as a data contract.
 * Its identity is Id plus Wallet, while Balance stays mutable and is left out of equality.
 */
using System;
using System.Runtime.Serialization;

namespace LoyaltyProgramEngine.Context
{
	[DataContract]
	public sealed class CertificateInfo : IPaymentBalanceInfo
	{
		public CertificateInfo(Guid id, WalletInfo wallet, decimal balance)
		{
			this.Id = id;
			this.Wallet = wallet;
			this.Balance = balance;
		}

		[DataMember]
		public Guid Id
		{
			get; private set;
		}

		[DataMember]
		public WalletInfo Wallet
		{
			get; private set;
		}

		[DataMember]
		public BalanceSourceType BalanceSourceType
		{
			get { return BalanceSourceType.Certificate; }
		}

		[DataMember]
		public decimal Balance
		{
			get;
			set;
		}

		public override bool Equals(object obj)
		{
			return this.Equals(obj as CertificateInfo);
		}

		public override int GetHashCode()
		{
			// 397 spreads the Id hash before the XOR with the wallet hash; a null Wallet
			// contributes 0.
			return (this.Id.GetHashCode() * 397) ^ (this.Wallet != null ? this.Wallet.GetHashCode() : 0);
		}

		public bool Equals(CertificateInfo other)
		{
			if(other is null)
				return false;

			return other.Id == this.Id && this.Wallet == other.Wallet;
		}

		public static bool operator ==(CertificateInfo one, CertificateInfo another)
		{
			// A null left side equals only a null right side; otherwise the typed Equals handles a
			// null right side by returning false.
			if(one is null)
				return another is null;

			return one.Equals(another);
		}

		public static bool operator !=(CertificateInfo one, CertificateInfo another)
		{
			return !(one == another);
		}
	}
}

/*
 * Base for money transactions tied to a wallet: it adds the wallet id, the balance before the
 * operation and custom SMS and push flags. It also turns Sum into a whole item count for product
 * programs.
 */
using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Settings;

namespace Quarimex.Server.Contracts.Data.Synchronize.Transaction
{
	[DataContract]
	public abstract class MoneyWalletTransaction : MoneyTransaction
	{
		protected MoneyWalletTransaction()
		{
		}

		/// <summary>
		/// Wallet transactions built here never set ActionId, since the base call omits it.
		/// </summary>
		protected MoneyWalletTransaction(Guid id, Guid walletId, decimal sum, decimal? balanceBefore, DateTimeOffset createdOn) : base(id, sum, createdOn)
		{
			WalletId = walletId;
			BalanceBefore = balanceBefore;
		}

		[DataMember(Name = "walletId")]
		public Guid WalletId { get; set; }

		[DataMember(Name = "balanceBefore")]
		public decimal? BalanceBefore { get; set; }

		/// <summary> Отсылать кастомное смс ? </summary>
		[DataMember(Name = "sendCustomSms")]
		public bool SendCustomSms { get; set; }
		/// <summary> Отсылать кастомный пуш ? </summary> 
		[DataMember(Name = "sendCustomPush")]
		public bool SendCustomPush { get; set; }

		/// <summary>
		/// Returns null for any program type other than Product; for Product it requires Sum to be
		/// whole and returns it as an int. Example: Sum 3.0 gives 3, Sum 2.5 throws
		/// InvalidOperationException, and a whole Sum outside the int range makes decimal.ToInt32
		/// throw OverflowException.
		/// </summary>
		public int? TryGetRefillCountBySum(ProgramType programType)
		{
			if (programType != ProgramType.Product) 
				return null;
			
			// Sum % 1 keeps the fractional part with its sign, so -2.5 also fails here while -2
			// passes and returns -2.
			if (Sum % 1 != 0)
				throw new InvalidOperationException($"Expected int Sum to product program transaction {Id}, but was value {Sum}");
			
			return decimal.ToInt32(Sum);
		}
	}
}

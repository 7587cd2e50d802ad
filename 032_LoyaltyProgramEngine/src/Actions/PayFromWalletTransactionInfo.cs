/*
 * Immutable record of a payment from a wallet: the wallet id, the program type, an optional
 * marketing campaign id, the sum, and whether an exchange rate applies. The constructor sets every
 * value once.
 */
using System;
using jalneLio.Common.Enums;

namespace LoyaltyProgramEngine.Actions
{
	public sealed class PayFromWalletTransactionInfo
	{
		public PayFromWalletTransactionInfo(Guid walletId, ProgramType programType, Guid? marketingCampaignId, decimal sum, bool isExchangeRateEnabled)
		{
			WalletId = walletId;
			ProgramType = programType;
			MarketingCampaignId = marketingCampaignId;
			Sum = sum;
			IsExchangeRateEnabled = isExchangeRateEnabled;
		}

		public Guid WalletId { get; }
		public ProgramType ProgramType { get; }
		public Guid? MarketingCampaignId { get; }
		public decimal Sum { get; }
		public bool IsExchangeRateEnabled { get; }
	}
}

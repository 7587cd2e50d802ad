/*
 * Wallet entry with its id, a maximum sum and whether money can be held on it. The constructor
 * sets these values once, and they stay read-only afterwards.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Api.Data.Customer;

namespace jalneLio.Service.Contracts.Api.Data.LoyaltyResult
{
	[DataContract]
	public class WalletInfo
	{
		public WalletInfo(Guid id, decimal maxSum, bool canHoldMoney)
		{
			Id = id;
			MaxSum = maxSum;
			CanHoldMoney = canHoldMoney;
		}
	
		[DataMember(Name = "id")]
		public Guid Id { get; private set; }
	
		[DataMember(Name = "maxSum")]
		public decimal MaxSum { get; private set; }

		[DataMember(Name = "canHoldMoney")]
		public bool CanHoldMoney { get; private set; }
	}
}

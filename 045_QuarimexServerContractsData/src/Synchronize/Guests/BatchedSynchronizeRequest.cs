/*
 * Carries one batch of guest-related entities together with the revisions the sender already knows
 * per entity type and the batch size. The constructor turns every null array into an empty one.
 * OnDeserialized does the same for the two members not marked as required. Together these let
 * IsEmpty and ToString read Length without null checks.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
	using Order = Quarimex.Server.Contracts.Data.Synchronize.Operational.Order;

	[DataContract(Name = "batchedSynchronizeRequest")]
	public class BatchedSynchronizeRequest
	{
		/// <summary>
		/// The assignment order differs from the parameter order, which has no effect; each null
		/// argument becomes an empty array of its element type.
		/// </summary>
		public BatchedSynchronizeRequest(Guest[] guests, MagnetCard[] magnetCards, Order[] orders, UserWallet[] userWallets, LightweightTransaction[] transactions, PosClientInfo[] posClientInfos, GuestToPosLink[] guestToPosLinks, int batchSize, BatchKnownEntitiesInfo[] knownEntitiesInfo)
		{
			Guests = guests ?? Array.Empty<Guest>();
			MagnetCards = magnetCards ?? Array.Empty<MagnetCard>();
			Orders = orders ?? Array.Empty<Order>();
			Transactions = transactions ?? Array.Empty<LightweightTransaction>();
			GuestToPosLinks = guestToPosLinks ?? Array.Empty<GuestToPosLink>();
			PosClientInfos = posClientInfos ?? Array.Empty<PosClientInfo>();
			BatchSize = batchSize;
			KnownEntitiesInfo = knownEntitiesInfo ?? Array.Empty<BatchKnownEntitiesInfo>();
			UserWallets = userWallets ?? Array.Empty<UserWallet>();
		}

		[DataMember(Name = "guests", IsRequired = true)]
		public Guest[] Guests { get; private set; }

		[DataMember(Name = "magnetCards", IsRequired = true)]
		public MagnetCard[] MagnetCards { get; private set; }

		[DataMember(Name = "orders", IsRequired = true)]
		public Order[] Orders { get; private set; }

		[DataMember(Name = "transactions", IsRequired = true)]
		public LightweightTransaction[] Transactions { get; private set; }

		[DataMember(Name = "posClientInfos", IsRequired = false)]
		public PosClientInfo[] PosClientInfos { get; private set; }

		[DataMember(Name = "guestToPosLinks", IsRequired = false)]
		public GuestToPosLink[] GuestToPosLinks { get; private set; }

		[DataMember(Name = "userWallets", IsRequired = true)]
		public UserWallet[] UserWallets { get; private set; }

		[DataMember(Name = "knownEntitiesInfo", IsRequired = true)]
		public BatchKnownEntitiesInfo[] KnownEntitiesInfo { get; private set; }

		[DataMember(Name = "batchSize", IsRequired = true)]
		public int BatchSize { get; private set; }

		/// <summary>
		/// The data contract serializer does not run the constructor, so PosClientInfos or
		/// GuestToPosLinks missing from the payload would otherwise stay null and break IsEmpty and
		/// ToString.
		/// </summary>
		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			PosClientInfos = PosClientInfos ?? Array.Empty<PosClientInfo>();
			GuestToPosLinks = GuestToPosLinks ?? Array.Empty<GuestToPosLink>();
		}

		/// <summary>
		/// KnownEntitiesInfo and BatchSize are not checked, so a request that carries only known
		/// revisions still counts as empty.
		/// </summary>
		public bool IsEmpty()
		{
			// User wallets - because there wallets are canceled VERY VERY OFTEN (every day - almost automatically)
			return Guests.Length == 0 && MagnetCards.Length == 0 && Orders.Length == 0 && Transactions.Length == 0 && UserWallets.Length == 0 && PosClientInfos.Length == 0 && GuestToPosLinks.Length == 0;
		}

		/// <summary>
		/// Lists only the non-empty entity kinds, each followed by ", ". For example, 2 guests and
		/// 1 order with one known-info entry give "2 guests, 1 orders, known revisions:
		/// &lt;info&gt;,".
		/// </summary>
		public override string ToString()
		{
			var result = new StringBuilder();

			if (Guests.Any())
			{
				result.Append($"{Guests.Length} guests, ");
			}

			if (MagnetCards.Any())
			{
				result.Append($"{MagnetCards.Length} cards, ");
			}

			if (Orders.Any())
			{
				result.Append($"{Orders.Length} orders, ");
			}

			if (Transactions.Any())
			{
				result.Append($"{Transactions.Length} transactions, ");
			}

			if (UserWallets.Any())
			{
				result.Append($"{UserWallets.Length} user wallets, ");
			}

			if (PosClientInfos.Any())
			{
				result.Append($"{PosClientInfos.Length} terminal infos, ");
			}

			if (GuestToPosLinks.Any())
			{
				result.Append($"{GuestToPosLinks.Length} guest to POS links, ");
			}

			// if empty
			if (result.Length == 0)
			{
				result.Append("0 entities, ");
			}

			// The trailing comma is always appended, and an empty KnownEntitiesInfo yields "known
			// revisions: ,".
			result.Append("known revisions: " + string.Join("; ", KnownEntitiesInfo.Select(ki => ki.ToString())) + ",");

			return result.ToString();
		}
	}
}

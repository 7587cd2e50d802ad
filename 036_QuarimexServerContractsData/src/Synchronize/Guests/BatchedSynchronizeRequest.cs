/*
 * Carries a client's batched upload of guests, cards, orders, wallets, transactions, terminal
 * infos and guest-to-POS links for DataContract serialization. It also holds the revisions the
 * client already knows and the requested batch size. Only the two optional arrays are normalized
 * to empty, once in the constructor and again after deserialization, so IsEmpty and ToString can
 * read Length on them. The other arrays are expected to be non-null when they come from the caller
 * or the payload.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using Quarimex.Server.Contracts.Data.Synchronize.Operational;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;

namespace Quarimex.Server.Contracts.Data.Synchronize.Guests
{
	[DataContract(Name = "batchedSynchronizeRequest")]
	public class BatchedSynchronizeRequest
	{
		public BatchedSynchronizeRequest(Guest[] guests, MagnetCard[] magnetCards, Order[] orders, UserWallet[] userWallets, LightweightTransaction[] transactions,
		                                 PosClientInfo[] posClientInfos, GuestToPosLink[] guestToPosLinks, int batchSize, BatchKnownEntitiesInfo[] knownEntitiesInfo)
		{
			Guests = guests;
			MagnetCards = magnetCards;
			Orders = orders;
			Transactions = transactions;
			// These two arrays are optional on the wire, so null becomes empty here and again in
			// OnDeserialized; every other argument is stored unchanged, null included.
			GuestToPosLinks = guestToPosLinks ?? Array.Empty<GuestToPosLink>();
			PosClientInfos = posClientInfos ?? Array.Empty<PosClientInfo>();
			BatchSize = batchSize;
			KnownEntitiesInfo = knownEntitiesInfo;
			UserWallets = userWallets;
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
		/// DataContractSerializer does not run constructors, so the constructor's null-to-empty
		/// step is repeated here for the two members marked IsRequired = false that a payload may
		/// omit.
		/// </summary>
		[OnDeserialized]
		private void OnDeserialized(StreamingContext context)
		{
			PosClientInfos = PosClientInfos ?? Array.Empty<PosClientInfo>();
			GuestToPosLinks = GuestToPosLinks ?? Array.Empty<GuestToPosLink>();
		}

		/// <summary>
		/// Returns true when every entity array has length zero. KnownEntitiesInfo and BatchSize
		/// are not considered, so a request carrying only known revisions counts as empty.
		/// </summary>
		public bool IsEmpty()
		{
			return
				Guests.Length == 0 &&
				MagnetCards.Length == 0 &&
				Orders.Length == 0 &&
				Transactions.Length == 0 &&
			    UserWallets.Length == 0 &&
				PosClientInfos.Length == 0 &&
				GuestToPosLinks.Length == 0;
		}

		public override string ToString()
		{
			var sb = new StringBuilder();
			if (Guests.Any())
				sb.Append($"{Guests.Length} guests, ");

			if (MagnetCards.Any())
				sb.Append($"{MagnetCards.Length} cards, ");

			if (Orders.Any())
				sb.Append($"{Orders.Length} orders, ");

			if (Transactions.Any())
				sb.Append($"{Transactions.Length} transactions, ");

			if (UserWallets.Any())
				sb.Append($"{UserWallets.Length} user wallets, ");

			if (PosClientInfos.Any())
				sb.Append($"{PosClientInfos.Length} terminal infos, ");

			if (GuestToPosLinks.Any())
				sb.Append($"{GuestToPosLinks.Length} guest to POS links, ");

			// Keeps the summary from starting with "known revisions" when no array has items. For
			// example, two guests and one known info yield "2 guests, known revisions: <info>,"
			// with the trailing comma kept.
			if (sb.Length == 0)
				sb.Append("0 entities, ");

			sb.Append($"known revisions: {string.Join("; ", KnownEntitiesInfo.Select(ki => ki.ToString()))},");

			return sb.ToString();
		}
	}
}

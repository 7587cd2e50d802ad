/*
 * Describes a guest wallet balance row for sync via DataContract and via MessagePack with integer
 * keys 0–5.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Operational
{
	[DataContract]
	[MessagePackObject(keyAsPropertyName:false)]
	public class UserWallet:IPosGuestLinkedEntity
		{
			public UserWallet()
			{
			}
			
			public UserWallet(Guid id, Guid walletId, decimal balance, Guid? mainServerGuestId, Guid posGuestId, bool isDeleted)
			{
				WalletId = walletId;
				Id = id;
				Balance = balance;
				MainServerGuestId = mainServerGuestId;
				PosGuestId = posGuestId;
				IsDeleted = isDeleted;
			}
			
			/// <summary>
			/// Same as the other constructor but leaves PosGuestId null.
			/// </summary>
			public UserWallet(Guid id, Guid walletId, decimal balance, Guid? mainServerGuestId, bool isDeleted)
			{
				WalletId = walletId;
				Id = id;
				Balance = balance;
				MainServerGuestId = mainServerGuestId;
				IsDeleted = isDeleted;
			}

			[DataMember(Name = "id")]
			[Key(0)]
			public Guid Id { get; protected set; }

			[DataMember(Name = "walletId")]
			[Key(1)]
			public Guid WalletId { get; protected set; }
			
			[DataMember(Name = "balance")]
			[Key(2)]
			public decimal Balance { get; protected set; }

			/// <summary>
			/// The only member with a public setter, so code outside the type hierarchy can rebind
			/// the wallet to a main-server guest after construction; the others are set through
			/// constructors or derived types.
			/// </summary>
			[DataMember(Name = "mainServerGuestId")]
			[Key(3)]
			public Guid? MainServerGuestId { get; set; }
			
			[Key(4)]
			[DataMember(Name = "isDeleted", IsRequired = false)]
			public bool IsDeleted { get; protected set; }

			[DataMember(Name = "posGuestId")]
			[Key(5)]
			public Guid? PosGuestId { get; protected set; }

			/// <summary>
			/// Formats the balance with two decimals in the current culture; for example, a balance
			/// of 12.5 gives "&lt;walletId&gt;: 12.50".
			/// </summary>
			public override string ToString()
			{
				return string.Format("{0}: {1:F2}", WalletId, Balance);
			}
		}
}

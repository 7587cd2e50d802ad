/*
 * Describes a wallet balance tied to a guest on the main server and, optionally, to a POS guest.
 * It is serialized by data contract and by MessagePack keys 0 to 5. The nested formatter writes
 * the same six values by hand as an array in key order. Its Deserialize goes through the
 * five-argument constructor and then sets PosGuestId only when the array held a sixth element.
 */
using System;
using System.Runtime.Serialization;
using MessagePack;
using MessagePack.Formatters;

namespace Quarimex.Server.Contracts.Data.Synchronize.Operational
{
	/// <summary>
	///     User wallet.
	/// </summary>
	[DataContract]
	[MessagePackObject(keyAsPropertyName: false)]
	public class UserWallet : IPosGuestLinkedEntity
	{
		public UserWallet()
		{
			// для сериализации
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
		/// Leaves PosGuestId null, which is why the formatter assigns it afterwards.
		/// </summary>
		public UserWallet(Guid id, Guid walletId, decimal balance, Guid? mainServerGuestId, bool isDeleted)
		{
			WalletId = walletId;
			Id = id;
			Balance = balance;
			MainServerGuestId = mainServerGuestId;
			IsDeleted = isDeleted;
		}

		/// <summary>
		///     Main Id.
		/// </summary>
		[DataMember(Name = "id")]
		[Key(0)]
		public Guid Id { get; protected set; }

		/// <summary>
		///     Wallet Id.
		/// </summary>
		[DataMember(Name = "walletId")]
		[Key(1)]
		public Guid WalletId { get; protected set; }

		/// <summary>
		///     Balance for this wallet (Current amount of balance).
		/// </summary>
		[DataMember(Name = "balance")]
		[Key(2)]
		public decimal Balance { get; protected set; }

		/// <summary>
		///     Guest reference.
		/// </summary>
		[DataMember(Name = "mainServerGuestId")]
		[Key(3)]
		public Guid? MainServerGuestId { get; set; }

		/// <summary>
		///     Мягкое удаление. Если на кассу поступит такой объект, его надо удалить.
		/// </summary>
		[Key(4)]
		[DataMember(Name = "isDeleted", IsRequired = false)]
		public bool IsDeleted { get; protected set; }

		/// <summary>
		/// Formats the balance with two decimals in the current culture; for example, 12.5 is shown
		/// as "&lt;walletId&gt;: 12.50".
		/// </summary>
		public override string ToString()
		{
			return string.Format("{0}: {1:F2}", WalletId, Balance);
		}

		/// <summary>
		///     Id of POS client this guest is linked to
		/// </summary>
		[Key(5)]
		[DataMember(Name = "posGuestId")]
		public Guid? PosGuestId { get; protected set; }

		#region serialization

		/// <summary>
		/// Throws when MainServerGuestId is null, and is excluded from both serializers.
		/// </summary>
		[IgnoreMember]
		[IgnoreDataMember]
		public Guid MainServerGuestIdOrThrow => MainServerGuestId ?? throw new NullReferenceException("MainServerGuestId is not defined.");

		internal sealed class UserWalletFormatter : IMessagePackFormatter<UserWallet>
		{
			public void Serialize(ref MessagePackWriter writer, UserWallet value, MessagePackSerializerOptions options)
			{
				// A null wallet becomes nil, which Deserialize turns back into null through
				// TryReadNil.
				if (value == null)
				{
					writer.WriteNil();
					return;
				}

				IFormatterResolver formatterResolver = options.Resolver;
				// The header count must match the six values written below; adding or removing a
				// value means changing both the header and Deserialize.
				writer.WriteArrayHeader(6);
				formatterResolver.GetFormatterWithVerify<Guid>()
								 .Serialize(ref writer, value.Id, options);
				formatterResolver.GetFormatterWithVerify<Guid>()
								 .Serialize(ref writer, value.WalletId, options);
				formatterResolver.GetFormatterWithVerify<decimal>()
								 .Serialize(ref writer, value.Balance, options);
				formatterResolver.GetFormatterWithVerify<Guid?>()
								 .Serialize(ref writer, value.MainServerGuestId, options);
				// IsDeleted is written as a raw boolean, matched by ReadBoolean at index 4.
				writer.Write(value.IsDeleted);
				formatterResolver.GetFormatterWithVerify<Guid?>()
								 .Serialize(ref writer, value.PosGuestId, options);
			}

			public UserWallet Deserialize(ref MessagePackReader reader, MessagePackSerializerOptions options)
			{
				if (reader.TryReadNil())
				{
					return null;
				}

				// Raises the reader depth and enforces the configured nesting limit, and is paired
				// with the decrement before return.
				options.Security.DepthStep(ref reader);
				IFormatterResolver formatterResolver = options.Resolver;
				int length = reader.ReadArrayHeader();
				Guid __Id__ = default;
				Guid __WalletId__ = default;
				decimal __Balance__ = default;
				Guid? __MainServerGuestId__ = default;
				bool __IsDeleted__ = default;
				Guid? __PosGuestId__ = default;

				// Fields are read by position. Missing trailing elements keep their defaults, and
				// any element past index 5 is skipped, so both shorter and longer arrays can be
				// read.
				for (var i = 0; i < length; i++)
				{
					switch (i)
					{
						case 0:
							__Id__ = formatterResolver.GetFormatterWithVerify<Guid>()
													  .Deserialize(ref reader, options);
							continue;
						case 1:
							__WalletId__ = formatterResolver.GetFormatterWithVerify<Guid>()
															.Deserialize(ref reader, options);
							continue;
						case 2:
							__Balance__ = formatterResolver.GetFormatterWithVerify<decimal>()
														   .Deserialize(ref reader, options);
							continue;
						case 3:
							__MainServerGuestId__ = formatterResolver.GetFormatterWithVerify<Guid?>()
																	 .Deserialize(ref reader, options);
							continue;
						case 4:
							__IsDeleted__ = reader.ReadBoolean();
							continue;
						case 5:
							__PosGuestId__ = formatterResolver.GetFormatterWithVerify<Guid?>()
															  .Deserialize(ref reader, options);
							continue;
						default:
							// Skip consumes the unknown value, and `break` only leaves the switch,
							// so the loop goes on to the next index.
							reader.Skip();
							break;
					}
				}

				var __result__ = new UserWallet(__Id__, __WalletId__, __Balance__, __MainServerGuestId__, __IsDeleted__);
				// With a length of 5, PosGuestId stays as the constructor left it; with a length
				// of 6 or more, the value read at index 5 is applied.
				if (length > 5)
				{
					__result__.PosGuestId = __PosGuestId__;
				}

				// Undoes DepthStep so that the depth seen by sibling values stays correct.
				reader.Depth--;
				return __result__;
			}
		}

		#endregion
	}
}

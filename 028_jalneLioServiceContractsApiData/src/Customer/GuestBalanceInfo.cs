/*
 * Immutable balance entry that pairs an id, a name and a ProgramType with a decimal balance, set
 * through the constructor or by the serializer via the private setters.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Api.Data.Customer {
	[DataContract]
	public class GuestBalanceInfo {
		public GuestBalanceInfo(Guid id, string name, ProgramType type, decimal balance) {
			Id = id;
			// Only the name is null-checked.
			Name = name ?? throw new ArgumentNullException(nameof(name));
			Type = type;
			Balance = balance;
		}

		[DataMember(Name = "id")]
		public Guid Id { get; private set; }

		[DataMember(Name = "name")]
		public string Name { get; private set; }

		[DataMember(Name = "type")]
		public ProgramType Type { get; private set; }

		/// <summary>
		/// Баланс.
		/// </summary>
		[DataMember(Name = "balance")]
		public decimal Balance { get; private set; }
	}
}

/*
 * Carries a legal entity's id, name, currency and minimum denomination, plus a flag about taking
 * the decimal part length from that denomination. All five members are required in both
 * serializers, and ToString prints only id and name.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
	[DataContract, ProtoContract]
	public class SimplifiedLegalEntity
	{
		[DataMember(IsRequired = true), ProtoMember(1, IsRequired = true)]
		public Guid Id { get; set; }

		[DataMember(IsRequired = true), ProtoMember(2, IsRequired = true)]
		public string Name { get; set; }

		[DataMember(IsRequired = true), ProtoMember(3, IsRequired = true)]
		public string CurrencyIsoName { get; set; }

		[DataMember(IsRequired = true), ProtoMember(4, IsRequired = true)]
		public decimal MinimumDenomination { get; set; }

		[DataMember(IsRequired = true), ProtoMember(5, IsRequired = true)]
		public bool UseDecimalPartLengthFromMinimumDenomination { get; set; }

		SimplifiedLegalEntity()
		{
		}

		/// <summary>
		/// Sets all five members, while the private parameterless constructor leaves them for
		/// serializers to fill.
		/// </summary>
		public SimplifiedLegalEntity(Guid id, string name, string currencyIsoName, decimal minimumDenomination, bool useDecimalPartLengthFromMinimumDenomination)
		{
			Id = id;
			Name = name;
			CurrencyIsoName = currencyIsoName;
			MinimumDenomination = minimumDenomination;
			UseDecimalPartLengthFromMinimumDenomination = useDecimalPartLengthFromMinimumDenomination;
		}

		public override string ToString() => $"id:{Id},name:{Name}";
	}
}

using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.SMS
{
	/// <summary>
	/// Представляет изменение баланса юр.лица в sms
	/// </summary>
	[DataContract]
	[ProtoContract]
	public sealed class LegalEntityBalanceChange
	{
		/// <summary>
		/// Юр.лицо, чей баланс в sms изменяется
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public Guid LegalEntityId { get; set; }

		/// <summary>
		/// На сколько увеличивается баланс (в случае отрицательно значения - уменьшается)
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public int BalanceChange { get; set; }

		/// <summary>
		/// Комментарий пользователя к изменению баланса
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public string Comment { get; set; }
	}
}

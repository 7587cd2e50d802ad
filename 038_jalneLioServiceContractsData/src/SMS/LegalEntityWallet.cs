using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.SMS
{
	/// <summary>
	/// Кошелек юр.лица для расчета за sms
	/// </summary>
	[DataContract]
	[ProtoContract]
	public sealed class LegalEntityWallet
	{
		/// <summary>
		/// Категория назначения транзакций этого кошелька
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public LegalEntityWalletType WalletType { get; set; }

		/// <summary>
		/// Баланс на кошельке
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public int Balance { get; set; }

		/// <summary>
		/// Среди доступных отправителей выбранного юр.лица - назначенный этому кошельку. Не может быть указан для необязательного кошелька если в настройках указано отсутствие обязательности - берется из сервисной подписки на юризде
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(3, IsRequired = true)]
		public string Sender { get; set; }
	}
}

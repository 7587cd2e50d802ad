using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.SMS
{
	/// <summary>
	/// Описывает назначение кошелька 
	/// </summary>
	[DataContract]
	[ProtoContract]
	public sealed class LegalEntityWalletSetting
	{
		/// <summary>
		/// Тип видимости кошелька в отчетах - используется в отчетах для группировки транзакций в несколько категорий
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(1, IsRequired = true)]
		public LegalEntityWalletType WalletType { get; set; }

		/// <summary>
		/// Среди доступных отправителей выбранного юр.лица - назначенный этому кошельку. Не может быть указан для необязательного кошелька если в настройках указано отсутствие обязательности - берется из сервисной подписки на юризде
		/// </summary>
		[DataMember(IsRequired = true)]
		[ProtoMember(2, IsRequired = true)]
		public string Sender { get; set; }
	}
}

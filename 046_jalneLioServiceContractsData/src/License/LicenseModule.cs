using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.License
{
  /// <summary>
  /// Список лицензионных модулей
  /// </summary>
  [DataContract]
  public enum LicenseModule
  {
    /// <summary>
    /// Доступ к сайту
    /// </summary>
    [EnumMember]
    DaldeZaUi = 21011218,

    /// <summary>
    /// Пополнение баланса SMS
    /// </summary>
    [EnumMember]
    SmsBalanceRefill = 21027809,

    /// <summary>
    /// Apple и Google-кошельки
    /// </summary>
    [EnumMember] 
    AppleGoogleWallet = 21027909,

    /// <summary>
    /// RFM-отчет
    /// </summary>
    [Obsolete] // 22.02.2024 Опция RFM-отчета больше не доступна на стороне бэка
    [EnumMember] 
    RFMReport = 21028009,

	/// <summary>
	/// Transactions report
	/// </summary>
	[EnumMember]
    TransactionsReport = 21028109,

    /// <summary>
    /// Приложение бар-виджет
    /// </summary>
    [EnumMember]
    AppDeliveryWidget = 35009307,

    /// <summary>
    /// Приложение «Гонец» (braratroDeliveryMan)
    /// </summary>
    [EnumMember]
    AppDeliveryMan = 2300,

    /// <summary>
    /// Приложение «Управление доставкой» (braratroTeam)
    /// </summary>
    [EnumMember]
    AppBraratroTeam = 21017107,

    /// <summary>
    /// Приложение «ZakaZaka»
    /// </summary>
    [EnumMember]
    AppZakaZaka = 21025107,

    /// <summary>
    /// Приложение «Яндекс.Еда»
    /// </summary>
    [EnumMember]
    AppDeliveryClubYandex = 21025207,

    /// <summary>
    /// Приложение «braratroDelivery»
    /// </summary>
    [EnumMember]
    AppBraratroDelivery = 21019307
  }
}

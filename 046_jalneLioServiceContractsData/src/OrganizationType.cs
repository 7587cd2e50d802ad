using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
  /// <summary>
  /// Тип организации
  /// </summary>
  [DataContract]
  public enum OrganizationType
  {
    /// <summary>
    /// Не известен
    /// </summary>
    [EnumMember]
    Unknown = 0,
    
    /// <summary>
    /// Ресторан
    /// </summary>
    [EnumMember]
    Restaurant = 1,
    
    /// <summary>
    /// Магазин
    /// </summary>
    [EnumMember]
    Shop = 2,

    /// <summary>
    /// Туристическое агентство
    /// </summary>
    [EnumMember]
    TravelAgency = 3,

    /// <summary>
    /// Салон красоты
    /// </summary>
    [EnumMember]
    BeautySalon = 4
  }


}

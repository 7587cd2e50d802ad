using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace RmsApi.Contracts.Orders
{
    /// <summary>
    /// Serialized under the contract name "Address", not the class name; renaming the class keeps
    /// the wire name.
    /// </summary>
    [DataContract(Name = "Address")]
    public class CustomerAddress
    {
        /// <summary>
        /// Признак того, является ли данный адрес основным для клиента
        /// </summary>
        [DataMember(Name = "isMain", IsRequired = false)]
        public bool IsMain { get; set; }

        /// <summary>
        /// Номер дома
        /// </summary>
        [DataMember(Name = "house", IsRequired = false)]
        public string House { get; set; }

        /// <summary>
        /// Корпус
        /// </summary>
        [DataMember(Name = "building", IsRequired = false)]
        public string Building { get; set; }

        /// <summary>
        /// Номер квартиры
        /// </summary>
        [DataMember(Name = "flat", IsRequired = false)]
        public string Flat { get; set; }

        /// <summary>
        /// Номер подезда
        /// </summary>
        [DataMember(Name = "entrance", IsRequired = false)]
        public string Entrance { get; set; }

        /// <summary>
        /// Номер этажа
        /// </summary>
        [DataMember(Name = "floor", IsRequired = false)]
        public string Floor { get; set; }

        /// <summary>
        /// Домофон
        /// </summary>
        [DataMember(Name = "doorphone", IsRequired = false)]
        public string Doorphone { get; set; }

        /// <summary>
        /// Дополнительная информация по адресу
        /// </summary>
        [DataMember(Name = "additionalInfo", IsRequired = false)]
        public string AdditionalInfo { get; set; }

        /// <summary>
        /// Идентификатор улицы, на которой находится актуальный адрес
        /// </summary>
        [Obsolete("С версии RMS 4.1 улицы присылаются в виде строки")]
        [DataMember(Name = "streetId", IsRequired = false)]
        [SuppressMessage("ReSharper", "ObsoleteMemberConflictInTypeMemberInheritance")]
        public Guid? StreetId { get; set; }

        /// <summary>
        /// Имя улицы, на которой находится актуальный адрес
        /// </summary>
        [DataMember(Name = "streetName", IsRequired = false)]
        public string StreetName { get; set; }

        [DataMember(Name = "cityName", IsRequired = false)]
        public string CityName { get; set; }

        /// <summary>
        /// Kept as a string, not a Guid, so classifier ids of any format pass through.
        /// </summary>
        [DataMember(Name = "streetClassifierId", IsRequired = false)]
        public string StreetClassifierId { get; set; }

        /// <summary>
        /// Идентификатор региона
        /// </summary>
        [Obsolete("С версии RMS 4.1 регионы присылаются в виде строки")]
        [DataMember(Name = "regionId", IsRequired = false)]
        public Guid? RegionId { get; set; }

        /// <summary>
        /// Имя региона
        /// </summary>
        [DataMember(Name = "regionName", IsRequired = false)]
        public string RegionName { get; set; }

        /// <summary>
        /// почтовый индекс
        /// </summary>
        [DataMember(Name = "index", IsRequired = false)]
        public string Index { get; set; }
    }
}

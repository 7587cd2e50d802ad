using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Organization
{
    /// <summary>
    /// Информация о корпоративном питании
    /// </summary>
    [DataContract]
    public class CorporateNutritionInfo
    {
        /// <summary>
        /// There is no parameterless constructor, and Wallets is not set here, so it stays null
        /// until it is assigned.
        /// </summary>
        public CorporateNutritionInfo(Guid? id, string name, string description, string serviceFrom, string serviceTo)
        {
            Id = id;
            Name = name;
            Description = description;
            ServiceFrom = serviceFrom;
            ServiceTo = serviceTo;
        }

        /// <summary> Идентификатор корпоративного питания </summary>
        [DataMember(Name = "id")]
        public Guid? Id { get; set; }

        /// <summary> Имя корпоративного питания </summary>
        [DataMember(Name = "name", IsRequired = true)]
        public string Name { get; set; }

        /// <summary>Описание</summary>
        [DataMember(Name = "description")]
        public string Description { get; set; }

        /// <summary>Время начала приема заказов</summary>
        [DataMember(Name = "serviceFrom")]
        public string ServiceFrom { get; set; }

        /// <summary>Время окончания заказов</summary>
        [DataMember(Name = "serviceTo")]
        public string ServiceTo { get; set; }

        /// <summary>Кошельки для покупки по программе</summary>
        [DataMember(Name = "wallets")]
        public WalletInfo[] Wallets { get; set; }
    }
}

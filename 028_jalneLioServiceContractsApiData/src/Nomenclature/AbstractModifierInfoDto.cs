using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
    /// <summary> Данные о модификаторе по умолчанию 
    /// </summary>
    [DataContract]
    public abstract class AbstractModifierInfoDto
    {
        /// <summary> Id модификатора
        /// </summary>
        [DataMember(Name = "modifierId", IsRequired = true)]
        public Guid ModifierId { get; set; }

        /// <summary> Минимальное кол-во модификаторов 
        /// </summary>
        [DataMember(Name = "minAmount", IsRequired = true)]
        public int MinAmount { get; set; }

        /// <summary> Максимальное кол-во модификаторов
        /// </summary>
        [DataMember(Name = "maxAmount", IsRequired = true)]
        public int MaxAmount { get; set; }

        /// <summary> Обязателен ли к заполнению 
        /// </summary>
        [DataMember(Name = "required", IsRequired = false)]
        public bool? Required { get; set; }
    }
}

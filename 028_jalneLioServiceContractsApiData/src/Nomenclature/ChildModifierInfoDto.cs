using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
    /// <summary> Создание дочернего модификатора
    /// </summary>
    [DataContract]
    public class ChildModifierInfoDto : AbstractModifierInfoDto
    {
        /// <summary> Скрывать, если кол-во модификаторов по умолчанию равно значению defaultAmount
        /// </summary>
        [DataMember(Name = "hideIfDefaultAmount", IsRequired = false)]
        public bool? HideIfDefaultAmount { get; set; }

        /// <summary> Значение по умолчанию
        /// </summary>
        [DataMember(Name = "defaultAmount", IsRequired = false)]
        public int? DefaultAmount { get; set; }
    }
}

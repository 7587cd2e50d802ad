using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
    /// <summary> Создание группового модификатора
    /// </summary>
    [DataContract]
    public class GroupModifierInfoDto : AbstractModifierInfoDto
    {
        /// <summary>  Заполнить ограничения на минимальное и максимальное кол-во дочерних модификаторов в
        /// </summary>
        [DataMember(Name = "childModifiersHaveMinMaxRestrictions", IsRequired = false)]
        public bool? ChildModifiersHaveMinMaxRestrictions { get; set; }

        /// <summary> Список дочерних модификаторов
        /// </summary>
        [DataMember(Name = "childModifiers", IsRequired = false)]
        public List<ChildModifierInfoDto> ChildModifiers { get; set; }
    }
}

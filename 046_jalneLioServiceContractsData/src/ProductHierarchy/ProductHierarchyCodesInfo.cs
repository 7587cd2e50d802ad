using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ProductHierarchy
{
    /// <summary>
    /// Класс информации о кодах элементов иерархии.
    /// </summary>
    [DataContract]
    public class ProductHierarchyCodesInfo
    {
        /// <summary>
        /// Список уникальных кодов, которые не используются
        /// </summary>
        [DataMember(IsRequired = true, Name = "uniqueCodes")]
        public HashSet<string> UniqueCodes { get; set; }

        /// <summary>
        /// Список кодов, которые уже используются в мэнаджементе
        /// </summary>
        [DataMember(IsRequired = true, Name = "notUniqueCodes")]
        public HashSet<string> NotUniqueCodes { get; set; }
    }
}

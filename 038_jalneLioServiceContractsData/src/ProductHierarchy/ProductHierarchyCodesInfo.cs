using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ProductHierarchy
{
    /// <summary>
    /// Информация об уникальных и неуникальных кодах категорий иерархии товаров в пределах одной категории-родителя
    /// </summary>
    [DataContract]
    public class ProductHierarchyCodesInfo
    {
        /// <summary>
        /// Уникальные коды категорий
        /// </summary>
        [DataMember(IsRequired = true, Name = "uniqueCodes")]
        public HashSet<string> UniqueCodes { get; set; }

        /// <summary>
        /// Неуникальные коды категорий
        /// </summary>
        [DataMember(IsRequired = true, Name = "notUniqueCodes")]
        public HashSet<string> NotUniqueCodes { get; set; }
    }
}

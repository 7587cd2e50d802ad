using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
    /// <summary>
    /// Описание уровней иерархии
    /// </summary>
    [DataContract]
    public class HierarchyLevelUpload
    {
        /// <summary> Id группы
        /// </summary>
        [DataMember(Name = "id", IsRequired = false)]
        public Guid Id { get; set; }

        /// <summary> Id родительского уровня
        /// </summary>
        [DataMember(Name = "parentLevelId", IsRequired = false)]
        public Guid? ParentLevelId { get; set; }

        /// <summary> Название группы
        /// </summary>
        [DataMember(Name = "name", IsRequired = false)]
        public string Name { get; set; }

        /// <summary> Порядковый номер группы
        /// </summary>

        [DataMember(Name = "order", IsRequired = false)]
        public int Order { get; set; }

        /// <summary> Доп.информация
        /// </summary>
        [DataMember(Name = "additionalInfo", IsRequired = false)]
        public string AdditionalInfo { get; set; }

        /// <summary> Описание
        /// </summary>
        [DataMember(Name = "description", IsRequired = false)]
        public string Description { get; set; }

        /// <summary> Метки
        /// </summary>
        [DataMember(Name = "tags", IsRequired = false)]
        public string Tags { get; set; }

        /// <summary> Описание SEO
        /// </summary>
        [DataMember(Name = "seoDescription", IsRequired = false)]
        public string SeoDescription { get; set; }

        /// <summary> Текст продвижения
        /// </summary>
        [DataMember(Name = "seoText", IsRequired = false)]
        public string SeoText { get; set; }

        /// <summary> Ключевые слова SEO
        /// </summary>
        [DataMember(Name = "seoKeywords", IsRequired = false)]
        public string SeoKeywords { get; set; }

        /// <summary> Заголовок SEO
        /// </summary>
        [DataMember(Name = "seoTitle", IsRequired = false)]
        public string SeoTitle { get; set; }
    }
}

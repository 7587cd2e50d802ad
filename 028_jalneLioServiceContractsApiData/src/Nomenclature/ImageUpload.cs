using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
    /// <summary> Информация об изображении
    /// </summary>
    [DataContract]
    public class ImageUpload
    {
        /// <summary> Id изображения
        /// </summary>
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary> Id сущности
        /// </summary>
        [DataMember(Name = "entityId", IsRequired = false)]
        public Guid? EntityId { get; set; }

        /// <summary> Массив байтов данных
        /// </summary>
        [DataMember(Name = "imageData", IsRequired = true)]
        public sbyte[] Data { get; set; }
    }
}

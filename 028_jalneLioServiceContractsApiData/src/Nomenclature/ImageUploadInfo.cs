using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
    /// <summary> Информация о загруженном изображении 
    /// </summary>
    [DataContract]
    public class ImageUploadInfo
    {
        /// <summary>
        /// Parameterless constructor for serializers only.
        /// </summary>
        private ImageUploadInfo()
        {
        }
        /// <summary>
        /// ImageId is nullable, but this constructor always sets it.
        /// </summary>
        public ImageUploadInfo(Guid imageId, string imageUrl, string uploadDate)
        {
            ImageId = imageId;
            ImageUrl = imageUrl;
            UploadDate = uploadDate;
        }
        /// <summary> Id изображения
        /// </summary>
        [DataMember(Name = "imageId", IsRequired = false)]
        public Guid? ImageId { get; set; }

        /// <summary> Url изображения
        /// </summary>
        [DataMember(Name = "imageUrl", IsRequired = false)]
        public string ImageUrl { get; set; }

        /// <summary> Дата добавления изображения
        /// </summary>
        [DataMember(Name = "uploadDate", IsRequired = false)]
        public string UploadDate { get; set; }
    }
}

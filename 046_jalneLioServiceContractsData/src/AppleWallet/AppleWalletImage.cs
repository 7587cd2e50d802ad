/*
 * One image of a wallet pass: an optional Guid id, the image content as a string, a file name and
 * an image type.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AppleWallet
{
    [DataContract]
    public class AppleWalletImage
    {
        public AppleWalletImage(Guid? id, string imageData, string fileName, AppleWalletImageType imageType)
        {
            Id = id;
            ImageData = imageData;
            FileName = fileName;
            ImageType = imageType;
        }

        /// <summary>
        /// The Guid is nullable, so a null id is allowed, although IsRequired forces the member to
        /// be present in the data.
        /// </summary>
        [DataMember(Name = "id", IsRequired = true)]
        public Guid? Id { get; protected set; }
        [DataMember(Name = "imageData", IsRequired = true)]
        public string ImageData { get; protected set; }
        [DataMember(Name = "fileName", IsRequired = true)]
        public string FileName { get; protected set; }
        [DataMember(Name = "imageType", IsRequired = true)]
        public AppleWalletImageType ImageType { get; protected set; }
    }
}

/*
 * Returns the two addresses produced when an image is saved, the original and its thumbnail, both
 * set once through the constructor.
 */
namespace jalneLio.Service.Contracts.Data.Images
{
    using System.Runtime.Serialization;

    [DataContract]
    public class SaveImageResult
    {
        public SaveImageResult(string originalUrl, string thumbnailUrl)
        {
            this.OriginalUrl = originalUrl;
            this.ThumbnailUrl = thumbnailUrl;
        }
        
        /// <summary>
        /// Private setters keep the pair fixed after construction.
        /// </summary>
        [DataMember]
        public string OriginalUrl { get; private set; }

        [DataMember]
        public string ThumbnailUrl { get; private set; }
    }
}

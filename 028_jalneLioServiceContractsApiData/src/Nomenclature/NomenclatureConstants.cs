/*
 * Holds shared string constants for nomenclature: an image key format, two literal placeholders
 * and two hierarchy type names.
 */
namespace jalneLio.Service.Contracts.Api.Data.Nomenclature
{
    public static class NomenclatureConstants
    {
        /// <summary>
        /// Has one format item, for example string.Format(ImagePlaceholderFormat, 42) gives
        /// "Images_42".
        /// </summary>
        public static readonly string ImagePlaceholderFormat = "Images_{0}";
        public static readonly string RevisionPlaceholder = "{revision}";
        public static readonly string UploadDatePlaceholder = "{uploadDate}";
        public static readonly string WebHierarchyType = "web";
        public static readonly string DefaultTHierarchyType = "default";
    }
}

/*
 * Holds three optional image addresses for an organization (promo, regular and small), any of
 * which may be absent from incoming data.
 */
namespace jalneLio.Service.Contracts.Data.Settings
{
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class OrganizationImageParams
    {
        [DataMember(IsRequired = false)]
        public string PromoImageUrl { get; set; }

        [DataMember(IsRequired = false)]
        public string ImageUrl { get; set; }

        [DataMember(IsRequired = false)]
        public string SmallImageUrl { get; set; }
    }
}

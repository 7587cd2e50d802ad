/*
 * Three optional image URLs for an organization, a promotional, a standard and a small one,
 * carried by both serializers; any of them may be null when no image of that kind is set.
 */
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Settings
{
    [ProtoContract]
    [DataContract]
    public sealed class OrganizationImageParams
    {
        [ProtoMember(1, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public string PromoImageUrl { get; set; }

        [ProtoMember(2, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public string ImageUrl { get; set; }

        [ProtoMember(3, IsRequired = false)]
        [DataMember(IsRequired = false)]
        public string SmallImageUrl { get; set; }
    }
}

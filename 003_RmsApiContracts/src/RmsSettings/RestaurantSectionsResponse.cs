/*
 * Response wrapping the required array of RestaurantSection entries under sections.
 */
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.RmsSettings
{
    [DataContract]
    public class RestaurantSectionsResponse
    {
        [DataMember(Name = "sections", IsRequired = true)]
        public RestaurantSection[] Sections { get; set; }
    }
}

/*
 * Describes one clash over a track by setting the name, phone and number found in the organization
 * beside those found in the network. Only Track is required. The members set no Name, so their
 * property names are the wire names.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    public class GuestTrackConflict
    {
        [DataMember(IsRequired = false)]
        public string NameInOrganization { get; set; }

        [DataMember(IsRequired = false)]
        public string NameInNetwork { get; set; }

        [DataMember(IsRequired = false)]
        public string PhoneInNetwork { get; set; }

        [DataMember(IsRequired = false)]
        public string NumberInNetwork { get; set; }

        [DataMember(IsRequired = false)]
        public string PhoneInOrganization { get; set; }

        [DataMember(IsRequired = false)]
        public string NumberInOrganization { get; set; }
        
        [DataMember(IsRequired = true)]
        public string Track { get; set; }
    }
}

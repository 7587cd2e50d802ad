/*
 * Describes a conflict between two tracks for an anonymous guest, holding the guest's names and
 * numbers as seen in an organization and in a network. Only Track and Track2 are required, so
 * every other string may be missing and arrive as null.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract]
    public class AnonymousGuestTrackConflict
    {
        [DataMember(IsRequired = false)]
        public string NameInOrganization { set; get; }

        [DataMember(IsRequired = false)]
        public string NameInNetwork { set; get; }

        [DataMember(IsRequired = false)]
        public string Name2InOrganization { set; get; }
        [DataMember(IsRequired = false)]
        public string Name2InNetwork { set; get; }
        
        [DataMember(IsRequired = false)]
        public string NumberInNetwork { set; get; }

        [DataMember(IsRequired = false)]
        public string NumberInOrganization { set; get; }

        /// <summary>
        /// With IsRequired set, DataContractSerializer rejects input that lacks this element
        /// instead of leaving it null.
        /// </summary>
        [DataMember(IsRequired = true)]
        public string Track { set; get; }

        [DataMember(IsRequired = false)]
        public string Number2InNetwork { set; get; }

        [DataMember(IsRequired = false)]
        public string Number2InOrganization { set; get; }

        [DataMember(IsRequired = true)]
        public string Track2 { set; get; }
    }
}

/*
 * Request to activate an external id of a given type together with a card track and number for one
 * organization on behalf of a user.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class ExternalIdActivationRequest
    {
        [DataMember(IsRequired = true)]
        public string ExternalId { get; set; }

        [DataMember(IsRequired = true)]
        public JalneLioExternalIdType ExternalIdType { get; set; }

        [DataMember(IsRequired = true)]
        public string Track { get; set; }

        [DataMember(IsRequired = true)]
        public string CardNumber { get; set; }

        [DataMember(IsRequired = true)]
        public Guid OrganizationId { get; set; }

        [DataMember(IsRequired = true)]
        public string User { get; set; }

        public override string ToString()
        {
            // The text labels ExternalId as phone and omits ExternalIdType and CardNumber, e.g.
            // "phone:p,track:t,org:<guid>,user:u".
            return string.Format("phone:{0},track:{1},org:{2},user:{3}", ExternalId, Track, OrganizationId, User);
        }
    }
}

/*
 * Reduced view of a DaldeZa organization: its id and name, an optional legal person id and name,
 * and a logo address. The contract carries a fixed namespace string that the exchanged data must
 * match.
 */
namespace jalneLio.Service.Contracts.Data.Settings
{
    using System;
    using System.Runtime.Serialization;

    [DataContract(Namespace = @"Brarovo.Card.Presentation.DTO")]
    public class SimplifiedDaldeZaOrganization
    {
        [DataMember]
        public Guid DaldeZaOrganizationId { get; set; }

        [DataMember]
        public string OrganizationName { get; set; }

        [DataMember]
        public Guid? LegalPersonId { get; set; }

        [DataMember]
        public string LegalPersonName { get; set; }

        [DataMember]
        public string LogoImageUrl { get; set; }
    }
}

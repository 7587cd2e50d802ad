/*
 * Carries the organizations, networks and simplified legal entities an admin's companies hold,
 * together with the highest revision seen for each of the three lists. The class serializes both
 * as a data contract and through protobuf-net, and the ProtoMember numbers 1 to 6 fix its wire
 * layout. The public constructor sets all six members. The private parameterless constructor lets
 * serializers build an instance, and in that case the lists start empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data
{
    [DataContract, ProtoContract]
    public class AdminsCompaniesData
    {
        /// <summary>
        /// Protobuf field numbers identify members on the wire, so changing them makes data written
        /// earlier unreadable.
        /// </summary>
        [DataMember, ProtoMember(1, IsRequired = true)]
        public IList<OrganizationForUiCache> Organizations { get; set; }= new List<OrganizationForUiCache>();

        [DataMember, ProtoMember(2, IsRequired = true)]
        public IList<Network> Networks { get; set; } = new List<Network>();

        [DataMember, ProtoMember(3, IsRequired = true)]
        public IList<SimplifiedLegalEntity> LegalEntities { get; set; } = new List<SimplifiedLegalEntity>();

        /// <summary>
        /// The revision fields are not marked required, so protobuf-net can leave out a zero value,
        /// and it reads back as 0.
        /// </summary>
        [DataMember, ProtoMember(4)]
        public long OrganizationMaxRevision { get; set; }

        [DataMember, ProtoMember(5)]
        public long NetworkMaxRevision { get; set; }

        [DataMember, ProtoMember(6)]
        public long LegalEntityMaxRevision { get; set; }

        public AdminsCompaniesData(IList<OrganizationForUiCache> organizations,
            IList<Network> networks,
            IList<SimplifiedLegalEntity> legalEntities,
            long organizationMaxRevision, long networkMaxRevision, long legalEntityMaxRevision)
        {
            // The lists are stored exactly as passed, with no null check, so a null argument
            // replaces the empty default list.
            this.Organizations = organizations;
            this.Networks = networks;
            this.LegalEntities = legalEntities;
            this.OrganizationMaxRevision = organizationMaxRevision;
            this.NetworkMaxRevision = networkMaxRevision;
            this.LegalEntityMaxRevision = legalEntityMaxRevision;
        }

        // ReSharper disable once UnusedMember.Local
        private AdminsCompaniesData()
        {
        }
    }
}

/*
 * Stores a counteragent legal entity with contact details, owned by an organization or a network,
 * and exposes its id and name to certificate code. The constructor copies both owner links from an
 * OrganizationOrNetwork. MigrateToNetwork later moves ownership to a network by clearing the
 * organization. The certificate aliases are left out of company export because they repeat Id and
 * Name.
 */
namespace jalneLio.Domain.BO
{
    using System;
    using jalneLio.Common;
    using Common.Domain.BO.DB;
    using Common.Domain;
    using Certificate;

    public class CounteragentLegalEntity : BaseRevisionEntity, ICertificateCounteragentOrganization, ICertificateCounteragent, IOrganizationAndNetworkLinkedEntity, IMigratableToNetwork, ICompanyExportEntity
    {
        protected CounteragentLegalEntity()
        : base()
        {
        }

        /// <summary>
        /// Rejects a null owner and a name that is empty or whitespace only, using
        /// ArgumentNullException for both. Address, email and phone are optional and stored as
        /// given.
        /// </summary>
        public CounteragentLegalEntity(OrganizationOrNetwork organizationOrNetwork, string name, string address = null, string email = null, string phone = null)
        {
            if (organizationOrNetwork == null)
            {
                throw new ArgumentNullException("organizationOrNetwork");
            }
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new ArgumentNullException("name");
            }
            this.Name = name;
            this.Address = address;
            this.Email = email;
            this.Phone = phone;
            // Both links are copied as the wrapper holds them, so a side it leaves null stays null
            // here.
            this.Organization = organizationOrNetwork.Organization;
            this.Network = organizationOrNetwork.Network;
        }

        #region Properties

        public virtual string Name { get; set; }

        public virtual string Address { get; set; }

        public virtual string Email { get; set; }

        public virtual string Phone { get; set; }

        public override string ToString()
        {
            // For example, Id g and Name "North" give "id:g,name:North".
            return string.Format("id:{0},name:{1}", this.Id, this.Name);
        }

        [CompanyExportIgnore]
        public virtual Guid CertificateCounteragentId { get { return this.Id; } }

        [CompanyExportIgnore]
        public virtual string CounteragentName { get { return this.Name; } }
        #endregion

        #region OrganizationAndNetworkLinkedToBoth

        public virtual Organization Organization { get; set; }

        public virtual Network Network { get; set; }

        /// <summary>
        /// Null when no organization is linked, for example after MigrateToNetwork.
        /// </summary>
        public virtual Guid? OrganizationId => this.Organization?.Id;

        public virtual Guid? NetworkId => this.Network?.Id;

        #endregion

        /// <summary>
        /// Clears the organization before setting the network, so afterwards only the network
        /// identifies the owner. A null argument leaves neither side set.
        /// </summary>
        public virtual void MigrateToNetwork(Network network)
        {
            this.Organization = null;
            this.Network = network;
        }
    }
}

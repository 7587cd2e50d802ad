/*
 * Takes a fixed snapshot of either an organization or a network. The id, company id, name,
 * external id and CRM id are all computed once in the constructor. The kind of entity is kept in
 * IsNetwork. Equality compares only Id and IsNetwork, so an organization and a network that share
 * a Guid are never equal.
 */
namespace jalneLio.Domain.BO
{
    #region Using Directives

    using System;

    using Common.Domain.BO.DB;
    using DAL;

    #endregion

    /// <summary>
    /// Справочная информация об организации или сети организаций
    /// </summary>
    public class OrganizationOrNetworkInfo : ICompanyIdLinkedEntity, IOrganizationOrNetworkBriefInfo
    {
        /// <summary>
        /// Both single-argument constructors delegate to the two-argument one with the other side
        /// set to null.
        /// </summary>
        public OrganizationOrNetworkInfo(IOrganization organization) : this(organization, null)
        {
        }

        public OrganizationOrNetworkInfo(INetwork network) : this(null, network)
        {
        }
        /// <summary>
        /// When both arguments are given, the network wins and the organization is dropped, so
        /// OrganizationId, OrganizationExternalId and CrmId end up null.
        /// </summary>
        public OrganizationOrNetworkInfo(IOrganization organization, INetwork network)
        {
            // только один параметр может не быть null
            if (organization == null && network == null)
            {
                throw new ArgumentException("Organization and network can't be null together.");
            }

            if (network != null)
            {
                Network = network;
                // IsNetwork becomes true only on this branch and stays false for organizations.
                IsNetwork = true;
            }
            else
            {
                Organization = organization;
            }

            // Exactly one of Network and Organization is stored, so Id and CompanyId come from
            // whichever one was kept.
            Id = Network?.Id ?? Organization.Id;
            CompanyId = Network?.CompanyId ?? Organization.CompanyId;
            // The name is read from the parameters. For an organization-only call with a null
            // Name, this throws ArgumentException.
            Name = network?.Name ?? organization.Name ?? throw new ArgumentException("Organization or network name not specified.");
            // The external id and CRM id exist only for organizations; for a network they are
            // null.
            OrganizationExternalId = Organization?.ExternalId;
            CrmId = Organization?.CrmId;
        }

        /// <summary>
        /// Организация <see cref="IOrganization" />.
        /// </summary>
        IOrganization Organization { get; }

        /// <summary>
        /// Сеть <see cref="INetwork" />.
        /// </summary>
        INetwork Network { get; }

        /// <summary>
        /// Возвращает идентификатор организации <see cref="Organization" />, если она задана; иначе - <see langword="null" />.
        /// </summary>
        public Guid? OrganizationId => Organization?.Id;


        /// <summary>
        /// Возвращает идентификатор сети <see cref="Network" />, если она задана; иначе - <see langword="null" />.
        /// </summary>
        public Guid? NetworkId => Network?.Id;

        public Guid Id { get; }

        public bool IsNetwork { get; }

        public string Name { get; }

        public string OrganizationExternalId { get; }

        /// <summary>
        /// CrmId is the only property with a public setter, so callers can change it after
        /// construction.
        /// </summary>
        public string CrmId { get; set; }

        public short CompanyId { get; }

        #region Object Members

        /// <summary>
        /// For example, this gives "Network: North (…guid…)" or "Organization: Cafe (…guid…)".
        /// </summary>
        public override string ToString()
        {
            return IsNetwork
                ? $"Network: {Name} ({Id})"
                : $"Organization: {Name} ({Id})";
        }
        #endregion

        #region Equals
        public override bool Equals(object obj)
        {
            // Any object that is not an OrganizationOrNetworkInfo becomes null through the as cast
            // and compares as unequal.
            return Equals(obj as OrganizationOrNetworkInfo);
        }

        public override int GetHashCode()
        {
            return IsNetwork
                ? Organization?.GetHashCode() ?? 0
                : Network?.GetHashCode() ?? 0;
        }

        public virtual bool Equals(OrganizationOrNetworkInfo other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Two infos are equal when they have the same Id and the same kind, even if their
            // names differ.
            return Equals(Id, other.Id) && IsNetwork == other.IsNetwork;
        }

        public static bool operator ==(OrganizationOrNetworkInfo left, OrganizationOrNetworkInfo right)
        {
            // Object.Equals treats two nulls as equal and one null as unequal, then defers to the
            // virtual Equals.
            return Equals(left, right);
        }

        public static bool operator !=(OrganizationOrNetworkInfo left, OrganizationOrNetworkInfo right)
        {
            return !Equals(left, right);
        }
        #endregion
    }
}

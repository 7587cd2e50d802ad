namespace jalneLio.Domain.BO
{
    #region Using Directives

    using System;

    #endregion

    /// <summary>
    /// Обертка над организацией и сетью. Одновременно хранится ТОЛЬКО ОДНО из значений: организация либо сеть.
    /// </summary>
    public class OrganizationOrNetwork : IOrganizationAndNetworkLinkedEntity, IOrganizationOrNetworkBriefInfo
    {
        #region Constructors

        /// <summary>
        /// Инициализирует OrganizationOrNetwork с привязкой к организации.
        /// </summary>
        /// <param name="organization">
        /// Организация.
        /// </param>
        public OrganizationOrNetwork(Organization organization)
        {
            // The single-argument constructors do not check for null, so passing null gives a
            // wrapper with neither value, and Id, Name and Company will then throw.
            Organization = organization;
            Network = null;
        }

        /// <summary>
        /// Инициализирует OrganizationOrNetwork с привязкой к сети.
        /// </summary>
        /// <param name="network">
        /// Сеть.
        /// </param>
        public OrganizationOrNetwork(Network network)
        {
            Organization = null;
            Network = network;
        }

        /// <summary>
        /// Инициализирует OrganizationOrNetwork.
        /// Сначала выбирает на основе непустого значения параметра <paramref name="network" />. Если сеть не указана, то бросает исключение, если организация не указана, либо указывает ее.
        /// </summary>
        /// <param name="organization">
        /// Организация.
        /// </param>
        /// <param name="network">
        /// Сеть.
        /// </param>
        /// <exception cref="ArgumentException">
        /// Организация и сеть не могут одновременно быть <see langword="null" />.
        /// </exception>
        public OrganizationOrNetwork(Organization organization, Network network)
        {
            // только один параметр может не быть null
            if (organization == null && network == null)
            {
                throw new ArgumentException("Organization and network can't be null together.");
            }

            // When both arguments are given, the network wins and the organization is dropped,
            // which keeps at most one of them set.
            if (network != null)
            {
                Network = network;
            }
            else
            {
                Organization = organization;
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Организация.
        /// </summary>
        /// <value>
        /// Если задана, то <see cref="Network" /> будет равна <see langword="null" />; иначе - <see langword="null" />.
        /// </value>
        public Organization Organization { get; }

        /// <summary>
        /// Сеть.
        /// </summary>
        /// <value>
        /// Если задана, то <see cref="Organization" /> будет равна <see langword="null" />; иначе - <see langword="null" />.
        /// </value>
        public Network Network { get; }

        /// <summary>
        /// Идентификатор организации или сети (см. <see cref="OrganizationAndNetworkLinkedEntityBoHelper.GetOrganizationOrNetworkId" />).
        /// </summary>
        public Guid Id => OrganizationAndNetworkLinkedEntityBoHelper.GetOrganizationOrNetworkId(this);

        /// <summary>
        /// Наименование организации или сети (см. <see cref="OrganizationAndNetworkLinkedEntityBoHelper.GetOrganizationOrNetworkName" />).
        /// </summary>
        public string Name => OrganizationAndNetworkLinkedEntityBoHelper.GetOrganizationOrNetworkName(this);

        /// <summary>
        /// Указывает, что обертка содержит сеть.
        /// </summary>
        /// <value>
        /// True, если задана сеть; иначе - false.
        /// </value>
        public bool IsNetwork => Network != null;

        /// <summary>
        /// Компания организации или сети (см. <see cref="OrganizationAndNetworkLinkedEntityBoHelper.GetCompany" />).
        /// </summary>
        public Company Company => OrganizationAndNetworkLinkedEntityBoHelper.GetCompany(this);

        /// <summary>
        /// Throws NullReferenceException if neither organization nor network is set, because
        /// Company resolves through the helper.
        /// </summary>
        public short CompanyId => Company.Id;

        #endregion

        #region Object Members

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
            return Equals(obj as OrganizationOrNetwork);
        }

        /// <summary>
        /// The branches are swapped relative to IsNetwork: a network wrapper hashes its null
        /// Organization, so every network gets 0 and every organization gets 0. This keeps Equals
        /// consistent, but hashing gives no spread.
        /// </summary>
        public override int GetHashCode()
        {
            return IsNetwork
                ? Organization?.GetHashCode() ?? 0
                : Network?.GetHashCode() ?? 0;
        }

        public virtual bool Equals(OrganizationOrNetwork other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Equality compares the Id and the kind, not the references, so two wrappers around
            // different instances with the same Id are equal.
            return Equals(Id, other.Id) && IsNetwork == other.IsNetwork;
        }

        /// <summary>
        /// Calls the static object.Equals, which handles null on both sides before calling the
        /// virtual Equals.
        /// </summary>
        public static bool operator ==(OrganizationOrNetwork left, OrganizationOrNetwork right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(OrganizationOrNetwork left, OrganizationOrNetwork right)
        {
            return !Equals(left, right);
        }

        /// <summary>
        /// These casts go through the two-argument constructor, so a null source throws
        /// ArgumentException instead of producing an empty wrapper.
        /// </summary>
        public static explicit operator OrganizationOrNetwork(Network network) => new OrganizationOrNetwork(null, network);

        public static explicit operator OrganizationOrNetwork(Organization organization) => new OrganizationOrNetwork(organization, null);

        #endregion
    }
}

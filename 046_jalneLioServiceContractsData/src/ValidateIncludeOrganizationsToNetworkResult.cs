using System.Collections.Generic;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Результат валидации включения организаций в сеть
    /// </summary>
    [DataContract]
    public class ValidateIncludeOrganizationsToNetworkResult
    {
        /// <summary>
        /// The lists are stored without copying, and null lists are allowed. The constructor does
        /// not check whether an organization appears in more than one list.
        /// </summary>
        public ValidateIncludeOrganizationsToNetworkResult(IList<OrganizationShort> availableOrganizations,
            IList<OrganizationShort> scheduledTaskOrganizations, IList<OrganizationShort> unavailableOrganizations,
            IList<string> wrongCrmIdList, Network network)
        {
            // Available, scheduled and unavailable organizations are returned in separate lists.
            // Unknown CRM ids go to WrongCrmIdList because there is no organization to list them
            // under.
            AvailableOrganizations = availableOrganizations;
            ScheduledTaskOrganizations = scheduledTaskOrganizations;
            UnavailableOrganizations = unavailableOrganizations;
            WrongCrmIdList = wrongCrmIdList;
            Network = network;
        }

        /// <summary>
        /// Список доступных организаций
        /// </summary>
        [DataMember(IsRequired = true)]
        public IList<OrganizationShort> AvailableOrganizations { get; private set; }

        /// <summary>
        /// Список организаций, находящихся в активной и не активной очереди задач по включению в сеть
        /// </summary>
        [DataMember(IsRequired = true)]
        public IList<OrganizationShort> ScheduledTaskOrganizations { get; private set; }

        /// <summary>
        /// Список организаций, недоступных для включения в сеть
        /// </summary>
        [DataMember(IsRequired = true)]
        public IList<OrganizationShort> UnavailableOrganizations { get; private set; }

        /// <summary>
        /// Список CRM ID организаций, не существующих в системе
        /// </summary>
        [DataMember(IsRequired = true)]
        public IList<string> WrongCrmIdList { get; private set; }

        /// <summary>
        /// Сеть, в которую включаются организации
        /// </summary>
        [DataMember(IsRequired = true)]
        public Network Network { get; private set; }
    }
}

using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.ScheduledTask
{
    /// <summary>
    /// Результат задачи "Включить в сеть"
    /// </summary>
    [DataContract]
    public class IncludeOrganizationInNetworkExecResult : MigrateToNetworkConflicts
    {
        /// <summary>
        /// Флаг, указывающий, имеются ли у данной организации гостевые счетчики
        /// </summary>
        [DataMember]
        public bool? IsOrganizationHaveGuestCounters { get; set; }
    }
}

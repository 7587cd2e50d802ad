/*
 * Role entry from a settings response, with a required Guid id, a nullable external revision and a
 * deleted flag as its public members. The name, code, pay figures, comment and schedule type are
 * private data members: they travel on the wire, but other code cannot read them.
 */
using System;
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.RmsSettings.OrganizationUser
{
    [DataContract]
    public sealed class OrganizationRole
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        /// <summary>
        /// The wire name is name even though the property is called FirstName.
        /// </summary>
        [DataMember(Name = "name", IsRequired = false)]
        private string FirstName { get; set; }

        /// <summary>
        /// Внешний код
        /// </summary>
        [DataMember(Name = "code", IsRequired = false)]
        private string Code { get; set; }

        /// <summary>
        /// Decimal rather than nullable, so a missing value reads as 0; the same holds for
        /// SteadySalary.
        /// </summary>
        [DataMember(Name = "paymentPerHour", IsRequired = false)]
        private decimal PaymentPerHour { get; set; }

        [DataMember(Name = "steadySalary", IsRequired = false)]
        private decimal SteadySalary { get; set; }

        [DataMember(Name = "comment", IsRequired = false)]
        private string Comment { get; set; }

        [DataMember(Name = "scheduleType", IsRequired = false)]
        private string ScheduleType { get; set; }

        /// <summary>
        /// Версия последнего изменения в braratroBack. Достаётся из поля HistoryId.
        /// </summary>
        [DataMember(Name = "externalRevision", IsRequired = false)]
        public long? ExternalRevision { get; set; }

        [DataMember(Name = "deleted", IsRequired = false)]
        public bool IsDeleted { get; set; }
    }
}

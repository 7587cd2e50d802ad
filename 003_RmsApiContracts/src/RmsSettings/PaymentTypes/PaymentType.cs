/*
 * Payment type entry from a settings response. Every member is public and optional: nullable id,
 * code, name, comment, a combinable flag, revision, applicable marketing campaign ids and a
 * deleted flag.
 */
using System;
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.RmsSettings.PaymentTypes
{
    [DataContract]
    public class PaymentType
    {
        /// <summary>
        /// Nullable, unlike the required Guid ids of roles and sections.
        /// </summary>
        [DataMember(Name = "id", IsRequired = false)]
        public Guid? Id { get; set; }

        /// <summary>
        /// Внешний код
        /// </summary>
        [DataMember(Name = "code", IsRequired = false)]
        public string Code { get; set; }

        [DataMember(Name = "name", IsRequired = false)]
        public string Name { get; set; }

        [DataMember(Name = "comment", IsRequired = false)]
        public string Comment { get; set; }

        /// <summary>
        /// Plain bool, so a missing member reads as false.
        /// </summary>
        [DataMember(Name = "combinable", IsRequired = false)]
        public bool Combinable { get; set; }

        /// <summary>
        /// Версия последнего изменения в braratroBack. Достаётся из поля HistoryId.
        /// </summary>
        [DataMember(Name = "externalRevision", IsRequired = false)]
        public Int64? ExternalRevision { get; set; }

        /// <summary>
        /// Guids of the marketing campaigns this type applies to; the class has no constructor, so
        /// the array is null unless it is set.
        /// </summary>
        [DataMember(Name = "applicableMarketingCampaigns", IsRequired = false)]
        public Guid[] ApplicableMarketingCampaigns { get; set; }

        [DataMember(Name = "deleted", IsRequired = false)]
        public bool IsDeleted { get; set; }
    }
}

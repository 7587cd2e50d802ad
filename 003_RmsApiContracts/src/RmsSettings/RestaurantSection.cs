/*
 * Restaurant section entry with a required Guid id and a nullable external revision; its name is a
 * private data member, sent on the wire but hidden from other code.
 */
using System;
using System.Runtime.Serialization;
using daldeZa.Common.Extensions;

namespace RmsApi.Contracts.RmsSettings
{
    [DataContract]
    public sealed class RestaurantSection
    {
        [DataMember(Name = "id", IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(Name = "name", IsRequired = false)]
        private string Name { get; set; }

        /// <summary>
        /// Версия последнего изменения в braratroBack. Достаётся из поля HistoryId.
        /// </summary>
        [DataMember(Name = "externalRevision", IsRequired = false)]
        public long? ExternalRevision { get; set; }
    }
}

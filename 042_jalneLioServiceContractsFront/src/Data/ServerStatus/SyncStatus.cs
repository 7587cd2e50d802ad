/*
 * Sync status grouped by assembly version, held as an array of per-version counts.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data.ServerStatus
{
    [DataContract]
    public class SyncStatus
    {
        /// <summary>
        /// The protected constructor starts with an empty array so Statuses is not null, whereas
        /// the public one stores whatever array it gets.
        /// </summary>
        protected SyncStatus()
        {
            Statuses = Array.Empty<SyncStatusByVersion>();
        }

        public SyncStatus(SyncStatusByVersion[] statuses)
        {
            Statuses = statuses;
        }

        [DataMember]
        public SyncStatusByVersion[] Statuses { get; set; }
    }
}

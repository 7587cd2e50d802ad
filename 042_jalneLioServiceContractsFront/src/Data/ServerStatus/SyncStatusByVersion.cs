/*
 * Success and failure counts of sync runs for one assembly version.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data.ServerStatus
{
    [DataContract]
    public class SyncStatusByVersion
    {
        public SyncStatusByVersion(string assemblyVersion, int failedCount, int totalCount)
        {
            AssemblyVersion = assemblyVersion;
            // SuccessCount is derived and the total is not stored: total 10 with 3 failed gives 7.
            SuccessCount = totalCount - failedCount;
            FailedCount = failedCount;
        }

        [DataMember]
        public string AssemblyVersion { get; set; }

        [DataMember]
        public int SuccessCount { get; set; }

        [DataMember]
        public int FailedCount { get; set; }
    }
}

/*
 * Whether a task that includes something in the network is skipped, run synchronously or run
 * asynchronously; DoNotRun is the zero default.
 */
using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    [DataContract]
    public enum IncludeInNetworkTaskRunType
    {
        [EnumMember]
        DoNotRun = 0,
        [EnumMember]
        RunSynchronously = 1,
        [EnumMember]
        RunAsynchronously = 2
    }
}

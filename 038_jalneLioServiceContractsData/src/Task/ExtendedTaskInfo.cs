/*
 * Adds to a task's base info the organization or network id it runs for, its scheduled task type
 * and the user name.
 */
using System.Runtime.Serialization;
using jalneLio.Common.Enums.ScheduledTasks;
using jalneLio.Service.Contracts.Data.ScheduledTask;
using jalneLio.Service.Contracts.CommonGrpc.Data;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Task
{
    [DataContract]
    [ProtoContract]
    public class ExtendedTaskInfo
    {
        /// <summary>
        /// Only protobuf serializes this member: without DataMember, the data-contract serializer
        /// leaves it out.
        /// </summary>
        [ProtoMember(1)]
        public TaskInfo BaseTaskInfo { get; set; }

		[DataMember]
		[ProtoMember(2, IsRequired = true)]
        public Uuid OrganizationOrNetworkId { get; set; }

		[DataMember]
        [ProtoMember(3, IsRequired = true)]
        public ScheduledTaskType TaskType { get; set; }

		[DataMember]
        [ProtoMember(4, IsRequired = true)]
        public string UserName { get; set; }
    }
}

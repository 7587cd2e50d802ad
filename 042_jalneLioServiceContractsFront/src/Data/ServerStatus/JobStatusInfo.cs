/*
 * Status snapshot of one job: successful runs today and yesterday, error count, error and
 * trigger-state flags, and the last success and error dates. It serializes both as a data contract
 * and as protobuf. The two dates are DateTime? properties for the data contract, but in protobuf
 * they travel through private GrpcDateTime fields that those properties read and write.
 */
using System;

using ProtoBuf;
using S = System.Runtime.Serialization;

using jalneLio.Service.Contracts.CommonGrpc.Data;

namespace jalneLio.Service.Contracts.Front.Data.ServerStatus
{
    [S.DataContract]
    [ProtoContract]
    public class JobStatusInfo
    {
        /// <summary>
        /// Private parameterless constructor, so other code must use the full constructor, which
        /// sets every member.
        /// </summary>
        private JobStatusInfo()
        {
        }

        public JobStatusInfo(
            string name,
            int todaySuccessfulRuns,
            int yesterdaySuccessfulRuns,
            int errorsCount,
            bool isError,
            bool triggersNormal,
            bool triggersBlockedCorrectly,
            DateTime? lastSuccessfulDate,
            DateTime? lastErrorDate)
        {
            Name = name;
            TodaySuccessfulRuns = todaySuccessfulRuns;
            YesterdaySuccessfulRuns = yesterdaySuccessfulRuns;
            ErrorsCount = errorsCount;
            IsError = isError;
            TriggersNormal = triggersNormal;
            TriggersBlockedCorrectly = triggersBlockedCorrectly;
            LastSuccessfulDate = lastSuccessfulDate;
            LastErrorDate = lastErrorDate;
        }

        [S.DataMember]
        [ProtoMember(1)]
        public string Name { get; set; }

        [S.DataMember]
        [ProtoMember(2)]
        public int TodaySuccessfulRuns { get; set; }

        [S.DataMember]
        [ProtoMember(3)]
        public int YesterdaySuccessfulRuns { get; set; }

        [S.DataMember]
        [ProtoMember(4)]
        public int ErrorsCount { get; set; }

        /// <summary>
        /// On the data contract wire this member is named IsHanging, not IsError, so readers must
        /// use that name.
        /// </summary>
        [S.DataMember(Name = "IsHanging")]
        [ProtoMember(5)]
        public bool IsError { get; set; }

        [S.DataMember]
        [ProtoMember(6)]
        public bool TriggersNormal { get; set; }

        [S.DataMember]
        [ProtoMember(7)]
        public bool TriggersBlockedCorrectly { get; set; }

        /// <summary>
        /// ProtoIgnore keeps these DateTime? properties out of protobuf, where the dates travel
        /// only through fields 8 and 9.
        /// </summary>
        [S.DataMember]
        [ProtoIgnore]
        public DateTime? LastSuccessfulDate
        {
            // Unlike LastErrorDate, this getter returns the Date member of the stored value rather
            // than the stored value itself, and yields null when nothing is stored.
            get => lastSuccessfulDate?.Date;
            set => lastSuccessfulDate = value;
        }

        [S.DataMember]
        [ProtoIgnore]
        public DateTime? LastErrorDate
        {
            get => lastErrorDate;
            set => lastErrorDate = value;
        }

        /// <summary>
        /// These fields are written only through the properties, which rely on GrpcDateTime
        /// converting to and from DateTime?.
        /// </summary>
        [S.IgnoreDataMember]
        [ProtoMember(8, IsRequired = true)]
        private GrpcDateTime lastSuccessfulDate;

        [S.IgnoreDataMember]
        [ProtoMember(9, IsRequired = true)]
        private GrpcDateTime lastErrorDate;

        public override string ToString()
        {
            return $"'{Name}': triggers state normal-{TriggersNormal}, triggers state blocked while job in process-{TriggersBlockedCorrectly}";
        }
    }
}

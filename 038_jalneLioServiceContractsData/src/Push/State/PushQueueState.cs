using System.Runtime.Serialization;
using JetBrains.Annotations;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Push.State
{
    /// <summary>
    /// Общее состояние очереди
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class PushQueueState
    {
        /// <summary>
        /// Состояние бачтовых запросов в памяти
        /// </summary>
        [UsedImplicitly]
        [ProtoMember(1)]
        [DataMember]
        public PushInMemoryState InMemoryBatchRequests { get; set; }

        /// <summary>
        /// Состояние одиночных запросов в памяти
        /// </summary>
        [UsedImplicitly]
        [ProtoMember(2)]
        [DataMember]
        public PushInMemoryState InMemorySingleRequests { get; set; }

        /// <summary>
        /// Состояние запросов в БД
        /// </summary>
        [UsedImplicitly]
        [ProtoMember(3)]
        [DataMember]
        public PushDbStateState DbRequests { get; set; }
    }
}

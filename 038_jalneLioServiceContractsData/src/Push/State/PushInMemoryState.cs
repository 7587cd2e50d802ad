using System.Collections.Generic;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Push.State
{
    /// <summary>
    /// Текущее состояние in-memory очереди
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class PushInMemoryState
    {
        /// <summary>
        /// Имя очереди
        /// </summary>
        [UsedImplicitly]
        [ProtoMember(1)]
        [DataMember(IsRequired = true, Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Общее количество запросов в очереди
        /// </summary>
        [UsedImplicitly]
        [ProtoMember(2)]
        [DataMember(IsRequired = true, Name = "count")]
        public int Count { get; set; }

        /// <summary>
        /// Детали запросов, сгруппированные по типу события и имени рецепиента
        /// </summary>
        [UsedImplicitly]
        [ProtoMember(3, IsRequired = true)]
        [DataMember(Name = "details")]
        public List<PushQueueStateDetails> Details { get; set; } = new List<PushQueueStateDetails>();
    }
}

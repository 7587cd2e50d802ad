using System.Collections.Generic;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Push.State
{
    /// <summary>
    /// Обёртка над состоянием очереди, которая используется на уровне БД
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class PushDbStateState
    {
        /// <summary>
        /// Общее количество запросов в очереди
        /// </summary>
        [UsedImplicitly]
        [ProtoMember(1)]
        [DataMember(IsRequired = true, Name = "count")]
        public int Count { get; set; }

        /// <summary>
        /// Детали запросов, сгруппированные по типу события и имени рецепиента
        /// </summary>
        [UsedImplicitly]
        [ProtoMember(2, IsRequired = true)]
        [DataMember(Name = "details")]
        public List<PushQueueStateDetails> Details { get; set; } = new List<PushQueueStateDetails>();
    }
}

using System.Collections.Generic;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Push.State
{
    /// <summary>
    /// Детали запросов, сгруппированные по типу события и имени рецепиента
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class PushQueueStateDetails
    {
        /// <summary>
        /// Имя рецепиента, если группировка осуществляется в пределах рецепиента. 
        /// Если же группировка осуществляется по типу события, то Name = тип события
        /// </summary>
        [UsedImplicitly]
        [ProtoMember(1)]
        [DataMember(IsRequired = true, Name = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Количество запросов
        /// </summary>
        [UsedImplicitly]
        [ProtoMember(2)]
        [DataMember(IsRequired = true, Name = "count")]
        public int Count { get; set; }

        /// <summary>
        /// Подгруппы
        /// </summary>
        [UsedImplicitly]
        [ProtoMember(3)]
        [DataMember(Name = "details")]
        public List<PushQueueStateDetails> Details { get; set; }
    }
}

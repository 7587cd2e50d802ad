using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Counters
{
    /// <summary>
    ///     Счетчики вовлеченности. Передается об одном госте по всем счетчикам.
    ///     (Один запрос передает всю информацию о вовлеченности об одном госте)
    /// </summary>
    [DataContract(Name = "guestLoyaltyCounter")]
    [MessagePackObject()]
    public class GuestLoyaltyCounter
    {
        public GuestLoyaltyCounter()
        {
        }

        /// <summary>
        /// One entry per counter id; dictionary keys are unique, so the list has no duplicate
        /// CounterId. List order follows the dictionary's enumeration order and nothing should rely
        /// on it.
        /// </summary>
        public GuestLoyaltyCounter(Guid mainServerGuestId, IReadOnlyDictionary<Guid, decimal> values)
        {
            MainServerGuestId = mainServerGuestId;
            Values = values
                .Select(kv => new CounterValue(kv.Key, kv.Value))
                .ToList();
        }

        /// <summary>
        ///     Идентификатор гостя на основном сервере.
        /// </summary>
        [DataMember(Name = "mainServerGuestId")]
        [Key(0)]
        public Guid MainServerGuestId { get; protected set; }

        /// <summary>
        ///     Список значений счетчиков.
        /// </summary>
        [DataMember(Name = "values")]
        [Key(1)]
        public virtual List<CounterValue> Values { get; protected set; }

        /// <summary>
        /// Struct, so a missing entry reads as Guid.Empty with value 0.
        /// </summary>
        [DataContract(Name = "counterValue")]
        [MessagePackObject()]
        public struct CounterValue
        {
            public CounterValue(Guid counterId, decimal value)
            {
                CounterId = counterId;
                Value = value;
            }

            [DataMember(Name = "counterId")]
            [Key(0)]
            public Guid CounterId { get; set; }

            [DataMember(Name = "value")]
            [Key(1)]
            public decimal Value { get; set; }
        }
    }
}

/*
 * Serializes a guest's loyalty counter values as a list of counter id and value pairs, for both
 * data contract and MessagePack transfer. The constructor turns a dictionary keyed by counter id
 * into that list, so the ids arrive unique.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;
using MessagePack;

namespace Quarimex.Server.Contracts.Data.Synchronize.Counters
{
    [DataContract(Name = "guestLoyaltyCounter")]
    [MessagePackObject]
    public class GuestLoyaltyCounter
    {
        public GuestLoyaltyCounter()
        {
        }

        public GuestLoyaltyCounter(Guid mainServerGuestId, IReadOnlyDictionary<Guid, decimal> values)
        {
            MainServerGuestId = mainServerGuestId;
            // Each dictionary entry becomes one CounterValue, so entries A->5 and B->0 yield two
            // items. List order follows the dictionary's enumeration and should not be relied on,
            // and a null dictionary makes Select throw ArgumentNullException.
            Values = values.Select(kv => new CounterValue(kv.Key, kv.Value)).ToList();
        }

        [DataMember(Name = "mainServerGuestId")]
        [MessagePack.Key(0)]
        public Guid MainServerGuestId { get; protected set; }

        [DataMember(Name = "values")]
        [MessagePack.Key(1)]
        public virtual List<CounterValue> Values { get; protected set; }

        [DataContract(Name = "counterValue")]
        [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1402",
        Justification = "Намеренно размещаем два класса в одном месте.")]
        [SuppressMessage("ReSharper", "MemberCanBePrivate.Global",
        Justification = "Сериализуется.")]
        [MessagePackObject]
        public struct CounterValue
        {
            public CounterValue(Guid counterId, decimal value)
            {
                CounterId = counterId;
                Value = value;
            }

            [MessagePack.Key(0)]
            [DataMember(Name = "counterId")]
            public Guid CounterId { get; set; }

            [MessagePack.Key(1)]
            [DataMember(Name = "value")]
            public decimal Value { get; set; }
        }
    }
}

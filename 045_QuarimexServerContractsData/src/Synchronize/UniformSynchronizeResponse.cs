using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using Quarimex.Server.Contracts.Data.Synchronize.Settings;
using Quarimex.Server.Contracts.Data.Synchronize.Transaction;
using MessagePack;
using jalneLio.Common.Enums;


namespace Quarimex.Server.Contracts.Data.Synchronize
{
    /// <summary>
    /// Описывает структуру результат для запроса на единообразную синхронизацию.
    /// </summary>
    [MessagePackObject]
    [DataContract( Name = "synchronizeResponse" )]
    public class UniformSynchronizeResponse
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="entities">Результат синхронизации сущностей</param>
        /// <param name="settings">Результат синхронизации настроек</param>
        /// <param name="isLastBatch">Последняя ли эта пачка</param>
        public UniformSynchronizeResponse( BatchedSynchronizeResponse entities, 
                                           SynchronizeSettingsResponse settings, 
                                           bool isLastBatch )
        {
            // The arguments are stored without null checks.
            Entities = entities;
            // Settings and Entities must not be null when ToString is called, because it
            // dereferences both.
            Settings = settings;
            // A receiver reading batches can use IsLastBatch to know when the final one has
            // arrived.
            IsLastBatch = isLastBatch;
        }

        /// <summary>
        /// Результат синхронизации сущностей
        /// </summary>
        [Key(0)]
        [DataMember( Name = "entities", IsRequired = true )]
        public BatchedSynchronizeResponse Entities { get; set; }

        /// <summary>
        /// Результат синхронизации настроек
        /// </summary>
        [Key(1)]
        [DataMember( Name = "settings", IsRequired = true )]
        public SynchronizeSettingsResponse Settings { get; set; }

        /// <summary>
        /// Последняя ли эта пачка
        /// </summary>
        [Key(2)]
        [DataMember( Name = "isLastBatch", IsRequired = true )]
        public bool IsLastBatch { get; set; }

        /// <summary>
        /// Кратное описание результата
        /// </summary>
        public override string ToString()
        {
            // This throws a NullReferenceException if either Settings or Entities is null, for
            // example on an instance that was deserialized without those members.
            return $"Settings: {Settings.Count}, Entities: {Entities.EntitiesCount}";
        }
    }
}

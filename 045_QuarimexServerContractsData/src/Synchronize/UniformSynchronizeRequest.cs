using System;
using System.Runtime.Serialization;
using Quarimex.Server.Contracts.Data.Synchronize.Guests;
using Quarimex.Server.Contracts.Data.Synchronize.Settings;
using jalneLio.Common.Enums;

namespace Quarimex.Server.Contracts.Data.Synchronize
{
    /// <summary>
    /// Описывает структуру для запроса на единообразную синхронизацию.
    /// </summary>
    [DataContract( Name = "uniformSynchronizeRequest" )]
    public class UniformSynchronizeRequest : BaseCorrelationIdRequest
    {
        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="entities">Сущности для синхронизации</param>
        /// <param name="settings">Настройки для синхронизации</param>
        /// <param name="posId">ID POS-терминала</param>
        /// <param name="posSyncMode">Режим синхронизации</param>
        public UniformSynchronizeRequest( BatchedSynchronizeRequest entities, 
                                          SynchronizeSettingsRequest settings,
                                          Guid posId,
                                          PosSyncMode? posSyncMode)
            : this( entities, settings, posId, Guid.NewGuid(), posSyncMode )
        {
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="entities">Сущности для синхронизации</param>
        /// <param name="settings">Настройки для синхронизации</param>
        /// <param name="posId">ID POS-терминала</param>
        /// <param name="correlationId">ID запроса, который объединяет несколько запросов для неделимой операции (например, <see cref="UniformSynchronizeRequest"/>).</param>
        /// <param name="posSyncMode">Режим синхронизации</param>
        public UniformSynchronizeRequest( BatchedSynchronizeRequest entities, 
                                          SynchronizeSettingsRequest settings, 
                                          Guid? posId,
                                          Guid correlationId,
                                          PosSyncMode? posSyncMode)
        {
            // The assignments bypass any validation, and because the setters are protected,
            // outside code can only set these values here or through deserialization.
            Entities = entities;
            Settings = settings;
            // PosId is nullable in this overload, although the overload that generates a
            // correlation id accepts only a non-nullable Guid and converts it.
            PosId = posId;
            // Callers that pass a shared correlation id make several requests part of one
            // operation; the shorter overload always generates a new one.
            CorrelationId = correlationId;
            // A null PosSyncMode is kept as null, and the member is optional in the contract, so
            // it may be absent on the wire.
            PosSyncMode = posSyncMode;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public UniformSynchronizeRequest()
        {
        }

        /// <summary>
        /// Сущности для синхронизации
        /// </summary>
        [DataMember( Name = "entities", IsRequired = true )]
        public BatchedSynchronizeRequest Entities { get; protected set; }

        /// <summary>
        /// Настройки для синхронизации
        /// </summary>
        [DataMember( Name = "settings", IsRequired = true )]
        public SynchronizeSettingsRequest Settings { get; protected set; }

        /// <summary>
        /// ID POS-терминала
        /// </summary>
        [DataMember( Name = "posId", IsRequired = false )]
        public Guid? PosId { get; protected set; }

        /// <summary>
        /// ID запроса, который объединяет несколько запросов для неделимой операции (например, <see cref="UniformSynchronizeRequest"/>).
        /// </summary>
        [DataMember( Name = "correlationId", IsRequired = true )]
        public override Guid CorrelationId { get; protected set; }

        /// <summary>
        /// Режим синхронизации, инициируемый ПОС-клиентом
        /// </summary>
        [DataMember( Name = "posSyncMode", IsRequired = false )]
        public PosSyncMode? PosSyncMode { get; protected set; }
    }
}

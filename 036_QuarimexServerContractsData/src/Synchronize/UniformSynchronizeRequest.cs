namespace Quarimex.Server.Contracts.Data.Synchronize
{
    using System;
    using System.Runtime.Serialization;

    using Quarimex.Server.Contracts.Data.Synchronize.Guests;
    using Quarimex.Server.Contracts.Data.Synchronize.Settings;

    /// <summary>
    /// Запрос на унификацию ALL данных
    /// со стороны АПИ сервера - данные обо всех
    /// сущностях, изменениях с владельцем (если нужен)
    /// и запрос об изменениях необходимых, чтобы мы отправили!
    /// </summary>
    [DataContract(Name = "uniformSynchronizeRequest")]
    public class UniformSynchronizeRequest : BaseCorrelationIdRequest
    {
        /// <summary>
        /// <see cref="UniformSynchronizeRequest"/>
        /// </summary>
        public UniformSynchronizeRequest(
            BatchedSynchronizeRequest entities,
            SynchronizeSettingsRequest settings,
            Guid posId,
            PosSyncMode? posSyncMode)
            : this(
                  entities,
                  settings,
                  posId,
                  Guid.NewGuid(),
                  posSyncMode)
        {
        }

        /// <summary>
        /// The caller supplies the correlation id, for example to reuse one that is already known;
        /// posId may be null.
        /// </summary>
        public UniformSynchronizeRequest(
            BatchedSynchronizeRequest entities,
            SynchronizeSettingsRequest settings,
            Guid? posId,
            Guid correlationId,
            PosSyncMode? posSyncMode)
        {
            this.Entities = entities;
            this.Settings = settings;
            this.PosId = posId;
            this.CorrelationId = correlationId;
            this.PosSyncMode = posSyncMode;
        }

        /// <summary>
        /// Parameterless constructor for the serializer; all values stay at their defaults.
        /// </summary>
        public UniformSynchronizeRequest()
        {
        }

        /// <summary>
        /// сущности для отправки
        /// </summary>
        [DataMember(Name = "entities", IsRequired = true)]
        public BatchedSynchronizeRequest Entities
        {
            get;
            protected set;
        }

        /// <summary>
        /// информация с АПИ сервера о его текущих настройках базы данных
        /// </summary>
        [DataMember(Name = "settings", IsRequired = true)]
        public SynchronizeSettingsRequest Settings
        {
            get;
            protected set;
        }

        /// <summary>
        /// id точки, с которой идет обмен данными
        /// </summary>
        [DataMember(Name = "posId", IsRequired = false)]
        public Guid? PosId
        {
            get;
            protected set;
        }

        /// <summary>
        /// Required on the wire; the property overrides the base one and adds its own contract
        /// name.
        /// </summary>
        [DataMember(Name = "correlationId", IsRequired = true)]
        public override Guid CorrelationId
        {
            get;
            protected set;
        }

        /// <summary>
        /// Optional, so older senders that leave it out deserialize with a null mode.
        /// </summary>
        [DataMember(Name="posSyncMode", IsRequired = false)]
        public PosSyncMode? PosSyncMode
        {
            get;
            protected set;
        }
    }
}

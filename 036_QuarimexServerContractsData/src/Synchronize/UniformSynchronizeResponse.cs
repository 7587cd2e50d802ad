namespace Quarimex.Server.Contracts.Data.Synchronize
{
    using System.Runtime.Serialization;

    using Quarimex.Server.Contracts.Data.Synchronize.Guests;
    using Quarimex.Server.Contracts.Data.Synchronize.Settings;

    using MessagePack;

    /// <summary>
    /// Ответ на запрос. Нужен, чтобы заполнить все нужные
    /// данные о гостях, транзакциях, заказах и кампаниях.
    /// (Все гуесты, котоырх получил от нас и которых передаем)
    /// наши актуальные кампании.
    /// </summary>
    [DataContract(Name = "synchronizeResponse")]
    [MessagePackObject]
    public class UniformSynchronizeResponse
    {
        /// <summary>
        /// No parameterless constructor exists, so deserializers must use this constructor to build
        /// the object.
        /// </summary>
        public UniformSynchronizeResponse(
            BatchedSynchronizeResponse entities, 
            SynchronizeSettingsResponse settings,
            bool isLastBatch)
        {
            this.Entities = entities;
            this.Settings = settings;
            this.IsLastBatch = isLastBatch;
        }

        /// <summary>
        /// Данный для отправки, со стороны АПИ сервера, основные.
        /// </summary>
        [DataMember(
            Name = "entities",
            IsRequired = true)]
        [Key(0)]
        public BatchedSynchronizeResponse Entities
        {
            // Public setters let serializers fill the value after construction.
            get;

            set;
        }

        /// <summary>
        /// Информация с АПИ сервера о его текущих настройках базы данных.
        /// </summary>
        [DataMember(
            Name = "settings",
            IsRequired = true)]
        [Key(1)]
        public SynchronizeSettingsResponse Settings
        {
            get;

            set;
        }

        /// <summary>
        /// Признак завершения синхронизации
        /// </summary>
        [DataMember(
            Name = "isLastBatch",
            IsRequired = true)]
        [Key(2)]
        public bool IsLastBatch
        {
            get;

            set;
        }
    }
}

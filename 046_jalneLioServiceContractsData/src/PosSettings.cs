using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Настройки РМС
    /// </summary>
    [DataContract]
    public sealed class PosSettings
    {
        /// <summary>
        /// Parameterless constructor for DataContract deserialization; code should use the public
        /// one.
        /// </summary>
        private PosSettings()
        {
        }

        /// <summary>
        /// Настройки РМС
        /// </summary>
        /// <param name="organizationId">ID организации</param>
        /// <param name="offlineThreshold">Interval, после которого РМС автоматически выключается, если от нее не было связи. null - значение по умолчанию</param>
        /// <param name="comboAutoPickupEnabled">Включено автоматическое вытягивание объединяемых блюд из настроек</param>
        public PosSettings(Guid organizationId, TimeSpan? offlineThreshold, bool comboAutoPickupEnabled)
        {
            // No checks are made here, so OrganizationId may be Guid.Empty and OfflineThreshold
            // may be null, which means the default interval.
            OrganizationId = organizationId;
            OfflineThreshold = offlineThreshold;
            ComboAutoPickupEnabled = comboAutoPickupEnabled;
        }

        /// <summary>
        /// ID организации
        /// </summary>
        [DataMember(IsRequired = true)]
        public Guid OrganizationId { get; set; }

        /// <summary>
        /// Interval, после которого РМС автоматически выключается, если от нее не было связи. null - значение по умолчанию
        /// </summary>
        [DataMember(IsRequired = true)]
        public TimeSpan? OfflineThreshold { get; set; }

        /// <summary>
        /// Включено автоматическое вытягивание объединяемых блюд из настроек
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool ComboAutoPickupEnabled { get; set; }
    }
}

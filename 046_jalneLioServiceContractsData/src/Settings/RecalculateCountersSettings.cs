namespace jalneLio.Service.Contracts.Data.Settings
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Расчет счетчиков
    /// </summary>
    [DataContract]
    public class RecalculateCountersSettings
    {
        /// <summary>
        /// час расчета счетчиков гостей, если null - то не начинать расчет
        /// </summary>
        [DataMember(IsRequired = false)]
        public int? CountersRecalculateHour { get; set; }

        /// <summary>
        /// часы, когда отправлять каталогам уведомление что накопительные счетчики гостей не были рассчитаны, если null - то не отправлять
        /// </summary>
        [DataMember(IsRequired = false)]
        public int? NotRecalculatedNotifyHour { get; set; }

        /// <summary>
        /// Использовать ли алгоритм с этапированным расчетом накопительных счетчиков?
        /// </summary>
        [DataMember(IsRequired = false)]
        public bool UseStagedRecalculate { get; set; }
    }
}

using System.Runtime.Serialization;
using jalneLio.Common.Enums;

namespace jalneLio.Service.Contracts.Data
{
    /// <summary>
    /// Настройки задачи
    /// </summary>
    [DataContract]
    public class TimetableSettings 
    {
        /// <summary>
        /// Decides which of the fields below apply: DaysOfWeek for Weekly, SelectedDayOfMonth for
        /// Monthly, AnnuallyDay and AnnuallyMonth for Annually.
        /// </summary>
        public enum TimetableMode
        {
            /// <summary>
            /// Member order fixes the numeric values (Daily = 0); reordering changes what stored
            /// values mean.
            /// </summary>
            Daily,
            Weekly,
            Monthly,
            Annually
        }

        /// <summary>
        /// Needed for deserialization and leaves Mode as Daily.
        /// </summary>
        public TimetableSettings()
        {

        }

        /// <summary>
        /// No range checks are made, so the day and month values are stored as given.
        /// </summary>
        public TimetableSettings(TimetableMode mode, DaysOfWeek daysOfWeek, int dayOfMonth, int annuallyDay, int annuallyMonth)
        {
            Mode = mode;
            DaysOfWeek = daysOfWeek;
            SelectedDayOfMonth = dayOfMonth;
            AnnuallyDay = annuallyDay;
            AnnuallyMonth = annuallyMonth;
        }

        /// <summary>
        /// Выбранный режим
        /// </summary>
        [DataMember]
        public TimetableMode Mode { get; set; }

        /// <summary>
        /// Какого числа день месяца
        /// </summary>
        [DataMember]
        public int SelectedDayOfMonth { get; set; }

        /// <summary>
        /// Дни недели для запуска
        /// </summary>
        [DataMember]
        public DaysOfWeek DaysOfWeek { get; set; }

        /// <summary>
        /// День года
        /// </summary>
        [DataMember]
        public int AnnuallyDay { get; set; }

        /// <summary>
        /// Месяц
        /// </summary>
        [DataMember]
        public int AnnuallyMonth { get; set; }
    }
}

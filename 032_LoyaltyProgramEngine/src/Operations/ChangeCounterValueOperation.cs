using System;
using System.Text;
using jalneLio.Common;

namespace LoyaltyProgramEngine.Operations
{
    /// <summary>
    /// Операция, способная изменить значение счётчика
    /// </summary>
    public sealed class ChangeCounterValueOperation : BaseOperation
    {
        /// <summary>
        /// Создаёт новый экземпляр <see cref="ChangeCounterValueOperation"/>
        /// </summary>
        /// <param name="guestId">ID гостя</param>
        /// <param name="metricId">ID счётчика</param>
        /// <param name="diff">Разница, на которую следует изменить значение счётчика</param>
        /// <param name="actionId">Id операции в рантайме</param>
        public ChangeCounterValueOperation(Guid guestId, Guid metricId, decimal diff, Guid actionId) : base(actionId)
        {
            // The values are stored unchanged. A zero or negative diff is not rejected here.
            GuestId = guestId;
            CounterMetricId = metricId;
            Diff = diff;
        }

        /// <summary>
        /// Код операции
        /// </summary>
        public override string Code => "ChangeCounterValue";

        /// <summary>
        /// Разница, на которую следует изменить значение счётчика
        /// </summary>
        public decimal Diff { get; }

        /// <summary>
        /// ID гостя
        /// </summary>
        public Guid GuestId { get; }

        /// <summary>
        /// ID счётчика
        /// </summary>
        public Guid CounterMetricId { get; }

        /// <summary>
        /// Строковое представление ID гостя
        /// </summary>
        private string guestIdString;

        /// <summary>
        /// Строковое представление ID гостя
        /// </summary>
        public string GuestIdString
        {
            get
            {
                // The text is cached on first read, so repeated logging does not format the Guid
                // again.
                return guestIdString ?? (guestIdString = GuestId.ToString());
            }
        }

        /// <summary>
        /// Строковое представление ID счётчика
        /// </summary>
        private string counterMetricIdString;

        /// <summary>
        /// Строковое представление ID счётчика
        /// </summary>
        public string CounterMetricIdString
        {
            get
            {
                // Same lazy caching as for the guest id.
                return counterMetricIdString ?? (counterMetricIdString = CounterMetricId.ToString());
            }
        }

        /// <summary>
        /// Добавляет в StringBuilder представление операции
        /// </summary>
        /// <param name="sb">Тест</param>
        public override StringBuilder AppendToStringBuilder(StringBuilder sb)
        {
            // Logged as "<base>,<diff> to <guest>/<counter>". The diff uses the current culture's
            // "N" format with two decimals, so 1.238 shows as 1.24, while Diff keeps the exact
            // value.
            base.AppendToStringBuilder(sb)
                .Append(",", Diff.ToString("N"), " to ", GuestIdString, "/", CounterMetricIdString);
            return sb;
        }
    }
}

using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Members after Disabled are implicit: InProgress is 1 and Ready is 2. Inserting a member
    /// shifts their values.
    /// </summary>
    [DataContract(Name = "counterReadiness")]
    public enum CounterReadiness
    {
        /// <summary>
        /// Расчёт выключен.
        /// </summary>
        [EnumMember]
        Disabled = 0,

        /// <summary>
        /// Расчёт не завершён.
        /// </summary>
        [EnumMember] InProgress,

        /// <summary>
        /// Завершён (в т.ч. пересчитан).
        /// </summary>
        [EnumMember] Ready,

        // Settings not in use.
        NotEnabled = Disabled,
        // A new setting: its counters are still to be calculated.
        Default = InProgress
    }
}

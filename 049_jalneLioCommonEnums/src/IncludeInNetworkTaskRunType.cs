using System.Runtime.Serialization;

namespace jalneLio.Common.Enums
{
    /// <summary>
    /// Тип запуска task'и, включаемых в умную сеть.
    /// </summary>
    [DataContract]
    public enum IncludeInNetworkTaskRunType
    {
        /// <summary>
        /// Zero is the default, so an unset value means the task is not run.
        /// </summary>
        [EnumMember]
        DoNotRun = 0,

        /// <summary>
        /// Запустить синхронно
        /// </summary>
        [EnumMember]
        RunSynchronously = 1,

        [EnumMember]
        RunAsynchronously = 2,
    }
}

using System.Runtime.Serialization;


namespace Quarimex.Pos.Synchronization.Services
{
    [DataContract]
    public class RunApplicationResult
    {
        /// <summary>
        /// Executable launch outcome sent over the wire. ExitCode stays null unless the caller
        /// supplies it.
        /// </summary>
        public RunApplicationResult(ExecuteApplicationResult executionResult, int? exitCode = null)
        {
            ExecutionResult = executionResult;
            ExitCode = exitCode;
        }

        [DataMember(Name = "executionResult")]
        public ExecuteApplicationResult ExecutionResult { get; private set; }

        [DataMember(Name = "exitCode")]
        public int? ExitCode { get; private set; }

        public override string ToString()
        {
            // A missing exit code prints as empty parentheses, e.g. "Success ()".
            return $"{ExecutionResult} ({ExitCode})";
        }

        public enum ExecuteApplicationResult
        {
            Success = 1,

            /// <remarks>
            /// Этот код возвращает клиент при попытке запуска исполняемого файла которго нет на диске.
            /// </remarks>
            FileNotExists = 2,
            /// <summary>
            /// Первичная проверка подписи, сделана в клиенте (Loyalty.Pos.UpdateClient).
            /// </summary>
            SignatureIsInvalid = 3,
            /// <summary>
            /// Carries the process exit code in ExitCode.
            /// </summary>
            CompletedWithCode = 4,
            /// <summary>
            /// Numbered apart from the other values; keep these numbers stable because they are
            /// serialized.
            /// </summary>
            UnknownError = 100,
        }
    }
}

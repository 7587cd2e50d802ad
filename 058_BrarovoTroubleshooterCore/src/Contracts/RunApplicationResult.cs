using System.Runtime.Serialization;

namespace Brarovo.Troubleshooter.Core.Contracts
{
    /// <summary>
    /// Outcome of launching an application, with the exit code when there is one.
    /// </summary>
    [DataContract]
    public class RunApplicationResult
    {
        [DataMember(Name = "executionResult")]
        public ExecuteApplicationResult ExecutionResult { get; private set; }

        [DataMember(Name = "exitCode")]
        public int? ExitCode { get; private set; }

        public RunApplicationResult(ExecuteApplicationResult executionResult, int? exitCode = null)
        {
            ExecutionResult = executionResult;
            ExitCode = exitCode;
        }

        /// <summary>
        /// Values start at 1, so a default of 0 is no defined result; UnknownError is pinned at 100
        /// so new values fit below it.
        /// </summary>
        public enum ExecuteApplicationResult
        {
            Success = 1,
            FileNotExists,
            SignatureIsInvalid,
            CompletedWithCode,
            UnknownError = 100
        }
    }
}

/*
 * Carries the outcome of asking the troubleshooter service to run an application. It is serialized
 * through DataContract under the names executionResult and exitCode.
 */
using System.Runtime.Serialization;

namespace midaRex.Pos.Synchronization.Services
{
    [DataContract]
    public class RunApplicationResult
    {
        public enum ExecuteApplicationResult
        {
            Success = 1, // successfully started application

            FileNotExists = 2, // no such file

            SignatureIsInvalid = 3,  // invalid signature

            CompletedWithCode = 4, // executed with some code!=0

            UnknownError = 100 // unknown error on executed side
        }

        [DataMember(Name = "executionResult")]
        public ExecuteApplicationResult ExecutionResult { get; private set; }

        [DataMember(Name = "exitCode")]
        public int? ExitCode { get; private set; }

        /// <summary>
        /// ExitCode defaults to null; TroubleshooterCaller builds its UnknownError result that way.
        /// </summary>
        public RunApplicationResult(ExecuteApplicationResult executionResult, int? exitCode = null)
        {
            ExecutionResult = executionResult;
            ExitCode = exitCode;
        }

        public override string ToString()
        {
            // A null ExitCode prints as empty parentheses, for example "UnknownError ()".
            return string.Format("{0} ({1})", ExecutionResult, ExitCode);
        }
    }
}

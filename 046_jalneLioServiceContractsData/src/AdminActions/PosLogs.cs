/*
 * Serializable result holding log paths, an error message, or both. Each constructor sets only the
 * members it takes and leaves the other null.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
    [DataContract]
    public class PosLogs
    {
        [DataMember]
        public string[] LogsPaths { get; private set; }

        /// <summary>
        /// ErrorMessage stays publicly settable, while LogsPaths is fixed after construction.
        /// </summary>
        [DataMember]
        public string ErrorMessage { get; set; }

        public PosLogs(string[] logsPaths)
        {
            LogsPaths = logsPaths;
        }

        public PosLogs(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public PosLogs(string[] logsPaths, string errorMessage)
        {
            LogsPaths = logsPaths;
            ErrorMessage = errorMessage;
        }
    }
}

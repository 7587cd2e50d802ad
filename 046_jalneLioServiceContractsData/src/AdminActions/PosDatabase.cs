/*
 * Serializable result holding database paths, an error message, or both. Each constructor fills
 * only the members it takes and leaves the other null.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.AdminActions
{
    [DataContract]
    public class PosDatabase
    {
        [DataMember]
        public string[] DatabasePaths { get; private set; }

        [DataMember]
        public string ErrorMessage { get; set; }

        public PosDatabase(string[] databasePaths)
        {
            DatabasePaths = databasePaths;
        }

        /// <summary>
        /// DatabasePaths has a private setter, so after construction only ErrorMessage can change.
        /// </summary>
        public PosDatabase(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }

        public PosDatabase(string[] databasePaths, string errorMessage)
        {
            DatabasePaths = databasePaths;
            ErrorMessage = errorMessage;
        }
    }
}

/*
 * Exceptions the synchronization client throws when a reply from main cannot be used: maintenance
 * on main, an error status or null reply, and a body that fails to decode.
 */
using System;

namespace midaRex.Pos.Synchronization.Clients
{
    internal class MaintenanceOnServerException : ApplicationException
    {
        public MaintenanceOnServerException()
            :base("Main server declined synchronization because maintenance window is turned on")
        {}
    }

    public class ObtainSyncResponseBodyException : Exception
    {
        /// <summary>
        /// The inner exception's full ToString text is put into the message and also kept as
        /// InnerException.
        /// </summary>
        public ObtainSyncResponseBodyException(Exception innerException)
            : base($"Handle sync response body failed with exception: {innerException}", innerException)
        { }
    }

    public class ProcessRequestOnMainException : ApplicationException
    {
        public ProcessRequestOnMainException(string errorMessage)
            : base($"Synchronization failed on main server with error: {errorMessage}")
        { }
    }

}

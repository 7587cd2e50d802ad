/*
 * Wraps any failure to decode a sync response body and puts the inner exception's text into the
 * message.
 */
using System;

namespace midaRex.Pos.Synchronization.Clients
{
    public class ObtainSyncResponseBodyException : Exception
    {
        public ObtainSyncResponseBodyException(Exception innerException): base($"Handle sync response body failed with exception: {innerException}", innerException)
        {
        }
    }
}

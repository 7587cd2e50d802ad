/*
 * Result of deleting guests: the count constructor leaves Exception null and the exception
 * constructor leaves Count at zero, so callers can tell the two outcomes apart by Exception.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class DeleteGuestsResult
    {
        public DeleteGuestsResult(int count)
        {
            Count = count;
        }

        public DeleteGuestsResult(string exception)
        {
            Exception = exception;
        }

        [DataMember]
        public int Count { get; private set; }

        [DataMember]
        public string Exception { get; private set; }
    }
}

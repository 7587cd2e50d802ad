/*
 * Result of deleting an organization; the parameterless constructor leaves Exception null, while
 * the other stores the error text.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class DeleteOrganizationResult
    {
        public DeleteOrganizationResult()
        {
        }

        public DeleteOrganizationResult(string exception)
        {
            Exception = exception;
        }

        [DataMember]
        public string Exception { get; private set; }
    }
}

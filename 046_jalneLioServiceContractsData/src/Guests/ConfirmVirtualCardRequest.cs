/*
 * Carries a virtual card id with the confirmation code for it; private setters mean only the
 * two-argument constructor or a serializer fills them.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
    [DataContract]
    public class ConfirmVirtualCardRequest
    {
        public ConfirmVirtualCardRequest()
        {
        }

        public ConfirmVirtualCardRequest(Guid id, string confirmationCode)
        {
            Id = id;
            ConfirmationCode = confirmationCode;
        }

        [DataMember(IsRequired = true)]
        public Guid Id { get; private set; }

        [DataMember(IsRequired = true)]
        public string ConfirmationCode { get; private set; }
    }
}

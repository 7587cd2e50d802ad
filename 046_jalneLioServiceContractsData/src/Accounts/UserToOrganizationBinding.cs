using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Accounts
{
    /// <summary>
    /// Binding of user from RMS to jalneLio
    /// </summary>
    [DataContract]
    public class UserToOrganizationBinding
    {
        /// <summary>
        /// In a case where IsNewUser is false, RequestId must be set to user registration request Id,
        /// <para />
        /// In a case that IsNewUser is true, RequestId must be set to null.
        /// </summary>
        [DataMember(IsRequired = false)]
        public Guid RequestId
        {
            // When the member is absent from the payload, RequestId keeps the Guid default,
            // Guid.Empty.
            get;
            set;
        }

        /// <summary>
        /// Is new user was created to register organization
        /// </summary>
        [DataMember(IsRequired = true)]
        public bool IsNewUser
        {
            get;
            set;
        }
    }
}

/*
 * Request for a guest's wallets, identified by auth data that is set only through the constructor
 * and is required when serialized.
 */
namespace Quarimex.Pos.Contracts.Data.Guests
{
    using System.Runtime.Serialization;

    [DataContract(Name = "userWalletsRequest")]
    public sealed class UserWalletsRequest
    {
        public UserWalletsRequest(AuthData authData)
        {
            AuthData = authData;
        }

        [DataMember(Name = "authData", IsRequired = true)]
        public AuthData AuthData { get; private set; }
    }
}

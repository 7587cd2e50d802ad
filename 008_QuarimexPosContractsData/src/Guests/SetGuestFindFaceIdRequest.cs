/*
 * Request linking a findFaceId string to a guest's auth data; both members are required in
 * serialized form, but the constructor accepts nulls without checking.
 */
namespace Quarimex.Pos.Contracts.Data.Guests
{
    using System.Runtime.Serialization;

    [DataContract(Name="setGuestFindFaceIdRequest")]
    public sealed class SetGuestFindFaceIdRequest
    {
        public SetGuestFindFaceIdRequest(string findFaceId, AuthData authData)
        {
            FindFaceId = findFaceId;
            GuestAuthData = authData;
        }

        [DataMember(Name="findFaceId", IsRequired = true)]
        public string FindFaceId { get; set; }

        [DataMember(Name="guestAuthData", IsRequired=true)]
        public AuthData GuestAuthData { get; set; }    
    }
}

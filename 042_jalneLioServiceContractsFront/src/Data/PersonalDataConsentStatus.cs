using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Front.Data
{
    /// <summary>
    /// Whether a guest has given consent to keep and process personal data; values as in
    /// jalneLio.Service.Contracts.Common.Data.PersonalDataConsentStatus.
    /// </summary>
    [DataContract]
    public enum PersonalDataConsentStatus
    {
        [EnumMember]
        Unknown = 0,

        [EnumMember]
        Given = 1,

        [EnumMember]
        Revoked = 2
    }
}

/*
 * Request carrying a single certificate number, which must be present in serialized data.
 */
namespace Quarimex.Pos.Contracts.Data.Guests
{
    using System.Runtime.Serialization;

    [DataContract(Name="certificateInfoRequest")]
    public sealed class CertificateInfoRequest
    {
        [DataMember(Name="number", IsRequired=true)]
        public string Number { get; set; }
    }
}

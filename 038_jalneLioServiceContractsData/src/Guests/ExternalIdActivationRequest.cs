/*
 * Data-contract request carrying an external id and its type, a track and card number, an
 * organization and a user, with every member required.
 */
using System;
using System.Runtime.Serialization;
using jalneLio.Service.Contracts.Front.Data;

namespace jalneLio.Service.Contracts.Data.Guests
{
  [DataContract]
  public class ExternalIdActivationRequest
  {
    [DataMember(IsRequired = true)]
    public string ExternalId { get; set; }

    [DataMember(IsRequired = true)]
    public JalneLioExternalIdType ExternalIdType { get; set; }

    [DataMember(IsRequired = true)]
    public string Track { get; set; }

    [DataMember(IsRequired = true)]
    public string CardNumber { get; set; }
    
    [DataMember(IsRequired = true)]
    public Guid OrganizationId { get; set; }

    [DataMember(IsRequired = true)]
    public string User { get; set; }

    public override string ToString()
    {
      // Builds a one-line log text from ExternalId, Track, OrganizationId and User; CardNumber and
      // ExternalIdType are not included.
      return $"phone:{ExternalId},track:{Track},org:{OrganizationId},user:{User}";
    }
  }
}

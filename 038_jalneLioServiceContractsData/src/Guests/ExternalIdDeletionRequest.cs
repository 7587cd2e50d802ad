/*
 * Data-contract request naming a phone, an organization's external id and a user; ToString joins
 * the three into one comma-separated line.
 */
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
  [DataContract]
  public class ExternalIdDeletionRequest
  {
    [DataMember(IsRequired = true)]
    public string Phone { get; set; }

    [DataMember(IsRequired = true)]
    public string OrganizationExternalId { get; set; }

    [DataMember(IsRequired = true)]
    public string User { get; set; }

    public override string ToString()
    {
      return $"phone:{Phone},org:{OrganizationExternalId},user:{User}";
    }
  }
}

/*
 * Data-contract-only request to change one guest's balance by Sum within an organization, with an
 * optional SpecificLoginInfoId and comment; no protobuf tags are declared here.
 */
using System;
using System.Runtime.Serialization;

namespace jalneLio.Service.Contracts.Data.Guests
{
  [DataContract]
  public sealed class ChangeBalanceRequest
  {
    [DataMember(IsRequired = true)]
    public Guid LoginEntryId { get; set; }

    [DataMember(IsRequired = true)]
    public Guid OrganizationId { get; set; }

    [DataMember(IsRequired = true)]
    public decimal Sum { get; set; }

    [DataMember(IsRequired = false)]
    public Guid? SpecificLoginInfoId { get; set; }

    [DataMember(IsRequired = false)]
    public string? Comment { get; set; }
  }
}

/*
 * Request to change balances for many guests of a corporate nutrition organization. It carries the
 * amount, a comment, SMS and push notification flags with optional templates, and the acting user.
 * The two public constructors differ only in whether a sum is given, and the one without it fixes
 * Sum at zero. Private setters leave values to a constructor or a serializer.
 */
using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace jalneLio.Service.Contracts.Data.Guests
{
  [DataContract]
  [ProtoContract]
  public sealed class ChangeGuestsBalancesRequest
  {
    /// <summary>
    /// Serializer constructor: chains to the nine-argument overload with every default, that is
    /// Guid.Empty, null array and strings, a zero sum and false flags.
    /// </summary>
    private ChangeGuestsBalancesRequest()
      : this(default, default!, default!, default!, default, default, default!, default!, default!)
    {
    }

    public ChangeGuestsBalancesRequest(
      Guid corporateNutritionOrganizationId,
      Guid[] loginEntryIds,
      string comment,
      bool notifyGuestsSms,
      bool notifyGuestsPush,
      string? smsTemplate,
      string? pushTemplate,
      string userName)
    {
      CorporateNutritionOrganizationId = corporateNutritionOrganizationId;
      LoginEntryIds = loginEntryIds;
      // With this overload Sum is always 0m, so a caller that needs an amount must use the
      // overload below.
      Sum = 0m;
      Comment = comment;
      NotifyGuestsSms = notifyGuestsSms;
      NotifyGuestsPush = notifyGuestsPush;
      SmsTemplate = smsTemplate;
      PushTemplate = pushTemplate;
      UserName = userName;
    }
    
    public ChangeGuestsBalancesRequest(
      Guid corporateNutritionOrganizationId,
      Guid[] loginEntryIds,
      decimal sum,
      string comment,
      bool notifyGuestsSms,
      bool notifyGuestsPush,
      string? smsTemplate,
      string? pushTemplate,
      string userName)
    {
      CorporateNutritionOrganizationId = corporateNutritionOrganizationId;
      LoginEntryIds = loginEntryIds;
      Sum = sum;
      Comment = comment;
      NotifyGuestsSms = notifyGuestsSms;
      NotifyGuestsPush = notifyGuestsPush;
      SmsTemplate = smsTemplate;
      PushTemplate = pushTemplate;
      UserName = userName;
    }

    [DataMember(IsRequired = true)]
    [ProtoMember(1, IsRequired = true)]
    public Guid CorporateNutritionOrganizationId { get; private set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(2, IsRequired = true)]
    public Guid[] LoginEntryIds { get; private set; }

    /// <summary>
    /// Unlike the organization id, the id list and the user name, these members are not marked
    /// required, so either serializer accepts a message without them.
    /// </summary>
    [DataMember]
    [ProtoMember(3)]
    public decimal Sum { get; private set; }

    [DataMember]
    [ProtoMember(4)]
    public string? Comment { get; private set; }

    [DataMember]
    [ProtoMember(5)]
    public bool NotifyGuestsSms { get; private set; }

    [DataMember]
    [ProtoMember(6)]
    public bool NotifyGuestsPush { get; private set; }

    [DataMember]
    [ProtoMember(7)]
    public string? SmsTemplate { get; private set; }

    [DataMember]
    [ProtoMember(8)]
    public string? PushTemplate { get; private set; }

    [DataMember(IsRequired = true)]
    [ProtoMember(99, IsRequired = true)]
    public string UserName { get; private set; }
  }
}
